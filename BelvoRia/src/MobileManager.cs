/*
 * Holds the SMS number groups in a DataTable with a name, a unique number and two Boolean flags,
 * and saves the table as XML with its schema to DSRTree\Config\NetMobileList.xml under the startup
 * folder. Init must run first to set the file path and build the columns. GetMobileTable returns
 * the file's table when the file exists, and the in-memory table otherwise. SetMobileTable and
 * SaveToXml replace and write the in-memory table.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
namespace BelvoRia
{
	/// <summary>
	/// MobileManager 的摘要说明。
	/// </summary>
	public class MobileManager
	{
		private string isNetMobileName;
		private DataTable dtMobile=new DataTable();			//接收的短信号码列表

		//初始化标志
		private bool IsActived=false;
		public MobileManager()
		{
		}

		/// <summary>
		/// 初始化数据文件类
		/// </summary>
		/// <returns></returns>
		public int Init()
		{
			try
			{
				// Once initialized, later calls return 0 without rebuilding the path or clearing
				// rows.
				if (IsActived) return 0;
				string asFilePath="";
			
				//当前目录
				asFilePath=System.IO.Path.Combine(Application.StartupPath,"DSRTree\\Config");
				if(!Directory.Exists(asFilePath))
				{
					Directory.CreateDirectory(asFilePath);
				}
				isNetMobileName=System.IO.Path.Combine(asFilePath,"NetMobileList.xml");

				InitDataFileTable();
				//表示已经分配以后需要释放
				IsActived=true;
				return 0;
			}
			catch (Exception e)
			{
				// Any failure is rethrown as a plain Exception whose message carries the original
				// text.
				throw new Exception("初始化数据文件类失败！\n"+e.Message);
			}
		}

		private void InitDataFileTable()
		{
			// Rows are cleared on every call, but the columns are built only once.
			dtMobile.Rows.Clear();

			//如果已经存在就直接返回
			if (dtMobile.Columns.Count>0) return;
			DataColumn dc=new DataColumn();
			dc.DataType=System.Type.GetType("System.String");
			dc.ColumnName="分组名称";
			dc.Unique=false;
			dc.ReadOnly=false;
			dtMobile.Columns.Add(dc);
			dc=new DataColumn();
			dc.DataType=System.Type.GetType("System.String");
			dc.ColumnName="分组号码"; 
			dc.Unique=true;
			dc.ReadOnly=false;
			dtMobile.Columns.Add(dc);
			//是否发送
			dc=new DataColumn();
			dc.DataType=System.Type.GetType("System.Boolean");
			dc.ColumnName="发送标志"; 
			dc.Unique=false;
			dc.ReadOnly=false;
			dtMobile.Columns.Add(dc);
			//是否拨号
			dc=new DataColumn();
			dc.DataType=System.Type.GetType("System.Boolean");
			dc.ColumnName="拨号标志"; 
			dc.Unique=false;
			dc.ReadOnly=false;
			dtMobile.Columns.Add(dc);
			DataColumn[] dcc=new DataColumn[1];
			dcc[0]=dtMobile.Columns["分组号码"]; 
			// The number column is the primary key, so adding a row with a number already present
			// throws a ConstraintException.
			dtMobile.PrimaryKey=dcc;
		}


		/// <summary>
		/// 将XML还原成一个数据集
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public DataSet ReadFromXml(string filename)
		{
			try
			{
				DataSet ds=new DataSet();
				// ReadSchema applies the schema stored in the file, which restores the column
				// types and key.
				ds.ReadXml(filename,XmlReadMode.ReadSchema);
				return ds;
			}
			catch(System.Exception e)
			{
				throw new Exception("从XML读取分组号码簿失败！\n"+e.Message);
			}
			
		}


		/// <summary>
		/// 保存数据集到文件
		/// </summary>
		/// <param name="asFileName"></param>
		public void SaveToXml(string asFileName)
		{
            try
			{
				DataSet ds=new DataSet();
				// Copy is needed because a DataTable can belong to only one DataSet.
				ds.Tables.Add(dtMobile.Copy());
				ds.WriteXml(asFileName,XmlWriteMode.WriteSchema);
			}
			catch(System.Exception e)
			{
				throw new Exception("保存XML失败！\n"+e.Message);
			}
		}

		/// <summary>
		/// 获取号衙本的文件名
		/// </summary>
		/// <returns></returns>
		public string GetMobileFile()
		{
			return isNetMobileName;
		}
		/// <summary>
		/// 得到分组的数据表
		/// </summary>
		/// <returns></returns>
		public DataTable GetMobileTable()
		{
            //表示不存在文件
			if(!System.IO.File.Exists(isNetMobileName))
			{
				// This returns the live table, so callers' edits change it directly. The file path
				// below returns a detached copy.
				return dtMobile;
			}
	
			DataSet ds=ReadFromXml(isNetMobileName);
			// Returns null when the file holds no tables.
			if(!(ds.Tables.Count>0)) return null;
			return ds.Tables[0].Copy();
		}

		/// <summary>
		/// 设置内存分组号码簿
		/// </summary>
		public void SetMobileTable(System.Data.DataTable dt)
		{
			// A copy is stored, so later changes to dt do not reach this manager.
			dtMobile=dt.Copy();
		}
	}
}
