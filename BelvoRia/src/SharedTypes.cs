/*
 * Shared enums and delegates for the recorder program: command identifiers and their outcome
 * codes, recorder settings with fixed numeric values, user and mail-proxy options, and chart and
 * format choices. Most recorder-setting members carry a LocDescription key beside a Chinese member
 * name, so display text can be looked up by key instead of taken from the identifier. Many enums
 * fix explicit hex values, so changing one changes the number every user of that enum stores or
 * compares.
 */
using System;
using System.IO.Ports;

namespace BelvoRia
{
    /// <summary>
    /// （产品参数）命令返回状态
    /// </summary>
    public enum SendCmdRet
    {
        /// <summary>
        /// Zero alone means success; every failure code is negative, so a result can be tested with
        /// less than zero.
        /// </summary>
        OK = 0, //（命令已执行）
        NotAllowSendNext = -1,//正在执行其他命令，要求本命令等待
        TimeOut = -2,//（命令执行超时）
        NotDefinedOverStyle = -3,
        OnlyAllowSendOffCmd = -4,//必须发送关机命令
        RetValNotDefine = -5,  //应答值未定义
        RetValError = -6,  //应答值非法
        MustSelectCurrentDSR = -7,  //必须选择一个验证仪
        RetValPortInValidate = -8, //响应端口异常
    }

    /// <summary>
    /// 通行方式
    /// </summary>
    public enum CommMode
    {
        /// <summary>
        /// SerialPort is the first member and so the default value of any CommMode field.
        /// </summary>
        SerialPort,LAN,USB
    }

    /// <summary>
    /// 路径类型
    /// </summary>
    public enum DSRPathType
    {
        Root,Download,Config,DSRProperty,Alarm,NetFile
    }

    /// <summary>
    /// Constants run from 1 to 4 with none at zero, so a default-initialized field of this type
    /// holds no named member.
    /// </summary>
    public enum ZALVOVIKCmdOverStyle
    {
        //只读型命令
        AutoFinish = 0x01,//(全部完成) (Enum_RecvOver) 
        WaitSingObject = 0x02,//(允许等待) 
        SendOffCmd = 0x03,//(允许发送关闭) 
        WaitRetValue =0x04 ,//等待应答值
    }

    /// <summary>
    /// Members up to enumCmd_SetTemperature2LowLimit take implicit values 0 to 31, which run
    /// straight into the explicit 32 below; adding a member above that point pushes the last one to
    /// 32, equal to enumCmd_cmdTakeRecordInfo.
    /// </summary>
    public enum tagDSRCMDID
    {
        enumCmd_TakeProductInfo = 0,
        enumCmd_TakeSysState,
        enumCmd_StopDownload,
        enumCmd_SetTime,
        enumCmd_SetRefresh ,
        enumCmd_SetStoreTime,
        enumCmd_SetStartMode,
        enumCmd_SetFinishMode ,
        enumCmd_SetStartTime ,
        enumCmd_SetFinishTime ,
        enumCmd_SetStoreNum ,
        enumCmd_SetStartDelayTime,
        enumCmd_SetLcdMode ,
        enumCmd_SetTemperUnit,
        enumCmd_SetBackLight,
        enumCmd_SetBLTime,
        enumCmd_SetBeepTime,
        enumCmd_SetPowerMode ,
        enumCmd_SetTemperatureUpLimit ,
        enumCmd_SetTemperatureLowLimit ,
        enumCmd_SetHumidityUpLimit ,
        enumCmd_SetHumidityLowLimit ,
        enumCmd_SetAirPressUpLimit ,
        enumCmd_SetAirPressLowLimit ,
        enumCmd_SetDelAfterSend,
        enumCmd_BackStandby,
        enumCmd_StartRecord,
        enumCmd_ClearRecord,
        enumCmd_StartCalibrate,
        enumCmd_EnterSleep,
        enumCmd_SetTemperature2UpLimit,
        enumCmd_SetTemperature2LowLimit,
	 enumCmd_cmdTakeRecordInfo =32,
	 enumCmd_cmdTakeRecordSet =33,
	 enumCmd_cmdTakeRecordData = 34,
	 enumCmd_cmdTakeRealData = 35,
	 enumCmd_cmdTakeParamSet=36,
	 enumCmd_cmdDownLoadAck = 37,

        /// <summary>
        /// 80 stands apart from the 32 to 37 block, and -1 lies outside every other ID.
        /// </summary>
        enumCmd_cmdConnectHost = 80,
        enumCmd_NotSupport = -1
    }

