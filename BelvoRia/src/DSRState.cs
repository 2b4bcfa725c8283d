/*
 * Holds a snapshot of status values (communication, total and remaining storage, record count,
 * work and battery state) as a serializable object whose properties carry Description, Category,
 * ReadOnly and LocProperty attributes for display in a property grid. Callers fill it through the
 * public setters; ReadOnly(true) only stops editing in the grid, not assignment from code.
 */
using System;
using System.ComponentModel;

namespace BelvoRia
{
	/// <summary>
	/// Summary description for DSRState.
	/// </summary>
	/// 
	[Serializable]
	public class DSRState
	{
		/// <summary>
		/// Storage figures and the record count start at zero, and the enum states start at the
		/// members named in their initializers, until a caller sets them; nothing keeps 剩余空间 at or
		/// below 总空间.
		/// </summary>
		private double _totalmem=0.0;
		private double _remainmem=0.0; 
		private long _recordnum=0;
		private CWorkState _workstate = CWorkState.待机;
		private CBatterState _batterstate= CBatterState.正常;
		private CCommState _commstate= CCommState.断开;
       public DSRState()
		{
		}
       


      [Description("串口连接状态"), LocProperty("LOC_CommState_Prop"), Category("系统状态"), ReadOnly(true)]
        public CCommState 通信状态
		{
			get	{		return _commstate;		}
			set	{		_commstate = value;	}
		}
		
		[Category("系统状态"), LocProperty("LOC_Totalmemory_Prop"),Description("总存储容量"), ReadOnly(true)]
		public double 总空间
		{
			get	{return _totalmem;		}
			set	{		_totalmem = value;	}
		}
		
		[Description("剩余可用空间"), Category("系统状态"), LocProperty("LOC_RemaininMemory_Prop"), ReadOnly(true)]
		public double 剩余空间
		{
			get	{		return _remainmem;		}
			set	{	_remainmem = value;		}
		}
		
		[Category("系统状态"), LocProperty("LOC_RecordCount_Prop"), Description("记录数据条数"), ReadOnly(true)]
		public long 记录次数
		{
			get	{		return _recordnum;	}
			set	{_recordnum = value;}
		}

        [Description("工作状态"), ReadOnly(true), LocProperty("LOC_WorkState_Prop"), Category("系统状态")]
		public CWorkState 工作状态
		{
			get	{	return _workstate;	}
			set	{	_workstate = value;	}
		}

        [LocProperty("LOC_BatteryState_Prop"), Description("电池状态"), ReadOnly(true), Category("系统状态")]
		public CBatterState 电池状态
		{
			get	{		return _batterstate;		}
			set	{	_batterstate = value;}
		}
		
	}
}
