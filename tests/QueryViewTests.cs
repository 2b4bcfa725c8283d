/*
 * Drives the main window's query view and file tree through their private handlers, using recorder
 * files built with known values in the download folders. Each test writes .dsrf files with
 * MakeFile, selects nodes found by Node, and runs handlers by reflection with Call inside App.Run.
 * Dialogs the handlers open are answered by Answers scopes set up before the click. The tests
 * share the application's GUIPublic state, so Dispose closes the chart, removes the recorder
 * folders and the temporary folder, and puts the tree selection back on its root.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace BelvoRia.Tests
{
    /// <summary>
    /// A .dsrf opened into the query view, its time-range refresh and exports, the file
    /// tree's new folder and delete, and the merge of a recorder's files.
    /// </summary>
    public class QueryViewTests : IDisposable
    {
        /// <summary>
        /// Every file begins at this minute, so the times shown, such as 08:00:00 and 08:12:00,
        /// follow from minute offsets.
        /// </summary>
        static readonly DateTime Beg = new DateTime(2024, 3, 1, 8, 0, 0);
        /// <summary>
        /// A folder per test instance with a short random suffix, used for merge results and
        /// exported files.
        /// </summary>
        string tmp = Path.Combine(Path.GetTempPath(), "qv" + Guid.NewGuid().ToString("N").Substring(0, 8));

        public QueryViewTests()
        {
            App.Ensure();
            Directory.CreateDirectory(tmp);
        }

        public void Dispose()
        {
            // The chart is closed only if it is still open, since the test may have closed or
            // disposed it.
            App.Run(() => { if (!GUIPublic.chartQuery.IsDisposed && GUIPublic.chartQuery.Visible) GUIPublic.chartQuery.Close(); });
            // The folders of every serial number these tests write into, plus Cellar made by the
            // tree test, so a later run finds none of their files left.
            foreach (string sn in new string[] { "DSR0009", "DSR0010", "DSR0011", "Cellar" })
                if (Directory.Exists(Download(sn))) Directory.Delete(Download(sn), true);
            Directory.Delete(tmp, true);
            // The tree's selection goes back to its root, as at the start (a disconnect opens it).
            App.Run(() => GUIPublic.SelectedTreeNode = Node("Root"));
        }

        static string Download(string sn)
        {
            return Path.Combine(App.Dir, "DSRTree", "Download", sn);
        }

        /// <summary>
        /// Makes a recorder's .dsrf + .dsrpp in its download folder as a download does: n records
        /// every minute from beg, its first channel 20 + i % 7 and its second 40 + i % 11 (TH:
        /// temperature and humidity; TT: two temperatures).
        /// </summary>
        static string MakeFile(string sn, DateTime beg, int n, string type = "TH")
        {
            // The type and serial number are set before InitObjRouteSettings, which gets the
            // collector by ref on the UI thread; the interval and time range are set after it.
            Collector c = new Collector();
            c.标识信息 = type;
            c.序列号 = sn;
            App.Run(() => GUIPublic.frameWork.InitObjRouteSettings(ref c));
            c.记录间隔 = TimeSpan.FromSeconds(60);
            c.记录开始时间 = beg.ToString("yyyy-MM-dd HH:mm:ss");
            // The last record is at beg plus n - 1 minutes; for n = 30 from 08:00 that is
            // 08:29:00.
            c.记录结束时间 = beg.AddMinutes(n - 1).ToString("yyyy-MM-dd HH:mm:ss");
            DataFileManager m = new DataFileManager();
            m.Init(c);
            for (int i = 0; i < n; i++)
                m.Insert(new RouteValueObject[] { new RouteValueObject(20 + i % 7, ""), new RouteValueObject(40 + i % 11, "") }, beg.AddMinutes(i), true);
            Directory.CreateDirectory(Download(sn));
            // The name joins the first and last record times, for example
            // 20240301080000_20240301082900.dsrf for 30 records from Beg.
            string file = Path.Combine(Download(sn), beg.ToString("yyyyMMddHHmmss") + "_" + beg.AddMinutes(n - 1).ToString("yyyyMMddHHmmss") + ".dsrf");
            m.SaveToXml(file);
            return file;
        }

        static void Call(object o, string name, params object[] args)
        {
            // Handlers are private instance methods, so they are looked up with NonPublic and
            // invoked directly with the given sender and arguments.
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
        }

        static T Find<T>(Control root, Func<T, bool> match) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                T found = c is T && match((T)c) ? (T)c : Find(c, match);
                if (found != null) return found;
            }
            return null;
        }

        static TreeNode Node(string text)
        {
            // The tree is rebuilt from its root first, so files and folders made since the last
            // refresh get nodes. SeekNode then searches by node text and gives null when none
            // matches, which the folder-delete test relies on.
            GUIPublic.frameWork.RefreshTree(DSRPathType.Root);
            return GUIPublic.frameWork.SeekNode(App.Field<TreeView>(GUIPublic.frameWork, "treeFileFold").Nodes, text);
        }

        /// <summary>Opens the file by a double-click on its node in the file tree.</summary>
        static frmChart Open(string file)
        {
            App.Run(() =>
            {
                // The node text is the file name without its extension. The selection is set
                // before the double-click handler runs.
                GUIPublic.SelectedTreeNode = Node(Path.GetFileNameWithoutExtension(file));
                Call(GUIPublic.frameWork, "treeFileFold_DoubleClick", GUIPublic.frameWork, EventArgs.Empty);
            });
            // The handler shows the file in the shared GUIPublic.chartQuery form, which is
            // returned for the caller to inspect.
            return GUIPublic.chartQuery;
        }

        [Fact]
        public void OpenShowsTheStatisticsOfTheFileAndTheRefreshKeepsTheRowsInRange()
        {
            frmChart chart = Open(MakeFile("DSR0009", Beg, 30));
            App.Run(() =>
            {
                Assert.True(chart.Visible);
                ListView list = App.Field<ListView>(chart, "listView1");
                // Row 0 is the first channel and row 1 the second; sub-items 5, 6 and 7 are the
                // maximum, minimum and mean traced in MakeFile.
                Assert.Equal(new string[] { "26.0", "20.0", "22.8" }, new string[] { list.Items[0].SubItems[5].Text, list.Items[0].SubItems[6].Text, list.Items[0].SubItems[7].Text });
                Assert.Equal(new string[] { "50", "40", "45" }, new string[] { list.Items[1].SubItems[5].Text, list.Items[1].SubItems[6].Text, list.Items[1].SubItems[7].Text });
                Assert.Equal(30, ((DataTable)App.Field<DataGrid>(chart, "dataGrid1").DataSource).Rows.Count);
                Assert.Equal(GUIPublic.rm.GetString("TXT_WWD_BeginTime") + ":2024-03-01 08:00:00", App.Field<Label>(chart, "lblBegTime").Text);

                // Minutes 8 to 12 inclusive give 5 rows. Their first channel is 20 + i % 7 for i =
                // 8..12, which is 21..25, so the refreshed maximum is 25.0 and the minimum 21.0.
                App.Field<DateTimePicker>(chart, "dtBeg").Value = Beg.AddMinutes(8);
                App.Field<DateTimePicker>(chart, "dtEnd").Value = Beg.AddMinutes(12);
                Call(chart, "buttonRefresh_Click", chart, EventArgs.Empty);
                DataTable rows = (DataTable)App.Field<DataGrid>(chart, "dataGrid1").DataSource;
                Assert.Equal(5, rows.Rows.Count);
                Assert.Equal(Beg.AddMinutes(8), rows.Rows[0]["采集时间"]);
                Assert.Equal(Beg.AddMinutes(12), rows.Rows[4]["采集时间"]);
                Assert.Equal("25.0", list.Items[0].SubItems[5].Text);
                Assert.Equal("21.0", list.Items[0].SubItems[6].Text);
                Assert.Equal(GUIPublic.rm.GetString("TXT_WWD_EndTime") + ":2024-03-01 08:12:00", App.Field<Label>(chart, "lblEndTime").Text);

                // Row selection: a move to another cell of the row keeps the row selected.
                App.Field<TabControl>(chart, "tabControl1").SelectedIndex = 1;
                DataGrid grid = App.Field<DataGrid>(chart, "dataGrid1");
                // Moving from column 0 to column 1 of row 2 must leave row 2 selected.
                grid.CurrentCell = new DataGridCell(2, 0);
                grid.CurrentCell = new DataGridCell(2, 1);
                Assert.True(grid.IsSelected(2));
            });

            // A second temperature channel gets its own MKT in the title.
            frmChart tt = Open(MakeFile("DSR0009", Beg.AddDays(1), 30, "TT"));
            string title = App.Run(() => App.Field<Dundas.Charting.WinControl.Chart>(tt, "chart1").Titles[2].Text);
            // Two MKT values split the title into 3 pieces; a channel without a value of its own
            // would show MKT:0.0.
            Assert.Equal(3, title.Split(new[] { "MKT:" }, StringSplitOptions.None).Length);
            Assert.DoesNotContain("MKT:0.0", title);
        }

        [Fact]
        public void ExportWritesTheChartImageAndTheGridInEachFormat()
        {
            // While the chart tab is active, export writes the chart image to the path given to
            // the Save dialog.
            frmChart chart = Open(MakeFile("DSR0009", Beg, 30));
            TabControl tabs = App.Field<TabControl>(chart, "tabControl1");
            string png = Path.Combine(tmp, "chart.png");
            // Answers.SaveAs fills in the Save dialog the handler opens; the answering ends with
            // the using scope, once the click has returned.
            using (Answers.Do(Answers.SaveAs(png)))
                App.Run(() => Call(chart, "buttonExport_Click", chart, EventArgs.Empty));
            using (System.Drawing.Image img = System.Drawing.Image.FromFile(png))
                Assert.True(img.Width > 100);

            // On the grid tab the same handler exports the grid, and the extension chosen in the
            // Save dialog picks the format.
            App.Run(() => tabs.SelectedIndex = 1);
            foreach (string ext in new string[] { "xls", "doc", "txt", "csv" })
            {
                string file = Path.Combine(tmp, "grid." + ext);
                using (Answers.Do(Answers.SaveAs(file)))
                    App.Run(() => Call(chart, "buttonExport_Click", chart, EventArgs.Empty));
                string text = File.ReadAllText(file);
                Assert.Contains(GUIPublic.rm.GetString("TXT_WWD_BeginTime") + ":2024-03-01 08:00:00", text);
                Assert.Contains(GUIPublic.rm.GetString("TXT_WWD_TotalPoints") + ":30", text);
                Assert.Contains("MKT:", text);
                string sep = ext == "csv" ? "," : "\t";
                // Row 12 is i = 11, at 08:11:00, with channels 20 + 11 % 7 = 24 and 40 + 11 % 11 =
                // 40. The xls and doc formats hold it as an HTML table row; txt and csv hold it as
                // a tab- or comma-separated line ending in CRLF.
                if (ext == "xls" || ext == "doc")
                    Assert.Contains("<tr><td>12</td><td>2024-03-01 08:11:00</td><td>24</td><td>40</td></tr>", text);
                else
                    Assert.Contains(string.Join(sep, "12", "2024-03-01 08:11:00", "24", "40") + "\r\n", text);
            }
        }

        [Fact]
        public void MergeJoinsTheFilesOfTheTimeRangeIntoOneAndMovesThemAway()
        {
            // Two DSR0010 files that meet end to end: 30 records from 08:00 and 20 from 08:30, 50
            // in all up to 08:49.
            MakeFile("DSR0010", Beg, 30);
            MakeFile("DSR0010", Beg.AddMinutes(30), 20);
            // A recorder whose second file lost its parameter file: its folder stays as it is.
            MakeFile("DSR0011", Beg, 10);
            // The second DSR0011 file loses its .dsrpp, leaving 3 files in that folder.
            File.Delete(Path.ChangeExtension(MakeFile("DSR0011", Beg.AddMinutes(10), 10), ".dsrpp"));
            BaseTerm.CommBaseTermSettings s = BaseTerm.dsrterm.settings;
            // The merge parameter dialog writes and saves these settings, so the old values are
            // kept here for the finally block.
            string[] old = { s.strMergeFileResultPath, s.strFileBeginTime, s.strFileEndTime };
            try
            {
                // The parameter dialog gets the result folder and a one-hour range from Beg, which
                // covers the files of both recorders.
                using (Answers.Do(f =>
                {
                    App.Field<TextBox>(f, "txtPath").Text = tmp;
                    App.Field<DateTimePicker>(f, "dtBegin").Value = Beg;
                    App.Field<DateTimePicker>(f, "dtEnd").Value = Beg.AddHours(1);
                    App.Field<Button>(f, "btnOK").PerformClick();
                }))
                    App.Click("menuItemMergeFileParam_Click");
                Assert.Equal("2024-03-01 09:00:00", s.strFileEndTime);
                string shown = null;
                // The merge names the folder it left alone in a message box; the text is captured
                // and the box closed with OK.
                using (Answers.Do(f => { shown = App.Field<string>(f, "msgbox_text"); f.DialogResult = DialogResult.OK; }))
                    App.Click("menuItemMergeFile_Click");
                Assert.Contains(Download("DSR0011"), shown);
                // Nothing of DSR0011 is merged or moved: its 3 files stay, and no result folder is
                // made for it.
                Assert.Equal(3, Directory.GetFiles(Download("DSR0011")).Length);
                Assert.False(Directory.Exists(Path.Combine(tmp, "DSR0011")));

                DataSet merged = new DataSet();
                // The merged file is named from its first and last record, 08:00 and 08:49, and is
                // written in the recorder's download folder.
                merged.ReadXml(Path.Combine(Download("DSR0010"), "20240301080000_20240301084900.dsrf"), XmlReadMode.ReadSchema);
                Assert.Equal(50, merged.Tables[0].Rows.Count);
                Assert.Equal(Beg.AddMinutes(49), merged.Tables[0].Rows[49]["采集时间"]);
                // Record numbers run on across the join, so the last of the 50 rows is numbered
                // 50.
                Assert.Equal(50, merged.Tables[0].Rows[49]["记录序号"]);
                // The second table holds the file's parameters; its end time becomes the last
                // merged record.
                Assert.Equal(Beg.AddMinutes(49), merged.Tables[1].Rows[0]["结束时间"]);
                Assert.True(File.Exists(Path.Combine(Download("DSR0010"), "20240301080000_20240301084900.dsrpp")));
                // The two source files and their .dsrpp files move to a folder named by serial
                // number under the result path.
                Assert.Equal(4, Directory.GetFiles(Path.Combine(tmp, "DSR0010")).Length);
            }
            finally
            {
                s.strMergeFileResultPath = old[0];
                s.strFileBeginTime = old[1];
                s.strFileEndTime = old[2];
                // The dialog saved the settings file, so the restored values are saved to it
                // again.
                BaseTerm.CommBaseTermSettings.SaveSetting2File();
            }
        }

        [Fact]
        public void NewFolderAndDeleteInTheFileTree()
        {
            // MakeFile creates the DSR0009 folder, so the second name below is a folder that
            // already exists.
            string file = MakeFile("DSR0009", Beg, 5);
            foreach (string name in new string[] { "Cellar", "DSR0009" })
            {
                App.Run(() => GUIPublic.SelectedTreeNode = Node("Download"));
                // The name dialog gets the folder name and is confirmed; the new node goes under
                // the selected Download node.
                using (Answers.Do(f =>
                {
                    App.Field<TextBox>(f, "txtName").Text = name;
                    App.Field<Button>(f, "btnOK").PerformClick();
                }))
                    App.Click("menuItemCreateFold_Click");
                // The new node stands for the folder of its name, also when that folder exists.
                App.Run(() => Assert.Equal(Download(name), ((DirectoryInfo)GUIPublic.SelectedTreeNode.LastNode.Tag).FullName));
            }
            Assert.True(Directory.Exists(Download("Cellar")));

            App.Run(() => GUIPublic.SelectedTreeNode = Node(Path.GetFileNameWithoutExtension(file)));
            // A file node is deleted without any dialog, and its .dsrpp goes with the .dsrf.
            App.Click("menuItemDelete_Click");
            Assert.False(File.Exists(file));
            Assert.False(File.Exists(Path.ChangeExtension(file, ".dsrpp")));

            App.Run(() => GUIPublic.SelectedTreeNode = Node("Cellar"));
            // A folder delete asks first; Yes removes the folder on disk and its node in the tree.
            using (new Answers(DialogResult.Yes))
                App.Click("menuItemDelete_Click");
            Assert.False(Directory.Exists(Download("Cellar")));
            App.Run(() => Assert.Null(Node("Cellar")));
        }
    }
}
