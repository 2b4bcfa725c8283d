/*
 * A titled panel holding two property grids, a save-to-database checkbox and a confirm button,
 * used to view and edit a data-collection station. The upper grid shows a Collector or one of its
 * RouteSettings, and the lower grid shows a DSRState. The Collector in the upper grid can also be
 * written to a file with BinaryFormatter and read back from one. InitRouteSettings fills a
 * Collector's channel list according to its identity string. Clicks are passed on to the host
 * through events, and the user's account level, read at Load, decides whether any editing is
 * allowed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace BelvoRia
{
    public class uoWindow : System.Windows.Forms.UserControl
    {
        #region 控件定义
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picIcon;
        private System.Windows.Forms.Panel pnlClient;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private System.Windows.Forms.PropertyGrid propertyGrid2;
        private System.Windows.Forms.Panel pnlDown;
        private System.Windows.Forms.CheckBox chkSaveToDB;
        private System.Windows.Forms.Label lblPrompt;
        private System.Windows.Forms.Button btnConfirm;
        #endregion
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public uoWindow()
        {
            //
            // Required for Designer support
            //
            InitializeComponent();
            // The designer's title text is saved here so that SetCollector can rebuild the caption
            // from this base each time, instead of adding one "[…]" suffix after another.
            strCaption = lblTitle.Text;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(uoWindow));
            this.lblTitle = new System.Windows.Forms.Label();
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.pnlClient = new System.Windows.Forms.Panel();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.propertyGrid2 = new System.Windows.Forms.PropertyGrid();
            this.pnlDown = new System.Windows.Forms.Panel();
            this.lblPrompt = new System.Windows.Forms.Label();
            this.chkSaveToDB = new System.Windows.Forms.CheckBox();
            this.btnConfirm = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.pnlClient.SuspendLayout();
            this.pnlDown.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AccessibleDescription = null;
            this.lblTitle.AccessibleName = null;
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.BackColor = System.Drawing.SystemColors.Desktop;
            this.lblTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblTitle.Font = null;
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Click += new System.EventHandler(this.lblTitle_Click);
            // 
            // picIcon
            // 
            this.picIcon.AccessibleDescription = null;
            this.picIcon.AccessibleName = null;
            resources.ApplyResources(this.picIcon, "picIcon");
            this.picIcon.BackColor = System.Drawing.Color.Transparent;
            this.picIcon.BackgroundImage = null;
            this.picIcon.Font = null;
            this.picIcon.ImageLocation = null;
            this.picIcon.Name = "picIcon";
            this.picIcon.TabStop = false;
            this.picIcon.Click += new System.EventHandler(this.picIcon_Click);
            // 
            // pnlClient
            // 
            this.pnlClient.AccessibleDescription = null;
            this.pnlClient.AccessibleName = null;
            resources.ApplyResources(this.pnlClient, "pnlClient");
            this.pnlClient.BackgroundImage = null;
            this.pnlClient.Controls.Add(this.propertyGrid1);
            this.pnlClient.Controls.Add(this.propertyGrid2);
            this.pnlClient.Controls.Add(this.pnlDown);
            this.pnlClient.Font = null;
            this.pnlClient.Name = "pnlClient";
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.AccessibleDescription = null;
            this.propertyGrid1.AccessibleName = null;
            resources.ApplyResources(this.propertyGrid1, "propertyGrid1");
            this.propertyGrid1.BackgroundImage = null;
            this.propertyGrid1.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.propertyGrid1.HelpBackColor = System.Drawing.SystemColors.Info;
            this.propertyGrid1.HelpForeColor = System.Drawing.SystemColors.InfoText;
            this.propertyGrid1.LineColor = System.Drawing.SystemColors.Control;
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.ToolbarVisible = false;
            // 
            // propertyGrid2
            // 
            this.propertyGrid2.AccessibleDescription = null;
            this.propertyGrid2.AccessibleName = null;
            resources.ApplyResources(this.propertyGrid2, "propertyGrid2");
            this.propertyGrid2.BackgroundImage = null;
            this.propertyGrid2.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.propertyGrid2.Name = "propertyGrid2";
            this.propertyGrid2.ToolbarVisible = false;
            // 
            // pnlDown
            // 
            this.pnlDown.AccessibleDescription = null;
            this.pnlDown.AccessibleName = null;
            resources.ApplyResources(this.pnlDown, "pnlDown");
            this.pnlDown.BackgroundImage = null;
            this.pnlDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDown.Controls.Add(this.lblPrompt);
            this.pnlDown.Controls.Add(this.chkSaveToDB);
            this.pnlDown.Controls.Add(this.btnConfirm);
            this.pnlDown.Font = null;
            this.pnlDown.Name = "pnlDown";
            this.pnlDown.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlDown_Paint);
            // 
            // lblPrompt
            // 
            this.lblPrompt.AccessibleDescription = null;
            this.lblPrompt.AccessibleName = null;
            resources.ApplyResources(this.lblPrompt, "lblPrompt");
            this.lblPrompt.Font = null;
            this.lblPrompt.Name = "lblPrompt";
            // 
            // chkSaveToDB
            // 
            this.chkSaveToDB.AccessibleDescription = null;
            this.chkSaveToDB.AccessibleName = null;
            resources.ApplyResources(this.chkSaveToDB, "chkSaveToDB");
            this.chkSaveToDB.BackgroundImage = null;
            this.chkSaveToDB.Checked = true;
            this.chkSaveToDB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSaveToDB.Font = null;
            this.chkSaveToDB.Name = "chkSaveToDB";
            // 
            // btnConfirm
            // 
            this.btnConfirm.AccessibleDescription = null;
            this.btnConfirm.AccessibleName = null;
            resources.ApplyResources(this.btnConfirm, "btnConfirm");
            this.btnConfirm.BackgroundImage = null;
            this.btnConfirm.Font = null;
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // uoWindow
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.pnlClient);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.lblTitle);
            this.Name = "uoWindow";
            this.Load += new System.EventHandler(this.uoWindow_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.pnlClient.ResumeLayout(false);
            this.pnlDown.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region 通知船体显示隐藏事件
        /// <summary>
        /// ConfirmClick and SaveToDBClick are raised by the confirm button, and TitleButtonClick is
        /// raised by the icon.
        /// </summary>
        public event EventHandler ConfirmClick;
        public event EventHandler SaveToDBClick;
        public event EventHandler TitleButtonClick;
        #endregion
        private string strCaption;
        public string WCaption
        {
            set
            {
                lblTitle.Text = value;
            }
            get
            {
                return lblTitle.Text;
            }
        }
        /// <summary>
        /// The icon is stored on the title label, not on picIcon.
        /// </summary>
        public Image WDSRIcon
        {
            set
            {
                lblTitle.Image = value;
            }
            get
            {
                return lblTitle.Image;
            }
        }
        /// <summary>
        /// Rebinds the upper grid to the shared GUIPublic.objCollector; any failure is shown in a
        /// message box and not thrown.
        /// </summary>
        public void ReflushControlDislay() 
        {
            try
            {
                propertyGrid1.SelectedObject = GUIPublic.objCollector;
            }
            catch (Exception ex) 
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 显示检查采集站的属性信息
        /// </summary>
        /// <param name="o">待显示的采集站信息</param>
        /// <returns>成功返回0</returns>
        public int SetCollector(Collector o)
        {
            // A progress message is shown for the whole load and is always hidden in finally, even
            // when an exception escapes to the caller.
            try
            {
                string sExt = ".png";
                GUIPublic.frmpro.ShowMsg("PMT_GUAGE_LOADING", "PMT_GUAGE_DSRPROP");
                // Reflush_SetFlag is called before the grid is bound, so the grid reads the object
                // in the state that call leaves.
                o.Reflush_SetFlag();
                propertyGrid1.SelectedObject = o;
                propertyGrid1.Refresh();
                //加载图片
                if (o.标识信息 != null && o.标识信息 != "")
                {

                    // "app.icon" is handled as a directory and is created when it is missing.
                    string fpath = Path.Combine(Application.StartupPath, "icon\\app.icon");
                    if (!System.IO.Directory.Exists(fpath))
                    {
                        System.IO.Directory.CreateDirectory(fpath);
                    }
                    // The icon name comes from the identity string; for example, "TH-2" looks for
                    // icon\app.icon\TH-2.png under the startup folder.
                    string fName = Path.Combine(fpath, o.标识信息 + sExt);//得到路径
                    if (File.Exists(fName))
                    {
                        // A copy of the image, as GDI+ needs the stream of an image while it is
                        // used; the file is closed also when it does not load.
                        using (Stream sr = new FileStream(fName, FileMode.Open, FileAccess.Read, FileShare.None))
                        using (System.Drawing.Image image = System.Drawing.Image.FromStream(sr))
                            WDSRIcon = new Bitmap(image);
                    }
                    // The caption becomes the saved base title plus the identity, e.g. base +
                    // "[TH-2]"; with an empty identity, neither the icon nor the caption changes.
                    WCaption = strCaption + "[" + o.标识信息 + "]";

                }
                // The result is 0 on every normal return; failures come out as exceptions.
                return 0;
            }
            finally
            {
                GUIPublic.frmpro.HideMsg();
            }
        }
        /// <summary>
        /// 设置通道显示信息
        /// </summary>
        /// <param name="obj">通道信息</param>
        public void SetRouteObject(RouteSettings obj)
        {
            propertyGrid1.SelectedObject = obj;           
        }
        /// <summary>
        /// 显示采集站状态的信息
        /// </summary>
        /// <param name="o">待显示的采集站状态的信息</param>
        /// <returns>成功返回0</returns>
        public int SetDSRState(DSRState o)
        {
            try
            {
                propertyGrid2.SelectedObject = o;
                // Mono keeps the selected row's old text when the same state object is set again.
                propertyGrid2.Refresh();
                return 0;
            }
            finally
            {
            }
        }
        /// <summary>
        /// 得到采集站的状态信息
        /// </summary>
        /// <returns>成功返回数据集状态对象，失败返回null</returns>
        public DSRState GetDSRState()
        {
            // The cast throws when the lower grid holds some other type, and gives null when
            // nothing is selected.
            return (DSRState)(propertyGrid2.SelectedObject);
        }
        /// <summary>
        /// 得到采集站的属性信息
        /// </summary>
        /// <returns>成功返回数据采集站对象，失败返回null</returns>
        public Collector GetCollector()
        {
            // This throws once SetRouteObject has put a RouteSettings in the upper grid.
            return (Collector)propertyGrid1.SelectedObject;
        }
        /// <summary>
        /// 将采集站的属性信息保存成文件
        /// </summary>
        /// <param name="fName">待保存的文件名</param>
        /// <returns>成功返回true</returns>
        public bool SaveCollectorToFile(string fName)
        {
            // Serializes whatever the upper grid holds at the moment; FileMode.Create replaces any
            // existing file.
            IFormatter bf = new BinaryFormatter();
            Stream fs = new FileStream(fName, FileMode.Create, FileAccess.Write, FileShare.None);
            bf.Serialize(fs, propertyGrid1.SelectedObject);
            fs.Close();
            return true;
        }
        /// <summary>
        /// 读取采集站的属性信息
        /// </summary>
        /// <param name="fName">待读取的文件名</param>
        /// <returns>成功返回数据采集站对象，失败返回null</returns>
        public Collector ReadCollectorFromFile(string fName)
        {
            
            Stream fs = new FileStream(fName, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                IFormatter bf = new BinaryFormatter();
                // CollectorBinder controls which types the stream may turn into during
                // deserialization.
                bf.Binder = new CollectorBinder();
                // The object read from the file goes through SetCollector, so the icon and caption
                // are loaded as well.
                this.SetCollector((Collector)bf.Deserialize(fs));
                return (Collector)propertyGrid1.SelectedObject;
            }
            finally
            {
                fs.Close();
            }
           
        }
        /// <summary>
        /// 初始化通道
        /// </summary>
        /// <param name="obj">数据采集站，未加打散特性，不支持并行操作</param>
        public void InitRouteSettings(ref Collector obj)
        {
            // Existing channels are dropped first, so calling this again never duplicates them.
            obj.通道集合.Clear();
            RouteSettings route_yali, route_wendu, route_wendu2, route_shidu;
            // Each device family accepts its -M16, -M8 and -2 forms and the bare name alike; an
            // unknown identity gets the pressure, temperature and humidity set.
            switch (obj.标识信息)
            {
                case "TH-M16":
                case "TH-M8":
                case "TH-2":
                case "TH":
                    route_wendu = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_Temperature"), GUIPublic.GetTempUnitByCulture(), 85.5, -15.5, CRouteType.温度, "###0" + GUIPublic.GetTempUnitByCulture(), 110, -40, 0.5, 0.1, "20,10,1,0.1", true);
                    route_shidu = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_Humidity"), "%", 95, 20, CRouteType.湿度, "###0%", 100, 0, 3, 1, "20,10,1", true);

                    obj.通道集合.Add(route_wendu);
                    obj.通道集合.Add(route_shidu);
                    break;
                // The HIGH variants differ from the plain TH set only in the humidity channel's
                // tenth argument, 0.1 instead of 1.
                case "TH-M16-HIGH":
                case "TH-M8-HIGH":
                case "TH-2-HIGH":
                case "TH-HIGH":
                    route_wendu = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_Temperature"), GUIPublic.GetTempUnitByCulture(), 85.5, -15.5, CRouteType.温度, "###0" + GUIPublic.GetTempUnitByCulture(), 110, -40, 0.5, 0.1, "20,10,1,0.1", true);
                    route_shidu = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_Humidity"), "%", 95, 20, CRouteType.湿度, "###0%", 100, 0, 3, 0.1, "20,10,1", true);

                    obj.通道集合.Add(route_wendu);
                    obj.通道集合.Add(route_shidu);
                    break;
                // The T family has a single temperature channel.
                case "T-M16":
                case "T-M8":
                case "T-2":
                case "T":
                    route_wendu = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_Temperature"), GUIPublic.GetTempUnitByCulture(), 85.5, -15.5, CRouteType.温度, "###0" + GUIPublic.GetTempUnitByCulture(), 110, -40, 0.5, 0.1, "20,10,1,0.1", true);
                    obj.通道集合.Add(route_wendu);
                    break;
                // The TT family gets two temperature channels, typed 温度 and 温度2, built with
                // identical arguments.
                case "TT-M16":
                case "TT-M8":
                case "TT-2":
                case "TT":
                    route_wendu = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_Temperature"), GUIPublic.GetTempUnitByCulture(), 85.5, -15.5, CRouteType.温度, "###0" + GUIPublic.GetTempUnitByCulture(), 110, -40, 0.5, 0.1, "20,10,1,0.1", true);
                    route_wendu2 = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_Temperature2"), GUIPublic.GetTempUnitByCulture(), 85.5, -15.5, CRouteType.温度2, "###0" + GUIPublic.GetTempUnitByCulture(), 110, -40, 0.5, 0.1, "20,10,1,0.1", true);

                    obj.通道集合.Add(route_wendu);
                    obj.通道集合.Add(route_wendu2);
                    break;
                // These are the same three channels as the default, but with 0.1 as the humidity
                // channel's tenth argument.
                case "ZALVOVIK-M16-HIGH":
                case "ZALVOVIK-M8-HIGH":
                case "ZALVOVIK-2-HIGH":
                case "ZALVOVIK-HIGH":
                    route_yali = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_Airpress"), "hPa", 1000, 400, CRouteType.气压, "#####0hPa", 1100, 300, 0.5, 0.1, "100,10,1,0.1", true);
                    route_wendu = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_Temperature"), GUIPublic.GetTempUnitByCulture(), 85.5, -15.5, CRouteType.温度, "###0" + GUIPublic.GetTempUnitByCulture(), 110, -40, 0.5, 0.1, "20,10,1,0.1", true);
                    route_shidu = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_Humidity"), "%", 95, 20, CRouteType.湿度, "###0%", 100, 0, 3, 0.1, "20,10,1", true);

                    obj.通道集合.Add(route_yali);
                    obj.通道集合.Add(route_wendu);
                    obj.通道集合.Add(route_shidu);
                    break;
                case "THDP-M16":
                case "THDP-M8":
                case "THDP-2":
                case "THDP":
                    // The differential-pressure channel uses the Airpress label text, but the type
                    // 差压, in Pa, with limits from -100 to 100.
                    route_yali = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_Airpress"), "Pa", 100, -100, CRouteType.差压, "#####0Pa", 100, -100, 0.5, 0.1, "20,10,1,0.1", true);
                    route_wendu = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_Temperature"), GUIPublic.GetTempUnitByCulture(), 85.5, -15.5, CRouteType.温度, "###0" + GUIPublic.GetTempUnitByCulture(), 110, -40, 0.5, 0.1, "20,10,1,0.1", true);
                    route_shidu = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_Humidity"), "%", 95, 20, CRouteType.湿度, "###0%", 100, 0, 3, 0.1, "20,10,1", true);

                    obj.通道集合.Add(route_yali);
                    obj.通道集合.Add(route_wendu);
                    obj.通道集合.Add(route_shidu);
                    break;
                case "THCO2-M16":
                case "THCO2-M8":
                case "THCO2-2":
                case "THCO2":
                    // The CO2 channel, in ppm from 0 to 50000, reuses the route_yali variable and
                    // is added in first place.
                    route_yali = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_CO2"), "ppm", 50000, 0, CRouteType.CO2, "#####0ppm", 50000, 0, 0.5, 0.1, "200,10,1", true);
                    route_wendu = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_Temperature"), GUIPublic.GetTempUnitByCulture(), 85.5, -15.5, CRouteType.温度, "###0" + GUIPublic.GetTempUnitByCulture(), 110, -40, 0.5, 0.1, "20,10,1,0.1", true);
                    route_shidu = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_Humidity"), "%", 95, 20, CRouteType.湿度, "###0%", 100, 0, 3, 0.1, "20,10,1", true);

                    obj.通道集合.Add(route_yali);
                    obj.通道集合.Add(route_wendu);
                    obj.通道集合.Add(route_shidu);
                    break;
                default:
                    route_yali = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_Airpress"), "hPa", 1000, 400, CRouteType.气压, "#####0hPa", 1100, 300, 0.5, 0.1, "100,10,1,0.1", true);
                    route_wendu = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_Temperature"), GUIPublic.GetTempUnitByCulture(), 85.5, -15.5, CRouteType.温度, "###0" + GUIPublic.GetTempUnitByCulture(), 110, -40, 0.5, 0.1, "20,10,1,0.1", true);
                    route_shidu = new RouteSettings(GUIPublic.rm.GetString("TXT_WWD_Humidity"), "%", 95, 20, CRouteType.湿度, "###0%", 100, 0, 3, 1, "20,10,1", true);

                    obj.通道集合.Add(route_yali);
                    obj.通道集合.Add(route_wendu);
                    obj.通道集合.Add(route_shidu);
                    break;
            }
        }
        public string GetFileName(string deviceid)
        {
            // The path is the DSRProperty root joined with the device id plus ".dsrp"; for
            // example, "A01" gives <root>\A01.dsrp.
            string fpath = Path.Combine(GUIPublic.GetRootPath(DSRPathType.DSRProperty), deviceid);
            return fpath + ".dsrp";//得到路径
        }
        /// <summary>
        /// ConfirmClick always fires first, and SaveToDBClick follows only while the checkbox is
        /// ticked; the designer sets it ticked by default.
        /// </summary>
        private void btnConfirm_Click(object sender, System.EventArgs e)
        {
            //通知显示隐藏事件
            ConfirmClick(sender, e);
            if (chkSaveToDB.Checked)
            {
                SaveToDBClick(sender, e);
            }
        }

        private void picIcon_Click(object sender, System.EventArgs e)
        {
            TitleButtonClick(sender, e);
        }

        private void lblTitle_Click(object sender, System.EventArgs e)
        {

        }

        private void pnlDown_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

        }

        /// <summary>
        /// Operator accounts get the confirm button and both grids disabled. The check runs only at
        /// Load, so a later change of user does not update it.
        /// </summary>
        private void uoWindow_Load(object sender, System.EventArgs e)
        {
            if (GUIPublic.gCurrentUserInfo.UserLevel == UserAccountType.ENUM_ACCOUNT_OPERATOR)
            {
                this.btnConfirm.Enabled = false;
                this.propertyGrid1.Enabled = false;
                this.propertyGrid2.Enabled = false;
            }
            else
            {
                this.btnConfirm.Enabled = true;
                this.propertyGrid1.Enabled = true;
                this.propertyGrid2.Enabled = true;
            }
        }

    }
}
