/*
 * Shows a collector's channel readings in one form with three tabs: a multi-area time chart, a
 * read-only data grid, and circular gauges next to an alarm log list. Init stores the collector
 * and data set, builds the chart titles and chooses monitor or query mode. uf_Refresh then
 * rebuilds the gauges, chart areas and series, binds dsGroup, and sets each Y axis, the grid
 * columns and the statistics. In monitor mode AddPoint appends each live sample to the series, the
 * gauges and the grid table. Channel index i links list items, areas, series, fmtValue and the
 * visibility arrays, and CursorXMinValue and AlignChartIndex gate every cursor handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Dundas.Gauges.WinControl;
using Dundas.Charting.WinControl;

namespace BelvoRia
{
	public class frmChart : Form
	{	
        #region 变量
        /// <summary>
        /// Container created in InitializeComponent. contextMenuStrip1 and imageList1 are
        /// constructed with it, so Dispose releases them through this container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        //定义数据集
        private DataSet dsGrid = new DataSet();
        /// <summary>
        /// Toolbar images. Keys are set in InitializeComponent, and only the seventh image has a
        /// named key.
        /// </summary>
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// Each toolbar button carries a Tag string, set in InitializeComponent.
        /// toolBar1_ButtonClick switches on that tag, not on the field name, so renaming a field
        /// changes nothing but editing a tag does.
        /// </summary>
        private System.Windows.Forms.ToolBarButton tbbExport;
        private System.Windows.Forms.ToolBarButton tbbPrint;
        private System.Windows.Forms.ToolBarButton tbbOption;
        private System.Windows.Forms.ToolBarButton tbbParse;
        private System.Windows.Forms.ToolBarButton tbbExit;
        private System.Windows.Forms.ToolBarButton tbbRefresh;
        /// <summary>
        /// Page order matters. Index 0 is the chart page, index 1 the grid page and index 2 the
        /// gauge page. Code tests SelectedIndex against 0 and 2, and buttonExport_Click tests the
        /// page names.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        /// <summary>
        /// In monitor mode SetShowMode disables only the button tagged "Refresh". In query mode it
        /// enables all of them.
        /// </summary>
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// One checkable item per channel, in 通道集合 order. Checking or unchecking an item shows or
        /// collapses the chart area with the same index through listView1_ItemCheck.
        /// </summary>
        private System.Windows.Forms.ListView listView1;
        /// <summary>
        /// The eight headers, in the order added, define the SubItems indexes the code uses: 2 is
        /// the value at the cursor, 3 the unit, 4 the cursor time, and 5, 6 and 7 the max, min and
        /// average.
        /// </summary>
        private System.Windows.Forms.ColumnHeader routeid;
        private System.Windows.Forms.ColumnHeader routename;
        private System.Windows.Forms.ColumnHeader selectedvalue;
        private System.Windows.Forms.ColumnHeader unit;
        private System.Windows.Forms.ColumnHeader collectdate;
        private System.Windows.Forms.ColumnHeader maxvalue;
        private System.Windows.Forms.ColumnHeader minvalue;
        private System.Windows.Forms.ColumnHeader averagevalue;
        private System.Windows.Forms.Panel pnlRT;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtReal03;
        private System.Windows.Forms.TextBox txtReal02;
        private System.Windows.Forms.TextBox txtReal01;
        private System.Windows.Forms.Label lblReal03;
        private System.Windows.Forms.Label lblReal02;
        private System.Windows.Forms.Label lblReal01;
        private System.Windows.Forms.TextBox txtRealTime;
        private System.Windows.Forms.Label lblRealTime;
        private System.Windows.Forms.Label lblUnit03;
        private System.Windows.Forms.Label lblUnit02;
        private System.Windows.Forms.Label lblUnit01;
        /// <summary>
        /// Attached to listView2 only. Its Save and Clear items write the list to a text file or
        /// empty it.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem StripMenuItemSave;
        private System.Windows.Forms.ToolStripMenuItem StripMenuItemClear;
        /// <summary>
        /// Hosts gaugeContainer1 in its first panel and listView2 in its second. The whole
        /// container sits on the third tab page.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Gauges and their labels are created per channel in SetAnalogMeterView. They are later
        /// found again by channel name in SetAnalogMeterValue.
        /// </summary>
        private Dundas.Gauges.WinControl.GaugeContainer gaugeContainer1;
        /// <summary>
        /// Alarm log list with three columns. Its rows are written tab-separated by exportToTxt and
        /// removed by StripMenuItemClear_Click.
        /// </summary>
        private System.Windows.Forms.ListView listView2;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        //当前坐标轴光标坐标(时间坐标)
        //在曲线主窗口中，记录当前光标定位的记录位置
        private double CursorXMaxValue = -1;//真实数据最后一点时间
        /// <summary>
        /// Both cursor bounds hold OLE Automation dates, the same double form as the series X
        /// values. While the minimum is negative, the mouse, keyboard and cursor-change handlers
        /// return without doing anything.
        /// </summary>
        private double CursorXMinValue = -1;//真实数据开始时间
        //对齐操作
        private int AlignChartIndex = -1;//锚定曲线(显示时间轴标尺)
        //上次鼠标位置
        private PointF PreSavePoint = new PointF(0, 0);
        //数据表
        private System.Windows.Forms.DataGrid dataGrid1;
        //图表控件
        private Dundas.Charting.WinControl.Chart chart1;
        #endregion

        /// <summary>
        /// Only builds the designer controls. Init and then uf_Refresh must run before data is
        /// shown, because objCollector, fmtValue and the area arrays stay null until Init.
        /// </summary>
        public frmChart()
		{
			//初始化属性
            InitializeComponent();
		}

		/// <summary>
		/// Standard dispose pattern. Designer components are released only on an explicit dispose
		/// (disposing is true), never from the finalizer path.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Runs in both paths. The Form base class then disposes the child controls, including
			// the chart and gauge container.
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmChart));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.gaugeContainer1 = new Dundas.Gauges.WinControl.GaugeContainer();
            this.listView2 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.StripMenuItemSave = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuItemClear = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.tbbRefresh = new System.Windows.Forms.ToolBarButton();
            this.tbbExport = new System.Windows.Forms.ToolBarButton();
            this.tbbPrint = new System.Windows.Forms.ToolBarButton();
            this.tbbOption = new System.Windows.Forms.ToolBarButton();
            this.tbbAlarmLimit = new System.Windows.Forms.ToolBarButton();
            this.tbbParse = new System.Windows.Forms.ToolBarButton();
            this.toolBarLimitLine = new System.Windows.Forms.ToolBarButton();
            this.tbbExit = new System.Windows.Forms.ToolBarButton();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.lblEndTime = new System.Windows.Forms.Label();
            this.lblBegTime = new System.Windows.Forms.Label();
            this.chart1 = new Dundas.Charting.WinControl.Chart();
            this.picGuide = new System.Windows.Forms.PictureBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.dataGrid1 = new System.Windows.Forms.DataGrid();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlRT = new System.Windows.Forms.Panel();
            this.lblUnit03 = new System.Windows.Forms.Label();
            this.lblUnit02 = new System.Windows.Forms.Label();
            this.lblUnit01 = new System.Windows.Forms.Label();
            this.txtRealTime = new System.Windows.Forms.TextBox();
            this.lblRealTime = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtReal03 = new System.Windows.Forms.TextBox();
            this.txtReal02 = new System.Windows.Forms.TextBox();
            this.txtReal01 = new System.Windows.Forms.TextBox();
            this.lblReal03 = new System.Windows.Forms.Label();
            this.lblReal02 = new System.Windows.Forms.Label();
            this.lblReal01 = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.routeid = new System.Windows.Forms.ColumnHeader();
            this.routename = new System.Windows.Forms.ColumnHeader();
            this.selectedvalue = new System.Windows.Forms.ColumnHeader();
            this.unit = new System.Windows.Forms.ColumnHeader();
            this.collectdate = new System.Windows.Forms.ColumnHeader();
            this.maxvalue = new System.Windows.Forms.ColumnHeader();
            this.minvalue = new System.Windows.Forms.ColumnHeader();
            this.averagevalue = new System.Windows.Forms.ColumnHeader();
            this.lblPrompt = new System.Windows.Forms.Label();
            this.dtEnd = new System.Windows.Forms.DateTimePicker();
            this.dtBeg = new System.Windows.Forms.DateTimePicker();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gaugeContainer1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picGuide)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.tabPage3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlRT.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.AccessibleDescription = null;
            this.splitContainer1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer1.BackgroundImage = null;
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.Font = null;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.AccessibleDescription = null;
            this.splitContainer1.Panel1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.BackgroundImage = null;
            this.splitContainer1.Panel1.Controls.Add(this.gaugeContainer1);
            this.splitContainer1.Panel1.Font = null;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AccessibleDescription = null;
            this.splitContainer1.Panel2.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.BackgroundImage = null;
            this.splitContainer1.Panel2.Controls.Add(this.listView2);
            this.splitContainer1.Panel2.Font = null;
            // 
            // gaugeContainer1
            // 
            this.gaugeContainer1.AccessibleDescription = null;
            this.gaugeContainer1.AccessibleName = null;
            resources.ApplyResources(this.gaugeContainer1, "gaugeContainer1");
            this.gaugeContainer1.BackColor = System.Drawing.Color.Transparent;
            this.gaugeContainer1.BackFrame.FrameShape = Dundas.Gauges.WinControl.BackFrameShape.Rectangular;
            this.gaugeContainer1.BackFrame.FrameStyle = Dundas.Gauges.WinControl.BackFrameStyle.None;
            this.gaugeContainer1.InternalBackgroundPaint = false;
            this.gaugeContainer1.Name = "gaugeContainer1";
            Dundas.Gauges.WinControl.InputValue inputValue1 = new Dundas.Gauges.WinControl.InputValue();
            inputValue1.Name = "Default";
            this.gaugeContainer1.Values.Add(inputValue1);
            // 
            // listView2
            // 
            this.listView2.AccessibleDescription = null;
            this.listView2.AccessibleName = null;
            resources.ApplyResources(this.listView2, "listView2");
            this.listView2.BackgroundImage = null;
            this.listView2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.listView2.ContextMenuStrip = this.contextMenuStrip1;
            this.listView2.Font = null;
            this.listView2.FullRowSelect = true;
            this.listView2.Name = "listView2";
            this.listView2.UseCompatibleStateImageBehavior = false;
            this.listView2.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.AccessibleDescription = null;
            this.contextMenuStrip1.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.BackgroundImage = null;
            this.contextMenuStrip1.Font = null;
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StripMenuItemSave,
            this.StripMenuItemClear});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            // 
            // StripMenuItemSave
            // 
            this.StripMenuItemSave.AccessibleDescription = null;
            this.StripMenuItemSave.AccessibleName = null;
            resources.ApplyResources(this.StripMenuItemSave, "StripMenuItemSave");
            this.StripMenuItemSave.BackgroundImage = null;
            this.StripMenuItemSave.Name = "StripMenuItemSave";
            this.StripMenuItemSave.ShortcutKeyDisplayString = null;
            this.StripMenuItemSave.Click += new System.EventHandler(this.StripMenuItemSave_Click);
            // 
            // StripMenuItemClear
            // 
            this.StripMenuItemClear.AccessibleDescription = null;
            this.StripMenuItemClear.AccessibleName = null;
            resources.ApplyResources(this.StripMenuItemClear, "StripMenuItemClear");
            this.StripMenuItemClear.BackgroundImage = null;
            this.StripMenuItemClear.Name = "StripMenuItemClear";
            this.StripMenuItemClear.ShortcutKeyDisplayString = null;
            this.StripMenuItemClear.Click += new System.EventHandler(this.StripMenuItemClear_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "");
            this.imageList1.Images.SetKeyName(6, "UseLimitLine.png");
            // 
            // toolBar1
            // 
            this.toolBar1.AccessibleDescription = null;
            this.toolBar1.AccessibleName = null;
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.BackgroundImage = null;
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tbbRefresh,
            this.tbbExport,
            this.tbbPrint,
            this.tbbOption,
            this.tbbAlarmLimit,
            this.tbbParse,
            this.toolBarLimitLine,
            this.tbbExit});
            this.toolBar1.Font = null;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // tbbRefresh
            // 
            resources.ApplyResources(this.tbbRefresh, "tbbRefresh");
            this.tbbRefresh.Name = "tbbRefresh";
            this.tbbRefresh.Tag = "Refresh";
            // 
            // tbbExport
            // 
            resources.ApplyResources(this.tbbExport, "tbbExport");
            this.tbbExport.Name = "tbbExport";
            this.tbbExport.Tag = "Export";
            // 
            // tbbPrint
            // 
            resources.ApplyResources(this.tbbPrint, "tbbPrint");
            this.tbbPrint.Name = "tbbPrint";
            this.tbbPrint.Tag = "Print";
            // 
            // tbbOption
            // 
            resources.ApplyResources(this.tbbOption, "tbbOption");
            this.tbbOption.Name = "tbbOption";
            this.tbbOption.Tag = "Option";
            // 
            // tbbAlarmLimit
            // 
            resources.ApplyResources(this.tbbAlarmLimit, "tbbAlarmLimit");
            this.tbbAlarmLimit.Name = "tbbAlarmLimit";
            this.tbbAlarmLimit.Tag = "AlarmLimit";
            // 
            // tbbParse
            // 
            resources.ApplyResources(this.tbbParse, "tbbParse");
            this.tbbParse.Name = "tbbParse";
            this.tbbParse.Tag = "Parse";
            // 
            // toolBarLimitLine
            // 
            resources.ApplyResources(this.toolBarLimitLine, "toolBarLimitLine");
            this.toolBarLimitLine.Name = "toolBarLimitLine";
            this.toolBarLimitLine.Tag = "LimitLine";
            // 
            // tbbExit
            // 
            resources.ApplyResources(this.tbbExit, "tbbExit");
            this.tbbExit.Name = "tbbExit";
            this.tbbExit.Tag = "Exit";
            // 
            // tabControl1
            // 
            this.tabControl1.AccessibleDescription = null;
            this.tabControl1.AccessibleName = null;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.BackgroundImage = null;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Font = null;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.AccessibleDescription = null;
            this.tabPage1.AccessibleName = null;
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.BackgroundImage = null;
            this.tabPage1.Controls.Add(this.lblEndTime);
            this.tabPage1.Controls.Add(this.lblBegTime);
            this.tabPage1.Controls.Add(this.chart1);
            this.tabPage1.Controls.Add(this.picGuide);
            this.tabPage1.Font = null;
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // lblEndTime
            // 
            this.lblEndTime.AccessibleDescription = null;
            this.lblEndTime.AccessibleName = null;
            resources.ApplyResources(this.lblEndTime, "lblEndTime");
            this.lblEndTime.BackColor = System.Drawing.Color.White;
            this.lblEndTime.Font = null;
            this.lblEndTime.Name = "lblEndTime";
            // 
            // lblBegTime
            // 
            this.lblBegTime.AccessibleDescription = null;
            this.lblBegTime.AccessibleName = null;
            resources.ApplyResources(this.lblBegTime, "lblBegTime");
            this.lblBegTime.BackColor = System.Drawing.Color.White;
            this.lblBegTime.Font = null;
            this.lblBegTime.Name = "lblBegTime";
            // 
            // chart1
            // 
            this.chart1.AccessibleDescription = null;
            this.chart1.AccessibleName = null;
            resources.ApplyResources(this.chart1, "chart1");
            this.chart1.BackColor = System.Drawing.Color.Transparent;
            this.chart1.BackGradientEndColor = System.Drawing.Color.Transparent;
            this.chart1.BackImageAlign = Dundas.Charting.WinControl.ChartImageAlign.Center;
            this.chart1.BorderLineColor = System.Drawing.Color.Gray;
            this.chart1.BorderLineStyle = Dundas.Charting.WinControl.ChartDashStyle.Solid;
            this.chart1.BorderSkin.FrameBackColor = System.Drawing.Color.Transparent;
            this.chart1.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.White;
            this.chart1.BorderSkin.PageColor = System.Drawing.SystemColors.GrayText;
            Dundas.Charting.WinControl.Legend legend1 = new Dundas.Charting.WinControl.Legend();
            legend1.Alignment = System.Drawing.StringAlignment.Center;
            legend1.BackColor = System.Drawing.Color.Transparent;
            legend1.Docking = Dundas.Charting.WinControl.LegendDocking.Top;
            legend1.LegendStyle = Dundas.Charting.WinControl.LegendStyle.Row;
            legend1.Name = "Default";
            legend1.Position.Auto = false;
            legend1.Position.Height = 5.010684F;
            legend1.Position.Width = 17.08813F;
            legend1.Position.X = 41.45593F;
            legend1.Position.Y = 3F;
            this.chart1.Legends.Add(legend1);
            this.chart1.Name = "chart1";
            this.chart1.Palette = Dundas.Charting.WinControl.ChartColorPalette.None;
            this.chart1.CursorPositionChanged += new Dundas.Charting.WinControl.Chart.CursorEventHandler(this.chart1_CursorPositionChanged);
            this.chart1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chart1_MouseMove);
            this.chart1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.chart1_KeyDown);
            this.chart1.Click += new System.EventHandler(this.chart1_Click);
            // 
            // picGuide
            // 
            this.picGuide.AccessibleDescription = null;
            this.picGuide.AccessibleName = null;
            resources.ApplyResources(this.picGuide, "picGuide");
            this.picGuide.BackgroundImage = null;
            this.picGuide.Font = null;
            this.picGuide.ImageLocation = null;
            this.picGuide.Name = "picGuide";
            this.picGuide.TabStop = false;
            // 
            // tabPage2
            // 
            this.tabPage2.AccessibleDescription = null;
            this.tabPage2.AccessibleName = null;
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.BackgroundImage = null;
            this.tabPage2.Controls.Add(this.dataGrid1);
            this.tabPage2.Font = null;
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // dataGrid1
            // 
            this.dataGrid1.AccessibleDescription = null;
            this.dataGrid1.AccessibleName = null;
            this.dataGrid1.AlternatingBackColor = System.Drawing.Color.GhostWhite;
            resources.ApplyResources(this.dataGrid1, "dataGrid1");
            this.dataGrid1.BackColor = System.Drawing.Color.GhostWhite;
            this.dataGrid1.BackgroundColor = System.Drawing.Color.Lavender;
            this.dataGrid1.BackgroundImage = null;
            this.dataGrid1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGrid1.CaptionBackColor = System.Drawing.Color.RoyalBlue;
            this.dataGrid1.CaptionFont = null;
            this.dataGrid1.CaptionForeColor = System.Drawing.Color.White;
            this.dataGrid1.DataMember = "";
            this.dataGrid1.FlatMode = true;
            this.dataGrid1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.dataGrid1.GridLineColor = System.Drawing.Color.RoyalBlue;
            this.dataGrid1.HeaderBackColor = System.Drawing.Color.MidnightBlue;
            this.dataGrid1.HeaderFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.dataGrid1.HeaderForeColor = System.Drawing.Color.Lavender;
            this.dataGrid1.LinkColor = System.Drawing.Color.Teal;
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.ParentRowsBackColor = System.Drawing.Color.Lavender;
            this.dataGrid1.ParentRowsForeColor = System.Drawing.Color.MidnightBlue;
            this.dataGrid1.ReadOnly = true;
            this.dataGrid1.SelectionBackColor = System.Drawing.Color.Teal;
            this.dataGrid1.SelectionForeColor = System.Drawing.Color.PaleGreen;
            // 
            // tabPage3
            // 
            this.tabPage3.AccessibleDescription = null;
            this.tabPage3.AccessibleName = null;
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.BackgroundImage = null;
            this.tabPage3.Controls.Add(this.splitContainer1);
            this.tabPage3.Font = null;
            this.tabPage3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.pnlRT);
            this.panel1.Controls.Add(this.listView1);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // pnlRT
            // 
            this.pnlRT.AccessibleDescription = null;
            this.pnlRT.AccessibleName = null;
            resources.ApplyResources(this.pnlRT, "pnlRT");
            this.pnlRT.BackgroundImage = null;
            this.pnlRT.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlRT.Controls.Add(this.lblUnit03);
            this.pnlRT.Controls.Add(this.lblUnit02);
            this.pnlRT.Controls.Add(this.lblUnit01);
            this.pnlRT.Controls.Add(this.txtRealTime);
            this.pnlRT.Controls.Add(this.lblRealTime);
            this.pnlRT.Controls.Add(this.label4);
            this.pnlRT.Controls.Add(this.txtReal03);
            this.pnlRT.Controls.Add(this.txtReal02);
            this.pnlRT.Controls.Add(this.txtReal01);
            this.pnlRT.Controls.Add(this.lblReal03);
            this.pnlRT.Controls.Add(this.lblReal02);
            this.pnlRT.Controls.Add(this.lblReal01);
            this.pnlRT.Font = null;
            this.pnlRT.Name = "pnlRT";
            // 
            // lblUnit03
            // 
            this.lblUnit03.AccessibleDescription = null;
            this.lblUnit03.AccessibleName = null;
            resources.ApplyResources(this.lblUnit03, "lblUnit03");
            this.lblUnit03.Font = null;
            this.lblUnit03.Name = "lblUnit03";
            // 
            // lblUnit02
            // 
            this.lblUnit02.AccessibleDescription = null;
            this.lblUnit02.AccessibleName = null;
            resources.ApplyResources(this.lblUnit02, "lblUnit02");
            this.lblUnit02.Font = null;
            this.lblUnit02.Name = "lblUnit02";
            // 
            // lblUnit01
            // 
            this.lblUnit01.AccessibleDescription = null;
            this.lblUnit01.AccessibleName = null;
            resources.ApplyResources(this.lblUnit01, "lblUnit01");
            this.lblUnit01.Font = null;
            this.lblUnit01.Name = "lblUnit01";
            // 
            // txtRealTime
            // 
            this.txtRealTime.AccessibleDescription = null;
            this.txtRealTime.AccessibleName = null;
            resources.ApplyResources(this.txtRealTime, "txtRealTime");
            this.txtRealTime.BackgroundImage = null;
            this.txtRealTime.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRealTime.Font = null;
            this.txtRealTime.Name = "txtRealTime";
            this.txtRealTime.ReadOnly = true;
            // 
            // lblRealTime
            // 
            this.lblRealTime.AccessibleDescription = null;
            this.lblRealTime.AccessibleName = null;
            resources.ApplyResources(this.lblRealTime, "lblRealTime");
            this.lblRealTime.Font = null;
            this.lblRealTime.Name = "lblRealTime";
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.SystemColors.Desktop;
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // txtReal03
            // 
            this.txtReal03.AccessibleDescription = null;
            this.txtReal03.AccessibleName = null;
            resources.ApplyResources(this.txtReal03, "txtReal03");
            this.txtReal03.BackgroundImage = null;
            this.txtReal03.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtReal03.Font = null;
            this.txtReal03.Name = "txtReal03";
            this.txtReal03.ReadOnly = true;
            // 
            // txtReal02
            // 
            this.txtReal02.AccessibleDescription = null;
            this.txtReal02.AccessibleName = null;
            resources.ApplyResources(this.txtReal02, "txtReal02");
            this.txtReal02.BackgroundImage = null;
            this.txtReal02.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtReal02.Font = null;
            this.txtReal02.Name = "txtReal02";
            this.txtReal02.ReadOnly = true;
            // 
            // txtReal01
            // 
            this.txtReal01.AccessibleDescription = null;
            this.txtReal01.AccessibleName = null;
            resources.ApplyResources(this.txtReal01, "txtReal01");
            this.txtReal01.BackgroundImage = null;
            this.txtReal01.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtReal01.Font = null;
            this.txtReal01.Name = "txtReal01";
            this.txtReal01.ReadOnly = true;
            // 
            // lblReal03
            // 
            this.lblReal03.AccessibleDescription = null;
            this.lblReal03.AccessibleName = null;
            resources.ApplyResources(this.lblReal03, "lblReal03");
            this.lblReal03.Font = null;
            this.lblReal03.Name = "lblReal03";
            // 
            // lblReal02
            // 
            this.lblReal02.AccessibleDescription = null;
            this.lblReal02.AccessibleName = null;
            resources.ApplyResources(this.lblReal02, "lblReal02");
            this.lblReal02.Font = null;
            this.lblReal02.Name = "lblReal02";
            // 
            // lblReal01
            // 
            this.lblReal01.AccessibleDescription = null;
            this.lblReal01.AccessibleName = null;
            resources.ApplyResources(this.lblReal01, "lblReal01");
            this.lblReal01.Font = null;
            this.lblReal01.Name = "lblReal01";
            // 
            // listView1
            // 
            this.listView1.AccessibleDescription = null;
            this.listView1.AccessibleName = null;
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.BackColor = System.Drawing.Color.White;
            this.listView1.BackgroundImage = null;
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.routeid,
            this.routename,
            this.selectedvalue,
            this.unit,
            this.collectdate,
            this.maxvalue,
            this.minvalue,
            this.averagevalue});
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView1.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView1.Items1")))});
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView1_ItemCheck);
            // 
            // routeid
            // 
            resources.ApplyResources(this.routeid, "routeid");
            // 
            // routename
            // 
            resources.ApplyResources(this.routename, "routename");
            // 
            // selectedvalue
            // 
            resources.ApplyResources(this.selectedvalue, "selectedvalue");
            // 
            // unit
            // 
            resources.ApplyResources(this.unit, "unit");
            // 
            // collectdate
            // 
            resources.ApplyResources(this.collectdate, "collectdate");
            // 
            // maxvalue
            // 
            resources.ApplyResources(this.maxvalue, "maxvalue");
            // 
            // minvalue
            // 
            resources.ApplyResources(this.minvalue, "minvalue");
            // 
            // averagevalue
            // 
            resources.ApplyResources(this.averagevalue, "averagevalue");
            // 
            // lblPrompt
            // 
            this.lblPrompt.AccessibleDescription = null;
            this.lblPrompt.AccessibleName = null;
            resources.ApplyResources(this.lblPrompt, "lblPrompt");
            this.lblPrompt.CausesValidation = false;
            this.lblPrompt.Font = null;
            this.lblPrompt.Name = "lblPrompt";
            // 
            // dtEnd
            // 
            this.dtEnd.AccessibleDescription = null;
            this.dtEnd.AccessibleName = null;
            resources.ApplyResources(this.dtEnd, "dtEnd");
            this.dtEnd.BackgroundImage = null;
            this.dtEnd.CalendarFont = null;
            this.dtEnd.Font = null;
            this.dtEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtEnd.Name = "dtEnd";
            // 
            // dtBeg
            // 
            this.dtBeg.AccessibleDescription = null;
            this.dtBeg.AccessibleName = null;
            resources.ApplyResources(this.dtBeg, "dtBeg");
            this.dtBeg.BackgroundImage = null;
            this.dtBeg.CalendarFont = null;
            this.dtBeg.Font = null;
            this.dtBeg.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtBeg.Name = "dtBeg";
            // 
            // frmChart
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.lblPrompt);
            this.Controls.Add(this.dtEnd);
            this.Controls.Add(this.dtBeg);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolBar1);
            this.Font = null;
            this.Name = "frmChart";
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closed += new System.EventHandler(this.frmChart_Closed);
            this.Load += new System.EventHandler(this.frmChart_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gaugeContainer1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picGuide)).EndInit();
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlRT.ResumeLayout(false);
            this.pnlRT.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

        #region 自定义变量
        /// <summary>
        /// The order of its 通道集合 defines channel index i for chart areas, series, list items, grid
        /// columns and the rtVals array passed to AddPoint.
        /// </summary>
        private Collector objCollector;					//当前正被显示的采集器对象
        /// <summary>
        /// Tables[0] holds the records, with columns 记录序号, 采集时间 and one column per 通道类型 name. Query
        /// mode also reads a header row from Tables[1].
        /// </summary>
        private DataSet dsDataFile;						//当前显示的数据文件
        /// <summary>
        /// Data source bound to the chart. In monitor mode it is the data file itself, and in query
        /// mode it is the compressed result from RetrieveData.
        /// </summary>
        private DataSet dsGroup;                        //当前显示的数据集群
        //===chart表显示时间分组==
        public ShowChartMode ChartMode;					//曲线显示模式
        /// <summary>
        /// Set to the localized monitor or query title by SetShowMode. The form caption is set to
        /// the same text.
        /// </summary>
        private string ChartTitle;						//曲线显示主题
        /// <summary>
        /// Target number of chart points. In monitor mode it sets the view width (reserve × record
        /// interval, for example 500 × 10 s = 5000 s). In query mode it is the compression target
        /// passed to CompressRows.
        /// </summary>
        private int ReserveChartPoints = 500;			//当前预留点数500~12000
        /// <summary>
        /// Seconds between cursor stops. It equals the record interval, or the interval times the
        /// grouping count after compression. Snapping, arrow keys and the scroll step all use it.
        /// </summary>
        private int CursorSkipInterval;					//当前查询模式下移动光标的按键跳跃时间秒
        /// <summary>
        /// View width in seconds. It is applied to every area in SetView, used by AddNewPoint to
        /// set the axis maximum, and restored by SetAlignChartValue.
        /// </summary>
        private double DefaultViewSize ;				//曲线窗口缺省显示宽度值/秒
       
        //缺省X轴显示距离with min/hour/day/unit,数据采集歌小时数
        private TimeSpan XSpanTotalDist = new TimeSpan();
        /// <summary>
        /// Start of the shown records. In monitor mode it is read from the live data file, and in
        /// query mode it is the earliest selected 采集时间.
        /// </summary>
        private DateTime RecordBegTime;					//当前记录开始时间
        /// <summary>
        /// End of the shown records. In monitor mode it is DateTime.MaxValue as an open end, and in
        /// query mode it is the latest selected 采集时间.
        /// </summary>
        private DateTime RecordEndTime;					//当前记录结束时间
        /// <summary>
        /// Record interval, taken from the collector in monitor mode or from the Tables[1] header
        /// row in query mode. It multiplies the reserve to give the view width.
        /// </summary>
        private TimeSpan RecordInterval;				//当前记录间隔
        //===chart表显示时间分组==
        //用于显示的格式,每个源曲线的小数位数
        public string[] fmtValue;
        // 各曲线图的缺省显示位置
        private ElementPosition[] OriginAreaPosition;
        /// <summary>
        /// The begin and end labels are only written by SetRefreshTime, which blanks them for
        /// DateTime.MinValue.
        /// </summary>
        private Label lblBegTime;
        private PictureBox picGuide;
        /// <summary>
        /// Query range pickers. SetShowMode fills them from the header row and disables them in
        /// monitor mode. RetrieveData reads them.
        /// </summary>
        private DateTimePicker dtEnd;
        private DateTimePicker dtBeg;
        private Label lblEndTime;
        private Label lblPrompt;
        /// <summary>
        /// Allocated in Init, so every entry starts false. Only listView1_ItemCheck sets entries
        /// true. SetView sets entries false for disabled channels.
        /// </summary>
        private bool[] CurrentAreaVisibled;			    //当前的曲线图的可显示标志
        /// <summary>
        /// Begin time last passed to SetRefreshTime. The export routines write it as part of the
        /// file header.
        /// </summary>
        private DateTime AfterRefreshBegTime;//刷新后的实际开始时间
        /// <summary>
        /// X axis label interval settings, applied to each area in SetView. majorIntervalType also
        /// chooses the PageUp/PageDown jump unit in ProcessScroll.
        /// </summary>
        public DateTimeIntervalType majorIntervalType = DateTimeIntervalType.Minutes;		//x轴主标示类型
        public double majorInterval = 1;											//x轴主标示间隔
        public DateTimeIntervalType minorIntervalType = DateTimeIntervalType.Seconds;		//x轴次标示类型
        public double minorInterval = 10;												//x轴次标示间隔
        /// <summary>
        /// DateTime format string for the X axis labels, for example "HH:mm" shows 14:05.
        /// </summary>
        public string majorFormat = @"HH:mm";										//x轴主标示间隔格式
        /// <summary>
        /// Selects the branch in SetAxisYMode: a data-centred range or the full configured limits.
        /// </summary>
        public AxisYIntervalMode AxisYMode = AxisYIntervalMode.RealVal;					//y轴智能变化模式
        public double sizeInterval = 1;													//每次智能调整刻度的显示大小单位
        //===
        private ElementPosition HideAreaPosition = new ElementPosition(0, 0, 0, 0);  //将要隐藏的曲线图的规定位置
        /// <summary>
        /// End time last passed to SetRefreshTime, written by the exporters.
        /// </summary>
        private DateTime AfterRefreshEndTime;			//刷新后的实际结束时间
        private ToolBarButton tbbAlarmLimit;
        /// <summary>
        /// Row count last passed to SetRefreshTime. It appears in the second chart title and in
        /// export headers.
        /// </summary>
        private int AfterRefreshRowCount = 0;			//刷新后的实际个数
        /// <summary>
        /// Its Pushed state is toggled by hand in toolBarLimitLine_Click. SetAxisYMode reads it to
        /// decide whether alarm lines are drawn.
        /// </summary>
        private ToolBarButton toolBarLimitLine;			//工具条曲线限制线按钮
        /// <summary>
        /// Filled in Init with serial number, space and alarm limits grouped by channel type, then
        /// handed to the alarm dialog in AlarmLimit.
        /// </summary>
        private DSRIDInfo ioDSRInfo = new DSRIDInfo();

        ///计算最大最小平均值
        private string StrCharMaxMinAvgValue = "";
        /// <summary>
        /// The single-line form goes into the third chart title. The form with one line per channel
        /// is passed to every grid export.
        /// </summary>
        private string StrCharMaxMinAvgValue_NR = "";
        #endregion
        #region 方法
        /// <summary>
        /// Appends one live sample to one channel's series and realigns that channel's area.
        /// AddPoint calls it for every channel before it adds the grid row.
        /// </summary>
        public void AddNewPoint(RouteSettings route, ListViewItem lvItem, ChartArea area, DateTime timeStamp, Series ptSeries, double newVal)
        {
            try
            {
                //count current points
                DataTable tble = (DataTable)this.dataGrid1.DataSource;
                // The grid table does not yet contain this sample's row, so the reserve check runs
                // one point behind. Example: 418 rows → (int)(418 × 1.2) = 501 > 500, so the
                // reserve doubles to 1000.
                ChartXAutoFitSize(tble.Rows.Count);
                // X is stored as an OLE Automation date so it matches bound data, cursor positions
                // and CursorXMinValue.
                ptSeries.Points.AddXY(timeStamp.ToOADate(), newVal);
                double tempMinVal = DefaultViewSize * 0.9;
                double seconds;
                seconds = timeStamp.AddSeconds(tempMinVal * -1).ToOADate();
                // In monitor mode the X window always starts at the first point and spans
                // DefaultViewSize. New points fill in to the right until the reserve grows the
                // window.
                area.AxisX.Minimum = ptSeries.Points[0].XValue;
                // Example: first point at 10:00:00 with DefaultViewSize 5000 s gives an axis
                // maximum of 11:23:20.
                area.AxisX.Maximum = DateTime.FromOADate(ptSeries.Points[0].XValue).AddSeconds(DefaultViewSize).ToOADate();
                // Labels get the axis window and this series' point count. AddPoint calls
                // SetRefreshTime again afterwards, so its values are the ones left showing.
                SetRefreshTime(DateTime.FromOADate(area.AxisX.Minimum),DateTime.FromOADate(area.AxisX.Maximum),ptSeries.Points.Count); 
                // The cursor bounds follow the newest data, so End and the clamp in SetChartView
                // reach the latest point.
                CursorXMinValue = ptSeries.Points[0].XValue;
                CursorXMaxValue = ptSeries.Points[ptSeries.Points.Count - 1].XValue;
                //YAxis取值限制
                SetAxisYMode(ptSeries, area, route);
                // When the chart tab is not shown, the zoom reset and repaint are skipped. The
                // data and axes are still updated.
                if (this.tabControl1.SelectedIndex != 0)
                    return;
                // Clears any zoom the user applied, so the full axis window is visible again after
                // each new point.
                area.AxisX.View.ZoomReset();
                this.chart1.Invalidate();
            }
            catch (Exception ex)
            {
                // Runs once per failing channel, so one bad sample can raise several message boxes
                // from a single AddPoint call.
                LocalMsgBox.ShowEx(ex.Message);
            }
        }
        /// <summary>
        /// 设置修改后的listView1
        /// </summary>
        private void SetListViewItem()
        {
            // List items, series and fmtValue all share the same index. The average comes from the
            // chart's statistics, so it covers the bound or added points.
            foreach (ListViewItem lvItem in this.listView1.Items)
            {
                // Refreshes the max, min and average columns of every list item from the current
                // chart points. In query mode those are the compressed points.
                DataPoint maxPt, minPt;
                // Series, list items and fmtValue are looked up by the same index. A list with
                // more items than series throws here.
                Series ptSeries = this.chart1.Series[lvItem.Index];
                // An empty series gives null, and the max and min texts then keep their earlier
                // contents.
                maxPt = ptSeries.Points.FindMaxValue();
                if (maxPt != null)
                    lvItem.SubItems[5].Text = maxPt.YValues[0].ToString(fmtValue[lvItem.Index]);
                minPt = ptSeries.Points.FindMinValue();
                if (minPt != null)
                    lvItem.SubItems[6].Text = minPt.YValues[0].ToString(fmtValue[lvItem.Index]);
                // The average uses the chart's statistics over all points of the series, formatted
                // with the channel's decimal pattern.
                lvItem.SubItems[7].Text = this.chart1.DataManipulator.Statistics.Mean(ptSeries.Name).ToString(fmtValue[lvItem.Index]);
            }
        }
        /// <summary>
        /// 设置YAxisMode的取值范围及刻度
        /// </summary>
        /// <param name="ptSeries"></param>
        /// <param name="area"></param>
        /// <param name="route"></param>
        private void SetAxisYMode(Series ptSeries, ChartArea area, RouteSettings route)
        {
                // With no points there is nothing to measure, so the axis keeps its current range
                // and strip lines.
                if (ptSeries.Points.Count > 0)
            {
                try 
                {
                    double yMaxVal, yMinVal, gap,val_Avg;
                    // Only the first Y value of each point counts toward the range.
                    yMaxVal = ptSeries.Points.FindMaxValue().YValues[0];
                    yMinVal = ptSeries.Points.FindMinValue().YValues[0];
                    // A flat series gives a gap of 0. No scale entry then passes the resolution
                    // test (when the resolution is above 0), and the fallback pair is used.
                    gap = yMaxVal - yMinVal;
                    // The mean centres the RealVal range below.
                    val_Avg = this.chart1.DataManipulator.Statistics.Mean(ptSeries.Name);
                    // The scale specification is a comma list of candidate tick sizes. Entry i is
                    // the major step and entry i + 1 is its minor step. RealVal falls back to the
                    // last pair when no entry fits.
                    string[] strscale = route.刻度规格.Split(',');
                    double t_Interval = 0, t_MInterval = 0;
                    // A mode other than the two cases leaves range and intervals as they were, but
                    // the strip lines are still rebuilt.
                    switch (this.AxisYMode)
                    {
                        // The defaults are the last two entries, for example 0.5 and 0.1 for
                        // "5,1,0.5,0.1".
                        case AxisYIntervalMode.RealVal:
                            t_Interval = Convert.ToDouble(strscale[strscale.Length - 2]);
                            t_MInterval = Convert.ToDouble(strscale[strscale.Length - 1]);
                            // The loop stops one entry short, so strscale[i + 1] always exists for
                            // the minor step.
                            for (int i = 0; i < strscale.Length - 1; i++)
                            {
                                double scale_val = Convert.ToDouble(strscale[i]);
                                // The first step whose count over the data range reaches the
                                // channel resolution is taken. Example: spec "5,1,0.5,0.1", range
                                // 3, resolution 0.1 → 3/5 = 0.6 ≥ 0.1, so major 5 and minor 1.
                                if (gap / scale_val >= route.分辨率)
                                {
                                    t_Interval = Convert.ToDouble(strscale[i]);
                                    t_MInterval = Convert.ToDouble(strscale[i + 1]);
                                    break;
                                }
                            }
                            #region RealVal
                            // The axis is centred on the mean rounded to a whole step and extends
                            // ceil(range / step) + 1 steps each way. Example: mean 22.3, step 5,
                            // range 3 → centre 20, two steps, giving 10..30 before clamping.
                            double new_val_Avg = Math.Round(val_Avg / t_Interval) * t_Interval;
                            // Flat example: constant 20.0 with fallback step 0.5 → centre 20,
                            // multiple 0 + 1 = 1, range 19.5..20.5 before clamping.
                            double scale_mutiple = Math.Ceiling(gap / t_Interval) + 1;
                            // The bound is clipped to the channel's value limit but never cut
                            // below the actual data maximum. Points outside the configured range
                            // therefore stay visible. The minimum below follows the same rule.
                            area.AxisY.Maximum = Math.Max(Math.Min(new_val_Avg + scale_mutiple * t_Interval, route.取值上限), yMaxVal);
                            // Example continued: limits -40..85 leave 10..30 unchanged. A data
                            // minimum of 8 would pull the minimum down to 8.
                            area.AxisY.Minimum = Math.Min(Math.Max(new_val_Avg - scale_mutiple * t_Interval, route.取值下限), yMinVal);
                            // Ticks, grid and labels all use the major step, so each label sits on
                            // a grid line.
                            area.AxisY.MajorTickMark.Interval = t_Interval;
                            area.AxisY.MinorTickMark.Interval = t_MInterval;
                            area.AxisY.MajorGrid.Interval = t_Interval;
                            area.AxisY.LabelStyle.Interval = t_Interval;
                            #endregion
                            break;
                        // LimitVal always spans the full configured value range (widened to the
                        // data if needed) and uses the first step pair of the spec.
                        case AxisYIntervalMode.LimitVal:
                            #region LimitVal
                            // Example: limits -40..85 with spec "5,1,0.5,0.1" → axis -40..85,
                            // major step 5, minor step 1.
                            t_Interval = Convert.ToDouble(strscale[0]);
                            t_MInterval = Convert.ToDouble(strscale[1]);
                            // Data above the configured upper limit widens the axis, so the
                            // highest point stays on the plot.
                            area.AxisY.Maximum = Math.Max(route.取值上限, yMaxVal);
                            area.AxisY.Minimum = Math.Min(route.取值下限, yMinVal);
                            area.AxisY.MajorTickMark.Interval = t_Interval;
                            area.AxisY.MajorGrid.Interval = t_Interval;
                            area.AxisY.MinorTickMark.Interval = t_MInterval;
                            area.AxisY.LabelStyle.Interval = t_Interval;
                            #endregion
                            break;
                    }
                    #region StripLine
                    // Strip lines are rebuilt on every call. Without this clear, each refresh or
                    // new point would stack another copy.
                    area.AxisY.StripLines.Clear();

                    // The alarm limits of the channel give the Y positions of the two lines.
                    double Hi_StripIntervalOffset = 0, Low_StripIntervalOffset = 0;
                    Hi_StripIntervalOffset = route.报警上限;
                    Low_StripIntervalOffset = route.报警下限;

                    // Alarm lines are drawn only while the limit-line toolbar button is pushed.
                    // Toggling it re-runs the refresh path so this method is called again.
                    if (this.toolBarLimitLine.Pushed)
                    {
                        // A very narrow strip acts as a horizontal line at the lower alarm limit.
                        // s3 does the same at the upper limit.
                        StripLine s1 = new StripLine();
                        s1.IntervalOffset = Low_StripIntervalOffset;
                        s1.StripWidth = 0.0005;
                        // Alpha 70 makes the lower line a partly transparent red, while the upper
                        // line is opaque red.
                        s1.BackColor = Color.FromArgb(70, Color.Red);
                        StripLine s2 = new StripLine();
                        s2.IntervalOffset = route.报警下限;
                        s2.StripWidth = Math.Max(route.报警上限 - route.报警下限, 0);
                        s2.BackColor = Color.FromArgb(128, Color.OrangeRed);
                        StripLine s3 = new StripLine();
                        s3.IntervalOffset = Hi_StripIntervalOffset;
                        s3.StripWidth = 0.0005;
                        s3.BackColor = Color.Red;
                        s1.BorderWidth = 0;
                        s3.BorderWidth = 0;
                        area.AxisY.StripLines.Add(s1);
                        area.AxisY.StripLines.Add(s3);
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // A malformed scale spec, for example fewer than two entries or a non-numeric
                    // one, lands here. The axis then keeps whatever range it had.
                    LocalMsgBox.ShowEx("MSG_TXT_SetYScaleFailed", ex.Message);
                    return;
                }
            }
        }
        /// <summary>
        /// Returns 0 on success and -1 on any failure. rtVals must hold one value per channel in
        /// 通道集合 order.
        /// </summary>
        public int AddPoint(RouteValueObject[] rtVals, DateTime dt)
        {
            try
            {
                // The welcome image is hidden by the first sample, so the chart shows through.
                if (picGuide.Visible)
                    picGuide.Visible = false;
                // The time is passed through a seconds-precision string to drop fractions of a
                // second. Points then sit on whole seconds, matching the 1 s cursor interval and
                // exact FindValue lookups.
                DateTime d = DateTime.Parse(dt.ToString("yyyy-MM-dd HH:mm:ss"));
                // Channel i, list item i, chart area i, series i and rtVals[i] must all refer to
                // the same channel. SetView builds them in that order.
                for (int i = 0; i < objCollector.通道集合.Count; i++)
                {
                    // rtVals shorter than 通道集合 throws inside the loop. Earlier channels have then
                    // already received their point.
                    AddNewPoint(objCollector.通道集合[i], listView1.Items[i], chart1.ChartAreas[i], d, chart1.Series[i], rtVals[i].Val);
                }

                //==当前显示仪表页=======================
                if (this.tabControl1.SelectedIndex == 2)
                {
                    // Gauges are only updated while the gauge tab is open. Otherwise they keep
                    // their last value until a sample arrives with that tab shown.
                    SetAnalogMeterValue(rtVals);
                }

                //曲线下方的数据表增加行========================
                DataTable logTable = (DataTable)dataGrid1.DataSource;
                // In monitor mode the grid's table is the data file's Tables[0], so this row also
                // lands in dsDataFile and dsGroup.
                DataRow rowView = logTable.NewRow();
                // The record number is one-based and equals the row count. The grid row selected
                // below relies on that.
                rowView["记录序号"] = logTable.Rows.Count + 1;
                // The grid stores the seconds-precision time used for the chart point, so both
                // show the same moment.
                rowView["采集时间"] = d;
                for (int i = 0; i < objCollector.通道集合.Count; i++)
                {
                    string key = objCollector.通道集合[i].通道类型.ToString();
                    // Columns are named after 通道类型, so each channel type maps to one column.
                    rowView[key] = rtVals[i].Val;
                }
                // Series points were added directly above. The chart is not rebound from this
                // table.
                logTable.Rows.Add(rowView);
                // The title is compared with itself. In monitor mode the begin time is therefore
                // re-read from the live data file on every point.
                if (ChartTitle == GUIPublic.rm.GetString("CHART_MonitorView"))
                {	//开始刷新实时监控数据时改变
                    RecordBegTime = GUIPublic.realDataFile.GetBegTime();
                    ChartTitle = GUIPublic.rm.GetString("CHART_MonitorView");
                    this.Text = ChartTitle;
                }
                // Labels and the second title show the span from the record start to this sample,
                // with the full row count.
                SetRefreshTime(RecordBegTime, d, logTable.Rows.Count);
                //更新listView统计值
                this.SetListViewItem();
                // Runs after SetListViewItem because it reads the list's freshly written max, min
                // and average texts.
                GetListViewColumnMaxMinAvg();
                // Selects the newest row. Record number n sits at grid row n - 1.
                dataGrid1.CurrentRowIndex = (int)rowView["记录序号"] - 1;
                dataGrid1.Refresh();
            }
            catch
            {
                // Any failure while adding a point returns -1 without a message. Rows added before
                // the failure stay in place.
                return -1;
            }
            // Reached only when every step above succeeded.
            return 0;
        }
        /// <summary>
        /// 清空监控数据
        /// </summary>
        public void ClearPoint()
        {
            // All series are emptied and the mode is reset to monitoring. CursorXMinValue returns
            // to -1 so cursor handling stays off until the next point arrives.
            int i;
            // Only the first 通道集合.Count series are emptied, which covers every series SetView
            // creates.
            for (i = 0; i < objCollector.通道集合.Count; i++)
            {
                this.chart1.Series[i].Points.Clear();

            }
            //清空数据表
            DataTable logTable = (DataTable)dataGrid1.DataSource;
            // In monitor mode this empties the live data file table too, as the grid shares it.
            logTable.Rows.Clear();
            // The view width is rebuilt from the reserve as it currently stands, which may still
            // be a grown size.
            SetShowMode(ShowChartMode.MonitorMode);
            // Labels go blank. The second chart title is still rebuilt and shows DateTime.MinValue
            // formatted as a date.
            SetRefreshTime(DateTime.MinValue, DateTime.MinValue, 0);
            dataGrid1.Refresh();
            chart1.Refresh();
            foreach (ListViewItem lvItem in this.listView1.Items)
            {
                lvItem.SubItems[2].Text = "";
                lvItem.SubItems[4].Text = "";
                lvItem.SubItems[5].Text = "";
                lvItem.SubItems[6].Text = "";
                lvItem.SubItems[7].Text = "";
            }
            this.CursorXMinValue = -1;
            // The third title holds the statistics line, and is blanked to match the emptied list.
            this.chart1.Titles[2].Text = "";
        }
        /// <summary>
        ///设置曲线图显示
        /// </summary>
        /// <returns></returns>
        public bool SetView()
        {
            // Rebuilds every chart area, series and list item from 通道集合. Returns false after
            // showing a message if anything throws.
            try
            {
                System.Drawing.Color cBackground = Color.White;
                System.Drawing.Color cGridLine = Color.Gainsboro;
                System.Drawing.Color cCursorLine = Color.Red;
                System.Drawing.Color cCursorBkColor = System.Drawing.Color.FromArgb(255, 192, 192);

                int tMarkSize = 2;
                int tSDepth = 1;
                System.Drawing.Color markerColor = System.Drawing.Color.Black;
                Dundas.Charting.WinControl.MarkerStyle mStyle = Dundas.Charting.WinControl.MarkerStyle.Circle;
                System.Drawing.Color mFrontColor = System.Drawing.Color.White;
                System.Drawing.Color mBackColor = System.Drawing.Color.Transparent;
                System.Drawing.Color lgdTextColor = System.Drawing.Color.Black;
                System.Drawing.Color lblTextColor = System.Drawing.Color.Black;
                System.Drawing.Color XLabelColor = System.Drawing.Color.Black;
                System.Drawing.Color XAxisColor = System.Drawing.Color.DarkGray;
                System.Drawing.Color YAxisColor = System.Drawing.Color.DarkGray;

                chart1.BorderSkin.SkinStyle = BorderSkinStyle.None;
                // Clearing areas and series also drops any bound points. uf_Refresh rebinds right
                // after calling this.
                this.chart1.ChartAreas.Clear();
                this.chart1.Series.Clear();
                this.chart1.BackColor = cBackground;
                // One chart area per channel, named after the channel. Channel names must be
                // unique because areas and gauges are looked up by name.
                for (int i = 0; i < objCollector.通道集合.Count; i++)
                {
                    // The area name equals the channel name, and the series added below uses the
                    // same name.
                    ChartArea ca = this.chart1.ChartAreas.Add(objCollector.通道集合[i].通道名称.ToString());
                    ca.AxisX.LabelsAutoFit = true;
                    ca.AxisX.LabelsAutoFitStyle = LabelsAutoFitStyle.DecreaseFont;
                    ca.AxisX.Margin = true;
                    ca.AxisX.MajorGrid.Enabled = true;
                    ca.AxisX.MinorGrid.Enabled = false;
                    ca.AxisX.StartFromZero = false;
                    // Both axes start from the data range rather than zero.
                    ca.AxisY.StartFromZero = false;
                    ca.AxisY.LabelStyle.Enabled = true;
                    ca.AxisY.LabelsAutoFit = true;
                    ca.AxisY.LabelsAutoFitStyle = LabelsAutoFitStyle.DecreaseFont;
                    // The default position of each area is saved so it can be restored when a
                    // hidden channel is checked again.
                    this.OriginAreaPosition[i] = ca.Position;
                    //X轴
                    ca.AxisX.LineColor = XAxisColor;
                    //X轴刻度颜色
                    ca.AxisX.LabelStyle.FontColor = XLabelColor;
                    ca.AxisX.LabelStyle.Font = new System.Drawing.Font("MS Scans Serif", 9F, System.Drawing.FontStyle.Regular);
                    ca.AxisX.ScrollBar.BackColor = System.Drawing.Color.Gray;
                    ca.AxisX.ScrollBar.ButtonColor = System.Drawing.Color.LightGray;
                    ca.AxisX.ScrollBar.LineColor = System.Drawing.Color.Black;
                    ca.AxisX.ScrollBar.PositionInside = true;
                    //y轴
                    ca.AxisY.LineColor = YAxisColor;
                    ca.AxisY.Arrows = ArrowsType.None;
                    ca.AxisY.LineColor = YAxisColor;
                    ca.AxisY.LabelStyle.FontColor = lblTextColor;
                    ca.AxisY.LabelStyle.Font = new System.Drawing.Font("MS Scans Serif", 9F, System.Drawing.FontStyle.Regular);
                    string sTitle;
                    switch (objCollector.通道集合[i].通道类型)
                    {
                        case CRouteType.CO2:
                            sTitle = GUIPublic.rm.GetString("ENUM_CRouteType_CO2");
                            ca.AxisY.LabelStyle.Format = "####0ppm";
                            break;
                        case CRouteType.差压:
                            sTitle = GUIPublic.rm.GetString("ENUM_CRouteType_DiffAirpress");
                            ca.AxisY.LabelStyle.Format = "####0Pa";
                            break;
                        case CRouteType.气压:
                            sTitle = GUIPublic.rm.GetString("ENUM_CRouteType_Airpress");
                            ca.AxisY.LabelStyle.Format = "####0hPa";
                            break;
                        case CRouteType.温度:
                            sTitle = GUIPublic.rm.GetString("ENUM_CRouteType_Temperature");
                            ca.AxisY.LabelStyle.Format = "###0" + GUIPublic.GetTempUnitByCulture();
                            break;
                        case CRouteType.湿度:
                            sTitle = GUIPublic.rm.GetString("ENUM_CRouteType_Humidity");
                            // The percent sign is quoted because an unquoted % in a .NET custom
                            // format multiplies the value by 100.
                            ca.AxisY.LabelStyle.Format = "###0'%'";
                            break;
                        case CRouteType.温度2:
                            sTitle = GUIPublic.rm.GetString("ENUM_CRouteType_Temperature2");
                            ca.AxisY.LabelStyle.Format = "###0" + GUIPublic.GetTempUnitByCulture();
                            break;
                        default:
                            sTitle = GUIPublic.rm.GetString("ENUM_CRouteType_Unknown");
                            ca.AxisY.LabelStyle.Format = "###0";
                            break;
                    }
                    ca.AxisY.TitleFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular);
                    ca.AxisY.Title = sTitle;
                    ca.AxisX.MajorGrid.LineColor = cGridLine;
                    ca.AxisX.MajorGrid.LineStyle = ChartDashStyle.Dash;
                    ca.AxisX.MinorTickMark.Size = 1;
                    ca.AxisX.MajorTickMark.Size = tMarkSize;
                    ca.AxisY.MajorGrid.LineColor = cGridLine;
                    ca.AxisY.MajorGrid.LineStyle = ChartDashStyle.Dash;
                    ca.AxisY.MajorTickMark.Enabled = true;
                    ca.AxisY.MinorTickMark.Enabled = true;
                    ca.AxisY.MajorTickMark.Size = tMarkSize;
                    ca.AxisY.MinorTickMark.Size = tSDepth;
                    ca.CursorX.LineColor = cCursorLine;
                    ca.CursorX.SelectionColor = cCursorBkColor;
                    ca.BackColor = cBackground;
                    //设置主标示格式
                    ca.AxisX.LabelStyle.Format = majorFormat;
                    ca.AxisX.IntervalType = majorIntervalType;
                    ca.AxisX.Interval = majorInterval;
                    ca.AxisX.MinorTickMark.Interval = minorInterval;
                    ca.AxisX.MinorTickMark.IntervalType = minorIntervalType;
                    //===
                    ca.CursorX.IntervalType = DateTimeIntervalType.Seconds;
                    ca.CursorX.Interval = 1;
                    ca.CursorX.UserEnabled = true;
                    ca.CursorX.UserSelection = true;
                    ca.AxisX.View.SmallScrollMinSizeType = DateTimeIntervalType.Seconds;
                    // Scrolling moves in whole cursor steps, matching the arrow-key stride in
                    // ProcessScroll.
                    ca.AxisX.View.SmallScrollMinSize = CursorSkipInterval;
                    // Zooming cannot go narrower than one minor interval, for example 10 seconds
                    // with the defaults.
                    ca.AxisX.View.MinSize = minorInterval;
                    ca.AxisX.View.MinSizeType = minorIntervalType;
                    ca.AxisX.View.SizeType = DateTimeIntervalType.Seconds;
                    // Each area opens with a view DefaultViewSize seconds wide.
                    ca.AxisX.View.Size = DefaultViewSize;
                    ca.AxisX.MarksNextToAxis = false;
                    ca.CursorY.LineColor = System.Drawing.Color.Black;

                }
                for (int i = 0; i < objCollector.通道集合.Count; i++)
                {
                    // Series i is created in step with area i and assigned to it by name below.
                    Series sr = chart1.Series.Add(objCollector.通道集合[i].通道名称);
                    sr.Type = objCollector.通道集合[i].图表类型;
                    sr.Color = objCollector.通道集合[i].前景颜色; 
                    sr.Font = new System.Drawing.Font("MS Scans Serif", 9F, System.Drawing.FontStyle.Regular);
                    sr.LegendText = objCollector.通道集合[i].通道名称;
                    sr.MarkerColor = markerColor;
                    sr.MarkerStyle = mStyle;
                    sr.MarkerSize = tMarkSize;
                    sr.XValueType = ChartValueTypes.DateTime;
                    sr.YValueType = ChartValueTypes.Double;
                    // Series i is assigned to area i by that area's name.
                    sr.ChartArea = chart1.ChartAreas[i].Name;
                    sr.BorderWidth = tSDepth;
                }
                //以上为板的选择图表
                //下面为图表的选择框

                listView1.Items.Clear();
                // The list is rebuilt on every refresh. Channels unchecked earlier come back
                // checked unless their 启用标志 is false.
                for (int i = 0; i < objCollector.通道集合.Count; i++)
                {
                    string str;
                    // Ten strings give more subitems than the eight columns, so SubItems indexes
                    // up to 7 always exist.
                    string[] sI = new string[10];
                    // The route label is a resource string followed by the zero-based index, for
                    // example index 0 for the first channel.
                    sI[0] = GUIPublic.rm.GetString("TXT_WWD_Route") + i;
                    switch (objCollector.通道集合[i].通道类型)
                    {
                        case CRouteType.CO2:
                            str = GUIPublic.rm.GetString("ENUM_CRouteType_CO2");
                            break;
                        case CRouteType.差压:
                            str = GUIPublic.rm.GetString("ENUM_CRouteType_DiffAirpress");
                            break;
                        case CRouteType.气压:
                            str = GUIPublic.rm.GetString("ENUM_CRouteType_Airpress");
                            break;
                        case CRouteType.温度:
                            str = GUIPublic.rm.GetString("ENUM_CRouteType_Temperature");
                            break;
                        case CRouteType.温度2:
                            str = GUIPublic.rm.GetString("ENUM_CRouteType_Temperature2");
                            break;
                        case CRouteType.湿度:
                            str = GUIPublic.rm.GetString("ENUM_CRouteType_Humidity");
                            break;
                        default:
                            str = GUIPublic.rm.GetString("ENUM_CRouteType_Unknown");
                            break;
                    }
                    sI[1] = str;
                    sI[3] = objCollector.通道集合[i].度量单位;
                    // The unit in SubItems[3] is later compared with the temperature unit to
                    // decide whether MKT is shown.
                    ListViewItem item = listView1.Items.Add(new ListViewItem(sI));
                    item.Checked = true;
                    // Disabled channels start unchecked and collapsed, but their series and area
                    // still exist. This keeps indices aligned with the channel list.
                    if (!objCollector.通道集合[i].启用标志)
                    {
                        item.Checked = false;
                        chart1.Series[i].Enabled = false;
                        chart1.ChartAreas[i].Position = HideAreaPosition;
                        this.CurrentAreaVisibled[i] = false;
                    }
                }
                // The legend is hidden, and channel names appear in the list instead.
                chart1.Legends[0].Enabled  = false;
                chart1.Legends[0].BackColor = mBackColor;
                chart1.Legends[0].FontColor = lgdTextColor;
                return true;
            }
            catch (Exception ex)
            {
                LocalMsgBox.ShowEx(ex.Message);
                // Areas and series built before the failure stay in the chart.
                return false;
            }
        }

        private void ChartXAutoFitSize(int DataSize)
        {
            // The reserve is kept at least 20% above the current row count. Example: 1000 rows
            // need 1200 points, so the reserve doubles 500 → 1000 → 2000.
            int neededPoints = (int)((Double)DataSize * 1.2);
            // When fewer than 500 are needed the reserve drops back to 500. DefaultViewSize is
            // only recomputed in the growth branch below.
            if (neededPoints < 500)
            {
                ReserveChartPoints = 500;
            }
            // Once the reserve reaches 12000 it is never grown again. The view size then stays
            // fixed, however many points arrive.
            if (ReserveChartPoints >= 12000)
            {
                return;
            }
            if (ReserveChartPoints < neededPoints)
            {
                // Example: 2500 needed → 500 → 1000 → 2000 → 4000, then the view is recomputed for
                // 4000.
                while (ReserveChartPoints < neededPoints)
                {
                    ReserveChartPoints = 2 * ReserveChartPoints;
                    // Doubling stops as soon as the 12000 cap is reached. In that case the view
                    // span below is not recomputed for the new reserve.
                    if (ReserveChartPoints >= 12000 && ReserveChartPoints < neededPoints)
                    {
                        return;
                    }
                }
                //数据超过预留点数时，重新计算显示范围
                CursorSkipInterval = (int)RecordInterval.TotalSeconds;
                dsGroup = dsDataFile;
                dsGrid = dsDataFile;
                // Example: reserve 1000 with a 10 s interval → a span of 10000 s, about 2 h 47
                // min.
                this.XSpanTotalDist = TimeSpan.FromSeconds(ReserveChartPoints * RecordInterval.TotalSeconds);
                GUIPublic.SetGroupInterval(CursorSkipInterval, XSpanTotalDist);
                // AddNewPoint uses this width on the very next point to set the axis maximum.
                DefaultViewSize = XSpanTotalDist.TotalSeconds;
            }
        }
        /// <summary>
        /// 设定当前图形显示模式
        /// </summary>
        /// <param name="mode"></param>
        public void SetShowMode(ShowChartMode mode)
        {
            try
            {
                //========monitor mode====================
                if (mode == ShowChartMode.MonitorMode)
                {	//从缺省的数据表中获取实时监控时间
                    // Monitor mode takes its start from the live data file and has no end.
                    RecordBegTime = GUIPublic.realDataFile.GetBegTime();
                    // DateTime.MaxValue marks the open end. This mode never formats RecordEndTime.
                    RecordEndTime = DateTime.MaxValue;//实时监控
                    RecordInterval = objCollector.记录间隔;//记录间隔

                    ChartTitle = GUIPublic.rm.GetString("CHART_MonitorView");
                    this.Text = ChartTitle;
                    foreach (ToolBarButton tlb in this.toolBar1.Buttons)
                    {
                        // A button with no Tag throws here, and the empty catch below then ends
                        // the method without a message.
                        if (tlb.Tag.ToString() != "Refresh")
                            tlb.Enabled = true;
                        else
                            tlb.Enabled = false;
                    }
                    this.dtBeg.Enabled = false;
                    this.dtEnd.Enabled = false;
                    this.picGuide.Visible = true;
                    // Live data is not compressed, so the cursor steps by one record interval.
                    CursorSkipInterval = (int)RecordInterval.TotalSeconds;
                    dsGroup = dsDataFile;
                    dsGrid = dsDataFile;
                    // Example: reserve 500 with a 30 s interval → 15000 s of view width.
                    this.XSpanTotalDist = TimeSpan.FromSeconds(this.ReserveChartPoints * RecordInterval.TotalSeconds);
                    GUIPublic.SetGroupInterval(CursorSkipInterval, XSpanTotalDist);
                    DefaultViewSize = XSpanTotalDist.TotalSeconds;
                }
                //==================query mode=========================== 
                else
                {
                    // Query mode expects the second table to hold one header row with begin time,
                    // end time and record interval.
                    DataRow drow = dsDataFile.Tables[1].Rows[0];
                    // The casts need typed DateTime and TimeSpan columns in the header row,
                    // otherwise the method stops silently.
                    dtBeg.Value = (DateTime)drow["开始时间"];
                    dtEnd.Value = (DateTime)drow["结束时间"];
                    RecordBegTime = dtBeg.Value;
                    RecordEndTime = dtEnd.Value;
                    RecordInterval = (TimeSpan)drow["记录间隔"];
                    ChartTitle = GUIPublic.rm.GetString("CHART_QueryView");
                    this.Text = ChartTitle;
                    foreach (ToolBarButton tlb in this.toolBar1.Buttons)
                    {
                        tlb.Enabled = true;
                    }
                    this.dtBeg.Enabled = true;
                    this.dtEnd.Enabled = true;
                    this.picGuide.Visible = false;
                    // Filters and compresses the data for the picker range. An exception from it
                    // ends this method without a message.
                    this.RetrieveData();
                }
            }
            catch
            {
            }
        }
        public bool Init(Collector obj, DataSet ds, ShowChartMode mode)
        {
            try
            {
                // A collector without 序列号 is rejected before any field is set.
                if (obj.序列号 == null)
                {
                    throw new Exception(GUIPublic.rm.GetString("EXP_CHT_ParaNotSet"));
                }
                if (mode == ShowChartMode.QueryMode)
                {
                    // Stored data needs at least two records. Fewer would leave no usable span for
                    // the view width and the cursor bounds.
                    if (ds.Tables[0].Rows.Count < 1)
                    {
                        throw new Exception(GUIPublic.rm.GetString("EXP_CHT_CollectedDataNotExist"));
                    }
                    if (ds.Tables[0].Rows.Count < 2)
                    {
                        throw new Exception(GUIPublic.rm.GetString("EXP_CHT_AtleastTwoPoint"));
                    }
                }
                // Fields are assigned only after validation, so a rejected call leaves the
                // previous collector and data in place.
                objCollector = obj;
                dsDataFile = ds;
                ChartMode = mode;
                //=====================================================
                this.chart1.Titles.Clear();
                string temp = objCollector.标识信息 + "," + objCollector.序列号;
                if (objCollector.用户名称 != null && objCollector.用户名称 != "")
                    temp += "," + objCollector.用户名称;
                // Titles are used by index elsewhere: 0 is this heading, 1 the time and count
                // line, 2 the statistics line.
                Title title1 = this.chart1.Titles.Add(GUIPublic.rm.GetString("CHART_Title") + "(" + temp + ")");
                title1.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold);
                Title title2 = this.chart1.Titles.Add("");
                title2.Alignment = ContentAlignment.MiddleCenter;
                Title title3 = this.chart1.Titles.Add("");
                title3.Alignment = ContentAlignment.MiddleCenter;
                // SetShowMode runs before the arrays below are sized. Query mode loads data here,
                // while chart areas are only built later in uf_Refresh.
                SetShowMode(mode);
                //=====================================================
                this.OriginAreaPosition = new ElementPosition[obj.通道集合.Count];
                this.CurrentAreaVisibled = new bool[obj.通道集合.Count];
                // "icon\\app.icon" is used as a folder name under the start-up path, and the
                // welcome image is looked up inside it.
                string AppDir = System.IO.Path.Combine(Application.StartupPath, "icon\\app.icon");
                string welcomePath = System.IO.Path.Combine(AppDir, "welcome.png");
                // If the file is absent, picGuide keeps whatever image the designer gave it.
                if (File.Exists(welcomePath))
                {
                    // A copy of the image, as GDI+ needs the stream of an image while it is used.
                    using (Stream myStream = new FileStream(welcomePath, FileMode.Open,
                    FileAccess.Read, FileShare.None))
                    using (System.Drawing.Image image = System.Drawing.Image.FromStream(myStream))
                        this.picGuide.Image = new System.Drawing.Bitmap(image);
                }
                #region 曲线数值显示格式设置
                // One numeric format per channel, indexed like the series. SetListViewItem and
                // SetPosition use it for the list values.
                fmtValue = new string[objCollector.通道集合.Count];
                for (int i = 0; i < objCollector.通道集合.Count; i++)
                {
                    // The resolution is compared for exact equality. Any other value, or a
                    // floating-point near-miss, gets one decimal place.
                    if (objCollector.通道集合[i].分辨率 == 0.1)
                    {
                        fmtValue[i] = "#####0.0";
                    }
                    else if (objCollector.通道集合[i].分辨率 == 1)
                    {
                        fmtValue[i] = "#####0";
                    }
                    else if (objCollector.通道集合[i].分辨率 == 0.01)
                    {
                        fmtValue[i] = "#####0.00";
                    }
                    else
                    {
                        fmtValue[i] = "#####0.0";
                    }
                }
                #endregion
                #region 设置报警上下限
                // Limits are copied per type. Decimal conversion of a NaN, infinite or
                // out-of-range limit throws, and Init then returns false.
                ioDSRInfo.Space = objCollector.用户名称;
                ioDSRInfo.SN = objCollector.序列号;
                for (int i = 0; i < objCollector.通道集合.Count; i++)
                {
                    if (objCollector.通道集合[i].通道类型 == CRouteType.温度)
                    {
                        ioDSRInfo.TUplimit = (decimal)objCollector.通道集合[i].报警上限;
                        ioDSRInfo.TLowlimit = (decimal)objCollector.通道集合[i].报警下限;
                    }
                    if (objCollector.通道集合[i].通道类型 == CRouteType.湿度)
                    {
                        ioDSRInfo.HUplimit = (decimal)objCollector.通道集合[i].报警上限;
                        ioDSRInfo.HLowlimit = (decimal)objCollector.通道集合[i].报警下限;
                    }
                    if (objCollector.通道集合[i].通道类型 == CRouteType.气压)
                    {
                        ioDSRInfo.AUplimit = (decimal)objCollector.通道集合[i].报警上限;
                        ioDSRInfo.ALowlimit = (decimal)objCollector.通道集合[i].报警下限;
                    }
                    // Second temperature and differential pressure share the same A limit fields
                    // as air pressure. Whichever of these channels comes last in the list wins.
                    if (objCollector.通道集合[i].通道类型 == CRouteType.温度2)
                    {
                        ioDSRInfo.AUplimit = (decimal)objCollector.通道集合[i].报警上限;
                        ioDSRInfo.ALowlimit = (decimal)objCollector.通道集合[i].报警下限;
                    }
                    if (objCollector.通道集合[i].通道类型 == CRouteType.差压)
                    {
                        ioDSRInfo.AUplimit = (decimal)objCollector.通道集合[i].报警上限;
                        ioDSRInfo.ALowlimit = (decimal)objCollector.通道集合[i].报警下限;
                    }
                }
                #endregion
                return true;
            }
            catch (Exception ex)
            {
                LocalMsgBox.ShowEx(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 根据最小横坐标值设置所有区域的光标时间位置
        /// </summary>
        private void SetAlignChartValue()
        {
            try
            {
                // The cursor is only re-anchored when data exists (CursorXMinValue > 0), there is
                // an anchor chart (index 0 or above) and a view width is known.
                if (CursorXMinValue > 0 && AlignChartIndex >= 0 && DefaultViewSize > 0)
                {
                    // The anchor cursor jumps to the first data point. It is the only area whose
                    // cursor is moved here.
                    chart1.ChartAreas[AlignChartIndex].CursorX.Position = CursorXMinValue;
                    this.chart1.ChartAreas[AlignChartIndex].AxisX.View.SizeType = DateTimeIntervalType.Seconds;
                    // Setting the view size again undoes any zoom on the anchor area.
                    this.chart1.ChartAreas[AlignChartIndex].AxisX.View.Size = DefaultViewSize;

                }
            }
            catch
            {
            }
        }
        public int uf_Refresh()
        {
            try
            {
                // Gauges are rebuilt on every refresh. Their needles stay hidden until a live
                // value arrives.
                SetAnalogMeterView();
                SetView();
                // SetView clears and recreates all areas and series. DataBind must come after it,
                // and the Y axis setup must come after binding, because the setup reads the bound
                // points.
                chart1.DataSource = dsGroup;
                for (int i = 0; i < objCollector.通道集合.Count; i++)
                {
                    // Every series reads its X from the 采集时间 column of dsGroup.
                    this.chart1.Series[i].ValueMemberX = "采集时间";
                    // Each series reads its Y from the column named after its 通道类型.
                    this.chart1.Series[i].ValueMembersY = objCollector.通道集合[i].通道类型.ToString();
                }
                this.chart1.DataBind();
                for (int i = 0; i < objCollector.通道集合.Count; i++)
                {
                    this.SetAxisYMode(this.chart1.Series[i], this.chart1.ChartAreas[i], objCollector.通道集合[i]);
                }
                // The grid uses dsGrid, which in query mode holds every filtered row, not the
                // compressed chart data.
                SetDataGridStruct();
                // An empty data file returns 1 before the cursor bounds are set. CursorXMinValue
                // then stays negative and the mouse and keyboard cursor handlers do nothing.
                if (dsDataFile.Tables[0].Rows.Count == 0)
                {
                    return 1;
                }
                // Cursor bounds come from the first series only. All series are bound to the same
                // time column.
                this.CursorXMinValue = this.chart1.Series[0].Points[0].XValue;
                this.CursorXMaxValue = this.chart1.Series[0].Points[this.chart1.Series[0].Points.Count - 1].XValue;
                this.SetListViewItem();
                GetListViewColumnMaxMinAvg();
                this.chart1.Invalidate();
                // Focus is needed so arrow and paging keys reach chart1_KeyDown.
                this.chart1.Focus();
                return 0;
            }
            catch (Exception ex)
            {
                LocalMsgBox.ShowEx(ex.Message);
                return -1;
            }
        }

        /// <summary>
        /// 添加chart1.Title[2] 显示
        /// </summary>
        private void GetListViewColumnMaxMinAvg()
        {
            try
            {
                // Rebuilt from the list view statistics each time. The _NR variant puts one
                // channel per line for export, and the other is the single-line chart title.
                StrCharMaxMinAvgValue = "";
                StrCharMaxMinAvgValue_NR = "";
                // MKT is computed over every row of the grid table, while max, min and average
                // come from the chart points. In query mode those two sources can differ.
                DataTable datatable = dsGrid.Tables[0];
                for (int i = 0; i < listView1.Items.Count; i++)
                {
                    string StrMKTValue = "";
                    float fMKT = 0;
                    // The return value is ignored. fMKT starts at 0 for each channel, so a failed
                    // calculation prints 0.0.
                    GetMKTValueByDataTable(datatable, i, ref fMKT);
                    ListViewItem it = listView1.Items[i];
                    string strMax = it.SubItems[5].Text;
                    string strMin = it.SubItems[6].Text;
                    string strAvg = it.SubItems[7].Text;
                    // A channel is left out until its max, min and average are all filled.
                    // ClearPoint blanks them.
                    if (strMax.Trim() != "" && strMin.Trim() != "" && strAvg.Trim() != "")
                    {
                        // A channel counts as temperature when its unit text equals the culture's
                        // temperature unit, and only then is MKT added.
                        string strUnit = it.SubItems[3].Text;                       
                        //温度计算MKT值
                        if (strUnit == GUIPublic.GetTempUnitByCulture())
                        {
                            StrCharMaxMinAvgValue = StrCharMaxMinAvgValue + it.SubItems[1].Text + "(Max:" + it.SubItems[5].Text + strUnit + "  Min:" + it.SubItems[6].Text + strUnit + "   Avg:" + it.SubItems[7].Text + strUnit + "   MKT:" + string.Format("{0:F1}",fMKT) + strUnit + ") ";
                            StrCharMaxMinAvgValue_NR = StrCharMaxMinAvgValue_NR + it.SubItems[1].Text + "(Max:" + it.SubItems[5].Text + strUnit + "  Min:" + it.SubItems[6].Text + strUnit + "   Avg:" + it.SubItems[7].Text + strUnit + "   MKT:" + string.Format("{0:F1}", fMKT) + strUnit + ") " + "\r\n";
                        }
                        else
                        {
                            StrCharMaxMinAvgValue = StrCharMaxMinAvgValue + it.SubItems[1].Text + "(Max:" + it.SubItems[5].Text + strUnit + "  Min:" + it.SubItems[6].Text + strUnit + "  Avg:" + it.SubItems[7].Text + strUnit + ") ";
                            StrCharMaxMinAvgValue_NR = StrCharMaxMinAvgValue_NR + it.SubItems[1].Text + "(Max:" + it.SubItems[5].Text + strUnit + "  Min:" + it.SubItems[6].Text + strUnit + "  Avg:" + it.SubItems[7].Text + strUnit + ")" + "\r\n";
                        }
                    }
                }
                // Any exception above is swallowed, and the title then keeps its previous text.
                chart1.Titles[2].Text = StrCharMaxMinAvgValue;

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 温度计算MKT值
        /// </summary>
        /// <param name="datatable"></param>
        /// <param name="RouteIdx"></param>
        /// <param name="dMKT"></param>
        /// <returns></returns>
        public static int GetMKTValueByDataTable(DataTable datatable, int RouteIdx,ref float dMKT)
        {

            // Mean kinetic temperature over the rows of column RouteIdx + 2. The first two columns
            // are the record number and the sample time. h is the activation energy divided by the
            // gas constant, with its sign applied, and R here is the offset that turns readings
            // into kelvin. MKT = h / ln(mean(e^(h / (R + t)))) - R. If every reading is 25, the
            // mean is e^(-10000/298.1), its log is -10000/298.1, and the result comes back as
            // 298.1 - 273.1 = 25.
            double h = -10000;
            // Example: readings 20 and 30 give terms e^(-10000/293.1) and e^(-10000/303.1). Their
            // mean lands above that of 25, so MKT comes out slightly above the plain mean of 25.
            double R = 273.1;
            double T1 = 0;

            try
            {
                //未经统计计算的表格数据
                DataTable dt1 = datatable.DefaultView.ToTable();

                // Every channel gets a value; the caller shows it for the temperature channels.
                int iRows = dt1.Rows.Count;
                // Every row of the column is used. Grouping or compression never applies here.
                for (int i = 0; i < iRows; i++)
                {
                    // A DBNull cell cannot be converted and throws, which ends the calculation
                    // with a return of 0.
                    double iC_F_Data = Convert.ToDouble(dt1.Rows[i][RouteIdx + 2]);

                    T1 += Math.Pow(Math.E, h / (R + iC_F_Data));
                }

                // With zero rows this divides by zero. The mean and the result are then NaN
                // rather than an exception.
                T1 = T1 / iRows;
                double ln = Math.Log(T1);

                // dMKT is written only once, at the end, so it is never left half computed.
                dMKT = (float)(h / ln - R);

                // 1 means success. The only caller ignores it.
                return 1;
            }
            catch
            {
                // Returns 0 when a cell is not convertible to double. dMKT may then hold a partial
                // or earlier value.
                return 0;
            }
        }
        /// <summary>
        ///  设置数据格式
        /// </summary>
        private void SetDataGridStruct()
        {
            // The grid shows dsGrid's first table, which AddPoint and ExportGrid read back through
            // DataSource.
            dataGrid1.DataSource = dsGrid.Tables[0];
            StyleManager sm = new StyleManager();
            sm.DataGrid = dataGrid1;
            sm.DataSource = dsGrid.Tables[0];
            sm.AllowSelectedRow = true;
            // i counts grid columns: 0 is the record number, 1 the time, then one column per
            // channel in 通道集合 order.
            int i = 0;
            sm.SetColumn(i++, 75, GUIPublic.rm.GetString("CHART_ColumnHead_RecordID"), FormatIndex.Text, HorizontalAlignment.Center, true);
            sm.SetColumn(i++, 175, GUIPublic.rm.GetString("CHART_ColumnHead_CollectTime"), FormatIndex.DateTime);
            for (int j = 0; j < objCollector.通道集合.Count; j++)
            {
                // A channel type with no case here adds no column style, and the next channel's
                // style then goes to the column this one would have used.
                switch (objCollector.通道集合[j].通道类型)
                {
                    case CRouteType.差压:
                        sm.SetColumn(i++, 105, GUIPublic.GetStringFromEnum(objCollector.通道集合[j].通道类型)
                            + objCollector.通道集合[j].度量单位, FormatIndex.AirPressure);
                        break;
                    case CRouteType.气压:
                        sm.SetColumn(i++, 105, GUIPublic.GetStringFromEnum(objCollector.通道集合[j].通道类型) 
                            + objCollector.通道集合[j].度量单位, FormatIndex.AirPressure);
                        break;
                    case CRouteType.温度:
                        sm.SetColumn(i++, 105, GUIPublic.GetStringFromEnum(objCollector.通道集合[j].通道类型) 
                            + objCollector.通道集合[j].度量单位, FormatIndex.Temperature);
                        break;
                    case CRouteType.温度2:
                        sm.SetColumn(i++, 105, GUIPublic.GetStringFromEnum(objCollector.通道集合[j].通道类型) 
                            + objCollector.通道集合[j].度量单位, FormatIndex.Temperature);
                        break;
                    case CRouteType.湿度:
                        if(GUIPublic.IsHighResolutionDSR(objCollector.标识信息))
                        {
                            sm.SetColumn(i++, 105, GUIPublic.GetStringFromEnum(objCollector.通道集合[j].通道类型) 
                                + objCollector.通道集合[j].度量单位, FormatIndex.Humidity_HIGH);
                        }
                        else
                            sm.SetColumn(i++, 105, GUIPublic.GetStringFromEnum(objCollector.通道集合[j].通道类型) 
                                + objCollector.通道集合[j].度量单位, FormatIndex.Humidity);
                        break;
                    // CO2 columns use the Humidity format.
                    case CRouteType.CO2:
                        sm.SetColumn(i++, 105, GUIPublic.GetStringFromEnum(objCollector.通道集合[j].通道类型) 
                            + objCollector.通道集合[j].度量单位, FormatIndex.Humidity);
                        break;
                }
            }
            dataGrid1.Refresh();
        }
      
        /// <summary>
        /// 坐标值在光标变化中使用,对光标微调
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        private double CalibratePositionToPoint(double position)
        {
            try
            {
                // The first data point is the origin of the snapping grid, so shifting
                // CursorXMinValue shifts every cursor stop.
                DateTime dtMin = DateTime.FromOADate(CursorXMinValue);
                DateTime dtPos = DateTime.FromOADate(position);
                TimeSpan span = dtPos.Subtract(dtMin);
                // The cursor is snapped to the nearest whole multiple of the skip interval,
                // counted from the first data point. Example: first point 10:00:00, interval 60 s,
                // position 10:02:40 → 2.67 rounds to 3 → 10:03:00.
                double pp = span.TotalSeconds / CursorSkipInterval;
                // Math.Round rounds halves to the even number, so a position exactly halfway goes
                // to the even multiple, for example 2.5 → 2.
                return dtMin.AddSeconds(Math.Round(pp) * CursorSkipInterval).ToOADate();
            }
            catch
            {
                // With a zero skip interval the quotient is not finite and AddSeconds throws. The
                // cursor then falls back to the first point.
                return CursorXMinValue;
            }
        }
      
        /// <summary>
        /// 由查询条件查询实际需要发生查询的数据集
        /// </summary>
        private void RetrieveData()
        {
            try
            {
                // Example: end 12:00:00 with a 60 s interval gives an exclusive bound of 12:01:00.
                DateTime dt = dtEnd.Value;
                // The end bound is pushed out by one record interval and compared with "<". A
                // record stamped exactly at the chosen end time is therefore still included.
                dt = dt.AddSeconds(objCollector.记录间隔.TotalSeconds);
                // Dates are formatted to the second, so fractions in the picker values are dropped
                // from the filter.
                string query = "采集时间 >= '" + dtBeg.Value.ToString("yyyy-MM-dd HH:mm:ss") 
                    + "' AND 采集时间 < '" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                // Rows are selected from the full data file table each time, so repeated refreshes
                // never narrow an earlier result.
                DataRow[] dra = dsDataFile.Tables[0].Select(query);
                DataTable dt2 = new DataTable();
                // Clone copies only the schema. The selected rows are then copied in by value
                // through ItemArray.
                dt2 = dsDataFile.Tables[0].Clone();
                for (int i = 0; i < dra.Length; i++)
                {
                    dt2.Rows.Add(dra[i].ItemArray);
                }
                // dsGrid is rebuilt as the filtered records plus a copy of the header table, the
                // layout CompressRows and the grid expect.
                dsGrid.Tables.Clear();
                dsGrid.Tables.Add(dt2.Copy());
                dsGrid.Tables.Add(dsDataFile.Tables[1].Copy());
                // Begin and end come from the selected rows, not from the pickers. They drive the
                // view width, while the labels below still show the picker values.
                RecordBegTime = (DateTime)dt2.Compute("Min(采集时间)", "");
                RecordEndTime = (DateTime)dt2.Compute("Max(采集时间)", "");
                // The count passed is the raw selection size before compression.
                SetRefreshTime(dtBeg.Value, dtEnd.Value, dra.Length);
                int count = 0;
                CursorSkipInterval = (int)RecordInterval.TotalSeconds;
                // The data is reduced to fit the reserve. A non-zero count is the grouping factor,
                // so the cursor step grows with it. Example: 10 s records grouped by 6 → 60 s
                // cursor steps.
                dsGroup = DataFileManager.CompressRows(dsGrid, ReserveChartPoints, ref count);
                if (count > 0)
                {
                    CursorSkipInterval = (int)(RecordInterval.TotalSeconds * count);
                }
                
                // The span runs from the first to the last selected record, so gaps at either end
                // of the picker range are not shown.
                this.XSpanTotalDist = RecordEndTime.Subtract(RecordBegTime);
                GUIPublic.SetGroupInterval(CursorSkipInterval, XSpanTotalDist);
                // Two extra cursor steps of width keep the first and last points off the plot
                // edges.
                DefaultViewSize = RecordEndTime.Subtract(RecordBegTime).TotalSeconds + 2 * CursorSkipInterval;
            }
            catch (Exception ex)
            {
                // Unlike most handlers here, failures propagate to the caller. SetShowMode and
                // buttonRefresh_Click swallow them.
                throw ex;
            }
        }
        #region 事件
        /// <summary>
        /// 鼠标移动时设置光标位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chart1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                PointF pt = new PointF(e.X, e.Y);
                // Moves are ignored until data is loaded (CursorXMinValue is -1 before that) and
                // when the mouse has not actually moved. Repeated events at the same point cost
                // nothing.
                if (this.chart1.ChartAreas.Count > 0 && this.CursorXMinValue >= 0 && pt != this.PreSavePoint)
                {
                    // The anchor area's cursor follows the mouse. With AlignChartIndex at -1 this
                    // throws and the move is ignored.
                    this.chart1.ChartAreas[AlignChartIndex].CursorX.SetCursorPixelPosition(pt, true);
                    // The list shows values for the record nearest the mouse, because SetPosition
                    // receives the snapped time.
                    SetPosition(CalibratePositionToPoint(this.chart1.ChartAreas[AlignChartIndex].CursorX.Position));
                    // Stored so the next event at the same pixel is skipped.
                    this.PreSavePoint = pt;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 刷新按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonRefresh_Click(object sender, System.EventArgs e)
        {
            try
            {
                // An end before the begin only moves focus to the end picker. No data is reloaded.
                if (this.dtEnd.Value < this.dtBeg.Value)
                {
                    this.dtEnd.Focus();
                    return;
                }
                // In monitor mode the grid is the live data set itself (the limit-line button gets
                // here), so only the chart is drawn again.
                if (ChartMode != ShowChartMode.MonitorMode)
                    this.RetrieveData();
                // The areas, series and list are rebuilt, so zoom, cursor and hidden channels
                // return to their defaults.
                this.uf_Refresh();
            }
            catch
            {
            }
        }
        /// <summary>
        /// ListListView edit事件,曲线图与数据表的开闭统一操作集合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView1_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            try
            {
                // ItemCheck fires before the check state changes, so the new state is taken from
                // e.NewValue rather than from the item.
                if (e.CurrentValue != e.NewValue)
                {
                    string seriesname = this.chart1.Series[e.Index].Name;
                    string chartareaname = this.chart1.ChartAreas[e.Index].Name;
                    if (e.NewValue == CheckState.Checked)
                    {
                        this.chart1.Series[e.Index].Enabled = true;
                        // Showing an area restores the position captured in SetView. Hiding one
                        // collapses it to a zero-size rectangle instead of removing it, so all
                        // indices stay valid.
                        this.chart1.ChartAreas[e.Index].Position = this.OriginAreaPosition[e.Index];
                        this.CurrentAreaVisibled[e.Index] = true;
                    }
                    else
                    {
                        this.chart1.Series[e.Index].Enabled = false;
                        this.chart1.ChartAreas[e.Index].Position = this.HideAreaPosition;
                        this.CurrentAreaVisibled[e.Index] = false;
                    }
                    // The anchor is recomputed from scratch on every check change.
                    bool bFindAlignChart = false;
                    this.AlignChartIndex = -1;
                    // The visible area with the highest index becomes the anchor. It alone shows
                    // the X axis scroll bar, ticks and labels, and every other area aligns
                    // vertically to it.
                    for (int i = CurrentAreaVisibled.Length - 1; i >= 0; i--)
                    {
                        if (!bFindAlignChart && CurrentAreaVisibled[i])
                        {
                            this.chart1.ChartAreas[i].AxisX.ScrollBar.Enabled = true;
                            this.chart1.ChartAreas[i].AxisX.MajorTickMark.Enabled = true;
                            this.chart1.ChartAreas[i].AxisX.MinorTickMark.Enabled = true;
                            this.chart1.ChartAreas[i].AxisX.LabelStyle.Enabled = true;
                            bFindAlignChart = true;
                            AlignChartIndex = i;
                            break;
                        }
                    }
                    // Every visible non-anchor area loses its X scroll bar, ticks and labels. All
                    // areas, hidden ones included, are aligned to the anchor when one exists.
                    for (int i = 0; i < CurrentAreaVisibled.Length; i++)
                    {
                        if (i != AlignChartIndex && CurrentAreaVisibled[i])
                        {
                            this.chart1.ChartAreas[i].AxisX.ScrollBar.Enabled = false;
                            this.chart1.ChartAreas[i].AxisX.MajorTickMark.Enabled = false;
                            this.chart1.ChartAreas[i].AxisX.MinorTickMark.Enabled = false;
                            this.chart1.ChartAreas[i].AxisX.LabelStyle.Enabled = false;
                        }
                        // With no visible area left, the anchor stays -1 and alignment is not
                        // changed.
                        if (AlignChartIndex >= 0)
                        {
                            this.chart1.ChartAreas[i].AlignWithChartArea = this.chart1.ChartAreas[AlignChartIndex].Name;
                            this.chart1.ChartAreas[i].AlignType = AreaAlignType.All;
                            this.chart1.ChartAreas[i].AlignOrientation = AreaAlignOrientation.Vertical;
                        }
                    }
                    
                    
                    // The anchor's cursor returns to the first point and its view width is reset.
                    this.SetAlignChartValue();
                    this.chart1.Invalidate();
                }
            }
            catch (Exception ex)
            {
                LocalMsgBox.ShowEx(ex.Message);
            }
        }
        /// <summary>
        /// 打印和预览打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonPrint_Click(object sender, System.EventArgs e)
        {
            try
            {
                // On the chart tab the chart is previewed. On every other tab the full stored
                // table is printed, not the filtered grid view.
                if (this.tabControl1.SelectedIndex == 0)
                {
                    // The chart's own print preview handles the chart page.
                    chart1.Printing.PrintPreview();
                }
                else
                {
                    // The printer gets the grid for layout and the data file table for its rows.
                    DataGridPrinter printer = new DataGridPrinter(dataGrid1, dsDataFile.Tables[0]);
                    printer.Print(false);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        ///导出曲线图文件
        /// </summary>
        private void ExportChart()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            // Seven formats are offered. The suffix test below, not the chosen filter, decides the
            // format.
            dlg.Filter = "Bitmap (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|EMF (*.emf)|*.emf|PNG (*.png)|*.png|SVG (*.svg)|*.svg|GIF (*.gif)|*.gif|TIFF (*.tif)|*.tif";
            // FilterIndex is one-based, so 2 preselects JPEG.
            dlg.FilterIndex = 2;
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // EndsWith is case-sensitive, so a name ending in "JPG" falls through to the
                // bitmap default.
                ChartImageFormat f = ChartImageFormat.Bmp;
                // The format follows the file name suffix. Any unmatched suffix is saved as a
                // bitmap.
                if (dlg.FileName.EndsWith("bmp"))
                {
                    f = ChartImageFormat.Bmp;
                }
                else if (dlg.FileName.EndsWith("jpg"))
                {
                    f = ChartImageFormat.Jpeg;
                }
                else if (dlg.FileName.EndsWith("emf"))
                {
                    f = ChartImageFormat.Emf;
                }
                else if (dlg.FileName.EndsWith("gif"))
                {
                    f = ChartImageFormat.Gif;
                }
                else if (dlg.FileName.EndsWith("png"))
                {
                    f = ChartImageFormat.Png;
                }
                else if (dlg.FileName.EndsWith("tif"))
                {
                    f = ChartImageFormat.Tiff;
                }
                else if (dlg.FileName.EndsWith("svg"))
                {
                    f = ChartImageFormat.Svg;
                }

                // A format the system cannot write (EMF under Mono) is reported as ExportGrid does.
                try
                {
                    // The image is written as the chart currently looks, including zoom and hidden
                    // areas.
                    this.chart1.SaveAsImage(dlg.FileName, f);
                }
                catch (Exception ex)
                {
                    LocalMsgBox.ShowEx("MSG_TXT_ExportFileFailed", ex.Message);
                }
            }
        }
        /// <summary>
        /// 导出数据文件
        /// </summary>
        private void ExportGrid()
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = "Above OfficeXP (*.xls) |*.xls|Above OfficeXP (*.doc) |*.doc|TXT (*.txt)|*.txt|CSV (*.csv)|*.csv";
                // Excel is preselected. A name with an unmatched suffix writes nothing and shows
                // no message.
                dlg.FilterIndex = 1;
                dlg.RestoreDirectory = true;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    //修改带表头多列数据集到Excel之类的文件
                    GridColumnStylesCollection gridCols = null;
                    // With no table style the exporters get null column styles.
                    if (this.dataGrid1.TableStyles.Count > 0)
                        gridCols = this.dataGrid1.TableStyles[0].GridColumnStyles;
                    if (dlg.FileName.EndsWith("xls"))
                    {
                        DataSet dSet = new DataSet();
                        DataTable dTable = new DataTable();
                        // A copy of the table shown in the grid is exported, so later live rows do
                        // not change the file being written.
                        dTable = (DataTable)dataGrid1.DataSource;
                        dSet.Tables.Add(dTable.Copy());
                        // Each exporter receives the refresh times, row count and multi-line
                        // statistics for its header.
                        GUIPublic.exportToExcel(gridCols,dSet, dlg.FileName, AfterRefreshBegTime, AfterRefreshEndTime, AfterRefreshRowCount,this.objCollector,StrCharMaxMinAvgValue_NR);
                    }
                    else if (dlg.FileName.EndsWith("txt"))
                    {
                        DataSet dSet = new DataSet();
                        DataTable dTable = new DataTable();
                        dTable = (DataTable)dataGrid1.DataSource;
                        dSet.Tables.Add(dTable.Copy());
                        GUIPublic.exportToTxt(gridCols, dSet, dlg.FileName, '\t', AfterRefreshBegTime, AfterRefreshEndTime, AfterRefreshRowCount, this.objCollector, StrCharMaxMinAvgValue_NR);
                    }
                    else if (dlg.FileName.EndsWith("csv"))
                    {
                        DataSet dSet = new DataSet();
                        DataTable dTable = new DataTable();
                        dTable = (DataTable)dataGrid1.DataSource;
                        dSet.Tables.Add(dTable.Copy());
                        GUIPublic.exportToCsv(gridCols, dSet, dlg.FileName, ',', AfterRefreshBegTime, AfterRefreshEndTime, AfterRefreshRowCount, this.objCollector, StrCharMaxMinAvgValue_NR);
                    }
                    else if (dlg.FileName.EndsWith("doc"))
                    {
                        DataSet dSet = new DataSet();
                        DataTable dTable = new DataTable();
                        dTable = (DataTable)dataGrid1.DataSource;
                        dSet.Tables.Add(dTable.Copy());
                        GUIPublic.exportToDoc(gridCols, dSet, dlg.FileName, AfterRefreshBegTime, AfterRefreshEndTime, AfterRefreshRowCount, this.objCollector, StrCharMaxMinAvgValue_NR);
                    }
                }
            }
            catch (Exception ex)
            {
                LocalMsgBox.ShowEx("MSG_TXT_ExportFileFailed", ex.Message);
            }
        }
        /// <summary>
        /// 导出图表文件按钮事件，并弹出文件保存对话框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonExport_Click(object sender, System.EventArgs e)
        {
            // The welcome image is hidden so it cannot appear in an exported chart.
            picGuide.Visible = false;
            // The gauge page has no export, and the button does nothing there.
            if (tabControl1.SelectedTab.Name == "tabPage1")
                ExportChart();
            else if (tabControl1.SelectedTab.Name == "tabPage2")
                ExportGrid();
        }
        /// <summary>
        /// 根据当前源的信息，由使用者可以进行chart图中限制线显示处理，
        /// 图中的显示只有报警限制线而已
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolBarLimitLine_Click(object sender, System.EventArgs e)
        {
            // The button state is flipped by hand, and the refresh below reads it through
            // SetAxisYMode.
            if (this.toolBarLimitLine.Pushed)
            {
                this.toolBarLimitLine.Pushed = false;
            }
            else
            {
                this.toolBarLimitLine.Pushed = true;
            }
            // In query mode this re-runs the data query as well as redrawing.
            this.buttonRefresh_Click(sender, e);
        }
        /// <summary>
        /// 关闭当前曲线图窗
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonExit_Click(object sender, System.EventArgs e)
        {
            // Closing raises frmChart_Closed, which may stop live watching.
            this.Close();
        }
        /// <summary>
        /// 单一曲线图显示当前选定的曲线图
        /// </summary>
        public void ShowChart()
        {
            // Only makes the chart control visible. Its contents are not changed.
            this.chart1.Show();
        }
        /// <summary>
        /// 设置收集数据开始结束的总个数等信息
        /// </summary>
        /// <param name="dtRefBeg"></param>
        /// <param name="dtRefEnd"></param>
        /// <param name="rows"></param>
        public void SetRefreshTime(DateTime dtRefBeg, DateTime dtRefEnd, int rows)
        {
            // Stores the span and count shown in labels and titles, and later written by the
            // exporters.
            AfterRefreshRowCount = rows;
            // DateTime.MinValue means "no time", and the label is blanked. ClearPoint passes it to
            // reset the display.
            if (dtRefBeg == DateTime.MinValue)
            {
                lblBegTime.Text = "";
            }
            else
            {
                // Format example: 2024-01-05 08:30:00, to the second.
                lblBegTime.Text = GUIPublic.rm.GetString("TXT_WWD_BeginTime") + ":" + dtRefBeg.ToString("yyyy-MM-dd HH:mm:ss");
            }
            if (dtRefEnd == DateTime.MinValue)
            {
                lblEndTime.Text = "";
            }
            else
            {
                lblEndTime.Text = GUIPublic.rm.GetString("TXT_WWD_EndTime") + ":" + dtRefEnd.ToString("yyyy-MM-dd HH:mm:ss");
            }
            // These values, together with the row count, are what the export routines write as the
            // data header.
            AfterRefreshBegTime = dtRefBeg;
            AfterRefreshEndTime = dtRefEnd;
            // Needs the three titles from Init and a set objCollector. There is no catch here, so
            // a failure reaches the caller.
            Title title2 = this.chart1.Titles[1];
            //修改了chart图的标题部分，增加数据采集时主要的信息
            //begin time、end time、interval、total number
            title2.Text = GUIPublic.rm.GetString("TXT_WWD_BeginTime") + ":" + AfterRefreshBegTime.ToString("yyyy-MM-dd HH:mm:ss") + "    " +
                            GUIPublic.rm.GetString("TXT_WWD_EndTime") + ":" + AfterRefreshEndTime.ToString("yyyy-MM-dd HH:mm:ss") + "    " +
                            GUIPublic.rm.GetString("TXT_WWD_RecordInterval") + ":" + objCollector.记录间隔.ToString() + "    " +
                            GUIPublic.rm.GetString("TXT_WWD_TotalPoints") + ":" + AfterRefreshRowCount.ToString();
        }
        /// <summary>
        /// 设置图表选项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOption_Click(object sender, System.EventArgs e)
        {
            // Centres the options dialog in the main frame's client area. Example: a 1000×800 area
            // at the origin and a 400×300 dialog → (300, 250).
            Rectangle r = GUIPublic.frameWork.GetClientRectangle();
            frmChartOption dlg = new frmChartOption();
            dlg.Location = new Point(r.X + (r.Width - dlg.Width) / 2, r.Y + (r.Height - dlg.Height) / 2);
            // Only OK triggers a full refresh. Settings changed by the dialog take effect through
            // that rebuild.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.uf_Refresh();
            }
        }
        /// <summary>
        /// 根据button名称的不同对应不同的处理方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // Tags that match no case are ignored. A button without a Tag throws here, as this
            // method has no catch.
            switch (e.Button.Tag.ToString())
            {
                case "Refresh":
                    this.buttonRefresh_Click(sender, e);
                    break;
                // The "Parse" tag is routed to the same print handler as "Print".
                case "Parse":
                    this.buttonPrint_Click(sender, e);
                    break;
                // Opens the options dialog, and a full refresh follows only if it is confirmed.
                case "Option":
                    this.buttonOption_Click(sender, e);
                    break;
                case "Export":
                    this.buttonExport_Click(sender, e);
                    break;
                case "Print":
                    this.buttonPrint_Click(sender, e);
                    break;
                case "AlarmLimit":
                    AlarmLimit();
                    break;
                case "Exit":
                    this.buttonExit_Click(sender, e);
                    break;
                case "LimitLine":
                    this.toolBarLimitLine_Click(sender, e);
                    break;
            }
        }
        /// <summary>
        /// 报警上下线
        /// </summary>
        private void AlarmLimit()
        {
            try
            {
                // Mode 2 and the current alarm info are handed to the dialog before it opens.
                frmDSRSN dlg = new frmDSRSN();
                dlg.SetShowMode(2);
                dlg.SN = objCollector.序列号;
                // The dialog gets the limits gathered in Init, not values re-read from the
                // collector.
                dlg.SetDSRIDInfo(ioDSRInfo);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                }
                // The Y axes and alarm lines are redrawn whatever button closes the dialog.
                for (int i = 0; i < objCollector.通道集合.Count; i++)
                {
                    // Axes and alarm lines are recomputed from the limits stored in 通道集合.
                    SetAxisYMode(this.chart1.Series[i], this.chart1.ChartAreas[i], objCollector.通道集合[i]);
                }
            }
            catch (Exception ex)
            {
                LocalMsgBox.ShowEx("MSG_TXT_AlarmSettingFail", ex.Message);
            }
        }
        /// <summary>
        /// 为处理键盘左右键才用
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Left and Right are not treated as dialog keys. They would otherwise move focus
            // between controls instead of reaching chart1_KeyDown as cursor steps.
            if (keyData == Keys.Left || keyData == Keys.Right)
            {
                // Returning false keeps the key from being treated as a dialog key.
                return false;
            }
            else
            {
                return base.ProcessDialogKey(keyData);
            }

        }
        /// <summary>
        /// 曲线图点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chart1_Click(object sender, EventArgs e)
        {
            // Clicking gives the chart focus, so the cursor keys that follow reach chart1_KeyDown.
            this.chart1.Focus();
        }
        private void SetChartView()
        {
            try
            {
                // The cursor is first clamped to the data range. The view is then scrolled just
                // enough to keep the cursor inside it.
                if (this.chart1.ChartAreas[AlignChartIndex].CursorX.Position < this.CursorXMinValue)
                    this.chart1.ChartAreas[AlignChartIndex].CursorX.Position = this.CursorXMinValue;
                else if (this.chart1.ChartAreas[AlignChartIndex].CursorX.Position > this.CursorXMaxValue)
                    this.chart1.ChartAreas[AlignChartIndex].CursorX.Position = this.CursorXMaxValue;
                // Example: view 10:00 to 11:00 and cursor 11:05 → the view moves to start at
                // 10:05.
                if (this.chart1.ChartAreas[AlignChartIndex].CursorX.Position < this.chart1.ChartAreas[AlignChartIndex].AxisX.View.Position)
                    this.chart1.ChartAreas[AlignChartIndex].AxisX.View.Position = this.chart1.ChartAreas[AlignChartIndex].CursorX.Position;
                else if (this.chart1.ChartAreas[AlignChartIndex].CursorX.Position > (this.chart1.ChartAreas[AlignChartIndex].AxisX.View.Position + this.chart1.ChartAreas[AlignChartIndex].AxisX.View.Size))
                {
                    //光标超出当前显示范围时，移动显示视图
                    this.chart1.ChartAreas[AlignChartIndex].AxisX.View.Position = this.chart1.ChartAreas[AlignChartIndex].CursorX.Position - this.chart1.ChartAreas[AlignChartIndex].AxisX.View.Size;
                }
                // The list values follow the clamped and scrolled cursor position.
                SetPosition(this.chart1.ChartAreas[AlignChartIndex].CursorX.Position);
            }
            catch
            {
            }
        }
        private void ProcessScroll(System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Keys do nothing until data is loaded and a visible anchor area exists.
                if (this.CursorXMinValue < 0 || this.AlignChartIndex < 0)
                    return;
                // The step is applied to the anchor cursor's current time.
                DateTime dt = DateTime.FromOADate(this.chart1.ChartAreas[AlignChartIndex].CursorX.Position);
                if (e.KeyCode == Keys.Right)
                {
                    // Example: cursor 10:00:00 with a 60 s step → 10:01:00.
                    chart1.ChartAreas[AlignChartIndex].CursorX.Position = dt.AddSeconds(CursorSkipInterval).ToOADate();
                }
                else if (e.KeyCode == Keys.Left)
                {
                    chart1.ChartAreas[AlignChartIndex].CursorX.Position = dt.AddSeconds(-1 * CursorSkipInterval).ToOADate();
                }
                else if (e.KeyCode == Keys.PageDown)
                {
                    // PageUp and PageDown jump by one unit of the current major axis interval
                    // type. An interval type not listed here leaves the position unchanged before
                    // snapping.
                    if (this.majorIntervalType == DateTimeIntervalType.Years)
                        chart1.ChartAreas[AlignChartIndex].CursorX.Position = dt.AddYears(1).ToOADate();
                    else if (this.majorIntervalType == DateTimeIntervalType.Months)
                        chart1.ChartAreas[AlignChartIndex].CursorX.Position = dt.AddMonths(1).ToOADate();
                    else if (this.majorIntervalType == DateTimeIntervalType.Days)
                        chart1.ChartAreas[AlignChartIndex].CursorX.Position = dt.AddDays(1).ToOADate();
                    else if (this.majorIntervalType == DateTimeIntervalType.Hours)
                        chart1.ChartAreas[AlignChartIndex].CursorX.Position = dt.AddHours(1).ToOADate();
                    else if (this.majorIntervalType == DateTimeIntervalType.Minutes)
                        chart1.ChartAreas[AlignChartIndex].CursorX.Position = dt.AddMinutes(1).ToOADate();
                    else if (this.majorIntervalType == DateTimeIntervalType.Seconds)
                        chart1.ChartAreas[AlignChartIndex].CursorX.Position = dt.AddSeconds(1).ToOADate();
                }
                else if (e.KeyCode == Keys.PageUp)
                {
                    if (this.majorIntervalType == DateTimeIntervalType.Years)
                        this.chart1.ChartAreas[AlignChartIndex].CursorX.Position = dt.AddYears(-1).ToOADate();
                    else if (this.majorIntervalType == DateTimeIntervalType.Months)
                        chart1.ChartAreas[AlignChartIndex].CursorX.Position = dt.AddMonths(-1).ToOADate();
                    else if (this.majorIntervalType == DateTimeIntervalType.Days)
                        chart1.ChartAreas[AlignChartIndex].CursorX.Position = dt.AddDays(-1).ToOADate();
                    else if (this.majorIntervalType == DateTimeIntervalType.Hours)
                        chart1.ChartAreas[AlignChartIndex].CursorX.Position = dt.AddHours(-1).ToOADate();
                    else if (this.majorIntervalType == DateTimeIntervalType.Minutes)
                        chart1.ChartAreas[AlignChartIndex].CursorX.Position = dt.AddMinutes(-1).ToOADate();
                    else if (this.majorIntervalType == DateTimeIntervalType.Seconds)
                        chart1.ChartAreas[AlignChartIndex].CursorX.Position = dt.AddSeconds(-1).ToOADate();
                }
                else if (e.KeyCode == Keys.Home)
                {
                    // Home goes to the first data point.
                    chart1.ChartAreas[AlignChartIndex].CursorX.Position = this.CursorXMinValue;
                }
                else if (e.KeyCode == Keys.End)
                {
                    // End is exact only when the last point lies a whole number of steps from the
                    // first. Otherwise snapping moves it to the nearest step.
                    chart1.ChartAreas[AlignChartIndex].CursorX.Position = this.CursorXMaxValue;
                }
                // Every key move is snapped back onto the record grid. This keeps the position
                // equal to stored X values so the values shown in the list can be found.
                chart1.ChartAreas[AlignChartIndex].CursorX.Position = CalibratePositionToPoint(chart1.ChartAreas[AlignChartIndex].CursorX.Position);
                // Clamping and scrolling run after snapping, so the cursor never leaves the data
                // range.
                this.SetChartView();
            }
            catch
            {
            }
        }
        /// <summary>
        /// 根据光标移动设置所有曲线图的匹配位移
        /// </summary>
        /// <param name="position"></param>
        private void SetPosition(double position)
        {
            try
            {
                // A NaN position, such as one from an unset cursor, leaves the list untouched.
                if (double.IsNaN(position))
                    return;
                foreach (ListViewItem lvItem in this.listView1.Items)
                {
                    DataPoint pt = null;
                    // Only an exact X match is found. A position inside the data but between
                    // points shows "unknown", while one before the first or after the last point
                    // shows "out of scope".
                    pt = this.chart1.Series[lvItem.Index].Points.FindValue(position, "X");
                    // The cursor time is written even when no point matches it.
                    lvItem.SubItems[4].Text = DateTime.FromOADate(position).ToString("yyyy-MM-dd HH:mm:ss");
                    if (pt != null)
                    {
                        // The value is formatted with the channel's decimal pattern from fmtValue.
                        lvItem.SubItems[2].Text = pt.YValues[0].ToString(fmtValue[lvItem.Index]);
                    }
                    else
                    {
                        // An empty series throws here, and the remaining list items keep their old
                        // text.
                        if (position < this.chart1.Series[lvItem.Index].Points[0].XValue || 
                            position > this.chart1.Series[lvItem.Index].Points[this.chart1.Series[lvItem.Index].Points.Count - 1].XValue)
                        {
                            lvItem.SubItems[2].Text = GUIPublic.rm.GetString("TXT_WWD_ExceedScope");
                        }
                        else
                        {
                            lvItem.SubItems[2].Text = GUIPublic.rm.GetString("TXT_WWD_Unknown");
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 光标位置变化时校准到数据点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chart1_CursorPositionChanged(object sender, CursorEventArgs e)
        {
            try
            {
                // Cursor changes are ignored until data and an anchor area exist.
                if (this.CursorXMinValue < 0 || this.AlignChartIndex < 0)
                    return;
                // Positions set by dragging on the chart are snapped to the record grid in the
                // same way as keyboard moves.
                this.chart1.ChartAreas[AlignChartIndex].CursorX.Position = CalibratePositionToPoint(e.NewPosition);
                this.SetChartView();
            }
            catch
            {
            }
        }
        /// <summary>
        /// 曲线图按键事件，处理光标移动键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chart1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Only the six navigation keys move the cursor. Every other key is ignored.
                if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Left || e.KeyCode == Keys.PageDown
                    || e.KeyCode == Keys.PageUp || e.KeyCode == Keys.Home || e.KeyCode == Keys.End)
                {
                    // Shift combinations are left to the chart's own handling and do not move the
                    // cursor.
                    if (!e.Shift)
                        ProcessScroll(e);
                }
            }
            catch
            {
            }
        }
        private void button1_Click(object sender, System.EventArgs e)
        {
        }
        #endregion
        /// <summary>
        /// Sets the maximized state again at load, matching the designer setting.
        /// </summary>
        private void frmChart_Load(object sender, System.EventArgs e)
        {
            try
            {
                this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            }
            catch
            {
            }
        }
        private void frmChart_Closed(object sender, System.EventArgs e)
        {
            // Closing the chart ends live watching when it is active.
            if (GUIPublic.ChartWatchState)
            {
                // The frame's stop routine gets this form and its event arguments.
                GUIPublic.frameWork.StopWatchProc(sender, e);
            }
        }
        /// <summary>
        /// 初始化模拟温湿度计
        /// </summary>
        /// <returns></returns>
        public bool SetAnalogMeterView()
        {
            try
            {
                // Gauges, numeric indicators and labels are all cleared, so repeated refreshes do
                // not pile up duplicates.
                this.gaugeContainer1.CircularGauges.Clear();
                this.gaugeContainer1.NumericIndicators.Clear();
                this.gaugeContainer1.Labels.Clear();

                // Gauges share 100 width units. With no channels the division is skipped and no
                // gauge is made.
                int nRangeGap = 100;
                gaugeContainer1.Dock = DockStyle.Fill;
                if (objCollector.通道集合.Count > 0)
                {
                    // Integer division splits 100% of the width among the gauges. Example: 3
                    // channels → 33 each, leaving 1% unused on the right.
                    nRangeGap /= objCollector.通道集合.Count;
                }
                for (int i = 0; i < objCollector.通道集合.Count; i++)
                {
                    CircularGauge gauge = this.gaugeContainer1.CircularGauges.Add(objCollector.通道集合[i].通道名称.ToString());
                    gauge.BackFrame.FrameShape = BackFrameShape.CircularN4;
                    gauge.BackFrame.FrameStyle = BackFrameStyle.Edged;
                    // Example: three channels → gauges at X 0, 33 and 66.
                    gauge.Location.X = 0 + i * nRangeGap;
                    gauge.Location.Y = 0;
                    // The pivot at 50,50 centres the dial inside its own gauge box.
                    gauge.PivotPoint.X = 50;
                    gauge.PivotPoint.Y = 50;
                    gauge.Pointers.Clear();
                    CircularPointer sPointer = gauge.Pointers.Add("Default");
                    sPointer.NeedleStyle = NeedleStyle.Style1;
                    sPointer.FillGradientType = Dundas.Gauges.WinControl.GradientType.None;
                    sPointer.FillColor =System.Drawing.Color.Transparent;
                    // Needles stay hidden until live watching is on. SetAnalogMeterValue switches
                    // them on with the first value.
                    if (!GUIPublic.ChartWatchState)
                    {
                        sPointer.Visible = false;
                    }
                    else
                    {
                        sPointer.Visible = true;
                    }
                    gauge.Ranges.Clear();

                    // The middle range covers the allowed band between the alarm limits. The two
                    // red ranges fill from the value limits up to each alarm limit.
                    CircularRange gRange = gauge.Ranges.Add("Default");
                    gRange.DistanceFromScale = 25;
                    // The middle range spans 报警下限 to 报警上限 and has no fill colour of its own set
                    // here.
                    gRange.EndValue = objCollector.通道集合[i].报警上限;
                    gRange.EndWidth = 10;
                    gRange.StartValue = objCollector.通道集合[i].报警下限;
                    gRange.StartWidth = 10;
                    gRange.FillGradientType = RangeGradientType.None;

                    // The low band runs from 取值下限 up to 报警下限, filled red.
                    CircularRange gRange_Low = gauge.Ranges.Add("DefaultLow");
                    gRange_Low.DistanceFromScale = 25;
                    gRange_Low.EndValue = objCollector.通道集合[i].报警下限;
                    gRange_Low.EndWidth = 10;
                    gRange_Low.StartValue = objCollector.通道集合[i].取值下限;
                    gRange_Low.StartWidth = 10;
                    gRange_Low.FillGradientType = RangeGradientType.None;
                    gRange_Low.FillColor = System.Drawing.Color.Red;

                    CircularRange gRange_High = gauge.Ranges.Add("DefaultHigh");
                    gRange_High.DistanceFromScale = 25;
                    gRange_High.EndValue = objCollector.通道集合[i].取值上限;
                    gRange_High.EndWidth = 10;
                    gRange_High.StartValue = objCollector.通道集合[i].报警上限;
                    gRange_High.StartWidth = 10;
                    gRange_High.FillGradientType = RangeGradientType.None;
                    gRange_High.FillColor = System.Drawing.Color.Red;

                    gauge.Scales.Clear();
                    CircularScale gScale = gauge.Scales.Add("Default");
                    // The scale covers the full configured value range of the channel.
                    gScale.Maximum = objCollector.通道集合[i].取值上限;
                    gScale.Minimum = objCollector.通道集合[i].取值下限;
                    // The dial starts at 60° and sweeps 240°, leaving a 120° gap.
                    gScale.StartAngle = 60;
                    gScale.SweepAngle = 240;

                    // Each gauge is 100 units tall and as wide as its share of the row.
                    gauge.Size.Height = 100;
                    gauge.Size.Width = nRangeGap;


                    GaugeLabel lblBase = this.gaugeContainer1.Labels.Add(objCollector.通道集合[i].通道名称.ToString());
                    // Parent is the gauge's path by name, so the label is placed and moved with
                    // that gauge.
                    lblBase.Parent = "CircularGauges." + objCollector.通道集合[i].通道名称.ToString();

                    lblBase.Location.X = 35;
                    lblBase.Location.Y = 70;
                    lblBase.Size.Height = 16;
                    lblBase.Size.Width = 30;
                    lblBase.BackColor = System.Drawing.Color.Black;
                    lblBase.TextColor = System.Drawing.Color.GreenYellow;
                    lblBase.Text = "";
                    lblBase.Font = new System.Drawing.Font("Microsoft Sans Serif", 36F, System.Drawing.FontStyle.Bold);

                    // The unit label is named with an "_Unit" suffix, so it never collides with
                    // the value label that SetAnalogMeterValue updates.
                    GaugeLabel lblUnit = this.gaugeContainer1.Labels.Add(objCollector.通道集合[i].通道名称.ToString() + "_Unit");
                    lblUnit.Parent = "CircularGauges." + objCollector.通道集合[i].通道名称.ToString();

                    lblUnit.Location.X = 35;
                    lblUnit.Location.Y = 55;
                    lblUnit.Size.Height = 12;
                    lblUnit.Size.Width = 30;
                    lblUnit.BackColor = System.Drawing.Color.Transparent;
                    lblUnit.TextColor = System.Drawing.Color.Black;

                    string strUnit = "";
                    // An unlisted channel type leaves the unit label empty.
                    switch (objCollector.通道集合[i].通道类型)
                    {
                        case CRouteType.差压:
                            strUnit = "Pa";
                            break;
                        case CRouteType.气压:
                            strUnit = "hPa";
                            break;
                        case CRouteType.温度:
                        case CRouteType.温度2:
                            strUnit = GUIPublic.GetTempUnitByCulture();
                            break;
                        case CRouteType.湿度:
                            strUnit = "%RH";
                            break;
                        case CRouteType.CO2:
                            strUnit = "ppm";
                            break;
                    }
                    lblUnit.TextAlignment = ContentAlignment.MiddleCenter;
                    lblUnit.Text = strUnit;
                    // Labels and gauges made before a failure stay in the container.
                    lblUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 28F, System.Drawing.FontStyle.Bold);
                }
            }
            catch (Exception ex)
            {
                LocalMsgBox.ShowEx(ex.Message);
                return false;
            }
            return true;
        }
        public bool SetAnalogMeterValue(RouteValueObject[] rtVals)
        {
            try
            {
                for (int i = 0; i < objCollector.通道集合.Count; i++)
                {
                    // Gauges and labels are looked up by channel name. A duplicate or renamed
                    // channel throws, and a message box is shown.
                    this.gaugeContainer1.CircularGauges[objCollector.通道集合[i].通道名称.ToString()].Pointers["Default"].Visible = true;
                    // The needle moves to the raw value. SetAnalogMeterView sets the scale range
                    // it is drawn against.
                    this.gaugeContainer1.CircularGauges[objCollector.通道集合[i].通道名称.ToString()].Pointers["Default"].Value = rtVals[i].Val;
                    // The numeric label always shows one decimal, whatever the channel's
                    // resolution.
                    this.gaugeContainer1.Labels[objCollector.通道集合[i].通道名称.ToString()].Text = rtVals[i].Val.ToString("####0.0");
                }
            }
            catch (Exception ex)
            {
                LocalMsgBox.ShowEx(ex.Message);
                return false;
            }
            return true;
        }
        #endregion
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.tabControl1.SelectedIndex == 2)
            {
            }
        }

        #region 修改lisetview2时显绿和右菜单
        private void listView2_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        //add save log
        private void StripMenuItemSave_Click(object sender, EventArgs e)
        {
            // The file name is relative, so the log lands in the process's current directory. The
            // name is stamped to the second, so two saves within one second overwrite each other.
            string fileName = System.DateTime.Now.ToString("yyyyMMddHHmmss") + "AlarmLog.txt";
            // Writes the alarm list together with a header describing the shared collector.
            exportToTxt(ref this.listView2, fileName);
        }

        private void StripMenuItemClear_Click(object sender, EventArgs e)
        {
            // Only the on-screen log is cleared. Files saved earlier stay.
            this.listView2.Items.Clear();
        }
        //add save log information
        //将报警信息已Txt格式保存到当前的目录中。
        public static void exportToTxt(ref ListView source, string fileName)
        {
            // StreamWriter creates or overwrites the file and writes UTF-8.
            TextWriter writer = new StreamWriter(fileName);

            // The header is taken from the shared GUIPublic collector, not from this form's
            // collector.
            writer.Write(GUIPublic.rm.GetString("TXT_WWD_Spec") + ":" + GUIPublic.objCollector.标识信息 + "\r\n");
            writer.Write(GUIPublic.rm.GetString("TXT_WWD_SN") + ":" + GUIPublic.objCollector.序列号 + "\r\n");
            writer.Write(GUIPublic.rm.GetString("TXT_WWD_Room") + ":" + GUIPublic.objCollector.用户名称 + "\r\n");
            // One line per channel with its upper and lower alarm limits and unit.
            for (int i = 0; i < GUIPublic.objCollector.通道集合.Count; i++)
            {
                string strAlarmLimit = GUIPublic.objCollector.通道集合[i].通道名称.ToString() + GUIPublic.rm.GetString("TXT_WWD_AlarmUplimit") + " : " + GUIPublic.objCollector.通道集合[i].报警上限.ToString() + GUIPublic.objCollector.通道集合[i].度量单位
                    + "  " + GUIPublic.objCollector.通道集合[i].通道名称.ToString() + GUIPublic.rm.GetString("TXT_WWD_AlarmLowerlimit") + " : " + GUIPublic.objCollector.通道集合[i].报警下限.ToString() + GUIPublic.objCollector.通道集合[i].度量单位;
                writer.Write(strAlarmLimit);
                writer.Write("\r\n");
            }
            // A blank line separates the header from the log rows.
            writer.Write("\r\n");
            foreach (ListViewItem item in source.Items)
            {
                // Every column is written for each row. An item with fewer subitems than columns
                // throws.
                for (int i = 0; i < source.Columns.Count; i++)
                {
                    // Columns are tab-separated, one list row per line.
                    if (i != 0) writer.Write('\t');
                    // Cell text is written as is. A tab inside it would shift the columns that
                    // follow.
                    writer.Write(item.SubItems[i].Text);
                }
                writer.Write("\r\n");
            }
            // Closing flushes the buffered text to the file.
            writer.Close();
        }

        #endregion
    }
}
