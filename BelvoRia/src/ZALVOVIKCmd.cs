/*
 * Plain data types for a command exchange. ZALVOVIKCmd holds one command string to send, its
 * description, an over style, whether the next command may be sent, an over string, a timeout and
 * an optional handler with a parameter. ZALVOVIKCmdRetObject pairs a key string with a value
 * string, and RouteValueObject pairs a double with a unit string.
 */
using System;

namespace BelvoRia
{
    public class ZALVOVIKCmd
    {
        public string m_CmdStr;
        /// <summary>
        /// The empty default is always overwritten by the cmdDesc argument, which may itself be
        /// null.
        /// </summary>
        public string m_CmdDesc = "";
        public ZALVOVIKCmdOverStyle m_OverStyle;
        public bool m_AllowSendNextCmd;
        public string m_OverCmdStr;
        /// <summary>
        /// Stays 0 unless built through one of the two constructors that take a timeout.
        /// </summary>
        public decimal m_TimeOut = 0;

        /// <summary>
        /// Null when built through the second or third constructor; only the last constructor also
        /// sets m_ProcessorParm, which otherwise stays null.
        /// </summary>
        public CmdHandler m_Processor;
        public Object m_ProcessorParm = null;

        public ZALVOVIKCmd(string sendedCmdStr, string cmdDesc, ZALVOVIKCmdOverStyle overStyle, bool allowSendNextCmd, string overCmdStr, CmdHandler processor)
        {
            m_CmdStr = sendedCmdStr;
            m_CmdDesc = cmdDesc;
            m_OverStyle = overStyle;
            m_AllowSendNextCmd = allowSendNextCmd;
            m_OverCmdStr = overCmdStr;
            m_Processor = processor;
        }

        public ZALVOVIKCmd(string sendedCmdStr, string cmdDesc, ZALVOVIKCmdOverStyle overStyle, bool allowSendNextCmd, string overCmdStr)
        {
            m_CmdStr = sendedCmdStr;
            m_CmdDesc = cmdDesc;
            m_OverStyle = overStyle;
            m_AllowSendNextCmd = allowSendNextCmd;
            m_OverCmdStr = overCmdStr;
            m_Processor = null;
        }

        public ZALVOVIKCmd(string sendedCmdStr, string cmdDesc, ZALVOVIKCmdOverStyle overStyle, bool allowSendNextCmd, string overCmdStr, decimal timeout)
        {
            m_CmdStr = sendedCmdStr;
            m_CmdDesc = cmdDesc;
            m_OverStyle = overStyle;
            m_AllowSendNextCmd = allowSendNextCmd;
            m_OverCmdStr = overCmdStr;
            m_Processor = null;
            m_TimeOut = timeout;
        }

        public ZALVOVIKCmd(string sendedCmdStr, string cmdDesc, ZALVOVIKCmdOverStyle overStyle, bool allowSendNextCmd, string overCmdStr, decimal timeout, CmdHandler processor, Object processorparam)
        {
            m_CmdStr = sendedCmdStr;
            m_CmdDesc = cmdDesc;
            m_OverStyle = overStyle;
            m_AllowSendNextCmd = allowSendNextCmd;
            m_OverCmdStr = overCmdStr;
            m_Processor = processor;
            m_TimeOut = timeout;
            m_ProcessorParm = processorparam;
        }
    }
    public class ZALVOVIKCmdRetObject
    {
        public string Key;
        public string Val;

        public ZALVOVIKCmdRetObject(string askey, string asval)
        {
            Key = askey;
            Val = asval;
        }
    }
    public class RouteValueObject
    {
        /// <summary>
        /// Val is 0 and Unit null after the parameterless constructor.
        /// </summary>
        public double Val = 0;
        public string Unit;
        public RouteValueObject()
        { }
        public RouteValueObject(double val, string unit)
        {
            Val = val;
            Unit = unit;
        }
    }
}
