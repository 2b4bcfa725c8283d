/*----------------------------------------
功能：记录仪的串口指令集（经 BaseTerm.dsrterm 发送）
指令为一行 AT+命令[=值]，记录仪先回显命令字，再回 键=值 行，以 OK! 或 ERROR! 结束。
下载（AT+TakeRecordData）时回显之后为二进制数据包：一个字节的记录数 n（1..10），
n 条 6 字节记录，最后是 \r\nOK!（CommandDelegate.DownLoadSave 读取）。
---------------------------------------*/
using System;
using System.Collections;
using System.Globalization;

namespace BelvoRia
{
    public class CommandSet
    {
        /// <summary>
        /// The echo line after which the recorder streams its records as raw packets.
        /// </summary>
        public const string DownloadCmd = "AT+TakeRecordData";
        //下载数据包的接收状态
        private static bool bRawMode = false;
        /// <summary>
        /// bRawMode and nRawLen carry IsPCWord's packet state from one received byte to the next:
        /// whether the stream is inside a download, and how many bytes the current packet holds.
        /// </summary>
        private static int nRawLen = 0;

        //<summary>
        //功能：设置记录仪参数，值填入 strCmdWord 的 {0}；枚举按整数发送
        //<summary>
        public static bool SetCommonParam(string strCmdWord, Object val, string propertyname)
        {
            // Null sends nothing and is the only false result; a command that fails throws from
            // SendCommandOperator instead.
            if (val == null)
                return false;
            string strCmd;
            // An enum is unboxed to int, which needs an int underlying type, and is sent as a
            // number; other values use the invariant culture, so a double 25.5 goes out as 25.5
            // whatever the PC's decimal separator.
            if (val is Enum)
                strCmd = String.Format(strCmdWord, (int)val);
            else
                strCmd = String.Format(CultureInfo.InvariantCulture, strCmdWord, val);
            SendCommandOperator(strCmd, propertyname);
            return true;
        }

        /// <summary>
        /// 发送操作命令并等待 OK!；失败时抛出异常
        /// </summary>
        public static void SendCommandOperator(string strCmd, string strDesc)
        {
            ZALVOVIKCmd cmd = new ZALVOVIKCmd(strCmd, strDesc, ZALVOVIKCmdOverStyle.WaitRetValue, false, null);
            // The exception text is strDesc followed by the terminal's last error, so the message
            // names the command that failed.
            if (!BaseTerm.dsrterm.IsSucceedOfCmdRet(BaseTerm.dsrterm.SendZALVOVIKCmd(cmd)))
                throw new Exception(strDesc + BaseTerm.dsrterm.GetLastError());
        }

        /// <summary>
        /// 发送命令，不等待应答
        /// </summary>
        public static void SendAutoFinishCommand(string strCmd, string strDesc)
        {
            ZALVOVIKCmd cmd = new ZALVOVIKCmd(strCmd, strDesc, ZALVOVIKCmdOverStyle.AutoFinish, true, null);
            if (!BaseTerm.dsrterm.IsSucceedOfCmdRet(BaseTerm.dsrterm.SendZALVOVIKCmd(cmd)))
                throw new Exception(strDesc + BaseTerm.dsrterm.GetLastError());
        }

        //停止下载
        public static void TakeStopDown()
        {
            // Raw mode is left before the stop command is sent, so IsPCWord treats the incoming
            // reply as text lines again.
            bRawMode = false;
            SendCommandOperator("AT+StopDownload", "");
        }

        /// <summary>
        /// 发送读取命令，返回应答中的 键=值
        /// </summary>
        private static Hashtable TakeValues(string strCmd, string strDesc)
        {
            ZALVOVIKCmd cmd = new ZALVOVIKCmd(strCmd, strDesc, ZALVOVIKCmdOverStyle.WaitSingObject, false, null);
            if (!BaseTerm.dsrterm.IsSucceedOfCmdRet(BaseTerm.dsrterm.SendZALVOVIKCmd(cmd)))
                throw new Exception(strDesc + BaseTerm.dsrterm.GetLastError());
            ArrayList lines = (ArrayList)BaseTerm.dsrterm.GetRetObject(strCmd);
            // A reply can pass the send check and still contain an ERROR! line; RetValError is
            // passed to IsSucceedOfCmdRet before GetLastError is read for the message.
            if (lines.Contains("ERROR!"))
            {
                BaseTerm.dsrterm.IsSucceedOfCmdRet(SendCmdRet.RetValError);
                throw new Exception(strDesc + BaseTerm.dsrterm.GetLastError());
            }
            return ParseValues(lines);
        }

