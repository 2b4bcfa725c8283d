/*
 * Describes one route's settings (name, units, enabled flag, type, alarm limits, chart look and
 * value range) as a serializable object whose properties take localized names, categories and
 * descriptions from the Loc* attributes for a property grid. RouteCollection keeps these objects
 * in CollectionBase's list and, as an ICustomTypeDescriptor, reports each list entry as its own
 * property through RouteCollectionPropertyDescriptor, so a grid bound to the collection shows one
 * row per route. Its remaining descriptor members hand off to TypeDescriptor for the collection's
 * own metadata.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing.Design;
using System.Drawing;
using Dundas.Charting.WinControl;


namespace BelvoRia
{
	/// <summary>
	/// Summary description for RouteSettings.
	/// </summary>
	[Serializable, Description("展开以设置记录仪的通道选项。"),TypeConverter(typeof(RouteSettingsConverter))]
	public class RouteSettings : BaseObject
	{
        private CRouteType _routetype;
        private string _name = "";
        private string _units = "";


        /// <summary>
        /// _uplimit and _lowerlimit back the alarm properties, while _upvalue and _lowervalue back
        /// the value-range properties; neither pair is checked for order, so a lower value above
        /// the upper one is kept as given.
        /// </summary>
        private double _uplimit = 0.0;
        private double _lowerlimit = 0.0;

        /// <summary>
        /// These defaults also survive the twelve-argument constructor, which sets neither colour
        /// nor chart type.
        /// </summary>
        private Color _forecolor = Color.Green;
        private SeriesChartType _charttype = SeriesChartType.Line;
        /// <summary>
        /// Custom .NET numeric format with one decimal place: 12.34 is shown as 12.3 and 7 as 7.0.
        /// </summary>
        private string _labelformat = "####0.0";

        //value setting
        private double _upvalue = 0.0;
        private double _lowervalue = 0.0;
        /// <summary>
        /// Kept as text rather than a number, and empty until set.
        /// </summary>
        private string _yinterval = "";
        private double _precision = 1;//判刻度规格是否合法需要使用
        private double _resolution = 0.1;
        private bool _enabled = true;// 启用或不启用

        /// <summary>
        /// Leaves _routetype at the enum's zero value and every other field at its initializer.
        /// </summary>
        public RouteSettings()
		{
		}

        /// <summary>
        /// Arguments map in order: up and lw to the alarm limits, upval and lowerval to the value
        /// range, interval to 刻度规格; none of them is validated.
        /// </summary>
        public RouteSettings(string n, string u, double up, double lw, CRouteType rt, string fmt, double upval, double lowerval,double precision,double resolution,string interval,bool enabled)
        {
            _name = n;
            _units = u;
            _uplimit = up;
            _lowerlimit = lw;
            _routetype = rt;
            _labelformat = fmt;
            _upvalue = upval;
            _lowervalue = lowerval;
            _precision = precision;
            _resolution = resolution;
            _yinterval = interval;
            _enabled = enabled;
        }

        [LocDescription("LOC_RouteName_Desc")] //输入对此分析通道的描述
        [Localizable(true), LocCategory("LOC_RouteID_Cate"), LocProperty("LOC_RouteName_Prop")]// 通道设置  通道名称
        public string 通道名称
        {
            get {   return _name;   }
            set { _name = value; }
        }
        [Localizable(true), LocCategory("LOC_RouteID_Cate"), LocProperty("LOC_RouteMetric_Prop"), LocDescription("LOC_RouteMetric_Desc")] //通道设置  度量单位
        public string 度量单位
        {
            get {   return _units;   }
            set {   _units = value;   }
        }
        [Localizable(true), LocCategory("LOC_RouteID_Cate"), LocDescription("LOC_RouteUsed_Desc"), LocProperty("LOC_RouteUsed_Prop")]//关于此分析通道，是否启用。
        public bool 启用标志
        {
            get  { return _enabled; }
            set {  _enabled = value; }
        }
		
		[Localizable(true), LocCategory("LOC_RouteID_Cate"), LocProperty("LOC_RouteType_Prop"),LocDescription("LOC_RouteType_Desc")] // 输入这一种的探头类型信息 如：NTC
        [TypeConverter(typeof(EnumDescConverter))]
		public CRouteType 通道类型
		{
			get {	return _routetype;	}
			set
            {  _routetype = value;   }
		}
		
		[Localizable(true), LocCategory("LOC_RouteAlarm_Cate"), LocDescription("LOC_RouteAlarmUplimt_Desc"),  LocProperty("LOC_RouteAlarmUplimt_Prop")]// 在此输入相对应的报警上限值。
		public double 报警上限
		{
			get
			{	return _uplimit;	}
			set
			{ _uplimit = value; }
		}
		
		[Localizable(true), LocCategory("LOC_RouteAlarm_Cate"), LocDescription("LOC_RouteAlarmLowerlimt_Desc"),  LocProperty("LOC_RouteAlarmLowerlimt_Prop")]// 在此输入相对应的报警下限值。
		public double 报警下限
		{
			get
			{	return _lowerlimit;	}
			set
			{	_lowerlimit = value;}
		}

        [Localizable(true), LocCategory("LOC_RouteAppearance_Cate"), LocDescription("LOC_RouteChartType_Desc"), LocProperty("LOC_RouteChartType_Prop")]// 图样的类型。
        public Dundas.Charting.WinControl.SeriesChartType 图表类型
        {
           get  {  return _charttype; }
           set  {   _charttype = value; }
        }

		[Localizable(true),LocCategory("LOC_RouteAppearance_Cate"), LocDescription("LOC_RouteForecolor_Desc"),  LocProperty("LOC_RouteForecolor_Prop")]// 前景色
		public Color 前景颜色
		{
			get {	return _forecolor;	}
			set
			{ _forecolor = value;}
		}

      
        [Localizable(true), LocCategory("LOC_RouteAppearance_Cate"), LocDescription("LOC_RouteLabelFormat_Desc"), LocProperty("LOC_RouteLabelFormat_Prop")]// 显示的标签格式；
        public string 标签格式
        {
            get { return _labelformat; }
            set
            { _labelformat = value; }
        }

        [Localizable(true), LocCategory("LOC_RouteValue_Cate"), LocDescription("LOC_RouteMaximumValue_Desc"), LocProperty("LOC_RouteMaximumValue_Prop")]// 通道测量范围的上限
		public double 取值上限
		{
			get
			{	return _upvalue;	}
			set
			{ _upvalue = value; }
		}
		
		[Localizable(true), LocCategory("LOC_RouteValue_Cate"), LocDescription("LOC_RouteMinimumValue_Desc"), LocProperty("LOC_RouteMinimumValue_Prop")]// 通道测量范围的下限
		public double 取值下限
		{
			get
			{	return _lowervalue;	}
			set
			{	_lowervalue = value;}
		}
		

		[Localizable(true), LocCategory("LOC_RouteValue_Cate"), LocDescription("LOC_RoutePrecision_Desc"), LocProperty("LOC_RoutePrecision_Prop")]// 该值用于判定刻度规格是否合法
		public double 精度
		{
			get
			{	return _precision;	}
			set
			{	_precision = value;}
		}

		[Localizable(true), LocCategory("LOC_RouteValue_Cate"), LocDescription("LOC_RouteResolution_Desc"), LocProperty("LOC_RouteResolution_Prop")]// 分辨率
		public double 分辨率
		{
			get  {	return _resolution;	}
			set
			{	_resolution = value;}
		}

        [Localizable(true), LocCategory("LOC_RouteValue_Cate"), LocDescription("LOC_RouteYinterval_Desc"), LocProperty("LOC_RouteYinterval_Prop")]// 刻度规格
        public string 刻度规格
        {
            get { return _yinterval; }
            set
            { _yinterval = value;}
        }


	}

    /// <summary>
    /// Items live in CollectionBase's untyped List and are cast back to RouteSettings by the
    /// indexer.
    /// </summary>
    [Serializable]
    public class RouteCollection : CollectionBase, ICustomTypeDescriptor
    {
        /// <summary>
        /// CollectionBase rejects null with ArgumentNullException; the same object can be added
        /// more than once and then shows as several rows.
        /// </summary>
        public void Add(RouteSettings item)
        {
            this.List.Add(item);
        }

        /// <summary>
        /// Removing an item that is not in the list makes CollectionBase throw ArgumentException.
        /// </summary>
        public void Remove(RouteSettings item)
        {
            this.List.Remove(item);
        }

        /// <summary>
        /// Read-only indexer: replacing an entry means Remove then Add, which moves it to the end
        /// and changes its index.
        /// </summary>
        public RouteSettings this[int index]
        {
            get { return (RouteSettings)this.List[index]; }
        }

        public String GetClassName()
        {
            // Passing true makes TypeDescriptor skip this type's own ICustomTypeDescriptor, which
            // would otherwise call back into these methods without end; the same holds for the
            // delegating members below.
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Route descriptors read their values from the collection, so the collection itself is
        /// returned as the owner for any descriptor asked about.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        /// <summary>
        /// The attribute filter is ignored, so every route is returned whatever attributes the
        /// caller passes.
        /// </summary>
        public System.ComponentModel.PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }

        /// <summary>
        /// Built anew on each call from the current list, so routes added or removed appear the
        /// next time the grid asks; entry i becomes the descriptor for List[i], and an empty
        /// collection gives an empty set.
        /// </summary>
        public System.ComponentModel.PropertyDescriptorCollection GetProperties()
        {
            // Create a collection object to hold property descriptors
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);

            // Iterate the list of routes
            for (int i = 0; i < this.List.Count; i++)
            {
                // For each route create a property descriptor and 
                // add it to the collection

                pds.Add(new RouteCollectionPropertyDescriptor(this, i));

            }// for

            // return the property descriptor collection
            return pds;
        }
    }
}
