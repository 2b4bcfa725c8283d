// Stand-in for a renderer: a plain replacement of the Dundas chart control (Chart) that frmChart
// uses. It binds, finds and averages the data for real, and draws each series as a plain line in its
// chart area between the axis minimum and maximum, with the titles and legend as text; it saves and
// print-previews that drawing. No styling, 3-D or animation. It is not the real control.
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace Dundas.Charting.WinControl
{
    public class Chart : Control, ISupportInitialize
    {
        public delegate void CursorEventHandler(object sender, CursorEventArgs e);

        /// <summary>Raised when a click on a chart area moves its X cursor (CursorX.UserEnabled).</summary>
        public event CursorEventHandler CursorPositionChanged;

        private NamedCollection<ChartArea> _chartAreas = new NamedCollection<ChartArea>();
        private NamedCollection<Series> _series = new NamedCollection<Series>();
        private NamedCollection<Legend> _legends = new NamedCollection<Legend>();
        private TitleCollection _titles = new TitleCollection();
        private BorderSkin _borderSkin = new BorderSkin();
        private DataManipulator _dataManipulator;
        private ChartPrinting _printing;

        public Chart()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            _chartAreas.Owner = this;
            _dataManipulator = new DataManipulator(this);
            _printing = new ChartPrinting(this);
        }

        public Color BackGradientEndColor { get; set; }
        public ChartImageAlign BackImageAlign { get; set; }
        public Color BorderLineColor { get; set; }
        public ChartDashStyle BorderLineStyle { get; set; }
        public BorderSkin BorderSkin { get { return _borderSkin; } }
        public ChartColorPalette Palette { get; set; }
        public NamedCollection<ChartArea> ChartAreas { get { return _chartAreas; } }
        public NamedCollection<Series> Series { get { return _series; } }
        public NamedCollection<Legend> Legends { get { return _legends; } }
        public TitleCollection Titles { get { return _titles; } }
        public DataManipulator DataManipulator { get { return _dataManipulator; } }
        public ChartPrinting Printing { get { return _printing; } }
        /// <summary>A DataSet (its first table), DataTable or DataView that DataBind reads.</summary>
        public object DataSource { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// Refills the points of each series that names its columns (ValueMemberX, ValueMembersY)
        /// from the rows of DataSource, in their order. Times become OLE Automation dates; a row
        /// with an empty value gives no point.
        /// </summary>
        public void DataBind()
        {
            DataView rows;
            if (DataSource is DataSet)
                rows = ((DataSet)DataSource).Tables[0].DefaultView;
            else if (DataSource is DataTable)
                rows = ((DataTable)DataSource).DefaultView;
            else
                rows = (DataView)DataSource;
            foreach (Series s in _series)
            {
                if (string.IsNullOrEmpty(s.ValueMemberX) || string.IsNullOrEmpty(s.ValueMembersY))
                    continue;
                string[] yNames = s.ValueMembersY.Split(',');
                s.Points.Clear();
                foreach (DataRowView row in rows)
                {
                    object x = row[s.ValueMemberX];
                    double[] ys = new double[yNames.Length];
                    bool empty = x == DBNull.Value;
                    for (int i = 0; i < yNames.Length && !empty; i++)
                    {
                        object y = row[yNames[i].Trim()];
                        empty = y == DBNull.Value;
                        if (!empty)
                            ys[i] = ToDouble(y);
                    }
                    if (!empty)
                        s.Points.Add(new DataPoint(ToDouble(x), ys));
                }
            }
        }

        private static double ToDouble(object value)
        {
            if (value is DateTime)
                return ((DateTime)value).ToOADate();
            return Convert.ToDouble(value);
        }

        /// <summary>
        /// Writes the chart as drawn at its present size. Bmp, Jpeg, Gif, Png and Tiff are written by
        /// System.Drawing; Emf through a recorded metafile, and NotSupportedException where
        /// System.Drawing cannot record one (Mono); Svg is an SVG file holding the drawing as an
        /// embedded PNG.
        /// </summary>
        public void SaveAsImage(string fileName, ChartImageFormat format)
        {
            Rectangle bounds = new Rectangle(0, 0, Math.Max(Width, 1), Math.Max(Height, 1));
            if (format == ChartImageFormat.Emf)
            {
                using (Bitmap refBmp = new Bitmap(1, 1))
                using (Graphics refG = Graphics.FromImage(refBmp))
                {
                    IntPtr hdc = refG.GetHdc();
                    try
                    {
                        using (Metafile mf = new Metafile(fileName, hdc, bounds, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual))
                        using (Graphics g = Graphics.FromImage(mf))
                        {
                            Draw(g, bounds, false);
                        }
                    }
                    finally
                    {
                        refG.ReleaseHdc(hdc);
                    }
                }
                // Mono's System.Drawing records no metafile: it leaves an empty file.
                if (new FileInfo(fileName).Length == 0)
                {
                    File.Delete(fileName);
                    throw new NotSupportedException("System.Drawing cannot write EMF files on this system.");
                }
                return;
            }
            using (Bitmap bmp = new Bitmap(bounds.Width, bounds.Height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    Draw(g, bounds, false);
                }
                switch (format)
                {
                    case ChartImageFormat.Jpeg: bmp.Save(fileName, ImageFormat.Jpeg); break;
                    case ChartImageFormat.Gif: bmp.Save(fileName, ImageFormat.Gif); break;
                    case ChartImageFormat.Png: bmp.Save(fileName, ImageFormat.Png); break;
                    case ChartImageFormat.Tiff: bmp.Save(fileName, ImageFormat.Tiff); break;
                    case ChartImageFormat.Svg:
                        using (MemoryStream png = new MemoryStream())
                        {
                            bmp.Save(png, ImageFormat.Png);
                            File.WriteAllText(fileName, "<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\""
                                + " width=\"" + bounds.Width + "\" height=\"" + bounds.Height + "\">"
                                + "<image width=\"" + bounds.Width + "\" height=\"" + bounds.Height
                                + "\" xlink:href=\"data:image/png;base64," + Convert.ToBase64String(png.ToArray()) + "\"/></svg>");
                        }
                        break;
                    default: bmp.Save(fileName, ImageFormat.Bmp); break;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics, ClientRectangle, true);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;
            foreach (ChartArea area in _chartAreas)
            {
                if (area.CursorX.UserEnabled && area.PlotRect.Contains(e.X, e.Y))
                {
                    area.CursorX.SetCursorPixelPosition(new PointF(e.X, e.Y), true);
                    if (CursorPositionChanged != null)
                        CursorPositionChanged(this, new CursorEventArgs(area.CursorX.Position));
                    break;
                }
            }
        }

        /// <summary>
        /// Draws the chart into bounds: the titles from the top, an enabled legend as a row of series
        /// names, then the chart areas. onScreen keeps each area's place for the cursors.
        /// </summary>
        internal void Draw(Graphics g, Rectangle bounds, bool onScreen)
        {
            if (BackColor.A != 0)
            {
                using (SolidBrush b = new SolidBrush(BackColor))
                    g.FillRectangle(b, bounds);
            }
            float top = bounds.Top + 2;
            foreach (Title t in _titles)
            {
                if (string.IsNullOrEmpty(t.Text))
                    continue;
                Font f = t.Font ?? Font;
                SizeF size = g.MeasureString(t.Text, f, bounds.Width);
                using (StringFormat sf = new StringFormat())
                {
                    sf.Alignment = HorizontalOf(t.Alignment);
                    g.DrawString(t.Text, f, Brushes.Black, new RectangleF(bounds.Left, top, bounds.Width, size.Height), sf);
                }
                top += size.Height;
            }
            foreach (Legend legend in _legends)
            {
                if (!legend.Enabled)
                    continue;
                RectangleF r = legend.Position.Auto ? new RectangleF(bounds.Left, top, bounds.Width, Font.GetHeight(g) + 4)
                    : legend.Position.ToRectangle(bounds);
                if (legend.BackColor.A != 0)
                {
                    using (SolidBrush b = new SolidBrush(legend.BackColor))
                        g.FillRectangle(b, r);
                }
                float x = r.Left + 2;
                foreach (Series s in _series)
                {
                    if (!s.Enabled)
                        continue;
                    string text = string.IsNullOrEmpty(s.LegendText) ? s.Name : s.LegendText;
                    using (SolidBrush b = new SolidBrush(LineColor(s)))
                        g.DrawString(text, Font, b, x, r.Top + 2);
                    x += g.MeasureString(text, Font).Width + 10;
                }
                if (legend.Position.Auto)
                    top += r.Height;
            }
            int autoCount = 0;
            foreach (ChartArea area in _chartAreas)
            {
                if (area.Position.Auto)
                    autoCount++;
            }
            float autoHeight = autoCount > 0 ? (bounds.Bottom - top) / autoCount : 0;
            foreach (ChartArea area in _chartAreas)
            {
                RectangleF r;
                if (area.Position.Auto)
                {
                    r = new RectangleF(bounds.Left, top, bounds.Width, autoHeight);
                    top += autoHeight;
                }
                else
                    r = area.Position.ToRectangle(bounds);
                DrawArea(g, area, r, onScreen);
            }
            if (BorderLineColor.A != 0)
            {
                using (Pen p = new Pen(BorderLineColor))
                    g.DrawRectangle(p, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            }
        }

        private void DrawArea(Graphics g, ChartArea area, RectangleF r, bool onScreen)
        {
            if (onScreen)
                area.PlotRect = RectangleF.Empty;
            if (r.Width <= 0 || r.Height <= 0)
                return;
            List<Series> shown = new List<Series>();
            bool xIsDate = false;
            foreach (Series s in _series)
            {
                if (s.ChartArea == area.Name || (s.ChartArea == "" && _chartAreas.IndexOf(area) == 0))
                {
                    if (s.Enabled)
                        shown.Add(s);
                    xIsDate |= s.XValueType == ChartValueTypes.DateTime;
                }
            }
            Font yFont = area.AxisY.LabelStyle.Font ?? Font;
            Font xFont = area.AxisX.LabelStyle.Font ?? Font;
            Font titleFont = area.AxisY.TitleFont ?? Font;
            // Only the two end values of each axis are labelled in this stub, while the Dundas
            // chart labels its axes at each interval and draws grid lines and tick marks.
            float left = 4 + (area.AxisY.LabelStyle.Enabled ? g.MeasureString("-00000.00", yFont).Width : 0);
            float top = 6 + (!string.IsNullOrEmpty(area.AxisY.Title) ? titleFont.GetHeight(g) : 0);
            float bottom = 4 + (area.AxisX.LabelStyle.Enabled ? xFont.GetHeight(g) + 2 : 0);
            RectangleF plot = new RectangleF(r.Left + left, r.Top + top, r.Width - left - 12, r.Height - top - bottom);
            if (plot.Width <= 0 || plot.Height <= 0)
                return;

            // The ranges: the axis minimum and maximum where set, else those of the data; on X the
            // view, where set, picks the part shown.
            double xMin, xMax, yMin, yMax;
            Range(area.AxisX, shown, true, out xMin, out xMax);
            Range(area.AxisY, shown, false, out yMin, out yMax);
            AxisDataView view = area.AxisX.View;
            if (!double.IsNaN(view.Size) && view.Size > 0)
            {
                double start = double.IsNaN(view.Position) ? xMin : view.Position;
                try
                {
                    xMax = AxisDataView.AddInterval(start, view.Size, view.SizeType);
                }
                catch (ArgumentException)
                {
                    xMax = start + view.Size;
                }
                xMin = start;
            }
            else if (!double.IsNaN(view.Position))
            {
                xMax = view.Position + (xMax - xMin);
                xMin = view.Position;
            }
            if (!(xMax > xMin))
                xMax = xMin + 1;
            if (onScreen)
            {
                area.PlotRect = plot;
                area.XMin = xMin;
                area.XMax = xMax;
                area.YMin = yMin;
                area.YMax = yMax;
            }

            if (area.BackColor.A != 0)
            {
                using (SolidBrush b = new SolidBrush(area.BackColor))
                    g.FillRectangle(b, plot);
            }
            GraphicsState state = g.Save();
            g.SetClip(plot);
            foreach (StripLine strip in area.AxisY.StripLines)
            {
                float y1 = YPixel(strip.IntervalOffset + strip.StripWidth, plot, yMin, yMax);
                float y2 = YPixel(strip.IntervalOffset, plot, yMin, yMax);
                using (SolidBrush b = new SolidBrush(strip.BackColor))
                    g.FillRectangle(b, plot.Left, y1, plot.Width, Math.Max(y2 - y1, 1));
            }
            foreach (Series s in shown)
            {
                // Only the points shown and their neighbours outside the view are drawn.
                List<PointF> line = new List<PointF>();
                for (int i = 0; i < s.Points.Count; i++)
                {
                    if (Inside(s.Points, i, xMin, xMax) || Inside(s.Points, i - 1, xMin, xMax) || Inside(s.Points, i + 1, xMin, xMax))
                    {
                        DataPoint pt = s.Points[i];
                        line.Add(new PointF((float)(plot.Left + (pt.XValue - xMin) / (xMax - xMin) * plot.Width),
                            YPixel(pt.YValues[0], plot, yMin, yMax)));
                    }
                }
                using (Pen p = new Pen(LineColor(s), Math.Max(s.BorderWidth, 1)))
                {
                    if (line.Count > 1)
                        g.DrawLines(p, line.ToArray());
                    else if (line.Count == 1)
                        g.DrawRectangle(p, line[0].X - 1, line[0].Y - 1, 2, 2);
                }
            }
            if (!double.IsNaN(area.CursorX.Position))
            {
                float x = (float)(plot.Left + (area.CursorX.Position - xMin) / (xMax - xMin) * plot.Width);
                using (Pen p = new Pen(area.CursorX.LineColor))
                    g.DrawLine(p, x, plot.Top, x, plot.Bottom);
            }
            g.Restore(state);

            using (Pen p = new Pen(area.AxisX.LineColor))
                g.DrawLine(p, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
            using (Pen p = new Pen(area.AxisY.LineColor))
                g.DrawLine(p, plot.Left, plot.Top, plot.Left, plot.Bottom);
            if (!string.IsNullOrEmpty(area.AxisY.Title))
                g.DrawString(area.AxisY.Title, titleFont, Brushes.Black, r.Left + 2, r.Top + 2);
            if (area.AxisY.LabelStyle.Enabled)
            {
                using (SolidBrush b = new SolidBrush(area.AxisY.LabelStyle.FontColor))
                using (StringFormat sf = new StringFormat())
                {
                    sf.Alignment = StringAlignment.Far;
                    float h = yFont.GetHeight(g);
                    g.DrawString(yMax.ToString(area.AxisY.LabelStyle.Format), yFont, b, new RectangleF(r.Left, plot.Top - h / 2, plot.Left - r.Left - 4, h), sf);
                    g.DrawString(yMin.ToString(area.AxisY.LabelStyle.Format), yFont, b, new RectangleF(r.Left, plot.Bottom - h / 2, plot.Left - r.Left - 4, h), sf);
                }
            }
            if (area.AxisX.LabelStyle.Enabled)
            {
                string format = area.AxisX.LabelStyle.Format;
                string first = xIsDate ? DateTime.FromOADate(xMin).ToString(format) : xMin.ToString(format);
                string last = xIsDate ? DateTime.FromOADate(xMax).ToString(format) : xMax.ToString(format);
                using (SolidBrush b = new SolidBrush(area.AxisX.LabelStyle.FontColor))
                {
                    g.DrawString(first, xFont, b, plot.Left, plot.Bottom + 2);
                    g.DrawString(last, xFont, b, plot.Right - g.MeasureString(last, xFont).Width, plot.Bottom + 2);
                }
            }
        }

        private static bool Inside(DataPointCollection points, int i, double min, double max)
        {
            return i >= 0 && i < points.Count && points[i].XValue >= min && points[i].XValue <= max;
        }

        private static float YPixel(double y, RectangleF plot, double min, double max)
        {
            return (float)(plot.Bottom - (y - min) / (max - min) * plot.Height);
        }

        /// <summary>
        /// In this stub, unset limits are the exact data extremes; the Dundas chart instead widens
        /// the limits it picks itself outward to round interval steps.
        /// </summary>
        private static void Range(Axis axis, List<Series> shown, bool x, out double min, out double max)
        {
            double dataMin = double.MaxValue, dataMax = double.MinValue;
            foreach (Series s in shown)
            {
                foreach (DataPoint pt in s.Points)
                {
                    double v = x ? pt.XValue : pt.YValues[0];
                    dataMin = Math.Min(dataMin, v);
                    dataMax = Math.Max(dataMax, v);
                }
            }
            if (dataMin > dataMax)
            {
                dataMin = 0;
                dataMax = 1;
            }
            else if (axis.StartFromZero)
            {
                dataMin = Math.Min(dataMin, 0);
                dataMax = Math.Max(dataMax, 0);
            }
            min = double.IsNaN(axis.Minimum) ? dataMin : axis.Minimum;
            max = double.IsNaN(axis.Maximum) ? dataMax : axis.Maximum;
            if (!(max > min))
            {
                min -= 1;
                max = min + 2;
            }
        }

        private static Color LineColor(Series s)
        {
            return s.Color.IsEmpty ? Color.Black : s.Color;
        }

        internal static StringAlignment HorizontalOf(ContentAlignment a)
        {
            if (a == ContentAlignment.TopLeft || a == ContentAlignment.MiddleLeft || a == ContentAlignment.BottomLeft)
                return StringAlignment.Near;
            if (a == ContentAlignment.TopRight || a == ContentAlignment.MiddleRight || a == ContentAlignment.BottomRight)
                return StringAlignment.Far;
            return StringAlignment.Center;
        }
    }

    public class DataManipulator
    {
        private ChartStatistics _statistics;

        internal DataManipulator(Chart chart)
        {
            _statistics = new ChartStatistics(chart);
        }

        public ChartStatistics Statistics { get { return _statistics; } }
    }

    public class ChartStatistics
    {
        private Chart _chart;

        internal ChartStatistics(Chart chart)
        {
            _chart = chart;
        }

        /// <summary>The mean of the first Y values of the named series; NaN when it has no point.</summary>
        public double Mean(string seriesName)
        {
            DataPointCollection points = _chart.Series[seriesName].Points;
            double sum = 0;
            foreach (DataPoint pt in points)
                sum += pt.YValues[0];
            return sum / points.Count;
        }
    }

    public class ChartPrinting
    {
        private Chart _chart;

        internal ChartPrinting(Chart chart)
        {
            _chart = chart;
        }

        /// <summary>Shows a print preview of the chart drawn into the page margins.</summary>
        public void PrintPreview()
        {
            using (PrintDocument doc = new PrintDocument())
            using (PrintPreviewDialog dlg = new PrintPreviewDialog())
            {
                doc.PrintPage += new PrintPageEventHandler(PrintPage);
                dlg.Document = doc;
                dlg.ShowDialog(_chart.FindForm());
            }
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            _chart.Draw(e.Graphics, e.MarginBounds, false);
            e.HasMorePages = false;
        }
    }
}
