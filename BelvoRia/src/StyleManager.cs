/*
 * Wraps a WinForms DataGrid and its DataTable so that callers can set header font, caption, column
 * width, title, format, alignment, visibility and read-only state without building column styles
 * themselves. GetGridTableStyle sits under every styling method except SetReadOnlyRows: on first
 * use it binds the table to the grid and builds one column style per data column, and after that
 * it hands back that same style. DataGrid and DataSource must therefore be set before any styling
 * call. Row selection, read-only rows and the whole-grid read-only flag are applied only by the
 * CurrentCellChanged handler, which is attached only while AllowSelectedRow is true.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.ComponentModel;

namespace BelvoRia
{
	/// <summary>
	/// DataGrid控件可操作性类StyleManager。
	/// 封装了对DataGrid控件行为进行调整的方法，主要用于设置DataGrid的列
	/// 的宽度，数据类型，是否可显示或操作
	/// </summary>
	public class StyleManager
	{
		/// <summary>
		/// 构造方法
		/// </summary>
		/// <param name="dataGrid">DataGrid对象</param>
		public StyleManager(DataGrid dataGrid)
		{
			// Only stores the grid without touching its events; setting AllowSelectedRow
			// afterwards attaches the handler.
			_dataGrid = dataGrid;
		}

        public StyleManager()
        {
        }
        #region Gridview附加属性
        
        private DataGrid _dataGrid = null;
		private DataTable _dataTable = null;
		private bool _allowSelectedRow = false;
		/// <summary>
		/// Row indexes compared with the grid's CurrentRowIndex in the handler; null or empty means
		/// no row is locked.
		/// </summary>
		private int[] ReadonlyRows = null;
		/// <summary>
		/// Turns the read-only-row check on or off; it and ReadonlyRows are set together by
		/// SetReadOnlyRows.
		/// </summary>
		private bool isReadonlyRow = false;

		/// <summary>
		/// 可操作的DataGrid控件
		/// </summary>
		[System.ComponentModel.Description("可操作的数据表格"),
		System.ComponentModel.Category("Action")]
		public DataGrid DataGrid
		{
			get
			{
				return _dataGrid;
			}			
			set
			{
				_dataGrid = value;
					
				// Removing first keeps the handler attached at most once however often a grid is
				// assigned, and removing one that was never added does nothing. The removal runs
				// on the newly assigned grid, so a grid replaced here keeps any handler it had.
				_dataGrid.CurrentCellChanged -= new System.EventHandler(dataGrid_CurrentCellChanged);
				
				if(_allowSelectedRow)
				{
					if(_dataGrid != null)
					{
						_dataGrid.CurrentCellChanged += new EventHandler(dataGrid_CurrentCellChanged);
					}
				}

			}		
		}
		
		/// <summary>
		/// 数据表格的数据源
		/// </summary>
		[System.ComponentModel.Category("Data"),
		System.ComponentModel.Description("要与数据表格绑定的数据源")]
		public DataTable DataSource
		{
			get
			{
				return _dataTable;
			}			
			set
			{
				// Only stored; GetGridTableStyle binds it to the grid on the next styling call.
				_dataTable = value;
			}
		}

		/// <summary>
		/// 表格的自定义样式
		/// </summary>
		[System.ComponentModel.Category("Appearance"),
		System.ComponentModel.Description("获取当前的表格风格")]
		public System.Windows.Forms.DataGridTableStyle CurrentTableStyle
		{
			get
			{
				// Reading this can bind the data table to the grid and build the style, and it
				// yields null when that is not possible.
				return GetGridTableStyle();
			}
		}

		/// <summary>
		/// 允许行选择模式
		/// </summary>
		[System.ComponentModel.Category("Behavior"),
		System.ComponentModel.Description("允许行选择模式")]
		public bool AllowSelectedRow
		{
			get
			{
				return _allowSelectedRow;
			}			
			set
			{
				_allowSelectedRow = value;

				// The handler is removed first for the same reason as in the DataGrid setter; with no
				// grid yet, the DataGrid setter attaches it later.
				if(_dataGrid != null)
					_dataGrid.CurrentCellChanged -= new System.EventHandler(dataGrid_CurrentCellChanged);

				if(value)
				{
					if(_dataGrid != null)
					{
						_dataGrid.CurrentCellChanged += new System.EventHandler(dataGrid_CurrentCellChanged);
					}
				}
			}			
		}

		private bool _dataGridReadonly = false;

		/// <summary>
		/// 是否可操作
		/// </summary>
		[System.ComponentModel.Category("Behavior"),
		System.ComponentModel.Description("表格只读，也可隐藏底部的新增行")]
		public bool ReadOnly
		{
			get
			{
				return _dataGridReadonly;
			}
			set
			{
				// Only stored; the handler applies it at the next current-cell change, and only
				// while AllowSelectedRow is on.
				_dataGridReadonly = value;
			}
		}

		/// <summary>
		/// 表格的数据源发生改变事件
		/// </summary>
		/// <param name="sender">DataGrid对象</param>
		/// <param name="e">事件参数</param>
		private void dataGrid_CurrentCellChanged(object sender, EventArgs e)
		{
			//表格行选中效果
			
			if(DataSource != null)
			{
				// Any exception from selecting is swallowed so the read-only steps below still
				// run.
				try
				{
				    _dataGrid.Select(_dataGrid.CurrentRowIndex);
					// A move within the same row keeps that row selected.
					if(lastSelectIndex != -1 && lastSelectIndex != _dataGrid.CurrentRowIndex)
					{
						_dataGrid.UnSelect(lastSelectIndex);
					}
					// lastSelectIndex is static, so the row remembered here is shared by every
					// StyleManager; with two grids, a move in one can unselect that row index in
					// the other.
					lastSelectIndex = _dataGrid.CurrentRowIndex;
				}
				catch{}
			
			}
            //表格属性效果
			if(isReadonlyRow)
			{
				if(ReadonlyRows!=null)
				{
					// The grid is made writable first and locked again only if the current row is
					// listed, e.g. with rows {2,5}, moving to row 5 locks it and moving to row 4
					// frees it.
					_dataGrid.ReadOnly = false;
					
					if(ReadonlyRows.Length > 0)
					{
						for(int i= 0;i < ReadonlyRows.Length;i++)
						{
							if(_dataGrid.CurrentRowIndex == ReadonlyRows[i])
							{
								_dataGrid.ReadOnly = true;
								break;
							}
						}
					}
				}
			}

			// Checked last so the whole-grid flag overrides the per-row result.
			if(_dataGridReadonly)
			{
				_dataGrid.ReadOnly = true;
			}
            
		}

        #endregion

        #region 自定义函数
        /// <summary>
        /// Shared by all instances; -1 means no row has been selected yet.
        /// </summary>
        public static int lastSelectIndex = -1;
        
        #region 表格样式

        /// <summary>
        /// 设置表格的通用样式
        /// </summary>
		/// <param name="HeaderFont">Grid列字体</param>
		/// <param name="HeaderFontColor">Grid列字体颜色</param>
		/// <returns>true/false 成功/失败</returns>
		public bool SetHeader(System.Drawing.Font HeaderFont, System.Drawing.Color HeaderFontColor)
		{
			try
			{
				DataGridTableStyle DGTS = GetGridTableStyle();
				
				// A null style means the grid or the table is missing; this throw is caught below,
				// so the caller only sees false.
				if(DGTS == null)
				{
                    throw new System.Exception(GUIPublic.rm.GetString("EXP_DBG_InitTableStyleError"));
				}
				DGTS.HeaderFont =  HeaderFont;				
				DGTS.HeaderForeColor = HeaderFontColor;
				return true;
			}
			catch 
			{
				return false;
			}
		}

		/// <summary>
		/// 设置表格的通用样式
		/// </summary>
		/// <param name="HeaderFont">Grid列字体</param>		
		/// <returns>true/false 成功/失败</returns>
		public bool SetHeader(System.Drawing.Font HeaderFont)
		{
			// Same as the two-argument overload with black header text.
			return SetHeader(HeaderFont,Color.Black);
		}

		/// <summary>
		/// //设置表格的通用样式
		/// </summary>
		/// <param name="CaptionText">标题</param>
		/// <param name="CaptionVisible">标题可见</param>
		/// <param name="RowHeaderVisible">行标题可见</param>
		/// <returns>true/false 成功/失败</returns>
		public bool SetGrid(string CaptionText, bool CaptionVisible, bool RowHeaderVisible)
		{
			try
			{
				DataGridTableStyle DGTS = GetGridTableStyle();
				
				if(DGTS == null)
				{
					throw new System.Exception(GUIPublic.rm.GetString("EXP_DBG_InitTableStyleError"));
				}

				if(_dataGrid == null)
				{
					throw new System.Exception(GUIPublic.rm.GetString("EXP_DBG_NotFeasibleObject"));					
				}

				// Caption text and visibility are set on the grid, while row-header visibility is
				// set on the table style.
				_dataGrid.CaptionText =  CaptionText;
				_dataGrid.CaptionVisible = CaptionVisible;
				DGTS.RowHeadersVisible = RowHeaderVisible;
				return true;
			}
			catch
			{
				return false;
			}
		}

        #endregion

        #region 私有的方法

        /// <summary>
        /// 根据数据表Column类型获取数据表格列的Style
        /// </summary>
        /// <param name="tp">数据类型</param>
        private int getDataGridExColumn(System.Type tp)
        {
            // Maps a column type to a code: 2 for Boolean, 6 for DateTime, 1 for Decimal, 3 for
            // Single or Double, 0 for anything else.
            if (tp == System.Type.GetType("System.Boolean"))
            {
                return 2;
            }
            else
                if (tp == System.Type.GetType("System.DateTime"))
            {
                return 6;
            }
            else
                if (tp == System.Type.GetType("System.Decimal"))
            {
                return 1;
            }
            else
                if (tp == System.Type.GetType("System.Single") || tp == System.Type.GetType("System.Double"))
            {
                return 3;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取表格样式
        /// </summary>
        private DataGridTableStyle GetGridTableStyle()
        {
            try
            {
                // With no existing style a table is needed to build one; this throw, like any
                // failure here such as a missing grid, is caught below and turned into null.
                if (_dataGrid.TableStyles.Count <= 0 && _dataTable == null)
                    throw new ArgumentNullException("数据源为空！");

                // The table is bound only when the grid holds another source, so repeated calls do
                // not reset the binding.
                if (_dataGrid.DataSource as DataTable != _dataTable)
                {
                    _dataGrid.DataSource = _dataTable;
                }

                // Once a style exists it is returned as it is, so columns of a DataSource set
                // later are not added to it.
                if (_dataGrid.TableStyles.Count <= 0)
                {
                    DataGridTableStyle dtStyle = new DataGridTableStyle();

                    // The grid links this style to the bound table through this name.
                    dtStyle.MappingName = _dataTable.TableName;

                    foreach (DataColumn dCol in _dataTable.Columns)
                    {
                        if (dCol.DataType == System.Type.GetType("System.Boolean"))
                        {
                            DataGridBoolColumn dgBColumn = new DataGridBoolColumn();
                            dgBColumn.TrueValue = true;
                            dgBColumn.FalseValue = false;
                            dgBColumn.MappingName = dCol.ColumnName;
                            // Boolean columns get an empty header, so getColumnIndex cannot find
                            // them by their column name until SetColumn gives them a title; e.g.
                            // for columns Name and Active (Boolean), only Name is found.
                            dgBColumn.HeaderText = "";
                            dgBColumn.Width = _dataGrid.PreferredColumnWidth;
                            dtStyle.GridColumnStyles.Add(dgBColumn);
                        }
                        else
                        {
                            DataGridTextBoxColumn dgTtColumn = new DataGridTextBoxColumn();
                            dgTtColumn.MappingName = dCol.ColumnName;
                            dgTtColumn.HeaderText = dCol.ColumnName;
                            dgTtColumn.Width = _dataGrid.PreferredColumnWidth;
                            // An empty NullText shows DBNull cells as blank.
                            dgTtColumn.NullText = "";
                            dtStyle.GridColumnStyles.Add(dgTtColumn);
                        }
                    }
                    // Clearing first leaves exactly one style, so index 0 below is the one just
                    // built.
                    _dataGrid.TableStyles.Clear();
                    _dataGrid.TableStyles.Add(dtStyle);
                }
                return _dataGrid.TableStyles[0];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 判断列是否是Boolean列
        /// </summary>
        /// <param name="ColumnName">数据表的列名称</param>
        private bool isBoolColumn(string ColumnName)
        {
            // The name lookup yields null for a name not in the table, so this line then throws.
            return _dataTable.Columns[ColumnName].DataType == System.Type.GetType("System.Boolean");
        }

        private int getColumnIndex(DataGridTableStyle DGTS, string columName)
        {
            for (int i = 0; i < DGTS.GridColumnStyles.Count; i++)
            {
                // Compares trimmed header text, not the data column name. Headers change with
                // SetColumn titles and become empty when a column is hidden, so lookups follow the
                // current headers; the first match wins and -1 means none.
                if (DGTS.GridColumnStyles[i].HeaderText.Trim() == columName.Trim())
                {
                    return i;
                }
            }
            return -1;

        }

        #endregion

        #region 应用于行和列的操作

        /// <summary>
        /// 根据行索引，设置行的只读
        /// </summary>
        /// <param name="rowIndexs">行索引数组</param>
        /// <param name="Readonly">启用或禁止</param>
        public bool SetReadOnlyRows(int[] rowIndexs, bool Readonly)
        {
            try
            {
                // Only stores the rows; they take effect in the handler at the next cell change
                // while AllowSelectedRow is on. The array is kept by reference, so later edits to
                // it are seen.
                isReadonlyRow = Readonly;
                ReadonlyRows = rowIndexs;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 根据列索引，设置表格的只读
        /// </summary>
        /// <param name="columnIndexs">设置的列的索引数组</param>
        /// <param name="Readonly">启用或禁止</param>
        public bool SetReadOnlyColumns(int[] columnIndexs, bool Readonly)
        {
            try
            {
                DataGridTableStyle dtStyle = GetGridTableStyle();

                if (dtStyle == null)
                {
                    throw new System.Exception(GUIPublic.rm.GetString("EXP_DBG_InitTableStyleError"));
                }

                // A null or empty list ends as false, like every other failure in this method.
                if (columnIndexs == null || columnIndexs.Length <= 0)
                {
                    throw new ArgumentOutOfRangeException(GUIPublic.rm.GetString("EXP_DBG_IndexOutofRange"));
                }

                DataGridColumnStyle dgColumn;
                for (int i = 0; i < columnIndexs.Length; i++)
                {
                    if (columnIndexs[i] < 0 && columnIndexs[i] > dtStyle.GridColumnStyles.Count - 1)
                    {
                        throw new System.ArgumentOutOfRangeException(GUIPublic.rm.GetString("EXP_DBG_IndexOutofRange"));
                    }

                    // An index outside the styles makes this indexer throw, which ends as false;
                    // columns changed earlier in the loop stay changed.
                    dgColumn = dtStyle.GridColumnStyles[columnIndexs[i]];
                    if (dgColumn is DataGridBoolColumn)
                    {
                        (dgColumn as DataGridBoolColumn).ReadOnly = Readonly;
                    }
                    else
                        if (dgColumn is DataGridTextBoxColumn)
                    {
                        (dgColumn as DataGridTextBoxColumn).ReadOnly = Readonly;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 根据列名称，设置列无效
        /// </summary>
        /// <param name="columnNames">列名称数组</param>
        /// <param name="Readonly">启用或禁止</param>
        public bool SetReadOnlyColumns(string[] columnNames, bool Readonly)
        {
            try
            {
                DataGridTableStyle dtStyle = GetGridTableStyle();

                if (dtStyle == null)
                {
                    throw new System.Exception(GUIPublic.rm.GetString("EXP_DBG_InitTableStyleError"));
                }

                if (columnNames == null || columnNames.Length <= 0)
                {
                    throw new ArgumentOutOfRangeException(GUIPublic.rm.GetString("EXP_DBG_IndexOutofRange"));
                }

                DataGridColumnStyle dgColumn;
                int index = -1;
                for (int i = 0; i < columnNames.Length; i++)
                {
                    // An unknown header name stops the loop with false, and names earlier in the
                    // array stay applied.
                    index = getColumnIndex(dtStyle, columnNames[i]);
                    if (index == -1)
                    {
                        throw new System.Exception(GUIPublic.rm.GetString("EXP_DBG_ColumnInvalid"));
                    }

                    // The name is the header text; the column is taken by the index found for it.
                    dgColumn = dtStyle.GridColumnStyles[index];
                    if (dgColumn is DataGridBoolColumn)
                    {
                        (dgColumn as DataGridBoolColumn).ReadOnly = Readonly;
                    }
                    else
                        if (dgColumn is DataGridTextBoxColumn)
                    {
                        (dgColumn as DataGridTextBoxColumn).ReadOnly = Readonly;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 根据列索引，设置列的属性
        /// </summary>
        /// <param name="columnIndex">列索引</param>
		/// <param name="Width">宽度</param>
		/// <param name="Title">标题</param>
		/// <param name="Format">列格式</param>
		/// <param name="Align">列对齐方式</param>
		/// <param name="Visible">即指定的列是否可见</param>
        public bool SetColumn(int columnIndex, int Width, string Title, FormatIndex Format, HorizontalAlignment Align, bool Visible)
        {
            try
            {
                DataGridTableStyle dtStyle = GetGridTableStyle();
                // Filled below with the column's mapping name, which is written back unchanged so
                // the column stays bound to the same data column.
                string column = null;

                if (dtStyle == null)
                {
                    throw new System.Exception(GUIPublic.rm.GetString("EXP_DBG_InitTableStyleError"));
                }

                if (columnIndex < 0 && columnIndex > dtStyle.GridColumnStyles.Count - 1)
                {
                    throw new System.Exception(GUIPublic.rm.GetString("EXP_DBG_ColumnInvalid"));
                }

                // A negative width is taken as its size, e.g. -80 becomes 80.
                Width = Math.Abs(Width);
                Title = Title == null ? "" : Title;
                Format = Format == null ? FormatIndex.Text : Format;
                Align = Align == null ? HorizontalAlignment.Left : Align;

                column = dtStyle.GridColumnStyles[columnIndex].MappingName;
                DataGridColumnStyle dgColumn = dtStyle.GridColumnStyles[columnIndex];
                if (dgColumn is DataGridTextBoxColumn)
                {
                    DataGridTextBoxColumn dgTcolumn = (dgColumn as DataGridTextBoxColumn);
                    switch (Format)
                    {
                        // C and N are standard .NET numeric formats and follow the current
                        // culture's currency and group separators.
                        case FormatIndex.Money:
                            dgTcolumn.Format = "C";
                            break;
                        case FormatIndex.Numeric:
                            dgTcolumn.Format = "N";
                            break;
                        // HH is a 24-hour clock, so 14:05:09 shows as 14:05:09.
                        case FormatIndex.LongDateTime:
                            // string.Format with no placeholders returns the pattern unchanged, so
                            // the TextBox argument has no effect on the format.
                            dgTcolumn.Format = string.Format("yyyy-MM-dd HH:mm:ss", dgTcolumn.TextBox);
                            break;
                        case FormatIndex.DateTime:
                            dgTcolumn.Format=string.Format("yyyy-MM-dd HH:mm:ss", dgTcolumn.TextBox);
                            break;
                        case FormatIndex.LongDate:
                            dgTcolumn.Format = string.Format("yyyy-MM-dd", dgTcolumn.TextBox);
                            break;
                        case FormatIndex.ShortDate:
                            dgTcolumn.Format = string.Format("yy-MM-dd", dgTcolumn.TextBox);
                            break;
                        case FormatIndex.Time:
                            dgTcolumn.Format = string.Format("HH:mm:ss", dgTcolumn.TextBox);
                            break;
                        case FormatIndex.AirPressure:
                            // One decimal place, e.g. 21.46 shows as 21.5; the # signs do not
                            // limit the digits before the point.
                            dgTcolumn.Format = "######0.0";
                            break;
                        case FormatIndex.Temperature: //摄氏度 显示一位小数
                            dgTcolumn.Format = "######0.0";
                            break;
                        case FormatIndex.Humidity:
                            // No decimals, e.g. 55.4 shows as 55.
                            dgTcolumn.Format = "######0";
                            break;
                        case FormatIndex.Humidity_HIGH:
                            dgTcolumn.Format = "######0.0";
                            break;
                        default:
                            // Any other value, Text included, clears the format so values show in
                            // their default text form.
                            dgTcolumn.Format = "";
                            break;
                    }
                    dgTcolumn.Width = Width;
                    dgTcolumn.MappingName = column;
                    // An empty title falls back to the mapping name, so passing "" puts the data
                    // column name back as the header.
                    dgTcolumn.HeaderText = (Title.ToString() == "" || Title == null) ? column : Title.ToString();
                    dgTcolumn.Alignment = Align;
                    dgTcolumn.NullText = "";
                }
                else if (dgColumn is DataGridBoolColumn)
                {
                    DataGridBoolColumn dgBcolumn = (dgColumn as DataGridBoolColumn);
                    dgBcolumn.Width = Width;
                    dgBcolumn.MappingName = column;
                    // Boolean columns take the same width, header and alignment rules but no
                    // format.
                    dgBcolumn.HeaderText = (Title.ToString() == "" || Title == null) ? column : Title.ToString();
                    dgBcolumn.Alignment = Align;
                    dgBcolumn.NullText = "";
                }

                if (!Visible)
                {
                    // Hiding is done by zero width. The header is emptied too, so the old title no
                    // longer finds the column, and an empty name matches the first column whose
                    // header is empty.
                    dgColumn.Width = 0;
                    dgColumn.HeaderText = "";
                }

                return true;
            }
            catch
            {
                // Any failure, including the exceptions thrown above, comes back as false.
                return false;
            }
        }

        /// <summary>
        /// 根据列索引，设置列的属性
        /// </summary>
        /// <param name="columnIndex">列索引</param>
        /// <param name="Width">宽度</param>
        /// <param name="Title">标题</param>
        /// <param name="Format">列格式</param>
        /// <param name="Align">列对齐方式</param>
        public bool SetColumn(int columnIndex, int Width, string Title, FormatIndex Format, HorizontalAlignment Align)
        {
            // Always shows the column; use the six-argument overload to hide one.
            return SetColumn(columnIndex, Width, Title, Format, Align, true);
        }

        /// <summary>
        /// 根据列索引，设置列的属性
        /// </summary>
        /// <param name="columnIndex">列索引</param>
		/// <param name="Width">宽度</param>
		/// <param name="Title">标题</param>
		/// <param name="Format">列格式</param>
        public bool SetColumn(int columnIndex, int Width, string Title, FormatIndex Format)
        {
            return SetColumn(columnIndex, Width, Title, Format, HorizontalAlignment.Left, true);
        }

        /// <summary>
        /// 根据列索引，设置列的属性
        /// </summary>
        /// <param name="columnIndex">列索引</param>
		/// <param name="Width">宽度</param>
		/// <param name="Title">标题</param>
        public bool SetColumn(int columnIndex, int Width, string Title)
        {
            // Text format clears any earlier format, and a title of "" resets the header to the
            // mapping name.
            return SetColumn(columnIndex, Width, Title, FormatIndex.Text, HorizontalAlignment.Left, true);
        }

        /// <summary>
        /// 根据列索引，设置列的属性
        /// </summary>
        /// <param name="columnIndex">列索引</param>
		/// <param name="Width">宽度</param>
        public bool SetColumn(int columnIndex, int Width)
        {
            // Resets title, format and alignment as well as setting the width.
            return SetColumn(columnIndex, Width, "", FormatIndex.Text, HorizontalAlignment.Left, true);
        }

        /// <summary>
        /// 根据列名称，设置列的属性
        /// </summary>
        /// <param name="columnName">列名称</param>
		/// <param name="Width">宽度</param>
		/// <param name="Title">标题</param>
		/// <param name="Format">列格式</param>
		/// <param name="Align">列对齐方式</param>
		/// <param name="Visible">即指定的列是否可见</param>
        public bool SetColumn(string columnName, int Width, string Title, FormatIndex Format, HorizontalAlignment Align, bool Visible)
        {
            // Unlike the index overloads, a missing style or an unknown header throws to the
            // caller here instead of returning false.
            DataGridTableStyle dtStyle = GetGridTableStyle();

            if (dtStyle == null)
            {
                throw new System.Exception(GUIPublic.rm.GetString("EXP_DBG_InitTableStyleError"));
            }

            int index = getColumnIndex(dtStyle, columnName);

            if (index == -1)
            {
                throw new System.Exception(GUIPublic.rm.GetString("EXP_DBG_ColumnInvalid"));
            }
            // The lookup uses the current header text, then the index overload does the work and
            // returns its result.
            return SetColumn(index, Width, Title, Format, Align, Visible);
        }

        /// <summary>
        /// 根据列名称，设置列的属性
        /// </summary>
        /// <param name="columnName">列名称</param>
		/// <param name="Width">宽度</param>
		/// <param name="Title">标题</param>
		/// <param name="Format">列格式</param>
		/// <param name="Align">列对齐方式</param>
        public bool SetColumn(string columnName, int Width, string Title, FormatIndex Format, HorizontalAlignment Align)
        {
            DataGridTableStyle dtStyle = GetGridTableStyle();

            if (dtStyle == null)
            {
                throw new System.Exception(GUIPublic.rm.GetString("EXP_DBG_InitTableStyleError"));
            }

            int index = getColumnIndex(dtStyle, columnName);

            if (index == -1)
            {
                throw new System.Exception(GUIPublic.rm.GetString("EXP_DBG_ColumnInvalid"));
            }
            // The index overload it calls passes Visible as true.
            return SetColumn(index, Width, Title, Format, Align);
        }

        /// <summary>
        /// 根据列名称，设置列的属性
        /// </summary>
        /// <param name="columnName">列名称</param>
		/// <param name="Width">宽度</param>
		/// <param name="Title">标题</param>
		/// <param name="Format">列格式</param>
        public bool SetColumn(string columnName, int Width, string Title, FormatIndex Format)
        {
            DataGridTableStyle dtStyle = GetGridTableStyle();

            if (dtStyle == null)
            {
                throw new System.Exception(GUIPublic.rm.GetString("EXP_DBG_InitTableStyleError"));
            }

            int index = getColumnIndex(dtStyle, columnName);
            if (index == -1)
            {
                throw new System.Exception(GUIPublic.rm.GetString("EXP_DBG_ColumnInvalid"));
            }
            // Continues through the index overload, which uses left alignment and keeps the column
            // visible.
            return SetColumn(index, Width, Title, Format);
        }

        /// <summary>
        /// 根据列名称，设置列的属性
        /// </summary>
        /// <param name="columnName">列名称</param>
		/// <param name="Width">宽度</param>
		/// <param name="Title">标题</param>
        public bool SetColumn(string columnName, int Width, string Title)
        {
            DataGridTableStyle dtStyle = GetGridTableStyle();

            if (dtStyle == null)
            {
                throw new System.Exception(GUIPublic.rm.GetString("EXP_DBG_InitTableStyleError"));
            }

            int index = getColumnIndex(dtStyle, columnName);

            if (index == -1)
            {
                throw new System.Exception(GUIPublic.rm.GetString("EXP_DBG_ColumnInvalid"));
            }
            // The index overload uses Text format, left alignment and visible.
            return SetColumn(index, Width, Title);
        }

        /// <summary>
        /// 根据列名称，设置列的属性
        /// </summary>
        /// <param name="columnName">列名称</param>
		/// <param name="Width">宽度</param>
        public bool SetColumn(string columnName, int Width)
        {
            DataGridTableStyle dtStyle = GetGridTableStyle();

            if (dtStyle == null)
            {
                throw new System.Exception(GUIPublic.rm.GetString("EXP_DBG_InitTableStyleError"));
            }

            int index = getColumnIndex(dtStyle, columnName);

            if (index == -1)
            {
                throw new System.Exception(GUIPublic.rm.GetString("EXP_DBG_ColumnInvalid"));
            }
            // Through the index overload the title is emptied, so the header goes back to the
            // mapping name and the format is cleared.
            return SetColumn(index, Width);
        }
        #endregion

        #endregion
    }
}
