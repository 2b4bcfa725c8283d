/*
 * Keeps the latest collected values of one collector in a single-row DataTable for display. Init
 * stores the Collector and builds the columns from its channel list, so it must run before
 * UpdateData. UpdateData writes row 0 on its first call and overwrites it afterwards. GetDataSet
 * hands out a copy of the table, and GetBegTime reads the collection time from that row.
 */
using System;
using System.Data;

namespace BelvoRia
{
	/// <summary>
	/// 网络采集实时数据表管理
	/// </summary>
	public class NetDataFileManager
	{
    /// <summary>
    /// The schema comes from InitDataFileTable. Until Init runs the table has no columns, so
    /// UpdateData fails and returns 0.
    /// </summary>
    private DataTable dtDataFile = new DataTable();
    private Collector objCollector=new Collector() ;
    private DateTime BeginRecordTime = DateTime.Now;
    

    #region 配置
    /// <summary>
    /// 常规数据就是实时数据,
    /// </summary>
    //常规数据属性存取函数
    public DataTable MydtDataFileProp      
    {
      get{return this.dtDataFile;}
    }

    /// <summary>
    /// Row 0 is rewritten by every UpdateData, so once a row exists this returns the latest
    /// collection time, not the first. With no rows it returns the time of Init or construction.
    /// Any failed cast gives the current time.
    /// </summary>
    public DateTime GetBegTime() 
    {
      try
      {
        
        if(this.dtDataFile.Rows.Count>0)
          BeginRecordTime=(DateTime)this.dtDataFile.Rows[0]["采集时间"];
      
        return BeginRecordTime;
      }
      catch
      {
        return DateTime.Now ;
      }
    }

    public int RowCount()
    {
      return dtDataFile.Rows.Count;
    }

    public void RowsClear()
    {  
      dtDataFile.Rows.Clear() ;
    }

    public int Init(Collector obj)
    {  
      try
      {
        this.BeginRecordTime=DateTime.Now ;
        objCollector = obj ;
        // Rows are cleared each time, but columns are built only while the table has none, so a
        // later Init keeps the first collector's columns.
        InitDataFileTable(ref dtDataFile);
        return 0 ;
      }
      catch(Exception e)
      {
        throw new Exception(GUIPublic.rm.GetString("EXP_DAT_InitDatafileFailed")+e.Message);
      }
    }
    #endregion 

		#region 更新数据
		/// <summary>
		/// rtVals is read in step with the channel list and needs at least one entry per channel.
		/// Returns 1 on success. Any exception returns 0, possibly after some fields of an existing
		/// row were already overwritten.
		/// </summary>
		public int UpdateData(RouteValueObject[] rtVals, DateTime dt, DSRState dsrState)
		{
			try
			{
				DataRow Row;
				if (dtDataFile.Rows.Count == 0)
				{
					Row = dtDataFile.NewRow();
					// The table is empty here, so the record number is always 1.
					Row["记录序号"] = dtDataFile.Rows.Count + 1;
					Row["采集时间"] = dt;
					for (int i = 0; i < this.objCollector.通道集合.Count; i++)
					{
						string colnam = this.objCollector.通道集合[i].通道类型.ToString ();
						Row[colnam]= rtVals[i].Val;
					}
					
					// Enum states are stored as their integer codes, written as strings into the
					// string status columns.
					Row["电池状态"]=Convert.ToString ((int)dsrState.电池状态);	//1
					Row["工作状态"]=Convert.ToString ((int)dsrState.工作状态);	//2
					Row["记录次数"]=dsrState.记录次数.ToString ();
					Row["剩余空间"]=dsrState.剩余空间.ToString ();
					Row["总空间"]=dsrState.总空间.ToString ();
					dtDataFile.Rows.Add(Row);
				}
				else
				{
					Row = dtDataFile.Rows[0];		//只保留当前的一行数据（显示用）
					Row["采集时间"] = dt;
					for (int i = 0; i < this.objCollector.通道集合.Count; i++)
					{
						string colnam = this.objCollector.通道集合[i].通道类型.ToString ();
						Row[colnam]= rtVals[i].Val;
					}
					Row["电池状态"]=Convert.ToString ((int)dsrState.电池状态);	//1
					Row["工作状态"]=Convert.ToString ((int)dsrState.工作状态);	//2
					Row["记录次数"]=dsrState.记录次数.ToString ();
					Row["剩余空间"]=dsrState.剩余空间.ToString ();
					Row["总空间"]=dsrState.总空间.ToString ();
				}
				return 1;
			}
			catch
			{} 
			return 0;
		}
		#endregion

