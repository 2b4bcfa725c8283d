using System;
using Microsoft.Win32;

namespace BelvoRia
{
	/// <summary>
	/// 注册文件类型：扩展名关联到本程序（图标、说明、打开命令）
	/// </summary>
	public class FileTypeRegister
	{
		/// <summary>
		/// Writes the association under HKEY_CLASSES_ROOT; where that is refused, under the
		/// current user's Software\Classes.
		/// </summary>
		public static void RegisterFileType(FileTypeRegInfo regInfo)
		{
			if (RegistryHelper.FileTypeRegistered(regInfo.ExtendName))
				return;
			try
			{
				RegisterFileType(regInfo, Registry.ClassesRoot, "");
			}
			catch (Exception)
			{
				RegisterFileType(regInfo, Registry.CurrentUser, "Software\\Classes\\");
			}
		}

		private static void RegisterFileType(FileTypeRegInfo regInfo, RegistryKey root, string classesKey)
		{
			//.dsrf -> DSRF_FileType
			string relationName = regInfo.ExtendName.Substring(1).ToUpper() + "_FileType";
			SaveDefaultValue(root, classesKey + regInfo.ExtendName, relationName);
			SaveDefaultValue(root, classesKey + relationName, regInfo.Description);
			SaveDefaultValue(root, classesKey + relationName + "\\DefaultIcon", regInfo.IcoPath);
			SaveDefaultValue(root, classesKey + relationName + "\\Shell\\Open\\Command", "\"" + regInfo.ExePath + "\" \"%1\"");
		}

		/// <summary>
		/// Writes the key's default value unless it already holds it (registration runs at every
		/// start).
		/// </summary>
		private static void SaveDefaultValue(RegistryKey root, string subKey, string value)
		{
			RegistryHelper helper = new RegistryHelper(subKey, root);
			if (helper.GetValue("") != value)
				helper.SaveValue("", value);
		}
	}
}