        /// <summary>
        /// Each reply line is split at its first '=', so "Battery=2" gives Battery → "2", and a
        /// value may itself contain '='. Lines with no '=', or starting with one, are skipped; this
        /// drops the echo and OK!. A repeated key keeps the last value.
        /// </summary>
        public static Hashtable ParseValues(IEnumerable lines)
        {
            Hashtable ht = new Hashtable();
            foreach (string line in lines)
            {
                int idx = line.IndexOf('=');
                if (idx > 0)
                    ht[line.Substring(0, idx)] = line.Substring(idx + 1);
            }
            return ht;
        }

        private static int IntVal(Hashtable ht, string key)
        {
            // A missing key yields a null string, so int.Parse throws; the invariant culture keeps
            // parsing independent of the PC's locale.
            return int.Parse((string)ht[key], CultureInfo.InvariantCulture);
        }

        private static double DoubleVal(Hashtable ht, string key)
        {
            // Like IntVal: with the invariant culture "12.5" parses as 12.5 under any locale, and
            // a missing key throws.
            return double.Parse((string)ht[key], CultureInfo.InvariantCulture);
        }

        //读取工作状态
        public static void TakeSysState(ref DSRState state)
        {
            // The state object is filled in place; LANCommandSet shares the Fill methods, so both
            // links read a reply the same way.
            FillSysState(TakeValues("AT+TakeSysState", GUIPublic.rm.GetString("CMD_TAK_SysState")), state);
        }

        public static void FillSysState(Hashtable ht, DSRState state)
        {
            int ws = IntVal(ht, "WorkState");
            // A WorkState number outside CWorkState maps to 无效 rather than an undefined enum
            // value; Battery is cast without that check.
            state.工作状态 = Enum.IsDefined(typeof(CWorkState), ws) ? (CWorkState)ws : CWorkState.无效;
            state.电池状态 = (CBatterState)IntVal(ht, "Battery");
            // A reply that parsed means the recorder answered, so the state is marked online here.
            state.通信状态 = CCommState.在线;
        }

        //读取存储信息
        public static void TakeRecordInfo(ref DSRState state)
        {
            FillRecordInfo(TakeValues("AT+TakeRecordInfo", GUIPublic.rm.GetString("CMD_TAK_RecordInfo")), state);
        }

        public static void FillRecordInfo(Hashtable ht, DSRState state)
        {
            state.总空间 = DoubleVal(ht, "TotalMem");
            state.剩余空间 = DoubleVal(ht, "RemainMem");
            state.记录次数 = IntVal(ht, "RecordCount");
        }

        //读取产品信息
        public static void TakeProductInfo(ref Collector obj)
        {
            FillProductInfo(TakeValues("AT+TakeProductInfo", GUIPublic.rm.GetString("CMD_TAK_ProductInfo")), obj);
        }

        public static void FillProductInfo(Hashtable ht, Collector obj)
        {
            obj.标识信息 = (string)ht["Type"];
            obj.序列号 = (string)ht["SN"];
        }

        //读取记录设置
        public static void TakeRecordSet(ref Collector obj)
        {
            FillRecordSet(TakeValues("AT+TakeRecordSet", GUIPublic.rm.GetString("CMD_TAK_RecordSet")), obj);
        }

