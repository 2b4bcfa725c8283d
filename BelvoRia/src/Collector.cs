/*
 * Holds one collector's settings as an object shown in a property grid. Each property carries
 * localized category, description and display-name attributes, and most setters clamp or reject
 * values so no field holds an out-of-range setting. Changing 启动方式 or 结束方式 calls Reflush_SetFlag,
 * which rewrites ReadOnly attributes through reflection so that dependent fields are unlocked or
 * locked, and then asks GUIPublic.frameWork to redraw. 刷新间隔 and 记录间隔 guard each other so the
 * refresh interval never exceeds the record interval in seconds. IsValid checks the booking times
 * and reports the first failure, and CollectorBinder limits which types a saved Collector can be
 * rebuilt from.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

namespace BelvoRia
{
    /// <summary>
    /// Every private field below, including _routeset, is part of the serialized form, so renaming
    /// or retyping a field changes what saved files must contain to load.
    /// </summary>
    [Serializable]
    public class Collector : BaseObject
    {
        #region 私有成员
        /// <summary>
        /// _room backs 用户名称, _name backs 标识信息 and _id backs 序列号; the property names do not follow
        /// the field names.
        /// </summary>
        private string _room;
        private string _name;
        private string _id;
        /// <summary>
        /// DateTime.MinValue in these four fields means "not set" and is shown as the string
        /// "0000-00-00 00:00:00" by the matching string properties.
        /// </summary>
        private DateTime _recordstarttime;
        private DateTime _recordendtime;
        private DateTime _bookingstarttime;
        private DateTime _bookingstoptime;
        
        private CLCDWorkMode _lcdworkmode;
        private CTemperUnitType _temperunittype;
        private CLightBackMode _lightbackmode;
        private CAfteDownloadHandleMode _afterdownloadhandlemode;
        private DateTime _clock = DateTime.Now;
        /// <summary>
        /// The default of 2 equals the default 2-second 记录间隔, so the initial pair already keeps the
        /// rule that the refresh interval is not larger than the record interval.
        /// </summary>
        private int _clockrefreshinterval = 2;
        private TimeSpan _storetimeinterval = new TimeSpan(0, 0, 2);
        /// <summary>
        /// The default 立即启动 matches the ReadOnly(true) attributes on 定时开始时间, 定时结束时间 and 延时存储. The
        /// 启动方式 setter skips equal values, so those starting flags come from the attributes and not
        /// from Reflush_SetFlag.
        /// </summary>
        private CStartMode _startmode = CStartMode.立即启动;
        private CStopMode _stopmode = CStopMode.存满为止;
        /// <summary>
        /// Field initializers bypass the setters, so this default is not clamped to
        /// GUIPublic.max_storepoints until 存储点数 is assigned.
        /// </summary>
        private int _storepoints = 65535;
        private int _storedelayinterval = 120;
        private CPowerMode _powermode = CPowerMode.节能;
        private int _backlightdelaytime = 255;
        private int _beepwarningtime = 2;
        private CWatchMode _watchmode = CWatchMode.所有数据;
        private RouteCollection _routeset = new RouteCollection();
        #endregion

        #region 构造函数
        public Collector()
        {
        }
        #endregion

        #region 共有方法，属性         
        private void SetPropertyVisibility(object obj, string propertyName, bool visible)
        {
            Type attributeType = typeof(BrowsableAttribute);
            System.ComponentModel.AttributeCollection attrs = TypeDescriptor.GetProperties(obj)[propertyName].Attributes;
            FieldInfo field = attributeType.GetField("browsable", BindingFlags.NonPublic | BindingFlags.Instance) ?? attributeType.GetField("<Browsable>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
            field.SetValue(attrs[attributeType], visible);
        }
        

        /// <summary>
        /// Finds the property descriptor by name, takes its ReadOnlyAttribute instance and writes
        /// that instance's private field through reflection, trying two field names in turn. An
        /// unknown property name makes the descriptor lookup return null and the call throw.
        /// </summary>
        private void SetPropertyReadOnly(object obj, string propertyName, bool readOnly)
        {
            Type t = typeof(ReadOnlyAttribute);
            System.ComponentModel.AttributeCollection attrs = TypeDescriptor.GetProperties(obj)[propertyName].Attributes;
            FieldInfo field = t.GetField("isReadOnly", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.CreateInstance) ?? t.GetField("<IsReadOnly>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
            field.SetValue(attrs[t], readOnly);
        }

        /// <summary>
        /// 刷新属性的只读标志
        /// </summary>
        public void Reflush_SetFlag()
        {
            //刷新开始记录方式
            if (启动方式 == CStartMode.立即启动)
            {
                // The flags are written on the descriptors of GUIPublic.objCollector, not of this
                // instance. Under 立即启动 both booking times and 延时存储 are locked.
                SetPropertyReadOnly(GUIPublic.objCollector, "定时开始时间", true);
                SetPropertyReadOnly(GUIPublic.objCollector, "定时结束时间", true);
                SetPropertyReadOnly(GUIPublic.objCollector, "延时存储", true);
            }
            else if (启动方式 == CStartMode.定时启动)
            {
                // 定时启动 unlocks only the two booking times. A start mode other than these three
                // leaves all flags as they were.
                SetPropertyReadOnly(GUIPublic.objCollector, "定时开始时间", false);
                SetPropertyReadOnly(GUIPublic.objCollector, "定时结束时间", false);
                SetPropertyReadOnly(GUIPublic.objCollector, "延时存储", true);
            }
            else if (启动方式 == CStartMode.延时启动)
            {
                // 延时启动 unlocks only 延时存储.
                SetPropertyReadOnly(GUIPublic.objCollector, "延时存储", false);
                SetPropertyReadOnly(GUIPublic.objCollector, "定时开始时间", true);
                SetPropertyReadOnly(GUIPublic.objCollector, "定时结束时间", true);
            }
            //刷新结束记录方式
            if (结束方式 == CStopMode.定点存储)
            {
                // 存储点数 is editable only under 定点存储 and locked for every other stop mode.
                SetPropertyReadOnly(GUIPublic.objCollector, "存储点数", false);
            }
            else
            {
                SetPropertyReadOnly(GUIPublic.objCollector, "存储点数", true);

            }
        }

        /// <summary>
        /// Only 定时启动 is checked; every other start mode returns true. Each failed check throws a
        /// localized message, which the catch shows through LocalMsgBox.ShowEx and turns into
        /// false.
        /// </summary>
        public bool IsValid()
        {
            try
            {
                if (启动方式 == CStartMode.定时启动)
                {
                    // A booking time still at the "0000-00-00 00:00:00" sentinel cannot be parsed,
                    // so DateTime.Parse throws a FormatException and its message is shown instead.
                    // Example: a start of now+1h and an end of now+30min pass the first two checks
                    // and fail the third.
                    if (DateTime.Parse(定时开始时间) <= DateTime.Now)
                        throw new Exception(GUIPublic.rm.GetString("EXP_CTL_BookingBeginTimeFailed"));
                    if (DateTime.Parse(定时结束时间) <= DateTime.Now)
                        throw new Exception(GUIPublic.rm.GetString("EXP_CTL_BookingCloseTimeFailed"));
                    if (DateTime.Parse(定时结束时间) <= DateTime.Parse(定时开始时间))
                        throw new Exception(GUIPublic.rm.GetString("EXP_CTL_BookingCloseTimeFailed"));
                }
                else if (启动方式 == CStartMode.立即启动)
                {
                }
                return true;
            }
            catch (Exception e)
            {
                LocalMsgBox.ShowEx(e.Message);
                return false;
            }
        }
        
        [LocCategory("LOC_Identity_Cate")]
        [LocDescription("LOC_Type_Desc")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(true)]
        [RefreshProperties(RefreshProperties.All)]
        [LocProperty("LOC_Type_Prop")]
        public string 标识信息
        {
            get { return _name; }
            set { _name = value; }
        }

        [LocCategory("LOC_Identity_Cate")]
        [LocDescription("LOC_SN_Desc")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(true)]
        [LocProperty("LOC_SN_Prop")]
        public string 序列号
        {
            get { return _id; }
            set { _id = value; }
        }

        [LocCategory("LOC_Identity_Cate")]
        [LocDescription("LOC_Room_Desc")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [LocProperty("LOC_Room_Prop")]
        public string 用户名称
        {
            get { return _room; }
            set { _room = value; }
        }

        [LocCategory("LOC_Recording_Cate")]
        [LocDescription("LOC_ClockRefreshInterval_Desc")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [LocProperty("LOC_ClockRefreshInterval_Prop")]
        [TypeConverter(typeof(RefreshIntervalConverter))]
        public int 刷新间隔
        {
            get { return _clockrefreshinterval; }
            set
            {
                // Example with the default record interval of 2 s: an input of 0 becomes 1 and is
                // stored, while 5 exceeds 2 and is dropped silently, leaving the old value.
                if (value < 1)
                    value = 1;
                // Only the hours, minutes and seconds components are totalled, so milliseconds do
                // not count toward the limit.
                int storetime = _storetimeinterval.Hours * 3600 + _storetimeinterval.Minutes * 60 + _storetimeinterval.Seconds;
                if (value > storetime)
                    return;
                _clockrefreshinterval = value;
            }
        }

        [LocCategory("LOC_Recording_Cate")]
        [LocDescription("LOC_RecordInterval_Desc")]
        [LocProperty("LOC_RecordInterval_Prop")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]        
        public TimeSpan 记录间隔
        {
            get { return _storetimeinterval; }
            set
            {
                int storetime = value.Hours * 3600 + value.Minutes * 60 + value.Seconds;
                // A new interval shorter than the current refresh interval is dropped silently, so
                // to shorten both, lower 刷新间隔 first. Example: with a refresh interval of 2 and a
                // new value of 00:00:01, storetime is 1, which is less than 2, so the value is
                // dropped.
                if (_clockrefreshinterval > storetime)
                    return;
                _storetimeinterval = value;
            }
        }
                
        [LocCategory("LOC_Recording_Cate")]
        [LocDescription("LOC_DoneAterDownload_Desc")]        
        [LocProperty("LOC_DoneAterDownload_Prop")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumDescConverter))]
        public CAfteDownloadHandleMode 下载处理
        {
            get { return _afterdownloadhandlemode; }
            set { _afterdownloadhandlemode = value; }
        }

        [LocCategory("LOC_Recording_Cate")]
        [LocDescription("LOC_WatchMode_Desc")]        
        [LocProperty("LOC_WatchMode_Prop")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumDescConverter))]
        public CWatchMode 监控模式
        {
            get { return _watchmode; }
            set { _watchmode = value; }
        }
      
        [LocCategory("LOC_Recording_Cate")]
        [LocDescription("LOC_RecordStartTime_Desc")]
        [LocProperty("LOC_RecordStartTime_Prop")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(true)]
        public string 记录开始时间
        {
            get
            {
                // The MinValue sentinel shows as the all-zero string instead of a formatted date.
                if (_recordstarttime == DateTime.MinValue)
                    return "0000-00-00 00:00:00";
                // The format drops fractional seconds, so a round trip through this string loses
                // them.
                return _recordstarttime.ToString("yyyy-MM-dd HH:mm:ss");
            }
            set
            {
                try
                {
                    // The sentinel string maps back to MinValue. Any string DateTime.Parse rejects
                    // under the current culture also becomes MinValue, so bad input clears the
                    // time instead of throwing.
                    if (value == "0000-00-00 00:00:00")
                        _recordstarttime = DateTime.MinValue;
                    else
                        _recordstarttime = DateTime.Parse(value);
                }
                catch
                {
                    _recordstarttime = DateTime.MinValue;
                }
            }
        }

        [LocCategory("LOC_Recording_Cate")]
        [LocDescription("LOC_RecordEndTime_Desc")]
        [LocProperty("LOC_RecordEndTime_Prop")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(true)]
        public string 记录结束时间
        {
            get
            {
                // Uses the same sentinel, format and parse rules as 记录开始时间.
                if (_recordendtime == DateTime.MinValue)
                    return "0000-00-00 00:00:00";
                return _recordendtime.ToString("yyyy-MM-dd HH:mm:ss");
            }
            set
            {
                try
                {
                    if (value == "0000-00-00 00:00:00")
                        _recordendtime = DateTime.MinValue;
                    else
                        _recordendtime = DateTime.Parse(value);
                }
                catch
                {
                    _recordendtime = DateTime.MinValue;
                }
            }
        }

        [LocCategory("LOC_Storage_Cate")]
        [LocDescription("LOC_StartMode_Desc")]
        [LocProperty("LOC_StartMode_Prop")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumDescConverter))]
        public CStartMode 启动方式
        {
            get { return _startmode; }
            set
            {
                try
                {
                    // Only a real change refreshes the flags and the display. The field is
                    // assigned before the refresh, so if the refresh throws, the new mode stays
                    // and the error is shown in a MessageBox.
                    if (_startmode != value)
                    {
                        _startmode = value;
                        Reflush_SetFlag();
                        GUIPublic.frameWork.ReflushControlDislay();
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        [LocCategory("LOC_Storage_Cate")]
        [LocDescription("LOC_StopMode_Desc")]
        [LocProperty("LOC_StopMode_Prop")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumDescConverter))]
        public CStopMode 结束方式
        {
            get { return _stopmode; }
            set
            {
                // Unlike 启动方式, this setter refreshes on every assignment, even of the same value,
                // and exceptions from the refresh reach the caller.
                _stopmode = value;
                Reflush_SetFlag();
                GUIPublic.frameWork.ReflushControlDislay();
            }
        }

        [LocCategory("LOC_Storage_Cate")]
        [LocDescription("LOC_StorePoints_Desc", 0)]
        [LocProperty("LOC_StorePoints_Prop")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        public int 存储点数
        {
            get { return _storepoints; }
            set
            {
                // Clamps to the range 1 to GUIPublic.max_storepoints; for example, 0 is stored as
                // 1.
                if (value < 1)
                    _storepoints = 1;
                else if (value > GUIPublic.max_storepoints)
                    _storepoints = GUIPublic.max_storepoints;
                else
                    _storepoints = value;
            }
        }

        [LocCategory("LOC_Storage_Cate")]
        [LocDescription("LOC_StoreDelay_Desc")]
        [LocProperty("LOC_StoreDelay_Prop")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(true)]
        public int 延时存储
        {
            get { return _storedelayinterval; }
            set
            {
                // Clamps to the range 0 to 120; for example, 300 is stored as 120 and -5 as 0.
                if (value < 0)
                    _storedelayinterval = 0;
                else if (value > 120)
                    _storedelayinterval = 120;
                else
                    _storedelayinterval = value;
            }
        }

        [LocCategory("LOC_Storage_Cate")]
        [LocDescription("LOC_BookingStartTime_Desc")]
        [LocProperty("LOC_BookingStartTime_Prop")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(true)]
        public string 定时开始时间
        {
            get
            {
                // Uses the same sentinel and parse rules as 记录开始时间. IsValid parses this string
                // again under 定时启动, so the sentinel fails validation there.
                if (_bookingstarttime == DateTime.MinValue)
                    return "0000-00-00 00:00:00";
                return _bookingstarttime.ToString("yyyy-MM-dd HH:mm:ss");
            }
            set
            {
                try
                {
                    if (value == "0000-00-00 00:00:00")
                        _bookingstarttime = DateTime.MinValue;
                    else
                        _bookingstarttime = DateTime.Parse(value);
                }
                catch
                {
                    _bookingstarttime = DateTime.MinValue;
                }
            }
        }

        [LocCategory("LOC_Storage_Cate")]
        [LocDescription("LOC_BookingEndTime_Desc")]
        [LocProperty("LOC_BookingEndTime_Prop")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(true)]
        public string 定时结束时间
        {
            get
            {
                // Uses the same sentinel and parse rules as 定时开始时间, and IsValid also requires this
                // value to be later than the start.
                if (_bookingstoptime == DateTime.MinValue)
                    return "0000-00-00 00:00:00";
                return _bookingstoptime.ToString("yyyy-MM-dd HH:mm:ss");
            }
            set
            {
                try
                {
                    if (value == "0000-00-00 00:00:00")
                        _bookingstoptime = DateTime.MinValue;
                    else
                        _bookingstoptime = DateTime.Parse(value);
                }
                catch
                {
                    _bookingstoptime = DateTime.MinValue;
                }
            }
        }

        [LocCategory("LOC_System_Cate")]
        [LocDescription("LOC_BeepWarningTime_Desc")]
        [LocProperty("LOC_BeepWarningTime_Prop")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        public int 声音告警
        {
            get { return _beepwarningtime; }
            set
            {
                // Clamps to the range 0 to 255.
                if (value < 0)
                    _beepwarningtime = 0;
                else if (value > 255)
                    _beepwarningtime = 255;
                else
                    _beepwarningtime = value;
            }
        }

        [LocCategory("LOC_System_Cate")]
        [LocDescription("LOC_LCDWorkMode_Desc")]
        [LocProperty("LOC_LCDWorkMode_Prop")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumDescConverter))]
        public CLCDWorkMode 显示模式
        {
            get { return _lcdworkmode; }
            set { _lcdworkmode = value; }
        }

        [LocCategory("LOC_System_Cate")]
        [LocDescription("LOC_LightBackMode_Desc")]
        [LocProperty("LOC_LightBackMode_Prop")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumDescConverter))]
        public CLightBackMode 背光控制
        {
            get { return _lightbackmode; }
            set { _lightbackmode = value; }
        }

        [LocCategory("LOC_System_Cate")]
        [LocDescription("LOC_BackLightDelayTime_Desc")]
        [LocProperty("LOC_BackLightDelayTime_Prop")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        public int 背光延时
        {
            get { return _backlightdelaytime; }
            set
            {
                // Clamps to the range 1 to 255, so unlike 声音告警, zero is raised to 1.
                if (value < 1)
                    _backlightdelaytime = 1;
                else if (value > 255)
                    _backlightdelaytime = 255;
                else
                    _backlightdelaytime = value;
            }
        }

        [LocCategory("LOC_System_Cate")]
        [LocDescription("LOC_PowerMode_Desc")]
        [LocProperty("LOC_PowerMode_Prop")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumDescConverter))]
        public CPowerMode 供电方式
        {
            get { return _powermode; }
            set { _powermode = value; }
        }

        [LocCategory("LOC_System_Cate")]
        [LocDescription("LOC_TemperUnit_Desc")]
        [LocProperty("LOC_TemperUnit_Prop")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumDescConverter))]
        public CTemperUnitType 温度显示
        {
            get { return _temperunittype; }
            set { _temperunittype = value; }
        }

        [LocCategory("LOC_Advance_Cate")]
        [LocDescription("LOC_Advance_Desc")]
        [LocProperty("LOC_Advance_Prop")]
        [Localizable(true)]
        [Browsable(true)]
        [ReadOnly(false)]
        [TypeConverter(typeof(RouteCollectionConverter))]
        public RouteCollection 通道集合
        {
            get { return _routeset; }
            set { _routeset = value; }
        }

        #endregion
    }

    /// <summary>
    /// Lets BinaryFormatter build only the types that a saved Collector holds (the program's own,
    /// enums, the channel list and its colour), so an altered .dsrp or .dsrpp file cannot make it
    /// build any other type.
    /// </summary>
    public class CollectorBinder : System.Runtime.Serialization.SerializationBinder
    {
        /// <summary>
        /// Resolves the assembly-qualified name and returns the type only when it is defined in
        /// Collector's assembly, is an enum from any assembly, or is ArrayList or Color. A name
        /// that does not resolve, or any other type, raises a SerializationException carrying the
        /// type name, which stops the load.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type t = Type.GetType(typeName + ", " + assemblyName);
            if (t != null && (t.Assembly == typeof(Collector).Assembly || t.IsEnum
                || t == typeof(System.Collections.ArrayList) || t == typeof(System.Drawing.Color)))
                return t;
            throw new System.Runtime.Serialization.SerializationException(typeName);
        }
    }
}
