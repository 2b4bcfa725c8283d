using System;
using Microsoft.Win32;

namespace BelvoRia
{
    public class RegistryHelper
    {
        //构造函数
        public RegistryHelper(string softwareKey) :
            this(softwareKey, Registry.CurrentUser) { }

        /// <summary>
        /// 注册表根路径
        /// </summary>
        private string softwareKey = string.Empty;
        private RegistryKey rootRegistry = Registry.CurrentUser;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public RegistryHelper(string softwareKey, RegistryKey rootRegistry)
        {
            this.softwareKey = softwareKey;
            this.rootRegistry = rootRegistry;
        }

        /// <summary>
        /// 返回指定键值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetValue(string key)
        {
            if (null == key)
            {
                throw new ArgumentNullException("key");
            }
            string strReturn = string.Empty;

            try
            {
                RegistryKey software = rootRegistry.OpenSubKey(softwareKey);
                strReturn = software.GetValue(key).ToString();
            }
            catch
            {
            }

            return strReturn;
        }

        /// <summary>
        /// 保存键值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SaveValue(string key, string value)
        {
            if (null == key)
            {
                throw new ArgumentNullException("key");
            }
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }

            RegistryKey software = rootRegistry.OpenSubKey(softwareKey, true);
            if (null == software)
            {
                software = rootRegistry.CreateSubKey(softwareKey);
            }

            software.SetValue(key, value);

            return true;
        }

        #region 保证按指定应用软件打开和查找指定文件类型

        //判断文件是否已经注册    
        public static bool FileTypeRegistered(string ExtendName)
        {
            return false;
        }
    }
    /// <summary>
    /// 文件类型信息类
    /// </summary>
    public class FileTypeRegInfo
    {
        public FileTypeRegInfo() { }
        public FileTypeRegInfo(string extendName)
        {
            this.ExtendName = extendName;
        }

        /// <summary>
        /// 文件类型
        /// </summary>
        public string ExtendName;
        /// <summary>
        /// 文件描述
        /// </summary>
        public string Description;
        /// <summary>
        /// 文件图标路径
        /// </summary>
        public string IcoPath;
        /// <summary>
        /// 文件默认打开方式
        /// </summary>
        public string ExePath;
    }
    #endregion
}
