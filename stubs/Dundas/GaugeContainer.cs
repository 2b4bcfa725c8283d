// Stand-in for a renderer: a plain replacement of the Dundas gauge control (GaugeContainer and its
// circular gauges) that frmChart uses. It keeps what the code sets and draws each gauge plainly: a
// dial, its scale and ranges, a needle at the value and the labels' text. No styling or animation.
// It is not the real control.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace Dundas.Gauges.WinControl
{
    public enum BackFrameShape { Rectangular, CircularN4 }
    public enum BackFrameStyle { None, Edged }
    public enum NeedleStyle { Style1 }
    public enum GradientType { None }
    public enum RangeGradientType { None }

    public class BackFrame
    {
        public BackFrameShape FrameShape { get; set; }
        public BackFrameStyle FrameStyle { get; set; }
    }

    /// <summary>A point in percent of the element's parent (the container or a gauge).</summary>
    public class GaugeLocation
    {
        public float X { get; set; }
        public float Y { get; set; }
    }

    /// <summary>A size in percent of the element's parent (the container or a gauge).</summary>
    public class GaugeSize
    {
        public float Width { get; set; }
        public float Height { get; set; }
    }

    public class InputValue : NamedElement
    {
    }

    /// <summary>
    /// Numeric indicators keep only a name in this stub and are never drawn, unlike the Dundas
    /// control, which shows their value as digits.
    /// </summary>
    public class NumericIndicator : NamedElement
    {
    }

    public class CircularPointer : NamedElement
    {
        private bool _visible = true;
        private double _value;

        public NeedleStyle NeedleStyle { get; set; }
        public GradientType FillGradientType { get; set; }
        public Color FillColor { get; set; }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; Changed(); }
        }

        /// <summary>The value on the gauge's first scale that the needle points at.</summary>
        public double Value
        {
            get { return _value; }
            set { _value = value; Changed(); }
        }
    }

    public class CircularRange : NamedElement
    {
        private Color _fillColor = Color.LimeGreen;

        public float DistanceFromScale { get; set; }
        public double StartValue { get; set; }
        public double EndValue { get; set; }
        /// <summary>Width in percent of the dial's radius.</summary>
        public float StartWidth { get; set; }
        public float EndWidth { get; set; }
        public RangeGradientType FillGradientType { get; set; }
        public Color FillColor { get { return _fillColor; } set { _fillColor = value; } }
    }

    /// <summary>
    /// The scale of a dial. Angles are in degrees, clockwise from the bottom of the dial.
    /// </summary>
    public class CircularScale : NamedElement
    {
        private double _maximum = 100;

        public double Minimum { get; set; }
        public double Maximum { get { return _maximum; } set { _maximum = value; } }
        public float StartAngle { get; set; }
        public float SweepAngle { get; set; }

        internal float AngleOf(double value)
        {
            if (!(Maximum > Minimum))
                return StartAngle;
            value = Math.Max(Minimum, Math.Min(Maximum, value));
            return StartAngle + (float)((value - Minimum) / (Maximum - Minimum)) * SweepAngle;
        }
    }

    public class CircularGauge : NamedElement
    {
        private BackFrame _backFrame = new BackFrame();
        private GaugeLocation _location = new GaugeLocation();
        private GaugeLocation _pivotPoint = new GaugeLocation();
        private GaugeSize _size = new GaugeSize();
        private NamedCollection<CircularPointer> _pointers = new NamedCollection<CircularPointer>();
        private NamedCollection<CircularRange> _ranges = new NamedCollection<CircularRange>();
        private NamedCollection<CircularScale> _scales = new NamedCollection<CircularScale>();

        public BackFrame BackFrame { get { return _backFrame; } }
        /// <summary>Top left corner in percent of the container.</summary>
        public GaugeLocation Location { get { return _location; } }
        /// <summary>Size in percent of the container.</summary>
        public GaugeSize Size { get { return _size; } }
        /// <summary>Centre of the dial in percent of the gauge.</summary>
        public GaugeLocation PivotPoint { get { return _pivotPoint; } }
        public NamedCollection<CircularPointer> Pointers { get { return _pointers; } }
        public NamedCollection<CircularRange> Ranges { get { return _ranges; } }
        public NamedCollection<CircularScale> Scales { get { return _scales; } }

        internal override Control Owner
        {
            get { return base.Owner; }
            set
            {
                base.Owner = value;
                _pointers.Owner = value;
            }
        }
    }

    public class GaugeLabel : NamedElement
    {
        private string _text = "";
        private string _parent = "";
        private GaugeLocation _location = new GaugeLocation();
        private GaugeSize _size = new GaugeSize();
        private Color _textColor = Color.Black;
        private ContentAlignment _textAlignment = ContentAlignment.TopLeft;

        /// <summary>"CircularGauges.NAME" places the label in that gauge; empty, in the container.</summary>
        public string Parent { get { return _parent; } set { _parent = value; } }
        public GaugeLocation Location { get { return _location; } }
        public GaugeSize Size { get { return _size; } }
        public Color BackColor { get; set; }
        public Color TextColor { get { return _textColor; } set { _textColor = value; } }
        public Font Font { get; set; }
        public ContentAlignment TextAlignment { get { return _textAlignment; } set { _textAlignment = value; } }

        public string Text
        {
            get { return _text; }
            set { _text = value; Changed(); }
        }
    }

    public class GaugeContainer : Control, ISupportInitialize
    {
        private BackFrame _backFrame = new BackFrame();
        private NamedCollection<InputValue> _values = new NamedCollection<InputValue>();
        private NamedCollection<CircularGauge> _circularGauges = new NamedCollection<CircularGauge>();
        private NamedCollection<NumericIndicator> _numericIndicators = new NamedCollection<NumericIndicator>();
        private NamedCollection<GaugeLabel> _labels = new NamedCollection<GaugeLabel>();

        public GaugeContainer()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            _circularGauges.Owner = this;
            _labels.Owner = this;
        }

        public BackFrame BackFrame { get { return _backFrame; } }
        public bool InternalBackgroundPaint { get; set; }
        public NamedCollection<InputValue> Values { get { return _values; } }
        public NamedCollection<CircularGauge> CircularGauges { get { return _circularGauges; } }
        public NamedCollection<NumericIndicator> NumericIndicators { get { return _numericIndicators; } }
        public NamedCollection<GaugeLabel> Labels { get { return _labels; } }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            RectangleF bounds = ClientRectangle;
            foreach (CircularGauge gauge in _circularGauges)
                DrawGauge(g, gauge, Place(bounds, gauge.Location, gauge.Size));
            foreach (GaugeLabel label in _labels)
            {
                RectangleF parent = bounds;
                foreach (CircularGauge gauge in _circularGauges)
                {
                    if (label.Parent == "CircularGauges." + gauge.Name)
                        parent = Place(bounds, gauge.Location, gauge.Size);
                }
                DrawLabel(g, label, Place(parent, label.Location, label.Size));
            }
        }

        private static RectangleF Place(RectangleF parent, GaugeLocation location, GaugeSize size)
        {
            return new RectangleF(parent.X + parent.Width * location.X / 100, parent.Y + parent.Height * location.Y / 100,
                parent.Width * size.Width / 100, parent.Height * size.Height / 100);
        }

        // An angle of the scale (degrees clockwise from the bottom) as a point at radius from centre.
        private static PointF At(PointF centre, float radius, float angle)
        {
            double a = angle * Math.PI / 180;
            return new PointF(centre.X - radius * (float)Math.Sin(a), centre.Y + radius * (float)Math.Cos(a));
        }

        private void DrawGauge(Graphics g, CircularGauge gauge, RectangleF r)
        {
            float radius = Math.Min(r.Width, r.Height) / 2 * 0.95f;
            if (radius <= 0)
                return;
            PointF c = new PointF(r.X + r.Width * gauge.PivotPoint.X / 100, r.Y + r.Height * gauge.PivotPoint.Y / 100);
            // FrameShape and FrameStyle are ignored in this stub, so every gauge gets the same
            // white disc with a grey rim, whereas the Dundas gauge draws the frame that FrameShape
            // names.
            g.FillEllipse(Brushes.White, c.X - radius, c.Y - radius, 2 * radius, 2 * radius);
            g.DrawEllipse(Pens.Gray, c.X - radius, c.Y - radius, 2 * radius, 2 * radius);
            if (gauge.Scales.Count == 0)
                return;
            CircularScale scale = gauge.Scales[0];
            float scaleRadius = radius * 0.85f;
            // DrawArc counts from the right; the scale counts from the bottom.
            RectangleF arc = new RectangleF(c.X - scaleRadius, c.Y - scaleRadius, 2 * scaleRadius, 2 * scaleRadius);
            g.DrawArc(Pens.Black, arc, scale.StartAngle + 90, scale.SweepAngle);
            foreach (CircularRange range in gauge.Ranges)
            {
                float start = scale.AngleOf(range.StartValue);
                float end = scale.AngleOf(range.EndValue);
                // Only StartWidth sets the band in this stub; EndWidth and DistanceFromScale are
                // ignored. The Dundas range tapers from its start width to its end width and sits
                // DistanceFromScale away from the scale.
                float width = Math.Max(radius * range.StartWidth / 100, 1);
                RectangleF rr = new RectangleF(arc.X + width, arc.Y + width, arc.Width - 2 * width, arc.Height - 2 * width);
                if (end > start && rr.Width > 0)
                {
                    using (Pen p = new Pen(range.FillColor, width))
                        g.DrawArc(p, rr, start + 90, end - start);
                }
            }
            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Center;
                PointF pMin = At(c, radius * 0.7f, scale.StartAngle);
                PointF pMax = At(c, radius * 0.7f, scale.StartAngle + scale.SweepAngle);
                g.DrawString(scale.Minimum.ToString(), Font, Brushes.Black, pMin, sf);
                g.DrawString(scale.Maximum.ToString(), Font, Brushes.Black, pMax, sf);
            }
            foreach (CircularPointer pointer in gauge.Pointers)
            {
                if (!pointer.Visible)
                    continue;
                // In this stub every needle is a plain black line that ignores NeedleStyle and
                // FillColor, unlike the Dundas pointer, which is drawn in that style and colour.
                using (Pen p = new Pen(Color.Black, Math.Max(radius / 40, 2)))
                    g.DrawLine(p, c, At(c, scaleRadius, scale.AngleOf(pointer.Value)));
                g.FillEllipse(Brushes.Black, c.X - 4, c.Y - 4, 8, 8);
            }
        }

        private void DrawLabel(Graphics g, GaugeLabel label, RectangleF r)
        {
            if (r.Width <= 0 || r.Height <= 0)
                return;
            if (label.BackColor.A != 0)
            {
                using (SolidBrush b = new SolidBrush(label.BackColor))
                    g.FillRectangle(b, r);
            }
            if (string.IsNullOrEmpty(label.Text))
                return;
            Font given = label.Font ?? Font;
            // The text is made small enough to fit the height of its box.
            float size = Math.Max(Math.Min(given.GetHeight(g), r.Height) * 0.75f, 1);
            using (Font f = new Font(given.FontFamily, size, given.Style, GraphicsUnit.Pixel))
            using (SolidBrush b = new SolidBrush(label.TextColor))
            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = Chart.HorizontalOf(label.TextAlignment);
                sf.LineAlignment = label.TextAlignment == ContentAlignment.MiddleLeft || label.TextAlignment == ContentAlignment.MiddleCenter
                    || label.TextAlignment == ContentAlignment.MiddleRight ? StringAlignment.Center
                    : label.TextAlignment == ContentAlignment.BottomLeft || label.TextAlignment == ContentAlignment.BottomCenter
                    || label.TextAlignment == ContentAlignment.BottomRight ? StringAlignment.Far : StringAlignment.Near;
                g.DrawString(label.Text, f, b, r, sf);
            }
        }
    }
}