    /// <summary>
    /// 命令执行结果
    /// </summary>
    public enum CCommandExecuteResult
    {
        /// <summary>
        /// Error is 0, so an unset result reads as an error rather than OK.
        /// </summary>
        ENUM_COMMANDEXE_ERROR = 0,
        ENUM_COMMANDEXE_OK = 1,
        ENUM_COMMANDEXE_TIMEOUT = 2,
        ENUM_COMMANDEXE_BUSY = 3,
        ENUM_COMMANDEXE_IDLE = 4,
        ENUM_COMMANDEXE_DOWNLOADFINISHED = 5,
    }

    /// <summary>
    /// 机器部件工作状态
    /// </summary>
    public enum CCommState
    {
        /// <summary>
        /// Each LocDescription argument is a key string, while code refers to the Chinese member
        /// names.
        /// </summary>
        [LocDescription("ENUM_CCommState_Online")]
        在线 = 0x01,//在线
        [LocDescription("ENUM_CCommState_Offline")]
        断开 = 0x02,//断开
    }
    public enum CBatterState
    {
        [LocDescription("ENUM_CBatterState_Normal")]
        正常 = 0x01,//正常
        [LocDescription("ENUM_CBatterState_LowBat")]
        低电 = 0x02,//低电
    }

    public enum CScreenCode
    {
        [LocDescription("ENUM_CScreenCode_PropFileNotExists")]
        没属性文件 = 0,
        [LocDescription("ENUM_CScreenCode_PropFileExists")]
        有属性文件 = 1,
        [LocDescription("ENUM_CScreenCode_TryToConnect")]
        尝试连接 = 2,
    }
    public enum CWorkState
    {
        [LocDescription("ENUM_CWorkState_Standby")]
        待机 = 0x01,//待机
        [LocDescription("ENUM_CWorkState_Record")]
        记录 = 0x02,//记录
        [LocDescription("ENUM_CWorkState_Calibrate")]
        标定 = 0x03,//标定
        /// <summary>
        /// 断开 and 无连接 share the value 0, so they compare equal and turning 0 back into a name may
        /// give either one; 0xFF sits apart from the working states 1 to 3. These three members
        /// carry no LocDescription.
        /// </summary>
        断开 = 0x00,//断开：0 也用作未连接
        无连接 = 0x00,//无连接
        无效 = 0xFF,//无效：记录仪应答的状态无法识别
    }
    /// <summary>
    /// 启动方式
    /// </summary>
    public enum CStartMode
    {
        /// <summary>
        /// Values start at 0, so a default CStartMode is immediate start; the stop, unit, LCD,
        /// backlight, power and after-download enums below also begin at 0.
        /// </summary>
        [LocDescription("ENUM_CStartMode_Immediate")]
        立即启动 = 0x00,//立即启动
        [LocDescription("ENUM_CStartMode_Delay")]
        延时启动 = 0x01,//延时启动
        [LocDescription("ENUM_CStartMode_Booking")]
        定时启动 = 0x02,//定时启动
    }
    /// <summary>
    /// 停止方式
    /// </summary>
    public enum CStopMode
    {
        [LocDescription("ENUM_CStopMode_FIFO")]
        先进先出 = 0x00,//先进先出
        [LocDescription("ENUM_CStopMode_Overflow")]
        存满为止 = 0x01,//存满为止
        [LocDescription("ENUM_CStopMode_Ration")]
        定点存储 = 0x02,//定点存储
    }

    /// <summary>
    /// 温度显示单位
    /// </summary>
    public enum CTemperUnitType
    {
        [LocDescription("ENUM_CTemperUnitType_Celsiur")]
        摄氏 = 0x00,//摄氏
        [LocDescription("ENUM_CTemperUnitType_Fahrenheit")]
        华氏 = 0x01,//华氏
    }

    /// <summary>
    /// 液晶工作模式
    /// </summary>
    public enum CLCDWorkMode
    {
        [LocDescription("ENUM_CLCDWorkMode_Open")]
        常开 = 0x00,//常开
        [LocDescription("ENUM_CLCDWorkMode_Close")]
        关闭 = 0x01,//关闭
    }

    /// <summary>
    /// 背光工作模式
    /// </summary>
    public enum CLightBackMode
    {
        [LocDescription("ENUM_CLightBackMode_Closed")]
        关闭 = 0x00,//关闭
        [LocDescription("ENUM_CLightBackMode_DelayClose")]
        延时关 = 0x01,//延时关
    }

    /// <summary>
    /// 电源工作模式
    /// </summary>
    public enum CPowerMode
    {
        [LocDescription("ENUM_CPowerMode_Economy")]
        节能 = 0x00,//节能
        [LocDescription("ENUM_CPowerMode_Standing")]
        常开 = 0x01,//常开
    }

