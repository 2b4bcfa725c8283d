#region 命名空間引用
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.IO.Ports;
using System.Xml.Serialization;

using AxLEDTERMLib;
#endregion

namespace BelvoRia
{
    /// <summary>
    /// frmMain 的摘要描述。
    /// </summary>
    public partial class frmMain : System.Windows.Forms.Form
    {
	    /// <summary>
	    /// Controls added last dock first, so the status bar and toolbar claim edges before the
	    /// left panel and splitter; toolbar clicks presumably dispatch by Tag.
	    /// </summary>
	    private void InitializeComponent()
	    {
		    this.components = new System.ComponentModel.Container();
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( frmMain ) );
		    this.statusBar1 = new System.Windows.Forms.StatusBar();
		    this.sbpCommState = new System.Windows.Forms.StatusBarPanel();
		    this.sbpWorkState = new System.Windows.Forms.StatusBarPanel();
		    this.sbpBatterState = new System.Windows.Forms.StatusBarPanel();
		    this.sbpTotleMem = new System.Windows.Forms.StatusBarPanel();
		    this.sbpUsedMem = new System.Windows.Forms.StatusBarPanel();
		    this.sbpRecordNum = new System.Windows.Forms.StatusBarPanel();
		    this.sbpComm = new System.Windows.Forms.StatusBarPanel();
		    this.sbpRoute01 = new System.Windows.Forms.StatusBarPanel();
		    this.sbpRoute02 = new System.Windows.Forms.StatusBarPanel();
		    this.sbpRoute03 = new System.Windows.Forms.StatusBarPanel();
		    this.spLeft = new System.Windows.Forms.Splitter();
		    this.mainMenu1 = new System.Windows.Forms.MainMenu( this.components );
		    this.menuItem1 = new System.Windows.Forms.MenuItem();
		    this.menuItemOpenFile = new System.Windows.Forms.MenuItem();
		    this.menuItemMergeFile = new System.Windows.Forms.MenuItem();
		    this.menuItemSaveFile = new System.Windows.Forms.MenuItem();
		    this.menuItemLogon = new System.Windows.Forms.MenuItem();
		    this.menuItemExit = new System.Windows.Forms.MenuItem();
		    this.menuItem12 = new System.Windows.Forms.MenuItem();
		    this.menuItemUserManagermant = new System.Windows.Forms.MenuItem();
		    this.menuItem2 = new System.Windows.Forms.MenuItem();
		    this.menuItemConnect = new System.Windows.Forms.MenuItem();
		    this.menuItemDisconnect = new System.Windows.Forms.MenuItem();
		    this.menuItem6 = new System.Windows.Forms.MenuItem();
		    this.menuItemDownload = new System.Windows.Forms.MenuItem();
		    this.menuItem7 = new System.Windows.Forms.MenuItem();
		    this.menuItemStartRecord = new System.Windows.Forms.MenuItem();
		    this.menuItemBackStandby = new System.Windows.Forms.MenuItem();
		    this.menuItemDelRecord = new System.Windows.Forms.MenuItem();
		    this.menuItemStartCalibrate = new System.Windows.Forms.MenuItem();
		    this.menuItem8 = new System.Windows.Forms.MenuItem();
		    this.menuItemStartWatch = new System.Windows.Forms.MenuItem();
		    this.menuItemStopWatch = new System.Windows.Forms.MenuItem();
		    this.menuItem5 = new System.Windows.Forms.MenuItem();
		    this.menuItemStartSimulator = new System.Windows.Forms.MenuItem();
		    this.menuItemStopSimulator = new System.Windows.Forms.MenuItem();
		    this.menuItem4 = new System.Windows.Forms.MenuItem();
		    this.menuItemComConfig = new System.Windows.Forms.MenuItem();
		    this.menuItemLanguage = new System.Windows.Forms.MenuItem();
		    this.menuItem21 = new System.Windows.Forms.MenuItem();
		    this.menuItemUseNet = new System.Windows.Forms.MenuItem();
		    this.menuItemUseMail = new System.Windows.Forms.MenuItem();
		    this.menuItemUseSms = new System.Windows.Forms.MenuItem();
		    this.menuItemUsePhone = new System.Windows.Forms.MenuItem();
		    this.menuItemBeep = new System.Windows.Forms.MenuItem();
			this.menuItemPCSound = new System.Windows.Forms.MenuItem();
		    this.menuItemUseWebPublish = new System.Windows.Forms.MenuItem();
		    this.menuItemUseUserManagment = new System.Windows.Forms.MenuItem();
		    this.menuItemUseRealTimeDataSave = new System.Windows.Forms.MenuItem();
		    this.menuItemExport2Excel = new System.Windows.Forms.MenuItem();
		    this.menuItemUseLED = new System.Windows.Forms.MenuItem();
		    this.menuItemUseLANServer = new System.Windows.Forms.MenuItem();
		    this.menuItem14 = new System.Windows.Forms.MenuItem();
		    this.menuItemDSRClock = new System.Windows.Forms.MenuItem();
		    this.menuItemScantyMode = new System.Windows.Forms.MenuItem();
		    this.menuItemSleepMode = new System.Windows.Forms.MenuItem();
		    this.menuItem13 = new System.Windows.Forms.MenuItem();
		    this.menuItemDBConnConfig = new System.Windows.Forms.MenuItem();
		    this.menuItem31 = new System.Windows.Forms.MenuItem();
		    this.menuItemTelephone = new System.Windows.Forms.MenuItem();
		    this.menuItemSMSSettings = new System.Windows.Forms.MenuItem();
		    this.menuItemLEDSettings = new System.Windows.Forms.MenuItem();
		    this.menuItemSmsFmt = new System.Windows.Forms.MenuItem();
		    this.menuItemMailFmt = new System.Windows.Forms.MenuItem();
		    this.menuItemWEBPublishParam = new System.Windows.Forms.MenuItem();
		    this.menuItemMergeFileParam = new System.Windows.Forms.MenuItem();
		    this.menuItemDirSetting = new System.Windows.Forms.MenuItem();
		    this.menuItemLANPublish = new System.Windows.Forms.MenuItem();
		    this.menuItemServerParam = new System.Windows.Forms.MenuItem();
		    this.menuItem15 = new System.Windows.Forms.MenuItem();
		    this.menuItemStartServer = new System.Windows.Forms.MenuItem();
		    this.menuItemStopServer = new System.Windows.Forms.MenuItem();
		    this.menuItem3 = new System.Windows.Forms.MenuItem();
		    this.menuItemQueryView = new System.Windows.Forms.MenuItem();
		    this.menuItemMonitorView = new System.Windows.Forms.MenuItem();
		    this.menuItemNetView = new System.Windows.Forms.MenuItem();
		    this.menuItem9 = new System.Windows.Forms.MenuItem();
		    this.menuItemProperty = new System.Windows.Forms.MenuItem();
		    this.menuItemFileFold = new System.Windows.Forms.MenuItem();
		    this.menuItem10 = new System.Windows.Forms.MenuItem();
		    this.menuItemStartDSRStateRefresh = new System.Windows.Forms.MenuItem();
		    this.menuItemStopDSRStateRefresh = new System.Windows.Forms.MenuItem();
		    this.menuItem11 = new System.Windows.Forms.MenuItem();
		    this.menuItem16 = new System.Windows.Forms.MenuItem();
		    this.menuItemViewOnlineClient = new System.Windows.Forms.MenuItem();
		    this.menuItemHelp = new System.Windows.Forms.MenuItem();
		    this.menuItemAbout = new System.Windows.Forms.MenuItem();
		    this.menuItemGuide = new System.Windows.Forms.MenuItem();
		    this.menuItemOnlineHelp = new System.Windows.Forms.MenuItem();
		    this.menuItemRegister = new System.Windows.Forms.MenuItem();
		    this.toolBar1 = new System.Windows.Forms.ToolBar();
		    this.toolBarButtonOpenFile = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonSaveFile = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonProperty = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonFileFold = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonNetView = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonConnect = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonDisconnect = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonStartRecord = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonStopRecord = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonDownload = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonDelRecord = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonStartWatch = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonStopWatch = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonQueryView = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonMonitorView = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonComConfig = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonDSRClock = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonScantyMode = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonSleepMode = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonBackStandby = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButton6 = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonGuide = new System.Windows.Forms.ToolBarButton();
		    this.toolBarButtonExitSystem = new System.Windows.Forms.ToolBarButton();
		    this.imageList1 = new System.Windows.Forms.ImageList( this.components );
		    this.pnlLeft = new System.Windows.Forms.Panel();
		    this.treeFileFold = new System.Windows.Forms.TreeView();
		    this.menuFileManger = new System.Windows.Forms.ContextMenu();
		    this.menuItemCreateFold = new System.Windows.Forms.MenuItem();
		    this.menuItemDelete = new System.Windows.Forms.MenuItem();
		    this.menuItemRefresh = new System.Windows.Forms.MenuItem();
		    this.imageListTreeView = new System.Windows.Forms.ImageList( this.components );
		    this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
		    this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
		    this.timerSimulator = new System.Windows.Forms.Timer( this.components );
		    this.timerMonitor = new System.Windows.Forms.Timer( this.components );
		    this.timerDSRState = new System.Windows.Forms.Timer( this.components );
		    this.timer1 = new System.Windows.Forms.Timer( this.components );

