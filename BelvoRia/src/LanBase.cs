/*
 * Exposes functions of the native library DsrLanProxy.dll to managed code as static methods, with
 * no managed state or logic of its own. Each call goes straight to the native entry point of the
 * same name, and strings are marshalled as ANSI, the DllImport default.
 */
using System;
using System.Runtime.InteropServices;

namespace BelvoRia
{
    public class LanBase
    {
        //核心，Lan连接函数
        [DllImport("DsrLanProxy.dll", EntryPoint = "CreateConnect", SetLastError = true)]
        public static extern int CreateConnect(string szSrvParam);

        /// <summary>
        /// With SetLastError set, the native error code can be read by Marshal.GetLastWin32Error
        /// immediately after the call.
        /// </summary>
        [DllImport("DsrLanProxy.dll", EntryPoint = "Send", SetLastError = true)]
        public static extern int Send(string szDeviceID, string szParam);

        /// <summary>
        /// SetLastError is not set here, so Marshal.GetLastWin32Error does not reflect this call.
        /// </summary>
        [DllImport("DsrLanProxy.dll", EntryPoint = "SetCommonParam")]
        public static extern int SetCommonParam(int nCmdID, string szDeviceID, string szValue);

        //释放连接
        [DllImport("DsrLanProxy.dll", EntryPoint = "ReleaseConnection", SetLastError = true)]
        public static extern int ReleaseConnection();

        [DllImport("DsrLanProxy.dll", EntryPoint = "TakePcCommand", SetLastError = true)]
        public static extern int TakePcCommand(int nCmdID, string szCmdParam, int nHumidityDot);

        /// <summary>
        /// Returns a raw native pointer that the caller must convert itself, for example with
        /// Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport("DsrLanProxy.dll", EntryPoint = "TakeCommandData")]
        public static extern IntPtr TakeCommandData();

        [DllImport("DsrLanProxy.dll", EntryPoint = "TakeCommandExecuteState")]
        public static extern int TakeCommandExecuteState();

        [DllImport("DsrLanProxy.dll", EntryPoint = "CheckSaftWareVersion")]
        public static extern int CheckSaftWareVersion();

        /// <summary>
        /// The marshaller converts the returned native pointer to a managed string and frees the
        /// native buffer with CoTaskMemFree.
        /// </summary>
        [DllImport("DsrLanProxy.dll", EntryPoint = "GetSaftWareSerialNumber")]
        public static extern string GetSaftWareSerialNumber();

        [DllImport("DsrLanProxy.dll", EntryPoint = "CheckRegisterInfo")]
        public static extern int CheckRegisterInfo(string szParam);

        //动态库加载
        [DllImport("DsrLanProxy.dll", EntryPoint = "DLLStartup")]
        public static extern int DLLStartup();

        //动态库资源释放
        [DllImport("DsrLanProxy.dll", EntryPoint = "DLLCleanup")]
        public static extern int DLLCleanup();
    }
}