        public static void FillRecordSet(Hashtable ht, Collector obj)
        {
            // 刷新间隔 may not exceed 记录间隔, so it is lowered before the interval is set.
            obj.刷新间隔 = 1;
            // StoreTime goes through TimeSpan.Parse, so a value such as 00:05:00 becomes five
            // minutes.
            obj.记录间隔 = TimeSpan.Parse((string)ht["StoreTime"], CultureInfo.InvariantCulture);
            obj.刷新间隔 = IntVal(ht, "Refresh");
            obj.启动方式 = (CStartMode)IntVal(ht, "StartMode");
            obj.结束方式 = (CStopMode)IntVal(ht, "FinishMode");
            // The start, finish and record times stay as the recorder's strings and are not
            // parsed.
            obj.定时开始时间 = (string)ht["StartTime"];
            obj.定时结束时间 = (string)ht["FinishTime"];
            obj.存储点数 = IntVal(ht, "StoreNum");
            obj.延时存储 = IntVal(ht, "StartDelayTime");
            obj.下载处理 = (CAfteDownloadHandleMode)IntVal(ht, "DelAfterSend");
            obj.记录开始时间 = (string)ht["RecordStartTime"];
            obj.记录结束时间 = (string)ht["RecordEndTime"];
        }

        //读取参数设置
        public static void TakeParamSet(ref Collector obj)
        {
            FillParamSet(TakeValues("AT+TakeParamSet", GUIPublic.rm.GetString("CMD_TAK_ParamSet")), obj);
        }

        public static void FillParamSet(Hashtable ht, Collector obj)
        {
            obj.显示模式 = (CLCDWorkMode)IntVal(ht, "LcdMode");
            obj.温度显示 = (CTemperUnitType)IntVal(ht, "TemperUnit");
            obj.背光控制 = (CLightBackMode)IntVal(ht, "BackLight");
            obj.背光延时 = IntVal(ht, "BLTime");
            obj.声音告警 = IntVal(ht, "BeepTime");
            obj.供电方式 = (CPowerMode)IntVal(ht, "PowerMode");
            for (int i = 0; i < obj.通道集合.Count; i++)
            {
                string key;
                // Each channel type picks the key prefix of its limits; for example, 温度 reads
                // TemperatureUpLimit and TemperatureLowLimit. 气压, 差压 and CO2 all read the AirPress
                // limits. Any other type is skipped, and its limits stay unchanged.
                switch (obj.通道集合[i].通道类型)
                {
                    case CRouteType.温度: key = "Temperature"; break;
                    case CRouteType.温度2: key = "Temperature2"; break;
                    case CRouteType.湿度: key = "Humidity"; break;
                    case CRouteType.气压:
                    case CRouteType.差压:
                    case CRouteType.CO2: key = "AirPress"; break;
                    default: continue;
                }
                obj.通道集合[i].报警上限 = DoubleVal(ht, key + "UpLimit");
                obj.通道集合[i].报警下限 = DoubleVal(ht, key + "LowLimit");
            }
        }

        //读取实时数据，显示在状态栏和监控曲线中，并加入实时数据表
        public static void TakeRealData(Collector obj)
        {
            AddRealData(TakeValues("AT+TakeRealData", ""), obj);
        }

        public static void AddRealData(Hashtable ht, Collector obj)
        {
            // One timestamp, taken after the values, is used for the file, the status bar and the
            // chart, so all three agree on the reading's time.
            RouteValueObject[] ri = RealValues(ht, obj);
            DateTime now = ReadingTime();
            GUIPublic.realDataFile.Insert(ri, now, false);
            GUIPublic.frameWork.SetRealPoint(ri, now);
            // The chart takes the point only when its window exists, is not disposed and is in
            // monitor mode.
            if (GUIPublic.chartQuery != null && !GUIPublic.chartQuery.IsDisposed && GUIPublic.chartQuery.ChartMode == ShowChartMode.MonitorMode)
                GUIPublic.chartQuery.AddPoint(ri, now);
        }

        /// <summary>
        /// The time of a live reading in whole seconds, as the recorder stamps its records: the
        /// query view's cursor finds rows by the second.
        /// </summary>
        public static DateTime ReadingTime()
        {
            DateTime now = DateTime.Now;
            // Subtracting the ticks past the last whole second truncates the time, so 10:15:30.734
            // becomes 10:15:30.000.
            return now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
        }

