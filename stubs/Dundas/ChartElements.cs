// Stand-in for a renderer: the parts of the Dundas chart control (Dundas.Charting.WinControl) that
// frmChart and RouteSettings use, and nothing more. It keeps what the code sets and does the data
// work the code calls (points, find, cursor and view positions); Chart.cs draws it plainly.
// It is not the real control.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dundas.Charting.WinControl
{
    public enum ChartImageAlign { Center }
    public enum ChartDashStyle { Solid, Dash }
    public enum LegendDocking { Top }
    public enum LegendStyle { Row }
    public enum ChartColorPalette { None }
    public enum BorderSkinStyle { None }
    public enum LabelsAutoFitStyle { DecreaseFont }
    public enum ArrowsType { None }
    public enum DateTimeIntervalType { Years, Months, Days, Hours, Minutes, Seconds }
    public enum MarkerStyle { Circle }
    public enum SeriesChartType { Line }
    public enum ChartValueTypes { Double, DateTime }
    public enum AreaAlignType { All }
    public enum AreaAlignOrientation { Vertical }
    public enum ChartImageFormat { Bmp, Jpeg, Emf, Gif, Png, Tiff, Svg }

    /// <summary>
    /// An element looked up by name. Owner is the control that draws it, repainted when a value the
    /// code sets without calling Invalidate itself (cursor, view, needle, label text) changes.
    /// </summary>
    public class NamedElement
    {
        private string _name = "";
        private Control _owner;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        internal virtual Control Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        internal void Changed()
        {
            if (_owner != null)
                _owner.Invalidate();
        }
    }

    /// <summary>
    /// Elements by index and by name. A name is unique: adding one twice or asking for one that is
    /// not there throws ArgumentException.
    /// </summary>
    public class NamedCollection<T> : Collection<T> where T : NamedElement, new()
    {
        private Control _owner;

        internal Control Owner
        {
            get { return _owner; }
            set
            {
                _owner = value;
                foreach (T item in this)
                    item.Owner = value;
            }
        }

        public T Add(string name)
        {
            if (IndexOf(name) >= 0)
                throw new ArgumentException("An element named '" + name + "' already exists.");
            T item = new T();
            item.Name = name;
            Add(item);
            return item;
        }

        public T this[string name]
        {
            get
            {
                int i = IndexOf(name);
                if (i < 0)
                    throw new ArgumentException("No element is named '" + name + "'.");
                return this[i];
            }
        }

        public int IndexOf(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Name == name)
                    return i;
            }
            return -1;
        }

        protected override void InsertItem(int index, T item)
        {
            item.Owner = _owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, T item)
        {
            item.Owner = _owner;
            base.SetItem(index, item);
        }
    }

    /// <summary>
    /// A rectangle in percent of the chart. Auto (the default) lets the chart place the element;
    /// the constructor with values sets Auto off.
    /// </summary>
    public class ElementPosition
    {
        private bool _auto = true;
        private float _x, _y, _width, _height;

        public ElementPosition()
        {
        }

        public ElementPosition(float x, float y, float width, float height)
        {
            _auto = false;
            _x = x;
            _y = y;
            _width = width;
            _height = height;
        }

        public bool Auto { get { return _auto; } set { _auto = value; } }
        public float X { get { return _x; } set { _x = value; } }
        public float Y { get { return _y; } set { _y = value; } }
        public float Width { get { return _width; } set { _width = value; } }
        public float Height { get { return _height; } set { _height = value; } }

        internal RectangleF ToRectangle(RectangleF bounds)
        {
            return new RectangleF(bounds.X + bounds.Width * _x / 100, bounds.Y + bounds.Height * _y / 100,
                bounds.Width * _width / 100, bounds.Height * _height / 100);
        }
    }

    public class BorderSkin
    {
        public Color FrameBackColor { get; set; }
        public Color FrameBackGradientEndColor { get; set; }
        public Color PageColor { get; set; }
        public BorderSkinStyle SkinStyle { get; set; }
    }

    public class Legend : NamedElement
    {
        private ElementPosition _position = new ElementPosition();
        private bool _enabled = true;
        private Color _fontColor = Color.Black;

        public StringAlignment Alignment { get; set; }
        public Color BackColor { get; set; }
        public LegendDocking Docking { get; set; }
        public LegendStyle LegendStyle { get; set; }
        public ElementPosition Position { get { return _position; } set { _position = value; } }
        public bool Enabled { get { return _enabled; } set { _enabled = value; } }
        public Color FontColor { get { return _fontColor; } set { _fontColor = value; } }
    }

    public class Title
    {
        private string _text = "";
        private ContentAlignment _alignment = ContentAlignment.MiddleCenter;

        public string Text { get { return _text; } set { _text = value; } }
        public Font Font { get; set; }
        public ContentAlignment Alignment { get { return _alignment; } set { _alignment = value; } }
    }

    public class TitleCollection : Collection<Title>
    {
        public Title Add(string text)
        {
            Title title = new Title();
            title.Text = text;
            Add(title);
            return title;
        }
    }

    public class DataPoint
    {
        private double _xValue;
        private double[] _yValues;

        public DataPoint(double xValue, double[] yValues)
        {
            _xValue = xValue;
            _yValues = yValues;
        }

        public double XValue { get { return _xValue; } set { _xValue = value; } }
        public double[] YValues { get { return _yValues; } set { _yValues = value; } }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint(xValue, new double[] { yValue }));
            return Count - 1;
        }

        /// <summary>The first point with the largest first Y value, or null when there is none.</summary>
        public DataPoint FindMaxValue()
        {
            DataPoint found = null;
            foreach (DataPoint pt in this)
            {
                if (found == null || pt.YValues[0] > found.YValues[0])
                    found = pt;
            }
            return found;
        }

        /// <summary>The first point with the smallest first Y value, or null when there is none.</summary>
        public DataPoint FindMinValue()
        {
            DataPoint found = null;
            foreach (DataPoint pt in this)
            {
                if (found == null || pt.YValues[0] < found.YValues[0])
                    found = pt;
            }
            return found;
        }

        /// <summary>
        /// The first point whose value equals the given one exactly, or null. useValue names the
        /// value compared: "X", "Y" (the first Y value) or "Y2", "Y3"... for the others.
        /// </summary>
        public DataPoint FindValue(double value, string useValue)
        {
            int yIndex = -1;
            if (useValue != "X")
                yIndex = useValue == "Y" ? 0 : int.Parse(useValue.Substring(1)) - 1;
            foreach (DataPoint pt in this)
            {
                double v = yIndex < 0 ? pt.XValue : pt.YValues[yIndex];
                if (v == value)
                    return pt;
            }
            return null;
        }
    }

    public class Series : NamedElement
    {
        private DataPointCollection _points = new DataPointCollection();
        private string _legendText = "";
        private string _chartArea = "";
        private int _borderWidth = 1;
        private bool _enabled = true;
        private string _valueMemberX = "";
        private string _valueMembersY = "";

        public DataPointCollection Points { get { return _points; } }
        public SeriesChartType Type { get; set; }
        public Color Color { get; set; }
        public Font Font { get; set; }
        public string LegendText { get { return _legendText; } set { _legendText = value; } }
        public Color MarkerColor { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        public int MarkerSize { get; set; }
        public ChartValueTypes XValueType { get; set; }
        public ChartValueTypes YValueType { get; set; }
        /// <summary>Name of the chart area that shows the series; empty means the first one.</summary>
        public string ChartArea { get { return _chartArea; } set { _chartArea = value; } }
        public int BorderWidth { get { return _borderWidth; } set { _borderWidth = value; } }
        public bool Enabled { get { return _enabled; } set { _enabled = value; } }
        /// <summary>Column of the chart's DataSource that DataBind reads the X values from.</summary>
        public string ValueMemberX { get { return _valueMemberX; } set { _valueMemberX = value; } }
        /// <summary>Column(s), comma separated, that DataBind reads the Y values from.</summary>
        public string ValueMembersY { get { return _valueMembersY; } set { _valueMembersY = value; } }
    }

    public class StripLine
    {
        public double IntervalOffset { get; set; }
        public double StripWidth { get; set; }
        public Color BackColor { get; set; }
        public int BorderWidth { get; set; }
    }

    public class Grid
    {
        public bool Enabled { get; set; }
        public Color LineColor { get; set; }
        public ChartDashStyle LineStyle { get; set; }
        public double Interval { get; set; }
    }

    public class TickMark
    {
        private bool _enabled = true;

        public bool Enabled { get { return _enabled; } set { _enabled = value; } }
        public float Size { get; set; }
        public double Interval { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
    }

    public class LabelStyle
    {
        private bool _enabled = true;
        private Color _fontColor = Color.Black;
        private string _format = "";

        public bool Enabled { get { return _enabled; } set { _enabled = value; } }
        public Color FontColor { get { return _fontColor; } set { _fontColor = value; } }
        public Font Font { get; set; }
        /// <summary>A .NET format string for the value (a date format when the X values are times).</summary>
        public string Format { get { return _format; } set { _format = value; } }
        public double Interval { get; set; }
    }

    public class AxisScrollBar
    {
        private bool _enabled = true;

        public bool Enabled { get { return _enabled; } set { _enabled = value; } }
        public Color BackColor { get; set; }
        public Color ButtonColor { get; set; }
        public Color LineColor { get; set; }
        public bool PositionInside { get; set; }
    }

    /// <summary>
    /// The part of an axis that is shown: from Position, Size units of SizeType long. NaN (the
    /// default, and after ZoomReset) means the whole axis, from its minimum to its maximum.
    /// </summary>
    public class AxisDataView
    {
        private NamedElement _area;
        private double _position = double.NaN;
        private double _size = double.NaN;

        internal AxisDataView(NamedElement area)
        {
            _area = area;
        }

        public double Position
        {
            get { return _position; }
            set { _position = value; _area.Changed(); }
        }

        public double Size
        {
            get { return _size; }
            set { _size = value; _area.Changed(); }
        }

        public DateTimeIntervalType SizeType { get; set; }
        public double MinSize { get; set; }
        public DateTimeIntervalType MinSizeType { get; set; }
        public double SmallScrollMinSize { get; set; }
        public DateTimeIntervalType SmallScrollMinSizeType { get; set; }

        public void ZoomReset()
        {
            _position = double.NaN;
            _size = double.NaN;
            _area.Changed();
        }

        /// <summary>Adds size units of the given type to a date held as an OLE Automation date.</summary>
        internal static double AddInterval(double oaDate, double size, DateTimeIntervalType type)
        {
            DateTime d = DateTime.FromOADate(oaDate);
            switch (type)
            {
                case DateTimeIntervalType.Years: return d.AddYears((int)size).ToOADate();
                case DateTimeIntervalType.Months: return d.AddMonths((int)size).ToOADate();
                case DateTimeIntervalType.Days: return d.AddDays(size).ToOADate();
                case DateTimeIntervalType.Hours: return d.AddHours(size).ToOADate();
                case DateTimeIntervalType.Minutes: return d.AddMinutes(size).ToOADate();
                default: return d.AddSeconds(size).ToOADate();
            }
        }
    }

    public class Axis
    {
        private Grid _majorGrid = new Grid();
        private Grid _minorGrid = new Grid();
        private TickMark _majorTickMark = new TickMark();
        private TickMark _minorTickMark = new TickMark();
        private LabelStyle _labelStyle = new LabelStyle();
        private AxisScrollBar _scrollBar = new AxisScrollBar();
        private AxisDataView _view;
        private Collection<StripLine> _stripLines = new Collection<StripLine>();
        private bool _margin = true;
        private bool _startFromZero = true;
        private Color _lineColor = Color.Black;
        private string _title = "";
        private double _minimum = double.NaN;
        private double _maximum = double.NaN;

        internal Axis(NamedElement area)
        {
            _view = new AxisDataView(area);
        }

        public bool LabelsAutoFit { get; set; }
        public LabelsAutoFitStyle LabelsAutoFitStyle { get; set; }
        public bool Margin { get { return _margin; } set { _margin = value; } }
        public Grid MajorGrid { get { return _majorGrid; } }
        public Grid MinorGrid { get { return _minorGrid; } }
        /// <summary>When set, a range taken from the data is widened to take in zero.</summary>
        public bool StartFromZero { get { return _startFromZero; } set { _startFromZero = value; } }
        public LabelStyle LabelStyle { get { return _labelStyle; } }
        public Color LineColor { get { return _lineColor; } set { _lineColor = value; } }
        public AxisScrollBar ScrollBar { get { return _scrollBar; } }
        public ArrowsType Arrows { get; set; }
        public Font TitleFont { get; set; }
        public string Title { get { return _title; } set { _title = value; } }
        public TickMark MajorTickMark { get { return _majorTickMark; } }
        public TickMark MinorTickMark { get { return _minorTickMark; } }
        public DateTimeIntervalType IntervalType { get; set; }
        public double Interval { get; set; }
        public AxisDataView View { get { return _view; } }
        public bool MarksNextToAxis { get; set; }
        /// <summary>NaN (the default) takes the minimum from the data.</summary>
        public double Minimum { get { return _minimum; } set { _minimum = value; } }
        /// <summary>NaN (the default) takes the maximum from the data.</summary>
        public double Maximum { get { return _maximum; } set { _maximum = value; } }
        public Collection<StripLine> StripLines { get { return _stripLines; } }
    }

    /// <summary>
    /// A cursor line across a chart area. Position is a value on its axis (NaN: no cursor). Set from
    /// pixels, it is rounded to whole Interval steps of IntervalType.
    /// </summary>
    public class ChartCursor
    {
        private ChartArea _area;
        private bool _isX;
        private double _position = double.NaN;
        private Color _lineColor = Color.Red;

        internal ChartCursor(ChartArea area, bool isX)
        {
            _area = area;
            _isX = isX;
        }

        public Color LineColor { get { return _lineColor; } set { _lineColor = value; } }
        public Color SelectionColor { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
        public double Interval { get; set; }
        /// <summary>A click on the area moves the cursor and raises Chart.CursorPositionChanged.</summary>
        public bool UserEnabled { get; set; }
        public bool UserSelection { get; set; }

        public double Position
        {
            get { return _position; }
            set { _position = value; _area.Changed(); }
        }

        /// <summary>
        /// Moves the cursor to the value under a point of the chart, as last drawn. keepInside holds
        /// it to the part of the axis that is shown. Nothing happens before the area is drawn.
        /// </summary>
        public void SetCursorPixelPosition(PointF point, bool keepInside)
        {
            RectangleF plot = _area.PlotRect;
            if (plot.Width <= 0 || plot.Height <= 0)
                return;
            double v;
            if (_isX)
                v = _area.XMin + (point.X - plot.Left) / plot.Width * (_area.XMax - _area.XMin);
            else
                v = _area.YMin + (plot.Bottom - point.Y) / plot.Height * (_area.YMax - _area.YMin);
            if (keepInside)
            {
                v = Math.Max(v, _isX ? _area.XMin : _area.YMin);
                v = Math.Min(v, _isX ? _area.XMax : _area.YMax);
            }
            Position = RoundToInterval(v);
        }

        private double RoundToInterval(double v)
        {
            double unit;
            switch (IntervalType)
            {
                case DateTimeIntervalType.Seconds: unit = 1; break;
                case DateTimeIntervalType.Minutes: unit = 60; break;
                case DateTimeIntervalType.Hours: unit = 3600; break;
                case DateTimeIntervalType.Days: unit = 86400; break;
                default: return v;
            }
            if (Interval <= 0)
                return v;
            long step = TimeSpan.FromSeconds(Interval * unit).Ticks;
            long ticks = DateTime.FromOADate(v).Ticks;
            return new DateTime((ticks + step / 2) / step * step).ToOADate();
        }
    }

    public class ChartArea : NamedElement
    {
        private Axis _axisX;
        private Axis _axisY;
        private ChartCursor _cursorX;
        private ChartCursor _cursorY;
        private ElementPosition _position = new ElementPosition();
        private string _alignWithChartArea = "";

        // Where the area was last drawn on the control and the axis ranges it showed; the cursors
        // turn pixels into values with these.
        internal RectangleF PlotRect;
        internal double XMin, XMax, YMin, YMax;

        public ChartArea()
        {
            _axisX = new Axis(this);
            _axisY = new Axis(this);
            _cursorX = new ChartCursor(this, true);
            _cursorY = new ChartCursor(this, false);
        }

        public Axis AxisX { get { return _axisX; } }
        public Axis AxisY { get { return _axisY; } }
        public ChartCursor CursorX { get { return _cursorX; } }
        public ChartCursor CursorY { get { return _cursorY; } }
        public Color BackColor { get; set; }
        /// <summary>Auto areas share the chart's height top to bottom; a zero-size one is not drawn.</summary>
        public ElementPosition Position { get { return _position; } set { _position = value; } }
        public string AlignWithChartArea { get { return _alignWithChartArea; } set { _alignWithChartArea = value; } }
        public AreaAlignType AlignType { get; set; }
        public AreaAlignOrientation AlignOrientation { get; set; }
    }

    public class CursorEventArgs : EventArgs
    {
        private double _newPosition;

        public CursorEventArgs(double newPosition)
        {
            _newPosition = newPosition;
        }

        public double NewPosition { get { return _newPosition; } }
    }
}