    public enum CAfteDownloadHandleMode
    {
        [LocDescription("ENUM_CAfteDownloadHandleMode_NotDelete")]
        不删除= 0x00,
        [LocDescription("ENUM_CAfteDownloadHandleMode_Delete")]
        删除 = 0x01,
    }

    /// <summary>
    /// 监控模式
    /// </summary>
    public enum CWatchMode
    {
        /// <summary>
        /// Watch modes start at 1, so a zero value matches no member.
        /// </summary>
        [LocDescription("ENUM_CWatchMode_AllData")]
        所有数据 = 0x01,//全部
        [LocDescription("ENUM_CWatchMode_OnlyAirPress")]
        仅气压 = 0x02,//仅气压
        [LocDescription("ENUM_CWatchMode_OnlyTemperature")]
        仅温度 = 0x03,//仅温度
        [LocDescription("ENUM_CWatchMode_OnlyHumidity")]
        仅湿度 = 0x04,//仅湿度
    }

    /// <summary>
    /// 数据通道类型 Enum_Channel_Type
    /// </summary>
    public enum CRouteType
    {
        /// <summary>
        /// Channel codes are not contiguous: 2 and 3 are unused, and 未知 takes 0, so a default
        /// channel reads as unknown.
        /// </summary>
        [LocDescription("ENUM_CRouteType_Airpress")]
        气压 = 0x01,//气压  Enum_Channel_Airpress 
        [LocDescription("ENUM_CRouteType_Humidity")]
        湿度 = 0x04,//湿度 Enum_Channel_Humidity 
        [LocDescription("ENUM_CRouteType_Temperature")]
        温度 = 0x05,//温度 Enum_Channel_Temperature 
        [LocDescription("ENUM_CRouteType_Temperature2")]
        温度2 = 0x06,//温度2 Enum_Channel_Temperature2 
        [LocDescription("ENUM_CRouteType_DiffAirpress")]
        差压 = 0x07,//差压 Enum_Channel_DiffAirpress
        [LocDescription("ENUM_CRouteType_CO2")]
        CO2 = 0x08,//CO2 
        [LocDescription("ENUM_CRouteType_Unknown")]
        未知 = 0x00,
    }


    /// <summary>
    /// 业务操作类型
    /// </summary>
    public enum UserOperateTypeId
    {
        ENUM_UserAdd_TypeID,
        ENUM_UserDel_TypeID,
        ENUM_UserAlter_TypeID,
    }

    /// <summary>
    ///本系统的帐户级别
    /// </summary>
    public enum UserAccountType
    {
        /// <summary>
        /// Admin is 0 and operator 1 by declaration order.
        /// </summary>
        ENUM_ACCOUNT_ADMIN, //系统管理员 权限：所有修改和查看权限
        ENUM_ACCOUNT_OPERATOR   //普通操作人员 权限：下达接收/下达发送/查看/处理报警
    }

    /// <summary>
    /// 邮件服务器代理类型
    /// </summary>
    public enum MailProxyType
    {
        /// <summary>
        /// HTTP is fixed at 0; SOCKS4 and SOCKS5 follow as 1 and 2.
        /// </summary>
        HTTP=0,
        SOCKS4,
        SOCKS5
    }

    /// <summary>
    /// The bar's bounds come max first, then min.
    /// </summary>
    public delegate void ShowProgressDelegate(string str, int max, int min);//进度条显示消息

    public delegate void CmdHandler(object obj, object param);

    public enum ShowChartMode
    {
        /// <summary>
        /// MonitorMode is 1 and QueryMode 2, so zero is not a named chart mode.
        /// </summary>
        MonitorMode = 1,
        QueryMode
    }

    /// <summary>
    /// Requires a PublicProperties list that can be both read and replaced.
    /// </summary>
    internal interface ICustomClass
    {
        PropertyList PublicProperties
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Values follow declaration order from Text = 0, so inserting a member shifts every later
    /// index, including the measurement formats at the end.
    /// </summary>
    public enum FormatIndex //格式化数据类型枚举
    {
        Text,
        Boolean,
        Money,
        Numeric,
        RealNumber,
        LongDateTime,
        DateTime,
        LongDate,
        ShortDate,
        Time,
        AirPressure,
        Temperature,
        Humidity,
        Humidity_HIGH,
    }

    /// <summary>
    /// Starts at 1, so a zero value is neither spacing rule.
    /// </summary>
    public enum AxisYIntervalMode          //等效于 AxisMajorGridMode 
    {
        RealVal = 0x01, //以实际数值来分隔 MajorGridSpacing 
        LimitVal= 0x02, //以上下限来分隔
    }
}