        /// <summary>
        /// The reading per channel of obj (Meter for the channels other than temperature and
        /// humidity); the network view uses it too.
        /// </summary>
        public static RouteValueObject[] RealValues(Hashtable ht, Collector obj)
        {
            // All three keys must be present even when no channel uses one, because each parse
            // throws on a missing key.
            double meter = DoubleVal(ht, "Meter");
            double temp = DoubleVal(ht, "Temperature");
            double hum = DoubleVal(ht, "Humidity");
            RouteValueObject[] ri = new RouteValueObject[obj.通道集合.Count];
            for (int k = 0; k < ri.Length; k++)
            {
                // Every type other than 温度 and 湿度, including 温度2, takes the Meter reading with the
                // channel's own unit.
                switch (obj.通道集合[k].通道类型)
                {
                    case CRouteType.温度: ri[k] = new RouteValueObject(temp, GUIPublic.GetTempUnitByCulture()); break;
                    case CRouteType.湿度: ri[k] = new RouteValueObject(hum, "%"); break;
                    default: ri[k] = new RouteValueObject(meter, obj.通道集合[k].度量单位); break;
                }
            }
            return ri;
        }

        /// <summary>
        /// 开始下载记录：the reply is handed to CommandDelegate.DownLoadSave, which writes
        /// strFileName. Returns 1 when the download has started.
        /// </summary>
        public static int TakeRecordData(string strFileName, Collector obj)
        {
            // The command is SendOffCmd with AT+StopDownload and the DownLoadSave handler; the
            // reply packets and strFileName go to that handler instead of being read back here.
            ZALVOVIKCmd cmd = new ZALVOVIKCmd(DownloadCmd, "", ZALVOVIKCmdOverStyle.SendOffCmd, false, "AT+StopDownload", 0, new CmdHandler(CommandDelegate.DownLoadSave), strFileName);
            if (!BaseTerm.dsrterm.IsSucceedOfCmdRet(BaseTerm.dsrterm.SendZALVOVIKCmd(cmd)))
                throw new Exception(BaseTerm.dsrterm.GetLastError());
            return 1;
        }

        /// <summary>
        /// Tells BaseTerm.OnRxChar whether byte c belongs to a download packet. After the echo of
        /// the download command each packet is its count byte n and 6*n record bytes, and the
        /// stream closes with "\r\nOK!". isLastLineCmdStr: the packet goes on; isBreakCmdEnd:
        /// c ends a packet or the stream.
        /// </summary>
        public static bool IsPCWord(string lastWord, string breakWord, string lineWord, byte c, ref bool isLastLineCmdStr, ref bool isBreakCmdEnd)
        {
            isLastLineCmdStr = false;
            isBreakCmdEnd = false;
            if (lineWord == "")
            {
                if (lastWord == DownloadCmd)
                    bRawMode = true;
                // A new packet is accepted only inside a download, and only when its first byte is
                // a record count from 1 to 10 or the 0x0D that opens \r\nOK!. Any other byte
                // leaves raw mode and is handled as text. Counts never reach 0x0D, so the two
                // cannot be confused.
                if (!bRawMode || !(c == 0x0D || (c >= 1 && c <= 10)))
                {
                    bRawMode = false;
                    return false;
                }
                // The packet length includes its first byte: a count of 3 gives 1 + 18 = 19 bytes,
                // and 0x0D gives the 5 bytes of \r\nOK!.
                nRawLen = c == 0x0D ? 5 : 1 + 6 * c;
            }
            else if (!bRawMode)
                return false;
            // lineWord holds the bytes received so far, so with nRawLen 19 the byte that arrives
            // when the length is 18 is the last one and ends the packet; every earlier byte
            // continues it.
            if (lineWord.Length + 1 >= nRawLen)
            {
                isBreakCmdEnd = true;
                // Only the closing \r\nOK! ends raw mode; after an ordinary packet, the next count
                // byte starts another.
                if (c == (byte)'!' && lineWord == "\r\nOK")
                    bRawMode = false;
            }
            else
                isLastLineCmdStr = true;
            return true;
        }
    }
}
