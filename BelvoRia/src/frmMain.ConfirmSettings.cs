/*
 * Pushes the recorder settings edited in uoWindow1 to the connected recorder, either as text
 * commands through CommandSet or as numbered commands through LANCommandSet. Each handler reads a
 * Collector from the window and stops early if there is none, if it fails IsValid, or if the
 * shared GUIPublic.objDSRState is in a state that blocks setting. The user then confirms, and if
 * records already exist, must accept a second prompt that sends a clear-record command before any
 * setting goes out. Settings are sent one by one in a fixed order, ending with per-channel alarm
 * limits and the delete-after-send flag. Once the try block is entered, the finally block always
 * resets the state timer interval and calls ResetDSRState(true).
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing.Printing;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using AxLEDTERMLib;
using Microsoft.Win32;

namespace BelvoRia
{
    public partial class frmMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Serial-port confirm handler. The guards sit before the try, so their early returns skip
        /// the finally block. Any return or exception after the try begins still reaches the
        /// finally, which resets the timer and the state.
        /// </summary>
        private void uoWindow1_ConfirmClick_SerialPort(object sender, System.EventArgs e)
        {
            Collector objCollector = uoWindow1.GetCollector();
            // A null collector means the window gave nothing to send, so the user is told to
            // connect first.
            if (null == objCollector)
            {
                LocalMsgBox.Show("MSG_TXT_ConnectDSR");
                return;
            }
            // Settings that fail IsValid end the handler here, and this method shows no message of
            // its own.
            if (false == objCollector.IsValid())
            {
                return;
            }
            // Two work states block sending: the one tied to MSG_TXT_RecordingDSR here and the one
            // tied to MSG_TXT_DisconnectDSR below. Any other state falls through to the prompt.
            if (GUIPublic.objDSRState.工作状态 == CWorkState.记录)
            {
                LocalMsgBox.Show("MSG_TXT_RecordingDSR");
                return;
            }
            if (GUIPublic.objDSRState.工作状态 == CWorkState.断开)
            {
                LocalMsgBox.Show("MSG_TXT_DisconnectDSR");
                return;
            }
            try
            {
                // Answering No returns from inside the try, so the finally block still reassigns
                // the timer interval and calls ResetDSRState(true), even though nothing was sent.
                DialogResult dr = LocalMsgBox.Show("MSG_TXT_SetParameter", "MSG_CAP_Prompt",
                                                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (DialogResult.No == dr)
                {
                    return;
                }
                // ResetDSRState(true) runs before 记录次数 is read, so the count tested below is
                // whatever that call leaves in GUIPublic.objDSRState.
                this.ResetDSRState(true);
                if (GUIPublic.objDSRState.记录次数 > 0)
                //已经有记录,询问是否清空后在设置
                {
                    // Declining here aborts before any setting is sent. Accepting sends
                    // AT+ClearRecord, so the clear always goes out ahead of the parameter
                    // commands.
                    dr = LocalMsgBox.Show("MSG_TXT_ResetWillClearAllData", "MSG_CAP_Prompt",
                                                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (DialogResult.No == dr)
                    {
                        return;
                    }
                    CommandSet.SendCommandOperator("AT+ClearRecord", GUIPublic.rm.GetString("CMD_OPT_ClearRecord"));
                }
                // Each SetCommonParam call pairs a template, whose {0} takes the value, with a
                // localized label from GUIPublic.rm. The calls run strictly in order, so an
                // exception in one skips every later command and jumps to the catch.
                CommandSet.SetCommonParam("AT+SetRefresh={0}", objCollector.刷新间隔, GUIPublic.rm.GetString("CMD_SET_Refresh"));
                CommandSet.SetCommonParam("AT+SetStoreTime={0}", objCollector.记录间隔, GUIPublic.rm.GetString("CMD_SET_StoreTime"));
                CommandSet.SetCommonParam("AT+SetStartMode={0}", objCollector.启动方式, GUIPublic.rm.GetString("CMD_SET_StartMode"));
                CommandSet.SetCommonParam("AT+SetFinishMode={0}", objCollector.结束方式, GUIPublic.rm.GetString("CMD_SET_FinishMode"));
                // Start and finish time commands are sent only for the timed start mode. Other
                // modes send no time commands at all.
                if (objCollector.启动方式 == CStartMode.定时启动)
                {
                    // Substring(2) drops the first two characters, e.g. "ABCDEFGH" becomes
                    // "CDEFGH". A string shorter than two characters throws
                    // ArgumentOutOfRangeException, which the catch reports, and no later command
                    // is sent.
                    string StartTime = objCollector.定时开始时间.Substring(2);
                    string FinishTime = objCollector.定时结束时间.Substring(2);
                    CommandSet.SetCommonParam("AT+SetStartTime={0}", StartTime, GUIPublic.rm.GetString("CMD_SET_StartTime"));
                    CommandSet.SetCommonParam("AT+SetFinishTime={0}", FinishTime, GUIPublic.rm.GetString("CMD_SET_FinishTime"));
                }
                CommandSet.SetCommonParam("AT+SetStoreNum={0}", objCollector.存储点数, GUIPublic.rm.GetString("CMD_SET_StoreNum"));
                CommandSet.SetCommonParam("AT+SetLcdMode={0}", objCollector.显示模式, GUIPublic.rm.GetString("CMD_SET_LCDMode"));
                CommandSet.SetCommonParam("AT+SetTemperUnit={0}", objCollector.温度显示, GUIPublic.rm.GetString("CMD_SET_TemperUnit"));
                CommandSet.SetCommonParam("AT+SetBackLight={0}", objCollector.背光控制, GUIPublic.rm.GetString("CMD_SET_BackLight"));
                CommandSet.SetCommonParam("AT+SetBLTime={0}", objCollector.背光延时, GUIPublic.rm.GetString("CMD_SET_BLTime"));
                CommandSet.SetCommonParam("AT+SetBeepTime={0}", objCollector.声音告警, GUIPublic.rm.GetString("CMD_SET_BeepTime"));
                CommandSet.SetCommonParam("AT+SetPowerMode={0}", objCollector.供电方式, GUIPublic.rm.GetString("CMD_SET_PowerMode"));
                CommandSet.SetCommonParam("AT+SetStartDelayTime={0}", objCollector.延时存储, GUIPublic.rm.GetString("CMD_SET_StartDelayTime"));
                // Channels are visited in list order. Two channels of the same type each send
                // their own pair of limit commands, one after the other. A channel type not
                // handled below sends nothing.
                for (int i = 0; i < objCollector.通道集合.Count; i++)
                {
                    switch (objCollector.通道集合[i].通道类型)
                    {
                        case CRouteType.温度:
                            CommandSet.SetCommonParam("AT+SetTemperatureUpLimit={0}", objCollector.通道集合[i].报警上限, GUIPublic.rm.GetString("CMD_SET_TemperatureUpLimit"));
                            CommandSet.SetCommonParam("AT+SetTemperatureLowLimit={0}", objCollector.通道集合[i].报警下限, GUIPublic.rm.GetString("CMD_SET_TemperatureLowLimit"));
                            break;
                        case CRouteType.温度2:
                            CommandSet.SetCommonParam("AT+SetTemperature2UpLimit={0}", objCollector.通道集合[i].报警上限, GUIPublic.rm.GetString("CMD_SET_Temperature2UpLimit"));
                            CommandSet.SetCommonParam("AT+SetTemperature2LowLimit={0}", objCollector.通道集合[i].报警下限, GUIPublic.rm.GetString("CMD_SET_Temperature2LowLimit"));
                            break;
                        case CRouteType.湿度:
                            CommandSet.SetCommonParam("AT+SetHumidityUpLimit={0}", objCollector.通道集合[i].报警上限, GUIPublic.rm.GetString("CMD_SET_HumidityUpLimit"));
                            CommandSet.SetCommonParam("AT+SetHumidityLowLimit={0}", objCollector.通道集合[i].报警下限, GUIPublic.rm.GetString("CMD_SET_HumidityLowLimit"));
                            break;
                        case CRouteType.气压:
                            CommandSet.SetCommonParam("AT+SetAirPressUpLimit={0}", objCollector.通道集合[i].报警上限, GUIPublic.rm.GetString("CMD_SET_AirPressUpLimit"));
                            CommandSet.SetCommonParam("AT+SetAirPressLowLimit={0}", objCollector.通道集合[i].报警下限, GUIPublic.rm.GetString("CMD_SET_AirPressLowLimit"));
                            break;
                        // This case and the CO2 case send the same AirPress templates as the case
                        // above. For CO2, only the label resource differs.
                        case CRouteType.差压:
                            CommandSet.SetCommonParam("AT+SetAirPressUpLimit={0}", objCollector.通道集合[i].报警上限, GUIPublic.rm.GetString("CMD_SET_AirPressUpLimit"));
                            CommandSet.SetCommonParam("AT+SetAirPressLowLimit={0}", objCollector.通道集合[i].报警下限, GUIPublic.rm.GetString("CMD_SET_AirPressLowLimit"));
                            break;
                        case CRouteType.CO2:
                            CommandSet.SetCommonParam("AT+SetAirPressUpLimit={0}", objCollector.通道集合[i].报警上限, GUIPublic.rm.GetString("CMD_SET_CO2UpLimit"));
                            CommandSet.SetCommonParam("AT+SetAirPressLowLimit={0}", objCollector.通道集合[i].报警下限, GUIPublic.rm.GetString("CMD_SET_CO2LowLimit"));
                            break;
                        default:
                            break;
                    }
                }
                // Sent last, after every channel limit, so it runs only if all earlier commands
                // completed without throwing.
                CommandSet.SetCommonParam("AT+SetDelAfterSend={0}", objCollector.下载处理, GUIPublic.rm.GetString("CMD_SET_DelAfterSend"));
            }
            catch (Exception ex)
            {
                // A failure from any prompt or command is reported as its message text only. This
                // method sends nothing to reverse commands that already went out.
                LocalMsgBox.ShowEx(ex.Message);
            }
            finally
            {
                // The interval is read from the shared GUIPublic.objCollector, not the local
                // objCollector that was just sent. The cast to int drops any fraction of
                // TotalMilliseconds, e.g. a five-minute interval gives 300000.
                timerDSRState.Interval = (int)GUIPublic.objCollector.记录间隔.TotalMilliseconds;
                this.ResetDSRState(true);
            }
        }

        /// <summary>
        /// Same sequence as the serial-port click handler, but it takes no event arguments, so code
        /// can call it directly. Its guards, prompts, command order and finally behaviour match
        /// that handler line for line, so a change to one needs the same change in the other.
        /// </summary>
        private void MyuoWindow1_ConfirmClick_SerialPort()
        {
            Collector objCollector = uoWindow1.GetCollector();
            // With no collector, the user gets the connect prompt and nothing further happens.
            if (null == objCollector)
            {
                LocalMsgBox.Show("MSG_TXT_ConnectDSR");
                return;
            }
            if (false == objCollector.IsValid())
            {
                return;
            }
            // Settings cannot be sent while the state matches either blocking value. The checks
            // read GUIPublic.objDSRState as it stands before any reset.
            if (GUIPublic.objDSRState.工作状态 == CWorkState.记录)
            {
                LocalMsgBox.Show("MSG_TXT_RecordingDSR");
                return;
            }
            if (GUIPublic.objDSRState.工作状态 == CWorkState.断开)
            {
                LocalMsgBox.Show("MSG_TXT_DisconnectDSR");
                return;
            }
            try
            {
                // Once inside the try, declining this prompt still runs the finally block.
                DialogResult dr = LocalMsgBox.Show("MSG_TXT_SetParameter", "MSG_CAP_Prompt",
                                                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (DialogResult.No == dr)
                {
                    return;
                }
                // Refreshes the shared state before the record count is read, so the decision
                // below uses the post-reset count.
                this.ResetDSRState(true);
                if (GUIPublic.objDSRState.记录次数 > 0)
                //已经有记录,询问是否清空后在设置
                {
                    // Existing records force a choice: keep them and send nothing, or clear them
                    // and continue.
                    dr = LocalMsgBox.Show("MSG_TXT_ResetWillClearAllData", "MSG_CAP_Prompt",
                                                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (DialogResult.No == dr)
                    {
                        return;
                    }
                    CommandSet.SendCommandOperator("AT+ClearRecord", GUIPublic.rm.GetString("CMD_OPT_ClearRecord"));
                }
                // From here on, a throwing call stops the remaining commands. Settings already
                // applied on the device stay as sent.
                CommandSet.SetCommonParam("AT+SetRefresh={0}", objCollector.刷新间隔, GUIPublic.rm.GetString("CMD_SET_Refresh"));
                CommandSet.SetCommonParam("AT+SetStoreTime={0}", objCollector.记录间隔, GUIPublic.rm.GetString("CMD_SET_StoreTime"));
                CommandSet.SetCommonParam("AT+SetStartMode={0}", objCollector.启动方式, GUIPublic.rm.GetString("CMD_SET_StartMode"));
                CommandSet.SetCommonParam("AT+SetFinishMode={0}", objCollector.结束方式, GUIPublic.rm.GetString("CMD_SET_FinishMode"));
                if (objCollector.启动方式 == CStartMode.定时启动)
                {
                    // Both time strings lose their first two characters before sending. A null
                    // string throws here and is reported by the catch.
                    string StartTime = objCollector.定时开始时间.Substring(2);
                    string FinishTime = objCollector.定时结束时间.Substring(2);
                    CommandSet.SetCommonParam("AT+SetStartTime={0}", StartTime, GUIPublic.rm.GetString("CMD_SET_StartTime"));
                    CommandSet.SetCommonParam("AT+SetFinishTime={0}", FinishTime, GUIPublic.rm.GetString("CMD_SET_FinishTime"));
                }
                CommandSet.SetCommonParam("AT+SetStoreNum={0}", objCollector.存储点数, GUIPublic.rm.GetString("CMD_SET_StoreNum"));
                CommandSet.SetCommonParam("AT+SetLcdMode={0}", objCollector.显示模式, GUIPublic.rm.GetString("CMD_SET_LCDMode"));
                CommandSet.SetCommonParam("AT+SetTemperUnit={0}", objCollector.温度显示, GUIPublic.rm.GetString("CMD_SET_TemperUnit"));
                CommandSet.SetCommonParam("AT+SetBackLight={0}", objCollector.背光控制, GUIPublic.rm.GetString("CMD_SET_BackLight"));
                CommandSet.SetCommonParam("AT+SetBLTime={0}", objCollector.背光延时, GUIPublic.rm.GetString("CMD_SET_BLTime"));
                CommandSet.SetCommonParam("AT+SetBeepTime={0}", objCollector.声音告警, GUIPublic.rm.GetString("CMD_SET_BeepTime"));
                CommandSet.SetCommonParam("AT+SetPowerMode={0}", objCollector.供电方式, GUIPublic.rm.GetString("CMD_SET_PowerMode"));
                CommandSet.SetCommonParam("AT+SetStartDelayTime={0}", objCollector.延时存储, GUIPublic.rm.GetString("CMD_SET_StartDelayTime"));
                // Each channel contributes an upper then a lower limit. Unhandled channel types
                // are skipped silently.
                for (int i = 0; i < objCollector.通道集合.Count; i++)
                {
                    switch (objCollector.通道集合[i].通道类型)
                    {
                        case CRouteType.温度:
                            CommandSet.SetCommonParam("AT+SetTemperatureUpLimit={0}", objCollector.通道集合[i].报警上限, GUIPublic.rm.GetString("CMD_SET_TemperatureUpLimit"));
                            CommandSet.SetCommonParam("AT+SetTemperatureLowLimit={0}", objCollector.通道集合[i].报警下限, GUIPublic.rm.GetString("CMD_SET_TemperatureLowLimit"));
                            break;
                        case CRouteType.温度2:
                            CommandSet.SetCommonParam("AT+SetTemperature2UpLimit={0}", objCollector.通道集合[i].报警上限, GUIPublic.rm.GetString("CMD_SET_Temperature2UpLimit"));
                            CommandSet.SetCommonParam("AT+SetTemperature2LowLimit={0}", objCollector.通道集合[i].报警下限, GUIPublic.rm.GetString("CMD_SET_Temperature2LowLimit"));
                            break;
                        case CRouteType.湿度:
                            CommandSet.SetCommonParam("AT+SetHumidityUpLimit={0}", objCollector.通道集合[i].报警上限, GUIPublic.rm.GetString("CMD_SET_HumidityUpLimit"));
                            CommandSet.SetCommonParam("AT+SetHumidityLowLimit={0}", objCollector.通道集合[i].报警下限, GUIPublic.rm.GetString("CMD_SET_HumidityLowLimit"));
                            break;
                        case CRouteType.气压:
                            CommandSet.SetCommonParam("AT+SetAirPressUpLimit={0}", objCollector.通道集合[i].报警上限, GUIPublic.rm.GetString("CMD_SET_AirPressUpLimit"));
                            CommandSet.SetCommonParam("AT+SetAirPressLowLimit={0}", objCollector.通道集合[i].报警下限, GUIPublic.rm.GetString("CMD_SET_AirPressLowLimit"));
                            break;
                        // Differential pressure reuses the air-pressure templates and labels
                        // unchanged.
                        case CRouteType.差压:
                            CommandSet.SetCommonParam("AT+SetAirPressUpLimit={0}", objCollector.通道集合[i].报警上限, GUIPublic.rm.GetString("CMD_SET_AirPressUpLimit"));
                            CommandSet.SetCommonParam("AT+SetAirPressLowLimit={0}", objCollector.通道集合[i].报警下限, GUIPublic.rm.GetString("CMD_SET_AirPressLowLimit"));
                            break;
                        case CRouteType.CO2:
                            CommandSet.SetCommonParam("AT+SetAirPressUpLimit={0}", objCollector.通道集合[i].报警上限, GUIPublic.rm.GetString("CMD_SET_CO2UpLimit"));
                            CommandSet.SetCommonParam("AT+SetAirPressLowLimit={0}", objCollector.通道集合[i].报警下限, GUIPublic.rm.GetString("CMD_SET_CO2LowLimit"));
                            break;
                        default:
                            break;
                    }
                }
                // The delete-after-send flag is always the final command of a full run.
                CommandSet.SetCommonParam("AT+SetDelAfterSend={0}", objCollector.下载处理, GUIPublic.rm.GetString("CMD_SET_DelAfterSend"));
            }
            catch (Exception ex)
            {
                // Only ex.Message reaches the user. The exception type and stack are not shown.
                LocalMsgBox.ShowEx(ex.Message);
            }
            finally
            {
                // Runs after a completed run, a declined prompt or a caught exception, keeping the
                // timer interval in step with the shared collector's record interval.
                timerDSRState.Interval = (int)GUIPublic.objCollector.记录间隔.TotalMilliseconds;
                this.ResetDSRState(true);
            }
        }

        /// <summary>
        /// Network variant with the same guards and prompts. Commands go through LANCommandSet,
        /// addressed by GUIPublic.CurDSR.SN, with tagDSRCMDID identifiers instead of text
        /// templates.
        /// </summary>
        private void uoWindow1_ConfirmClick_LAN(object sender, System.EventArgs e)
        {
            Collector objCollector = uoWindow1.GetCollector();
            if (null == objCollector)
            {
                LocalMsgBox.Show("MSG_TXT_ConnectDSR");
                return;
            }
            if (false == objCollector.IsValid())
            {
                return;
            }
            if (GUIPublic.objDSRState.工作状态 == CWorkState.记录)
            {
                LocalMsgBox.Show("MSG_TXT_RecordingDSR");
                return;
            }
            if (GUIPublic.objDSRState.工作状态 == CWorkState.断开)
            {
                LocalMsgBox.Show("MSG_TXT_DisconnectDSR");
                return;
            }
            try
            {
                // The connection string joins the IP and port with a CRLF, e.g. IP "host" and port
                // "5000" give "host\r\n5000". The connection is opened before the confirmation
                // prompt, so it opens even when the user then answers No.
                String szConnectLANString = GUIPublic.CurDSR.strIP + "\r\n" + GUIPublic.CurDSR.strPort;
                LANCommandSet.OpenLanConnect(szConnectLANString);
                // szErrinfo starts empty and is passed by ref only to the clear-record command.
                string szErrinfo = "";
                DialogResult dr = LocalMsgBox.Show("MSG_TXT_SetParameter", "MSG_CAP_Prompt",
                                                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (DialogResult.No == dr)
                {
                    return;
                }
                // As in the serial path, the reset precedes the record-count check, so the count
                // comes from the refreshed state.
                this.ResetDSRState(true);
                if (GUIPublic.objDSRState.记录次数 > 0)
                //已经有记录,询问是否清空后在设置
                {
                    dr = LocalMsgBox.Show("MSG_TXT_ResetWillClearAllData", "MSG_CAP_Prompt",
                                                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (DialogResult.No == dr)
                    {
                        return;
                    }
                    // The clear-record command goes out before any parameter, and only after the
                    // user has accepted losing the data.
                    LANCommandSet.TakeCommand(tagDSRCMDID.enumCmd_ClearRecord, GUIPublic.CurDSR.SN, GUIPublic.rm.GetString("CMD_OPT_ClearRecord"), ref szErrinfo);
                }
                // Every value is turned into text before sending. Values without an enum cast use
                // their own ToString output.
                LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetRefresh, GUIPublic.CurDSR.SN, objCollector.刷新间隔.ToString(), GUIPublic.rm.GetString("CMD_SET_Refresh"));
                LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetStoreTime, GUIPublic.CurDSR.SN, objCollector.记录间隔.ToString(), GUIPublic.rm.GetString("CMD_SET_StoreTime"));
                // Enum settings are cast to int before ToString, so the device receives the
                // member's numeric value, e.g. a member with value 1 is sent as "1". iTmp is
                // reused as scratch for each such conversion.
                int iTmp = (int)objCollector.启动方式; 
                LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetStartMode, GUIPublic.CurDSR.SN, iTmp.ToString(), GUIPublic.rm.GetString("CMD_SET_StartMode"));
                iTmp = (int)objCollector.结束方式;
                LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetFinishMode, GUIPublic.CurDSR.SN, iTmp.ToString(), GUIPublic.rm.GetString("CMD_SET_FinishMode"));

                if (objCollector.启动方式 == CStartMode.定时启动)
                {
                    // The same two-character trim as the serial path. A too-short or null string
                    // throws, and the catch reports it.
                    string StartTime = objCollector.定时开始时间.Substring(2);
                    string FinishTime = objCollector.定时结束时间.Substring(2);
                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetStartTime, GUIPublic.CurDSR.SN, StartTime, GUIPublic.rm.GetString("CMD_SET_StartTime"));
                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetFinishTime, GUIPublic.CurDSR.SN, FinishTime, GUIPublic.rm.GetString("CMD_SET_FinishTime"));
                }
                LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetStoreNum, GUIPublic.CurDSR.SN, objCollector.存储点数.ToString(), GUIPublic.rm.GetString("CMD_SET_StoreNum"));
                iTmp = (int)objCollector.显示模式;
                LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetLcdMode, GUIPublic.CurDSR.SN, iTmp.ToString(), GUIPublic.rm.GetString("CMD_SET_LCDMode"));
                iTmp = (int)objCollector.温度显示;
                LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetTemperUnit, GUIPublic.CurDSR.SN, iTmp.ToString(), GUIPublic.rm.GetString("CMD_SET_TemperUnit"));
                iTmp = (int)objCollector.背光控制;
                LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetBackLight, GUIPublic.CurDSR.SN, iTmp.ToString(), GUIPublic.rm.GetString("CMD_SET_BackLight"));
                // Backlight delay, beep time and start delay are sent via ToString without an int
                // cast, so their text depends on their own types.
                LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetBLTime, GUIPublic.CurDSR.SN, objCollector.背光延时.ToString(), GUIPublic.rm.GetString("CMD_SET_BLTime"));
                LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetBeepTime, GUIPublic.CurDSR.SN, objCollector.声音告警.ToString(), GUIPublic.rm.GetString("CMD_SET_BeepTime"));
                iTmp = (int)objCollector.供电方式;
                LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetPowerMode, GUIPublic.CurDSR.SN, iTmp.ToString(), GUIPublic.rm.GetString("CMD_SET_PowerMode"));
                LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetStartDelayTime, GUIPublic.CurDSR.SN, objCollector.延时存储.ToString(), GUIPublic.rm.GetString("CMD_SET_StartDelayTime"));
                // Limits are sent per channel in list order. For each channel, the upper limit is
                // sent before the lower limit.
                for (int i = 0; i < objCollector.通道集合.Count; i++)
                {
                    switch (objCollector.通道集合[i].通道类型)
                    {
                        case CRouteType.温度:
                            LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetTemperatureUpLimit, GUIPublic.CurDSR.SN, objCollector.通道集合[i].报警上限.ToString(), GUIPublic.rm.GetString("CMD_SET_TemperatureUpLimit"));
                            LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetTemperatureLowLimit, GUIPublic.CurDSR.SN, objCollector.通道集合[i].报警下限.ToString(), GUIPublic.rm.GetString("CMD_SET_TemperatureLowLimit"));
                            break;
                        case CRouteType.温度2:
                            LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetTemperature2UpLimit, GUIPublic.CurDSR.SN, objCollector.通道集合[i].报警上限.ToString(), GUIPublic.rm.GetString("CMD_SET_Temperature2UpLimit"));
                            LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetTemperature2LowLimit, GUIPublic.CurDSR.SN, objCollector.通道集合[i].报警下限.ToString(), GUIPublic.rm.GetString("CMD_SET_Temperature2LowLimit"));
                            break;
                        case CRouteType.湿度:
                            LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetHumidityUpLimit, GUIPublic.CurDSR.SN, objCollector.通道集合[i].报警上限.ToString(), GUIPublic.rm.GetString("CMD_SET_HumidityUpLimit"));
                            LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetHumidityLowLimit, GUIPublic.CurDSR.SN, objCollector.通道集合[i].报警下限.ToString(), GUIPublic.rm.GetString("CMD_SET_HumidityLowLimit"));
                            break;
                        case CRouteType.气压:
                            LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetAirPressUpLimit, GUIPublic.CurDSR.SN, objCollector.通道集合[i].报警上限.ToString(), GUIPublic.rm.GetString("CMD_SET_AirPressUpLimit"));
                            LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetAirPressLowLimit, GUIPublic.CurDSR.SN, objCollector.通道集合[i].报警下限.ToString(), GUIPublic.rm.GetString("CMD_SET_AirPressLowLimit"));
                            break;
                        // Differential pressure and CO2 use the enumCmd_SetAirPress identifiers,
                        // the same as air pressure. CO2 differs only in its label resource.
                        case CRouteType.差压:
                            LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetAirPressUpLimit, GUIPublic.CurDSR.SN, objCollector.通道集合[i].报警上限.ToString(), GUIPublic.rm.GetString("CMD_SET_AirPressUpLimit"));
                            LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetAirPressLowLimit, GUIPublic.CurDSR.SN, objCollector.通道集合[i].报警下限.ToString(), GUIPublic.rm.GetString("CMD_SET_AirPressLowLimit"));
                            break;
                        case CRouteType.CO2:
                            LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetAirPressUpLimit, GUIPublic.CurDSR.SN, objCollector.通道集合[i].报警上限.ToString(), GUIPublic.rm.GetString("CMD_SET_CO2UpLimit"));
                            LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetAirPressLowLimit, GUIPublic.CurDSR.SN, objCollector.通道集合[i].报警下限.ToString(), GUIPublic.rm.GetString("CMD_SET_CO2LowLimit"));
                            break;
                        default:
                            break;
                    }
                }
                // The download-handling option is sent as its numeric enum value, and it is the
                // last command of the run.
                iTmp = (int)objCollector.下载处理;
                LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetDelAfterSend, GUIPublic.CurDSR.SN, iTmp.ToString(), GUIPublic.rm.GetString("CMD_SET_DelAfterSend"));
            }
            catch (Exception ex)
            {
                // Connection failures, trim exceptions and command errors all end here. Commands
                // already sent remain applied.
                LocalMsgBox.ShowEx(ex.Message);
            }
            finally
            {
                // The timer interval comes from the shared GUIPublic.objCollector, cast to whole
                // milliseconds, and the state is reset whatever path the try took.
                timerDSRState.Interval = (int)GUIPublic.objCollector.记录间隔.TotalMilliseconds;
                this.ResetDSRState(true);
            }
        }
    }
}
