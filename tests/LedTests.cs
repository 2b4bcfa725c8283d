/*
 * Checks the LED settings dialog and exiting while the LED display is on, driving menu handlers
 * through App and answering dialogs with Answers. The first test shows that OK with an empty
 * address keeps the dialog open after a message, that a valid address is saved to the settings
 * file, and that Cancel leaves the loaded settings alone. The second opens the network view with
 * real-time collection and the LED on, runs one scan, exits, and expects the view's rows saved as
 * one .dsrf file.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace BelvoRia.Tests
{
    /// <summary>
    /// The LED display: its settings, and the exit with the LED on (the ActiveX control itself is
    /// not made under Mono).
    /// </summary>
    public class LedTests
    {
        [Fact]
        public void OkReportsAnEmptyAddressAndKeepsTheDialogThenSavesTheAddress()
        {
            App.Ensure();
            string file = App.Config(GUIPublic.LedSettingsFileName);
            // Removing the file ensures the value read back was written by this dialog.
            File.Delete(file);
            bool stillOpen = false;
            using (Answers a = Answers.Do(f =>
            {
                TextBox address = App.Field<TextBox>(f, "txtLedAddress");
                Button ok = App.Field<Button>(f, "btnOK");
                address.Text = "";
                ok.PerformClick();
                // Taken between the two clicks: the dialog must still be visible after the empty
                // address is refused.
                stillOpen = f.Visible;
                address.Text = "7";
                ok.PerformClick();
            }, f => f.DialogResult = DialogResult.OK))
            {
                // The second handler answers the message about the empty address; Answered is 2
                // for it and the settings dialog.
                App.Click("menuItemLEDSettings_Click");
                Assert.Equal(2, a.Answered);
            }
            Assert.True(stillOpen);
            // The saved file, read on its own, holds address 7.
            using (Stream s = File.OpenRead(file))
                Assert.Equal(7, LEDDisTerm.LEDTermSettings.LoadFromXML(s).nAddress);

            // Cancel leaves the settings as they were.
            using (Answers.Do(f =>
            {
                App.Field<TextBox>(f, "txtLedAddress").Text = "9";
                App.Field<Button>(f, "btnCancel").PerformClick();
            }))
                App.Click("menuItemLEDSettings_Click");
            // The live settings object still holds 7 after Cancel.
            Assert.Equal(7, LEDDisTerm.ledterm.settings.nAddress);
        }

        [Fact]
        public void ExitWithTheLedOnClosesTheNetworkViewWhichSavesItsRows()
        {
            using (RecorderStandIn rec = new RecorderStandIn("LED0001:TH"))
            {
                App.Ensure();
                // Rows saved on exit go to this folder; clearing it first makes the single .dsrf
                // below come from this run.
                string saved = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Download), "LED0001");
                if (Directory.Exists(saved)) Directory.Delete(saved, true);
                App.List("LED0001", rec.TcpPort);
                BaseTerm.CommBaseTermSettings s = BaseTerm.dsrterm.settings;
                // The three settings this test changes are kept boxed here and put back in
                // finally, hence the casts there.
                object[] old = { s.NetScanInterval, s.useRealTimeDataCollect, s.useLed };
                try
                {
                    App.Run(() =>
                    {
                        s.NetScanInterval = 600;
                        s.useRealTimeDataCollect = s.useLed = true;
                        // The LED terminal, as the LED settings menu makes it.
                        LEDDisTerm.ledterm = new LEDDisTerm();
                        LEDDisTerm.ledterm.Init(ref GUIPublic.LedSettingsFileName);
                    });
                    App.Click("menuItemNetView_Click");
                    frmNetView view = GUIPublic.netView;
                    // One scan is run by invoking the view's private timerScan_Tick through
                    // reflection, so the test does not wait on the timer.
                    App.Run(() => typeof(frmNetView).GetMethod("timerScan_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { view, EventArgs.Empty }));
                    // Exiting must close the network view without an error on the main side, and
                    // that close is what saves the rows.
                    App.Stop();
                    Assert.Null(App.MainError);
                    Assert.Single(Directory.GetFiles(saved, "*.dsrf"));
                }
                finally
                {
                    App.Run(() =>
                    {
                        s.NetScanInterval = (decimal)old[0];
                        s.useRealTimeDataCollect = (bool)old[1];
                        s.useLed = (bool)old[2];
                        LEDDisTerm.ledterm = null;
                    });
                    App.List();
                }
            }
        }
    }
}
