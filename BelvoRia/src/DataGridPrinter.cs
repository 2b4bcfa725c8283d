using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace BelvoRia
{
	/// <summary>
	/// 表格打印：prints the rows of a table with the columns the grid shows (its header texts,
	/// widths and formats, or all columns when it has no table style), page after page, each
	/// with the header row and its page number.
	/// </summary>
	public class DataGridPrinter
	{
		private DataGrid dataGrid;
		private DataTable dataTable;
		private PrintDocument printDocument;
		private ArrayList names = new ArrayList();
		private ArrayList headers = new ArrayList();
		private ArrayList formats = new ArrayList();
		private ArrayList widths = new ArrayList();
		//下一页的第一行和页号
		private int nextRow = 0;
		private int pageNo = 0;

		public DataGridPrinter(DataGrid dataGrid, DataTable dataTable)
		{
			this.dataGrid = dataGrid;
			this.dataTable = dataTable;
			printDocument = new PrintDocument();
			printDocument.DocumentName = dataTable.TableName;
			printDocument.BeginPrint += new PrintEventHandler(printDocument_BeginPrint);
			printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);
			GetColumns();
		}

		/// <summary>
		/// Prints to a printer the user picks, or shows the pages in a preview window when
		/// preview is true or no printer is installed.
		/// </summary>
		public void Print(bool preview)
		{
			if (preview || PrinterSettings.InstalledPrinters.Count == 0)
			{
				PrintPreviewDialog dlg = new PrintPreviewDialog();
				dlg.Document = printDocument;
				dlg.ShowDialog();
				dlg.Dispose();
			}
			else
			{
				PrintDialog dlg = new PrintDialog();
				dlg.Document = printDocument;
				if (dlg.ShowDialog() == DialogResult.OK)
					printDocument.Print();
				dlg.Dispose();
			}
		}

		private void GetColumns()
		{
			if (dataGrid.TableStyles.Count > 0 && dataGrid.TableStyles[0].GridColumnStyles.Count > 0)
			{
				foreach (DataGridColumnStyle c in dataGrid.TableStyles[0].GridColumnStyles)
				{
					if (!dataTable.Columns.Contains(c.MappingName) || c.Width == 0) continue;
					names.Add(c.MappingName);
					headers.Add(c.HeaderText == "" ? c.MappingName : c.HeaderText);
					formats.Add(c is DataGridTextBoxColumn ? ((DataGridTextBoxColumn)c).Format : "");
					widths.Add((float)c.Width);
				}
			}
			else
			{
				foreach (DataColumn c in dataTable.Columns)
				{
					names.Add(c.ColumnName);
					headers.Add(c.ColumnName);
					formats.Add("");
					widths.Add(100f);
				}
			}
		}

		private string CellText(DataRow row, int i)
		{
			object v = row[(string)names[i]];
			string fmt = (string)formats[i];
			if (fmt != null && fmt != "" && v is IFormattable)
				return ((IFormattable)v).ToString(fmt, null);
			if (v is DateTime)
				return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss");
			return Convert.ToString(v);
		}

		private void printDocument_BeginPrint(object sender, PrintEventArgs e)
		{
			nextRow = 0;
			pageNo = 0;
		}

		/// <summary>
		/// The columns keep the grid's proportions and are narrowed to the page width when they
		/// are wider.
		/// </summary>
		private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			Graphics g = e.Graphics;
			// Laid out in points with the fonts in world units: Mono's printer graphics draw text
			// under the default unit (hundredths of an inch) as if it were in points.
			g.PageUnit = GraphicsUnit.Point;
			Rectangle mb = e.MarginBounds;
			RectangleF m = new RectangleF(mb.X * 0.72f, mb.Y * 0.72f, mb.Width * 0.72f, mb.Height * 0.72f);
			Font font = new Font(dataGrid.Font.FontFamily, dataGrid.Font.SizeInPoints, dataGrid.Font.Style, GraphicsUnit.World);
			Font headerFont = new Font(dataGrid.HeaderFont.FontFamily, dataGrid.HeaderFont.SizeInPoints, dataGrid.HeaderFont.Style, GraphicsUnit.World);
			float lineHeight = Math.Max(dataGrid.Font.GetHeight(g), dataGrid.HeaderFont.GetHeight(g)) + 3;
			float total = 0;
			foreach (float w in widths) total += w;
			float scale = Math.Min(0.72f, m.Width / total);
			StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
			sf.Trimming = StringTrimming.EllipsisCharacter;
			sf.LineAlignment = StringAlignment.Center;

			pageNo++;
			float y = m.Top;
			//表头
			float x = m.Left;
			for (int i = 0; i < names.Count; i++)
			{
				RectangleF rc = new RectangleF(x, y, (float)widths[i] * scale, lineHeight);
				g.FillRectangle(Brushes.LightGray, rc);
				g.DrawRectangle(Pens.Black, rc.X, rc.Y, rc.Width, rc.Height);
				g.DrawString((string)headers[i], headerFont, Brushes.Black, rc, sf);
				x += rc.Width;
			}
			y += lineHeight;
			//数据行
			while (nextRow < dataTable.Rows.Count && y + lineHeight <= m.Bottom)
			{
				DataRow row = dataTable.Rows[nextRow];
				x = m.Left;
				for (int i = 0; i < names.Count; i++)
				{
					RectangleF rc = new RectangleF(x, y, (float)widths[i] * scale, lineHeight);
					g.DrawRectangle(Pens.Black, rc.X, rc.Y, rc.Width, rc.Height);
					g.DrawString(CellText(row, i), font, Brushes.Black, rc, sf);
					x += rc.Width;
				}
				y += lineHeight;
				nextRow++;
			}
			//页号
			string page = GUIPublic.rm.GetString("TXT_PRINTER_PAGE") + GUIPublic.rm.GetString("TXT_PRINTER_Num") + pageNo.ToString();
			StringFormat sfPage = new StringFormat();
			sfPage.Alignment = StringAlignment.Center;
			g.DrawString(page, font, Brushes.Black, new RectangleF(m.Left, m.Bottom + 4, m.Width, lineHeight), sfPage);
			e.HasMorePages = nextRow < dataTable.Rows.Count;
		}
	}
}