		    this.axLEDTerm1 = new AxLEDTERMLib.AxLEDTerm();
		    this.uoWindow1 = new uoWindow();


		    ((System.ComponentModel.ISupportInitialize)(this.sbpCommState)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.sbpWorkState)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.sbpBatterState)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.sbpTotleMem)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.sbpUsedMem)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.sbpRecordNum)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.sbpComm)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.sbpRoute01)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.sbpRoute02)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.sbpRoute03)).BeginInit();
		    this.pnlLeft.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.axLEDTerm1)).BeginInit();

		    this.SuspendLayout();
		    // 
		    // statusBar1
		    // 
		    resources.ApplyResources( this.statusBar1, "statusBar1" );
		    this.statusBar1.Name = "statusBar1";
		    this.statusBar1.Panels.AddRange( new System.Windows.Forms.StatusBarPanel[] {
			this.sbpCommState,
			this.sbpWorkState,
			this.sbpBatterState,
			this.sbpTotleMem,
			this.sbpUsedMem,
			this.sbpRecordNum,
			this.sbpComm,
			this.sbpRoute01,
			this.sbpRoute02,
			this.sbpRoute03} );
		    this.statusBar1.ShowPanels = true;
		    // 
		    // sbpCommState
		    // 
		    this.sbpCommState.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
		    resources.ApplyResources( this.sbpCommState, "sbpCommState" );
		    // 
		    // sbpWorkState
		    // 
		    this.sbpWorkState.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
		    resources.ApplyResources( this.sbpWorkState, "sbpWorkState" );
		    // 
		    // sbpBatterState
		    // 
		    this.sbpBatterState.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
		    resources.ApplyResources( this.sbpBatterState, "sbpBatterState" );
		    // 
		    // sbpTotleMem
		    // 
		    this.sbpTotleMem.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
		    resources.ApplyResources( this.sbpTotleMem, "sbpTotleMem" );
		    // 
		    // sbpUsedMem
		    // 
		    this.sbpUsedMem.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
		    resources.ApplyResources( this.sbpUsedMem, "sbpUsedMem" );
		    // 
		    // sbpRecordNum
		    // 
		    this.sbpRecordNum.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
		    resources.ApplyResources( this.sbpRecordNum, "sbpRecordNum" );
		    // 
		    // sbpComm
		    // 
		    this.sbpComm.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
		    resources.ApplyResources( this.sbpComm, "sbpComm" );
		    // 
		    // sbpRoute01
		    // 
		    resources.ApplyResources( this.sbpRoute01, "sbpRoute01" );
		    this.sbpRoute01.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
		    // 
		    // sbpRoute02
		    // 
		    resources.ApplyResources( this.sbpRoute02, "sbpRoute02" );
		    this.sbpRoute02.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
		    // 
		    // sbpRoute03
		    // 
		    resources.ApplyResources( this.sbpRoute03, "sbpRoute03" );
		    this.sbpRoute03.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
		    // 
		    // spLeft
		    // 
		    resources.ApplyResources( this.spLeft, "spLeft" );
		    this.spLeft.Name = "spLeft";
		    this.spLeft.TabStop = false;
		    // 
		    // mainMenu1
		    // 
		    this.mainMenu1.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
			this.menuItem1,
			this.menuItem2,
			this.menuItem4,
			this.menuItem3,
			this.menuItemHelp} );
		    // 
		    // menuItem1
		    // 
		    this.menuItem1.Index = 0;
		    this.menuItem1.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
			this.menuItemOpenFile,
			this.menuItemMergeFile,
			this.menuItemSaveFile,
			this.menuItemLogon,
			this.menuItemExit,
			this.menuItem12,
			this.menuItemUserManagermant} );
		    resources.ApplyResources( this.menuItem1, "menuItem1" );
		    // 
		    // menuItemOpenFile
		    // 
		    this.menuItemOpenFile.Index = 0;
		    resources.ApplyResources( this.menuItemOpenFile, "menuItemOpenFile" );
		    this.menuItemOpenFile.Click += new System.EventHandler( this.menuItemOpenFile_Click );
		    // 
		    // menuItemMergeFile
		    // 
		    this.menuItemMergeFile.Index = 1;
		    resources.ApplyResources( this.menuItemMergeFile, "menuItemMergeFile" );
		    this.menuItemMergeFile.Click += new System.EventHandler( this.menuItemMergeFile_Click );
		    // 
		    // menuItemSaveFile
		    // 
		    this.menuItemSaveFile.Index = 2;
		    resources.ApplyResources( this.menuItemSaveFile, "menuItemSaveFile" );
		    this.menuItemSaveFile.Click += new System.EventHandler( this.menuItemSaveFile_Click );
		    // 
		    // menuItemLogon
		    // 
		    this.menuItemLogon.Index = 3;
		    resources.ApplyResources( this.menuItemLogon, "menuItemLogon" );
		    this.menuItemLogon.Click += new System.EventHandler( this.menuItemLogon_Click );
		    // 
		    // menuItemExit
		    // 
		    this.menuItemExit.Index = 4;
		    resources.ApplyResources( this.menuItemExit, "menuItemExit" );
		    this.menuItemExit.Click += new System.EventHandler( this.menuItemExitSystem_Click );
		    // 
		    // menuItem12
		    // 
		    this.menuItem12.Index = 5;
		    resources.ApplyResources( this.menuItem12, "menuItem12" );
		    // 
		    // menuItemUserManagermant
		    // 
		    this.menuItemUserManagermant.Index = 6;
		    resources.ApplyResources( this.menuItemUserManagermant, "menuItemUserManagermant" );
		    this.menuItemUserManagermant.Click += new System.EventHandler( this.menuItemUserManagermant_Click );
		    // 
		    // menuItem2
		    // 
		    this.menuItem2.Index = 1;
		    this.menuItem2.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
			this.menuItemConnect,
			this.menuItemDisconnect,
			this.menuItem6,
			this.menuItemDownload,
			this.menuItem7,
			this.menuItemStartRecord,
			this.menuItemBackStandby,
			this.menuItemDelRecord,
			this.menuItemStartCalibrate,
			this.menuItem8,
			this.menuItemStartWatch,
			this.menuItemStopWatch,
			this.menuItem5,
			this.menuItemStartSimulator,
			this.menuItemStopSimulator} );
		    resources.ApplyResources( this.menuItem2, "menuItem2" );
		    // 
		    // menuItemConnect
		    // 
		    this.menuItemConnect.Index = 0;
		    resources.ApplyResources( this.menuItemConnect, "menuItemConnect" );
		    this.menuItemConnect.Click += new System.EventHandler( this.menuItemConnect_Click );
		    // 
		    // menuItemDisconnect
		    // 
		    this.menuItemDisconnect.Index = 1;
		    resources.ApplyResources( this.menuItemDisconnect, "menuItemDisconnect" );
		    this.menuItemDisconnect.Click += new System.EventHandler( this.menuItemDisconnect_Click );
		    // 
		    // menuItem6
		    // 
		    this.menuItem6.Index = 2;
		    resources.ApplyResources( this.menuItem6, "menuItem6" );
		    // 
		    // menuItemDownload
		    // 
		    this.menuItemDownload.Index = 3;
		    resources.ApplyResources( this.menuItemDownload, "menuItemDownload" );
		    this.menuItemDownload.Click += new System.EventHandler( this.menuItemDownload_Click );
		    // 
		    // menuItem7
		    // 
		    this.menuItem7.Index = 4;
		    resources.ApplyResources( this.menuItem7, "menuItem7" );
		    // 
		    // menuItemStartRecord
		    // 
		    this.menuItemStartRecord.Index = 5;
		    resources.ApplyResources( this.menuItemStartRecord, "menuItemStartRecord" );
		    this.menuItemStartRecord.Click += new System.EventHandler( this.menuItemStartRecord_Click );
		    // 
		    // menuItemBackStandby
		    // 
		    this.menuItemBackStandby.Index = 6;
		    resources.ApplyResources( this.menuItemBackStandby, "menuItemBackStandby" );
		    this.menuItemBackStandby.Click += new System.EventHandler( this.menuItemBackStandby_Click );
		    // 
		    // menuItemDelRecord
		    // 
		    this.menuItemDelRecord.Index = 7;
		    resources.ApplyResources( this.menuItemDelRecord, "menuItemDelRecord" );
		    this.menuItemDelRecord.Click += new System.EventHandler( this.menuItemDelRecord_Click );
		    // 
		    // menuItemStartCalibrate
		    // 
		    this.menuItemStartCalibrate.Index = 8;
		    resources.ApplyResources( this.menuItemStartCalibrate, "menuItemStartCalibrate" );
		    this.menuItemStartCalibrate.Click += new System.EventHandler( this.menuItemStartCalibrate_Click );
		    // 
		    // menuItem8
		    // 
		    this.menuItem8.Index = 9;
		    resources.ApplyResources( this.menuItem8, "menuItem8" );
		    // 
		    // menuItemStartWatch
		    // 
		    this.menuItemStartWatch.Index = 10;
		    resources.ApplyResources( this.menuItemStartWatch, "menuItemStartWatch" );
		    this.menuItemStartWatch.Click += new System.EventHandler( this.menuItemStartWatch_Click );
		    // 
		    // menuItemStopWatch
		    // 
		    this.menuItemStopWatch.Index = 11;
		    resources.ApplyResources( this.menuItemStopWatch, "menuItemStopWatch" );
		    this.menuItemStopWatch.Click += new System.EventHandler( this.menuItemStopWatch_Click );
		    // 
		    // menuItem5
		    // 
		    this.menuItem5.Index = 12;
		    resources.ApplyResources( this.menuItem5, "menuItem5" );
		    // 
		    // menuItemStartSimulator
		    // 
		    this.menuItemStartSimulator.Index = 13;
		    resources.ApplyResources( this.menuItemStartSimulator, "menuItemStartSimulator" );
		    // 
		    // menuItemStopSimulator
		    // 
		    this.menuItemStopSimulator.Index = 14;
		    resources.ApplyResources( this.menuItemStopSimulator, "menuItemStopSimulator" );
		    // 
		    // menuItem4
		    // 
		    this.menuItem4.Index = 2;
		    this.menuItem4.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
			this.menuItemComConfig,
			this.menuItemLanguage,
			this.menuItem21,
			this.menuItemUseNet,
			this.menuItemUseMail,
			this.menuItemUseSms,
			this.menuItemUsePhone,
			this.menuItemBeep,
			this.menuItemPCSound,
			this.menuItemUseWebPublish,
			this.menuItemUseUserManagment,
			this.menuItemUseRealTimeDataSave,
			this.menuItemExport2Excel,
			this.menuItemUseLED,
			this.menuItemUseLANServer,
			this.menuItem14,
			this.menuItemDSRClock,
			this.menuItemScantyMode,
			this.menuItemSleepMode,
			this.menuItem13,
			this.menuItemDBConnConfig,
			this.menuItem31,
			this.menuItemTelephone,
			this.menuItemSMSSettings,
			this.menuItemLEDSettings,
			this.menuItemSmsFmt,
			this.menuItemMailFmt,
			this.menuItemWEBPublishParam,
			this.menuItemMergeFileParam,
			this.menuItemDirSetting,
			this.menuItemLANPublish,
			this.menuItemServerParam,
			this.menuItem15,
			this.menuItemStartServer,
			this.menuItemStopServer} );
		    resources.ApplyResources( this.menuItem4, "menuItem4" );
		    this.menuItem4.Click += new System.EventHandler( this.menuItem4_Click );
		    // 
		    // menuItemComConfig
		    // 
		    this.menuItemComConfig.Index = 0;
		    resources.ApplyResources( this.menuItemComConfig, "menuItemComConfig" );
		    this.menuItemComConfig.Click += new System.EventHandler( this.menuItemComConfig_Click );
		    // 
		    // menuItemLanguage
		    // 
		    this.menuItemLanguage.Index = 1;
		    resources.ApplyResources( this.menuItemLanguage, "menuItemLanguage" );
		    this.menuItemLanguage.Click += new System.EventHandler( this.menuItemLanguage_Click );
		    // 
		    // menuItem21
		    // 
		    this.menuItem21.Index = 2;
		    resources.ApplyResources( this.menuItem21, "menuItem21" );
		    // 
		    // menuItemUseNet
		    // 
		    this.menuItemUseNet.Index = 3;
		    resources.ApplyResources( this.menuItemUseNet, "menuItemUseNet" );
		    this.menuItemUseNet.Click += new System.EventHandler( this.menuItemUseNet_Click );
		    // 
		    // menuItemUseMail
		    // 
		    this.menuItemUseMail.Index = 4;
		    resources.ApplyResources( this.menuItemUseMail, "menuItemUseMail" );
		    this.menuItemUseMail.Click += new System.EventHandler( this.menuItemUseMail_Click );
		    // 
		    // menuItemUseSms
		    // 
		    this.menuItemUseSms.Index = 5;
		    resources.ApplyResources( this.menuItemUseSms, "menuItemUseSms" );
		    this.menuItemUseSms.Click += new System.EventHandler( this.menuItemUseSms_Click );
		    // 
		    // menuItemUsePhone
		    // 
		    this.menuItemUsePhone.Index = 6;
		    resources.ApplyResources( this.menuItemUsePhone, "menuItemUsePhone" );
		    this.menuItemUsePhone.Click += new System.EventHandler( this.menuItemUsePhone_Click );
		    // 
		    // menuItemBeep
		    //		
		    this.menuItemBeep.Index = 7;
		    resources.ApplyResources( this.menuItemBeep, "menuItemBeep" );
		    this.menuItemBeep.Click += new System.EventHandler( this.menuItemBeep_Click );
			// 
			// menuItemPCSound
			//		
			this.menuItemPCSound.Index = 8;
			resources.ApplyResources( this.menuItemPCSound, "menuItemPCSound" );
			this.menuItemPCSound.Click += new System.EventHandler( this.menuItemPCSound_Click );
		    // 
		    // menuItemUseWebPublish
		    // 
		    this.menuItemUseWebPublish.Index = 9;
		    resources.ApplyResources( this.menuItemUseWebPublish, "menuItemUseWebPublish" );
		    this.menuItemUseWebPublish.Click += new System.EventHandler( this.menuItemUseWebPublish_Click );
		    // 
		    // menuItemUseUserManagment
		    // 
		    this.menuItemUseUserManagment.Index = 10;
		    resources.ApplyResources( this.menuItemUseUserManagment, "menuItemUseUserManagment" );
		    this.menuItemUseUserManagment.Click += new System.EventHandler( this.menuItemUseUserManagment_Click );
		    // 
		    // menuItemUseRealTimeDataSave
		    // 
		    this.menuItemUseRealTimeDataSave.Index = 11;
		    resources.ApplyResources( this.menuItemUseRealTimeDataSave, "menuItemUseRealTimeDataSave" );
		    this.menuItemUseRealTimeDataSave.Click += new System.EventHandler( this.menuItemUseRealTimeDataSave_Click );
		    // 
		    // menuItemExport2Excel
		    // 
		    this.menuItemExport2Excel.Index = 12;
		    resources.ApplyResources( this.menuItemExport2Excel, "menuItemExport2Excel" );
		    this.menuItemExport2Excel.Click += new System.EventHandler( this.menuItemExport2Excel_Click );
		    // 
		    // menuItemUseLED
		    // 
		    this.menuItemUseLED.Index = 13;
		    resources.ApplyResources( this.menuItemUseLED, "menuItemUseLED" );
		    this.menuItemUseLED.Click += new System.EventHandler( this.menuItemUseLED_Click );
		    // 
		    // menuItemUseLANServer
		    // 
		    this.menuItemUseLANServer.Index = 14;
		    resources.ApplyResources( this.menuItemUseLANServer, "menuItemUseLANServer" );
		    this.menuItemUseLANServer.Click += new System.EventHandler( this.menuItemUseLANServer_Click );
		    // 
		    // menuItem14
		    // 
		    this.menuItem14.Index = 15;
		    resources.ApplyResources( this.menuItem14, "menuItem14" );
		    // 
		    // menuItemDSRClock
		    // 
		    this.menuItemDSRClock.Index = 16;
		    resources.ApplyResources( this.menuItemDSRClock, "menuItemDSRClock" );
		    this.menuItemDSRClock.Click += new System.EventHandler( this.menuItemDSRClock_Click );
		    // 
		    // menuItemScantyMode
		    // 
		    this.menuItemScantyMode.Index = 17;
		    resources.ApplyResources( this.menuItemScantyMode, "menuItemScantyMode" );
		    this.menuItemScantyMode.Click += new System.EventHandler( this.menuItemScantyMode_Click );
		    // 
		    // menuItemSleepMode
		    // 
		    this.menuItemSleepMode.Index = 18;
		    resources.ApplyResources( this.menuItemSleepMode, "menuItemSleepMode" );
		    this.menuItemSleepMode.Click += new System.EventHandler( this.menuItemSleepMode_Click );
		    // 
		    // menuItem13
		    // 
		    this.menuItem13.Index = 19;
		    resources.ApplyResources( this.menuItem13, "menuItem13" );
		    // 
		    // menuItemDBConnConfig
		    // 
		    this.menuItemDBConnConfig.Index = 20;
		    resources.ApplyResources( this.menuItemDBConnConfig, "menuItemDBConnConfig" );
		    // 
		    // menuItem31
		    // 
		    this.menuItem31.Index = 21;
		    resources.ApplyResources( this.menuItem31, "menuItem31" );
		    // 
		    // menuItemTelephone
		    // 
		    this.menuItemTelephone.Index = 22;
		    resources.ApplyResources( this.menuItemTelephone, "menuItemTelephone" );
		    this.menuItemTelephone.Click += new System.EventHandler( this.menuItemTelephone_Click );
		    // 
		    // menuItemSMSSettings
		    // 
		    this.menuItemSMSSettings.Index = 23;
		    resources.ApplyResources( this.menuItemSMSSettings, "menuItemSMSSettings" );
		    this.menuItemSMSSettings.Click += new System.EventHandler( this.menuItemSMSSettings_Click );
		    // 
		    // menuItemLEDSettings
		    // 
		    this.menuItemLEDSettings.Index = 24;
		    resources.ApplyResources( this.menuItemLEDSettings, "menuItemLEDSettings" );
		    this.menuItemLEDSettings.Click += new System.EventHandler( this.menuItemLEDSettings_Click );
		    // 
		    // menuItemSmsFmt
		    // 
		    this.menuItemSmsFmt.Index = 25;
		    resources.ApplyResources( this.menuItemSmsFmt, "menuItemSmsFmt" );
		    this.menuItemSmsFmt.Click += new System.EventHandler( this.menuItemSmsFmt_Click );
		    // 
		    // menuItemMailFmt
		    // 
		    this.menuItemMailFmt.Index = 26;
		    resources.ApplyResources( this.menuItemMailFmt, "menuItemMailFmt" );
		    this.menuItemMailFmt.Click += new System.EventHandler( this.menuItemMailFmt_Click );
		    // 
		    // menuItemWEBPublishParam
		    // 
		    this.menuItemWEBPublishParam.Index = 27;
		    resources.ApplyResources( this.menuItemWEBPublishParam, "menuItemWEBPublishParam" );
		    this.menuItemWEBPublishParam.Click += new System.EventHandler( this.menuItemWEBPublishParam_Click );
		    // 
		    // menuItemMergeFileParam
		    // 
		    this.menuItemMergeFileParam.Index = 28;
		    resources.ApplyResources( this.menuItemMergeFileParam, "menuItemMergeFileParam" );
		    this.menuItemMergeFileParam.Click += new System.EventHandler( this.menuItemMergeFileParam_Click );
		    // 
		    // menuItemDirSetting
		    // 
		    this.menuItemDirSetting.Index = 29;
		    resources.ApplyResources( this.menuItemDirSetting, "menuItemDirSetting" );
		    this.menuItemDirSetting.Click += new System.EventHandler( this.menuItemDirSetting_Click );
		    // 
		    // menuItemLANPublish
		    // 
		    this.menuItemLANPublish.Index = 30;
		    resources.ApplyResources( this.menuItemLANPublish, "menuItemLANPublish" );
		    this.menuItemLANPublish.Click += new System.EventHandler( this.menuItemLANPublish_Click );
		    // 
		    // menuItemServerParam
		    // 
		    this.menuItemServerParam.Index = 31;
		    resources.ApplyResources( this.menuItemServerParam, "menuItemServerParam" );
		    this.menuItemServerParam.Click += new System.EventHandler( this.menuItemServerParam_Click );
		    // 
		    // menuItem15
		    // 
		    this.menuItem15.Index = 32;
		    resources.ApplyResources( this.menuItem15, "menuItem15" );
		    // 
		    // menuItemStartServer
		    // 
		    this.menuItemStartServer.Index = 33;
		    resources.ApplyResources( this.menuItemStartServer, "menuItemStartServer" );
		    this.menuItemStartServer.Click += new System.EventHandler( this.menuItemStartServer_Click );
		    // 
		    // menuItemStopServer
		    // 
		    this.menuItemStopServer.Index = 34;
		    resources.ApplyResources( this.menuItemStopServer, "menuItemStopServer" );
		    this.menuItemStopServer.Click += new System.EventHandler( this.menuItemStopServer_Click );
		    // 
		    // menuItem3
		    // 
		    this.menuItem3.Index = 3;
		    this.menuItem3.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
			this.menuItemQueryView,
			this.menuItemMonitorView,
			this.menuItemNetView,
			this.menuItem9,
			this.menuItemProperty,
			this.menuItemFileFold,
			this.menuItem10,
			this.menuItemStartDSRStateRefresh,
			this.menuItemStopDSRStateRefresh,
			this.menuItem11,
			this.menuItem16,
			this.menuItemViewOnlineClient} );
		    resources.ApplyResources( this.menuItem3, "menuItem3" );
		    // 
		    // menuItemQueryView
		    // 
		    this.menuItemQueryView.Index = 0;
		    resources.ApplyResources( this.menuItemQueryView, "menuItemQueryView" );
		    this.menuItemQueryView.Click += new System.EventHandler( this.menuItemQueryView_Click );
		    // 
		    // menuItemMonitorView
		    // 
		    this.menuItemMonitorView.Index = 1;
		    resources.ApplyResources( this.menuItemMonitorView, "menuItemMonitorView" );
		    this.menuItemMonitorView.Click += new System.EventHandler( this.menuItemMonitorView_Click );
		    // 
		    // menuItemNetView
		    // 
		    this.menuItemNetView.Index = 2;
		    resources.ApplyResources( this.menuItemNetView, "menuItemNetView" );
		    this.menuItemNetView.Click += new System.EventHandler( this.menuItemNetView_Click );
		    // 
		    // menuItem9
		    // 
		    this.menuItem9.Index = 3;
		    resources.ApplyResources( this.menuItem9, "menuItem9" );
		    // 
		    // menuItemProperty
		    // 
		    this.menuItemProperty.Index = 4;
		    resources.ApplyResources( this.menuItemProperty, "menuItemProperty" );
		    this.menuItemProperty.Click += new System.EventHandler( this.menuItemProperty_Click );
		    // 
		    // menuItemFileFold
		    // 
		    this.menuItemFileFold.Index = 5;
		    resources.ApplyResources( this.menuItemFileFold, "menuItemFileFold" );
		    this.menuItemFileFold.Click += new System.EventHandler( this.menuItemFileFold_Click );
		    // 
		    // menuItem10
		    // 
		    this.menuItem10.Index = 6;
		    resources.ApplyResources( this.menuItem10, "menuItem10" );
		    // 
		    // menuItemStartDSRStateRefresh
		    // 
		    this.menuItemStartDSRStateRefresh.Index = 7;
		    resources.ApplyResources( this.menuItemStartDSRStateRefresh, "menuItemStartDSRStateRefresh" );
		    this.menuItemStartDSRStateRefresh.Click += new System.EventHandler( this.menuItemStartDSRStateRefresh_Click );
		    // 
		    // menuItemStopDSRStateRefresh
		    // 
		    this.menuItemStopDSRStateRefresh.Index = 8;
		    resources.ApplyResources( this.menuItemStopDSRStateRefresh, "menuItemStopDSRStateRefresh" );
		    this.menuItemStopDSRStateRefresh.Click += new System.EventHandler( this.menuItemStopDSRStateRefresh_Click );
		    // 
		    // menuItem11
		    // 
		    this.menuItem11.Index = 9;
		    resources.ApplyResources( this.menuItem11, "menuItem11" );
		    this.menuItem11.Click += new System.EventHandler( this.menuItem11_Click );
		    // 
		    // menuItem16
		    // 
		    this.menuItem16.Index = 10;
		    resources.ApplyResources( this.menuItem16, "menuItem16" );
		    // 
		    // menuItemViewOnlineClient
		    // 
		    this.menuItemViewOnlineClient.Index = 11;
		    resources.ApplyResources( this.menuItemViewOnlineClient, "menuItemViewOnlineClient" );
		    this.menuItemViewOnlineClient.Click += new System.EventHandler( this.menuItemViewOnlineClient_Click );
		    // 
		    // menuItemHelp
		    // 
		    this.menuItemHelp.Index = 4;
		    this.menuItemHelp.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
			this.menuItemAbout,
			this.menuItemGuide,
			this.menuItemOnlineHelp,
			this.menuItemRegister} );
		    resources.ApplyResources( this.menuItemHelp, "menuItemHelp" );
		    // 
		    // menuItemAbout
		    // 
		    this.menuItemAbout.Index = 0;
		    resources.ApplyResources( this.menuItemAbout, "menuItemAbout" );
		    this.menuItemAbout.Click += new System.EventHandler( this.menuItemAbout_Click );
		    // 
		    // menuItemGuide
		    // 
		    this.menuItemGuide.Index = 1;
		    resources.ApplyResources( this.menuItemGuide, "menuItemGuide" );
		    this.menuItemGuide.Click += new System.EventHandler( this.menuItemGuide_Click );
		    // 
		    // menuItemOnlineHelp
		    // 
		    this.menuItemOnlineHelp.Index = 2;
		    resources.ApplyResources( this.menuItemOnlineHelp, "menuItemOnlineHelp" );
		    this.menuItemOnlineHelp.Click += new System.EventHandler( this.menuItemOnlineHelp_Click );
		    // 
		    // menuItemRegister
		    // 
		    this.menuItemRegister.Index = 3;
		    resources.ApplyResources( this.menuItemRegister, "menuItemRegister" );
		    this.menuItemRegister.Click += new System.EventHandler( this.menuItemRegister_Click );
		    // 
		    // toolBar1
		    // 
		    resources.ApplyResources( this.toolBar1, "toolBar1" );
		    this.toolBar1.Buttons.AddRange( new System.Windows.Forms.ToolBarButton[] {
			this.toolBarButtonOpenFile,
			this.toolBarButtonSaveFile,
			this.toolBarButton1,
			this.toolBarButtonProperty,
			this.toolBarButtonFileFold,
			this.toolBarButtonNetView,
			this.toolBarButton4,
			this.toolBarButtonConnect,
			this.toolBarButtonDisconnect,
			this.toolBarButtonStartRecord,
			this.toolBarButtonStopRecord,
			this.toolBarButtonDownload,
			this.toolBarButtonDelRecord,
			this.toolBarButton2,
			this.toolBarButtonStartWatch,
			this.toolBarButtonStopWatch,
			this.toolBarButton5,
			this.toolBarButtonQueryView,
			this.toolBarButtonMonitorView,
			this.toolBarButton3,
			this.toolBarButtonComConfig,
			this.toolBarButtonDSRClock,
			this.toolBarButtonScantyMode,
			this.toolBarButtonSleepMode,
			this.toolBarButtonBackStandby,
			this.toolBarButton6,
			this.toolBarButtonGuide,
			this.toolBarButtonExitSystem} );
		    this.toolBar1.ImageList = this.imageList1;
		    this.toolBar1.Name = "toolBar1";
		    this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler( this.toolBar1_ButtonClick );
		    // 
		    // toolBarButtonOpenFile
		    // 
		    resources.ApplyResources( this.toolBarButtonOpenFile, "toolBarButtonOpenFile" );
		    this.toolBarButtonOpenFile.Name = "toolBarButtonOpenFile";
		    this.toolBarButtonOpenFile.Tag = "OpenFile";
		    // 
		    // toolBarButtonSaveFile
		    // 
		    resources.ApplyResources( this.toolBarButtonSaveFile, "toolBarButtonSaveFile" );
		    this.toolBarButtonSaveFile.Name = "toolBarButtonSaveFile";
		    this.toolBarButtonSaveFile.Tag = "SaveFile";
		    // 
		    // toolBarButton1
		    // 
		    this.toolBarButton1.Name = "toolBarButton1";
		    this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
		    resources.ApplyResources( this.toolBarButton1, "toolBarButton1" );
		    // 
		    // toolBarButtonProperty
		    // 
		    this.toolBarButtonProperty.Name = "toolBarButtonProperty";
		    this.toolBarButtonProperty.Tag = "Property";
		    resources.ApplyResources( this.toolBarButtonProperty, "toolBarButtonProperty" );
		    // 
		    // toolBarButtonFileFold
		    // 
		    this.toolBarButtonFileFold.Name = "toolBarButtonFileFold";
		    this.toolBarButtonFileFold.Tag = "FileFold";
		    resources.ApplyResources( this.toolBarButtonFileFold, "toolBarButtonFileFold" );
		    // 
		    // toolBarButtonNetView
		    // 
		    this.toolBarButtonNetView.Name = "toolBarButtonNetView";
		    this.toolBarButtonNetView.Tag = "NetView";
		    resources.ApplyResources( this.toolBarButtonNetView, "toolBarButtonNetView" );
		    // 
		    // toolBarButton4
		    // 
		    this.toolBarButton4.Name = "toolBarButton4";
		    this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
		    // 
		    // toolBarButtonConnect
		    // 
		    resources.ApplyResources( this.toolBarButtonConnect, "toolBarButtonConnect" );
		    this.toolBarButtonConnect.Name = "toolBarButtonConnect";
		    this.toolBarButtonConnect.Tag = "Connect";
		    // 
		    // toolBarButtonDisconnect
		    // 
		    resources.ApplyResources( this.toolBarButtonDisconnect, "toolBarButtonDisconnect" );
		    this.toolBarButtonDisconnect.Name = "toolBarButtonDisconnect";
		    this.toolBarButtonDisconnect.Tag = "DisConnect";
		    // 
		    // toolBarButtonStartRecord
		    // 
		    resources.ApplyResources( this.toolBarButtonStartRecord, "toolBarButtonStartRecord" );
		    this.toolBarButtonStartRecord.Name = "toolBarButtonStartRecord";
		    this.toolBarButtonStartRecord.Tag = "StartRecord";
		    // 
		    // toolBarButtonStopRecord
		    // 
		    resources.ApplyResources( this.toolBarButtonStopRecord, "toolBarButtonStopRecord" );
		    this.toolBarButtonStopRecord.Name = "toolBarButtonStopRecord";
		    this.toolBarButtonStopRecord.Tag = "StopRecord";
		    // 
		    // toolBarButtonDownload
		    // 
		    this.toolBarButtonDownload.Name = "toolBarButtonDownload";
		    this.toolBarButtonDownload.Tag = "Download";
		    resources.ApplyResources( this.toolBarButtonDownload, "toolBarButtonDownload" );
		    // 
		    // toolBarButtonDelRecord
		    // 
		    this.toolBarButtonDelRecord.Name = "toolBarButtonDelRecord";
		    this.toolBarButtonDelRecord.Tag = "DelRecord";
		    resources.ApplyResources( this.toolBarButtonDelRecord, "toolBarButtonDelRecord" );
		    // 
		    // toolBarButton2
		    // 
		    this.toolBarButton2.Name = "toolBarButton2";
		    this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
		    // 
		    // toolBarButtonStartWatch
		    // 
		    this.toolBarButtonStartWatch.Name = "toolBarButtonStartWatch";
		    this.toolBarButtonStartWatch.Tag = "StartWatch";
		    resources.ApplyResources( this.toolBarButtonStartWatch, "toolBarButtonStartWatch" );
		    // 
		    // toolBarButtonStopWatch
		    // 
		    this.toolBarButtonStopWatch.Name = "toolBarButtonStopWatch";
		    this.toolBarButtonStopWatch.Tag = "StopWatch";
		    resources.ApplyResources( this.toolBarButtonStopWatch, "toolBarButtonStopWatch" );
		    // 
		    // toolBarButton5
		    // 
		    this.toolBarButton5.Name = "toolBarButton5";
		    this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
		    // 
		    // toolBarButtonQueryView
		    // 
		    resources.ApplyResources( this.toolBarButtonQueryView, "toolBarButtonQueryView" );
		    this.toolBarButtonQueryView.Name = "toolBarButtonQueryView";
		    this.toolBarButtonQueryView.Tag = "QueryView";
		    // 
		    // toolBarButtonMonitorView
		    // 
		    this.toolBarButtonMonitorView.Name = "toolBarButtonMonitorView";
		    this.toolBarButtonMonitorView.Tag = "MonitorView";
		    resources.ApplyResources( this.toolBarButtonMonitorView, "toolBarButtonMonitorView" );
		    // 
		    // toolBarButton3
		    // 
		    this.toolBarButton3.Name = "toolBarButton3";
		    this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
		    // 
		    // toolBarButtonComConfig
		    // 
		    resources.ApplyResources( this.toolBarButtonComConfig, "toolBarButtonComConfig" );
		    this.toolBarButtonComConfig.Name = "toolBarButtonComConfig";
		    this.toolBarButtonComConfig.Tag = "Config";
		    // 
		    // toolBarButtonDSRClock
		    // 
		    this.toolBarButtonDSRClock.Name = "toolBarButtonDSRClock";
		    this.toolBarButtonDSRClock.Tag = "DSRClock";
		    resources.ApplyResources( this.toolBarButtonDSRClock, "toolBarButtonDSRClock" );
		    // 
		    // toolBarButtonScantyMode
		    // 
		    this.toolBarButtonScantyMode.Name = "toolBarButtonScantyMode";
		    this.toolBarButtonScantyMode.Tag = "ScantyMode";
		    resources.ApplyResources( this.toolBarButtonScantyMode, "toolBarButtonScantyMode" );
		    // 
		    // toolBarButtonSleepMode
		    // 
		    this.toolBarButtonSleepMode.Name = "toolBarButtonSleepMode";
		    this.toolBarButtonSleepMode.Tag = "SleepMode";
		    resources.ApplyResources( this.toolBarButtonSleepMode, "toolBarButtonSleepMode" );
		    // 
		    // toolBarButtonBackStandby
		    // 
		    this.toolBarButtonBackStandby.Name = "toolBarButtonBackStandby";
		    this.toolBarButtonBackStandby.Tag = "Wake";
		    resources.ApplyResources( this.toolBarButtonBackStandby, "toolBarButtonBackStandby" );
		    // 
		    // toolBarButton6
		    // 
		    this.toolBarButton6.Name = "toolBarButton6";
		    this.toolBarButton6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
		    // 
		    // toolBarButtonGuide
		    // 
		    resources.ApplyResources( this.toolBarButtonGuide, "toolBarButtonGuide" );
		    this.toolBarButtonGuide.Name = "toolBarButtonGuide";
		    this.toolBarButtonGuide.Tag = "Guide";
		    // 
		    // toolBarButtonExitSystem
		    // 
		    this.toolBarButtonExitSystem.Name = "toolBarButtonExitSystem";
		    this.toolBarButtonExitSystem.Tag = "ExitSystem";
		    resources.ApplyResources( this.toolBarButtonExitSystem, "toolBarButtonExitSystem" );
		    // 
		    // imageList1
		    // 
		    this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
		    resources.ApplyResources( this.imageList1, "imageList1" );
		    this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
		    // 
		    // pnlLeft
		    // 
		    this.pnlLeft.Controls.Add( this.treeFileFold );
		    this.pnlLeft.Controls.Add( this.uoWindow1);
		    resources.ApplyResources( this.pnlLeft, "pnlLeft" );
		    this.pnlLeft.Name = "pnlLeft";
		    // 
		    // treeFileFold
		    // 
		    this.treeFileFold.ContextMenu = this.menuFileManger;
		    resources.ApplyResources( this.treeFileFold, "treeFileFold" );
		    this.treeFileFold.ImageList = this.imageListTreeView;
		    this.treeFileFold.ItemHeight = 20;
		    this.treeFileFold.Name = "treeFileFold";
		    this.treeFileFold.Nodes.AddRange( new System.Windows.Forms.TreeNode[] {
			((System.Windows.Forms.TreeNode)(resources.GetObject( "treeFileFold.Nodes" ))),
			((System.Windows.Forms.TreeNode)(resources.GetObject( "treeFileFold.Nodes1" )))} );
		    this.treeFileFold.DoubleClick += new System.EventHandler( this.treeFileFold_DoubleClick );
		    this.treeFileFold.AfterSelect += new System.Windows.Forms.TreeViewEventHandler( this.treeFileFold_AfterSelect );
		    this.treeFileFold.MouseDown += new System.Windows.Forms.MouseEventHandler( this.treeFileFold_MouseDown );
		    // 
		    // menuFileManger
		    // 
		    this.menuFileManger.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
			this.menuItemCreateFold,
			this.menuItemDelete,
			this.menuItemRefresh} );
		    this.menuFileManger.Popup += new System.EventHandler( this.menuFileManger_Popup );
		    // 
		    // menuItemCreateFold
		    // 
		    this.menuItemCreateFold.Index = 0;
		    resources.ApplyResources( this.menuItemCreateFold, "menuItemCreateFold" );
		    this.menuItemCreateFold.Click += new System.EventHandler( this.menuItemCreateFold_Click );
		    // 
		    // menuItemDelete
		    // 
		    this.menuItemDelete.Index = 1;
		    resources.ApplyResources( this.menuItemDelete, "menuItemDelete" );
		    this.menuItemDelete.Click += new System.EventHandler( this.menuItemDelete_Click );
		    // 
		    // menuItemRefresh
		    // 
		    this.menuItemRefresh.Index = 2;
		    resources.ApplyResources( this.menuItemRefresh, "menuItemRefresh" );
		    this.menuItemRefresh.Click += new System.EventHandler( this.menuItemRefresh_Click );
		    // 
		    // imageListTreeView
		    // 
		    this.imageListTreeView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject( "imageListTreeView.ImageStream" )));
		    this.imageListTreeView.TransparentColor = System.Drawing.Color.Transparent;
		    this.imageListTreeView.Images.SetKeyName( 0, "" );
		    this.imageListTreeView.Images.SetKeyName( 1, "" );
		    this.imageListTreeView.Images.SetKeyName( 2, "" );
		    this.imageListTreeView.Images.SetKeyName( 3, "" );
		    // 
		    // saveFileDialog
		    // 
		    this.saveFileDialog.DefaultExt = "xml";
		    resources.ApplyResources( this.saveFileDialog, "saveFileDialog" );
		    // 
		    // openFileDialog
		    // 
		    this.openFileDialog.DefaultExt = "JHC";
		    resources.ApplyResources( this.openFileDialog, "openFileDialog" );
		    // 
		    // timerSimulator
		    // 
		    this.timerSimulator.Interval = 2000;
		    // 
		    // timerMonitor
		    // 
		    this.timerMonitor.Tick += new System.EventHandler( this.timerMonitor_Tick );
		    // 
		    // timerDSRState
		    // 
		    this.timerDSRState.Interval = 60000;
		    this.timerDSRState.Tag = "Running";
		    this.timerDSRState.Tick += new System.EventHandler( this.timerDSRState_Tick );
		    //
		    //timer1
		    //
		    this.timer1.Interval = 20000;
		    this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
		    // 
		    // axLEDTerm1
		    // 
		    resources.ApplyResources( this.axLEDTerm1, "axLEDTerm1" );
		    this.axLEDTerm1.Name = "axLEDTerm1";
		    this.axLEDTerm1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject( "axLEDTerm1.OcxState" )));
		    this.axLEDTerm1.TimeOut += new AxLEDTERMLib._DLEDTermEvents_TimeOutEventHandler( this.axLEDTerm1_TimeOut );

		    // 
		    // uoWindow1
		    // 
		    resources.ApplyResources( this.uoWindow1, "uoWindow1" );
		    this.uoWindow1.Name = "uoWindow1";
		    this.uoWindow1.WCaption = "";
		    this.uoWindow1.WDSRIcon = ((System.Drawing.Image)(resources.GetObject( "uoWindow1.WDSRIcon" )));
		    this.uoWindow1.ConfirmClick += new System.EventHandler( this.uoWindow1_ConfirmClick );
		    this.uoWindow1.SaveToDBClick += new System.EventHandler( this.uoWindow1_SaveToDBClick );
		    // 
		    // $this
		    // 
		    resources.ApplyResources( this, "$this" );
		    this.BackColor = System.Drawing.SystemColors.Control;
		    // Mono cannot host an ActiveX control: there the form opens without the LED display.
		    if (Type.GetType("Mono.Runtime") == null) this.Controls.Add( this.axLEDTerm1);
		    this.Controls.Add( this.spLeft );
		    this.Controls.Add( this.pnlLeft );
		    this.Controls.Add( this.toolBar1 );
		    this.Controls.Add( this.statusBar1 );
		    this.IsMdiContainer = true;
		    this.Menu = this.mainMenu1;
		    this.Name = "frmMain";
		    this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
		    this.Load += new System.EventHandler( this.frmMain_Load );
		    this.Closed += new System.EventHandler( this.frmMain_Closed );
		    ((System.ComponentModel.ISupportInitialize)(this.sbpCommState)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.sbpWorkState)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.sbpBatterState)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.sbpTotleMem)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.sbpUsedMem)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.sbpRecordNum)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.sbpComm)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.sbpRoute01)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.sbpRoute02)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.sbpRoute03)).EndInit();
		    this.pnlLeft.ResumeLayout( false );
		    ((System.ComponentModel.ISupportInitialize)(this.axLEDTerm1)).EndInit();
		    this.ResumeLayout( false );
		    this.PerformLayout();
	    }
    }
}
