/*
 * Holds program-wide state in public static fields that the forms and managers read and write, and
 * helpers for folders, localized captions, chart axis intervals, recorder names and data export.
 * InitVar runs once at start: it makes every data folder through GetRootPath and then builds the
 * shared collector, state, file managers, client list and forms, so those fields stay null until
 * it succeeds. Every export method goes through WriteTable, which writes the first table of a
 * DataSet either as an HTML table for Excel or Word or as delimited text, always UTF-8.
 * SetGroupInterval writes axis settings into the shared chart form.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace BelvoRia
{
	/// <summary>
	/// 全局变量及公用函数：程序的窗体、当前记录仪、路径、配置文件名和导出。
	/// </summary>
	public class GUIPublic
	{
		/// <summary>
		/// The string resources (DSRResource.resx). Set by the static initializer, so it exists
		/// before any Loc* attribute or settings object reads it.
		/// </summary>
		public static ResourceManager rm = DSRResource.ResourceManager;

		public static string AppVersion = "";
		public static frmMain frameWork = null;
		public static frmProgress frmpro = null;
		public static UserLoginInfo gCurrentUserInfo = new UserLoginInfo();

		//配置文件名，位于 DSRTree\Config
		public static string settingsFileName = "BaseTermSettings.xml";
		public static string UserSettingsFileName = "UserInfo.dat";
		public static string smsSettingsFileName = "SmsTermSettings.xml";
		public static string smsFmtSettingsFileName = "SmsFmtSettings.xml";
		public static string mailFmtSettingsFileName = "MailFmtSettings.xml";
		public static string LedSettingsFileName = "LEDDisTermSettings.xml";
		public static string sAlarmWaveFileName = "Alarm.wav";
		/// <summary>
		/// Read by the new-folder menu handler as the name of the folder to create under the
		/// selected tree node.
		/// </summary>
		public static string CreateFoldName = "";

		//当前记录仪
		public static Collector objCollector = null;
		public static DSRState objDSRState = null;
		public static DSRIDInfo CurDSR = null;
		public static TreeNode SelectedTreeNode = null;
		public static frmChart chartQuery = null;
		public static frmNetView netView = null;
		public static DataFileManager realDataFile = null;
		public static MobileManager mobileDataFile = null;
		public static TCPUDP.MyClientList ClientConnectObj = null;
		public static SmsPdu sms = new SmsPdu();
		/// <summary>
		/// Reset when a download starts; DownFinish subtracts it from the current time to report
		/// how long the download took.
		/// </summary>
		public static DateTime dtBegDown = DateTime.Now;
		public static bool NetWatchState = false;
		public static bool ChartWatchState = false;
		/// <summary>
		/// ResetDSRState compares each polled state with this value, and a change forces a
		/// record-info read, so the first poll that finds a state other than 待机 reads it.
		/// </summary>
		public static CWorkState LastWorkState = CWorkState.待机;
		public static int max_storepoints = 1000;
		public static LocDescriptionAttribute DescriptAttributeTmp = null;

		/// <summary>
		/// Makes the folders of the tree and the objects every form shares. Main stops when this
		/// returns false.
		/// </summary>
		public static bool InitVar()
		{
			// Any failure is shown as a message and gives false; fields assigned before the throw
			// keep their objects.
			try
			{
				// Root comes first in the enum, so DSRTree is made before its sub-folders, though
				// CreateDirectory would make the parent anyway.
				foreach (DSRPathType tp in Enum.GetValues(typeof(DSRPathType)))
					GetRootPath(tp);
				objCollector = new Collector();
				objDSRState = new DSRState();
				CurDSR = new DSRIDInfo();
				realDataFile = new DataFileManager();
				mobileDataFile = new MobileManager();
				ClientConnectObj = new TCPUDP.MyClientList(100);
				frmpro = new frmProgress();
				frameWork = new frmMain();
				chartQuery = new frmChart();
				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return false;
			}
		}

		/// <summary>
		/// DSRTree under the program's folder for Root, else the sub-folder named after the type;
		/// the folder is made when missing.
		/// </summary>
		public static string GetRootPath(DSRPathType tp)
		{
			// Root gives <startup>\DSRTree and Download gives <startup>\DSRTree\Download, the enum
			// member name being the folder name.
			string path = Path.Combine(Application.StartupPath, "DSRTree");
			if (tp != DSRPathType.Root)
				path = Path.Combine(path, tp.ToString());
			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>
		/// 当前记录仪的下载目录：Download\序列号; the folder is made when missing (the save
		/// dialogs of download and watch start in it).
		/// </summary>
		public static string GetDataFilePath()
		{
			// With no collector or no serial number the name is empty, and Path.Combine then
			// yields the Download folder itself; trimming keeps padded serials from making a
			// separate folder.
			string sn = objCollector == null || objCollector.序列号 == null ? "" : objCollector.序列号.Trim();
			// CreateDirectory returns the folder whether or not it already existed, so one call
			// both makes and resolves the path.
			return Directory.CreateDirectory(Path.Combine(GetRootPath(DSRPathType.Download), sn)).FullName;
		}

		public static string GetStringFromEnum(Enum value)
		{
			return EnumDescConverter.GetEnumDescription(value);
		}

		/// <summary>
		/// The localized caption (LocProperty) of a property, else its name.
		/// </summary>
		public static string GetStringFromProp(Type type, string propName)
		{
			// Only public properties are found; an unknown name falls through to return the name
			// itself.
			PropertyInfo pi = type.GetProperty(propName);
			if (pi != null)
			{
				// Inherited attributes count, and the first one found supplies the caption.
				object[] attrs = pi.GetCustomAttributes(typeof(LocPropertyAttribute), true);
				if (attrs.Length > 0)
					return ((LocPropertyAttribute)attrs[0]).ChineseChar;
			}
			return propName;
		}

		public static string GetTempUnitByCulture()
		{
			// Chinese UI cultures get the single ℃ character; others get a degree sign followed by
			// C.
			return CultureInfo.CurrentUICulture.Name.StartsWith("zh") ? "℃" : "°C";
		}

		/// <summary>
		/// Sets the x axis label and grid intervals of the chart for a view of the given span.
		/// </summary>
		public static void SetGroupInterval(int nSeconds, TimeSpan span)
		{
			// Nothing is set before the chart form exists.
			if (chartQuery == null)
				return;
			double total = span.TotalSeconds;
			// A 30 minute span (1800 s) falls in the second band: labels every 10 minutes as
			// HH:mm, grid every minute. A 20 day span gives 20 / 8 = 2.5, rounded up to labels
			// every 3 days.
			if (total <= 600)
				SetAxisInterval(DateTimeIntervalType.Minutes, 1, DateTimeIntervalType.Seconds, 10, "HH:mm:ss");
			else if (total <= 3600)
				SetAxisInterval(DateTimeIntervalType.Minutes, 10, DateTimeIntervalType.Minutes, 1, "HH:mm");
			else if (total <= 12 * 3600)
				SetAxisInterval(DateTimeIntervalType.Hours, 1, DateTimeIntervalType.Minutes, 10, "HH:mm");
			else if (total <= 2 * 86400)
				SetAxisInterval(DateTimeIntervalType.Hours, 4, DateTimeIntervalType.Hours, 1, "dd HH:mm");
			else
				SetAxisInterval(DateTimeIntervalType.Days, Math.Ceiling(total / 86400 / 8), DateTimeIntervalType.Hours, 6, "MM-dd");
		}

		private static void SetAxisInterval(DateTimeIntervalType major, double majorVal, DateTimeIntervalType minor, double minorVal, string fmt)
		{
			chartQuery.majorIntervalType = major;
			chartQuery.majorInterval = majorVal;
			chartQuery.minorIntervalType = minor;
			chartQuery.minorInterval = minorVal;
			chartQuery.majorFormat = fmt;
		}

		public static bool IsHighResolutionDSR(string name)
		{
			// Case-sensitive: "TH-M16-HIGH" matches, "th-m16-high" does not.
			return name != null && name.EndsWith("-HIGH");
		}

		public static bool IsCO2DSR(string name)
		{
			// The text CO2 may appear anywhere in the name, in upper case.
			return name != null && name.IndexOf("CO2") >= 0;
		}

		/// <summary>
		/// The recorder type without its model suffix: "TH-M16-HIGH" gives "TH".
		/// </summary>
		public static string DSRNameToType(string name)
		{
			if (name == null)
				return "";
			// Only the first hyphen counts, so a name without one is returned whole.
			int pos = name.IndexOf('-');
			return pos < 0 ? name : name.Substring(0, pos);
		}

		#region 导出
		/// <summary>
		/// 实时数据导出：the table as an HTML table that Excel opens.
		/// </summary>
		public static void exportToExcel(DataSet ds, string file, Collector obj)
		{
			// No grid styles, so every column is written, and no statistics; the heading is one
			// line of serial and user name, or empty without a collector.
			WriteTable(null, ds, file, "\t", true, obj == null ? "" : obj.序列号 + " " + obj.用户名称, null);
		}

		public static void exportToExcel(System.Windows.Forms.GridColumnStylesCollection cols, DataSet ds, string file, DateTime beg, DateTime end, int rows, Collector obj, string stat)
		{
			WriteTable(cols, ds, file, "\t", true, Heading(beg, end, rows, obj), stat);
		}

		/// <summary>
		/// Word opens the same HTML table as a document.
		/// </summary>
		public static void exportToDoc(System.Windows.Forms.GridColumnStylesCollection cols, DataSet ds, string file, DateTime beg, DateTime end, int rows, Collector obj, string stat)
		{
			// Same HTML content as the Excel export; only the file the caller picks differs.
			WriteTable(cols, ds, file, "\t", true, Heading(beg, end, rows, obj), stat);
		}

		public static void exportToTxt(System.Windows.Forms.GridColumnStylesCollection cols, DataSet ds, string file, char sep, DateTime beg, DateTime end, int rows, Collector obj, string stat)
		{
			WriteTable(cols, ds, file, sep.ToString(), false, Heading(beg, end, rows, obj), stat);
		}

		public static void exportToCsv(System.Windows.Forms.GridColumnStylesCollection cols, DataSet ds, string file, char sep, DateTime beg, DateTime end, int rows, Collector obj, string stat)
		{
			// Same writer as the text export; only the separator the caller passes differs.
			WriteTable(cols, ds, file, sep.ToString(), false, Heading(beg, end, rows, obj), stat);
		}

		private static string Heading(DateTime beg, DateTime end, int rows, Collector obj)
		{
			// The serial and room lines appear only with a collector; the total-points line ends
			// the heading without a trailing line break.
			string s = "";
			if (obj != null)
				s = rm.GetString("LOC_SN_Prop") + ":" + obj.序列号 + "\r\n" + rm.GetString("LOC_Room_Prop") + ":" + obj.用户名称 + "\r\n";
			// ResourceManager.GetString returns null for a missing key, which concatenates as
			// empty, leaving just the colon.
			return s + rm.GetString("TXT_WWD_BeginTime") + ":" + beg.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n" + rm.GetString("TXT_WWD_EndTime") + ":" + end.ToString("yyyy-MM-dd HH:mm:ss")
				+ "\r\n" + rm.GetString("TXT_WWD_TotalPoints") + ":" + rows.ToString();
		}

		/// <summary>
		/// Writes the first table of ds, columns as the grid shows them (header text, in grid
		/// order) or all columns when there is no grid style, with the heading lines above and the
		/// statistics below.
		/// </summary>
		private static void WriteTable(System.Windows.Forms.GridColumnStylesCollection cols, DataSet ds, string file, string sep, bool html, string heading, string stat)
		{
			// Only the first table is written; any further tables are ignored.
			DataTable dt = ds.Tables[0];
			System.Collections.ArrayList names = new System.Collections.ArrayList();
			System.Collections.ArrayList headers = new System.Collections.ArrayList();
			if (cols != null && cols.Count > 0)
			{
				foreach (DataGridColumnStyle c in cols)
				{
					// Grid columns that are hidden (width 0) or have no matching data column are
					// left out.
					if (!dt.Columns.Contains(c.MappingName) || c.Width == 0) continue;
					names.Add(c.MappingName);
					// An empty header text falls back to the column's mapping name.
					headers.Add(c.HeaderText == "" ? c.MappingName : c.HeaderText);
				}
			}
			else
			{
				foreach (DataColumn c in dt.Columns)
				{
					names.Add(c.ColumnName);
					headers.Add(c.ColumnName);
				}
			}
			StringBuilder sb = new StringBuilder();
			if (html)
			{
				sb.Append("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"></head><body>\r\n");
				// Appending a line break lets a null heading split into nothing instead of
				// throwing; blank lines are dropped and each remaining line becomes a paragraph.
				foreach (string l in (heading + "\r\n").Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
					sb.Append("<p>" + System.Net.WebUtility.HtmlEncode(l) + "</p>\r\n");
				sb.Append("<table border=\"1\">\r\n<tr>");
				// Encoding keeps characters such as < and & in headers and cells from being read
				// as markup.
				foreach (string h in headers) sb.Append("<th>" + System.Net.WebUtility.HtmlEncode(h) + "</th>");
				sb.Append("</tr>\r\n");
				foreach (DataRow r in dt.Rows)
				{
					sb.Append("<tr>");
					foreach (string n in names) sb.Append("<td>" + System.Net.WebUtility.HtmlEncode(CellText(r[n])) + "</td>");
					sb.Append("</tr>\r\n");
				}
				sb.Append("</table>\r\n");
				if (stat != null)
					foreach (string l in stat.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
						sb.Append("<p>" + System.Net.WebUtility.HtmlEncode(l) + "</p>\r\n");
				sb.Append("</body></html>\r\n");
			}
			else
			{
				sb.Append(heading + "\r\n");
				sb.Append(string.Join(sep, (string[])headers.ToArray(typeof(string))) + "\r\n");
				foreach (DataRow r in dt.Rows)
				{
					string[] cells = new string[names.Count];
					for (int i = 0; i < names.Count; i++) cells[i] = CellText(r[(string)names[i]]);
					sb.Append(string.Join(sep, cells) + "\r\n");
				}
				// The statistics text is appended as given, with no line break added after it.
				if (stat != null) sb.Append(stat);
			}
			// Encoding.UTF8 writes a byte order mark, and any existing file is replaced.
			File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
		}

		private static string CellText(object v)
		{
			// Dates use a fixed format whatever the culture, e.g. 2015-03-01 08:00:00; DBNull
			// converts to an empty string and other values use the current culture.
			if (v is DateTime) return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss");
			return Convert.ToString(v);
		}
		#endregion
	}
}