    #region 输出数据
    /// <summary>
    /// 从XML文件读取数据集
    /// </summary>
    /// <param name="filename"></param>
    /// <returns>DataSet</returns>
    public DataSet ReadFromXml(string filename)
    {
      try
      {
        DataSet tds = new DataSet () ;
        // ReadSchema takes the column types from a schema inline in the file.
        tds.ReadXml(filename,XmlReadMode.ReadSchema) ;
        return tds ;
      }
      catch(Exception e)
      {
        throw new Exception(GUIPublic.rm.GetString("EXP_DAT_ReadFromXMLFailed")+e.Message);
      }
    }

    public DataSet GetDataSet()
    {
      try
      { 
        DataSet myData=new DataSet();
        // A copy is added because a DataTable can belong to only one DataSet, and the caller's set
        // then shares no rows with the live table.
        myData.Tables.Add(dtDataFile.Copy());
        return myData;
      }
      catch(Exception e)
      {
        throw new Exception(GUIPublic.rm.GetString("EXP_DAT_ObtainDataFailed")+e.Message);
      }
    }
    #endregion


    // InitTable ，创建表架构
    private void InitDataFileTable(ref DataTable dt)
    {
      dt.Rows.Clear();
      // Guard so a repeated Init does not add duplicate columns.
      if (dt.Columns.Count<=0)
      {
        DataColumn column;
        column = new DataColumn();
        column.DataType = System.Type.GetType("System.Int32");
        column.ColumnName = "记录序号";
        
        column.ReadOnly = true;
        column.Unique = true;
        dt.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.DateTime");
        column.ColumnName = "采集时间";
        column.AutoIncrement = false;
        column.ReadOnly = false;
        column.Unique = false;
        dt.Columns.Add(column);
        // Columns are named by channel type. Two channels of the same type would give the same
        // name, and Columns.Add would throw, which Init wraps.
        for (int nroute = 0; nroute < this.objCollector.通道集合.Count - 0; nroute++)
        {
          column = new DataColumn();
          column.ColumnName = this.objCollector.通道集合[nroute].通道类型.ToString ();
          // Every branch, the default and both humidity cases included, sets Double.
          switch (this.objCollector.通道集合[nroute].通道类型)
          {
            case CRouteType.气压:
              column.DataType = System.Type.GetType("System.Double");
              break;
            case CRouteType.差压:
              column.DataType = System.Type.GetType("System.Double");
              break;
            case CRouteType.温度:
              column.DataType = System.Type.GetType("System.Double");
              break;
            case CRouteType.湿度:
              if(GUIPublic.IsHighResolutionDSR(this.objCollector.标识信息))
              {
                column.DataType = System.Type.GetType("System.Double");
              }
              else
              {
                column.DataType = System.Type.GetType("System.Double");
              }
              break;
            case CRouteType.温度2:
              column.DataType = System.Type.GetType("System.Double");
              break;
						case CRouteType.CO2:
							column.DataType = System.Type.GetType("System.Double");
							break;
            default:
              column.DataType = System.Type.GetType("System.Double");
              break;
          }
          column.AutoIncrement = false;
          column.ReadOnly = false;
          column.Unique = false;
          dt.Columns.Add(column);
        }
        // The five status columns are strings, filled by UpdateData with ToString values.
        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "电池状态";
        column.AutoIncrement = false;
        column.ReadOnly = false;
        column.Unique = false;
        dt.Columns.Add(column);
        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "工作状态";
        column.AutoIncrement = false;
        column.ReadOnly = false;
        column.Unique = false;
        dt.Columns.Add(column);

        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "记录次数";
        column.AutoIncrement = false;
        column.ReadOnly = false;
        column.Unique = false;
        dt.Columns.Add(column);
        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "剩余空间";
        column.AutoIncrement = false;
        column.ReadOnly = false;
        column.Unique = false;
        dt.Columns.Add(column);
        column = new DataColumn();
        column.DataType = System.Type.GetType("System.String");
        column.ColumnName = "总空间";
        column.AutoIncrement = false;
        column.ReadOnly = false;
        column.Unique = false;
        dt.Columns.Add(column);
        
        // 记录序号 is Unique and also the primary key.
        DataColumn[] PrimaryKeyColumns = new DataColumn[1];
        PrimaryKeyColumns[0] = dt.Columns["记录序号"];
        dt.PrimaryKey = PrimaryKeyColumns;
      }
    }
	}
}
