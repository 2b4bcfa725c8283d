using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace BelvoRia.Tests
{
    /// <summary>
    /// User management (login, users, management on and off), the Options toggles, language, web
    /// publish parameters and the .dsrf file association, through the main window and new starts.
    /// </summary>
    public class UserAndOptionsTests
    {
        /// <summary>
        /// Keeps the settings and user files as found; at the end closes the program, puts them
        /// back and forgets the logged-in user (the next start is a fresh process for a user).
        /// </summary>
        sealed class Saved : IDisposable
        {
            string[] names = { GUIPublic.settingsFileName, GUIPublic.UserSettingsFileName };
            byte[][] data = new byte[2][];

            public Saved()
            {
                for (int i = 0; i < names.Length; i++)
                    if (File.Exists(App.Config(names[i]))) data[i] = File.ReadAllBytes(App.Config(names[i]));
            }

            public void Dispose()
            {
                App.CloseDialogs();
                App.Stop();
                for (int i = 0; i < names.Length; i++)
                    if (data[i] != null) File.WriteAllBytes(App.Config(names[i]), data[i]);
                    else File.Delete(App.Config(names[i]));
                GUIPublic.gCurrentUserInfo = new UserLoginInfo();
            }
        }

        static Form Find(Func<Form, bool> kind)
        {
            try
            {
                foreach (Form f in Application.OpenForms)
                    if (f.Visible && kind(f)) return f;
            }
            catch (InvalidOperationException) { }
            return null;
        }

        static Form WaitFor(Func<Form, bool> kind)
        {
            Form found = null;
            App.Wait(() => (found = Find(kind)) != null, 30000, "dialog shown");
            return found;
        }

        /// <summary>
        /// Fills the named text boxes of the next dialog of type T and clicks its OK, on its thread.
        /// </summary>
        static Form Fill<T>(params string[] boxAndText) where T : Form
        {
            Form f = WaitFor(g => g is T);
            f.BeginInvoke(new MethodInvoker(() =>
            {
                for (int i = 0; i < boxAndText.Length; i += 2)
                    App.Field<TextBox>(f, boxAndText[i]).Text = boxAndText[i + 1];
                App.Field<Button>(f, "btnOK").PerformClick();
            }));
            return f;
        }

        /// <summary>
        /// Answers the next message box and returns its text.
        /// </summary>
        static string Box(DialogResult answer)
        {
            Form box = WaitFor(f => f.GetType().Name == "MessageBoxForm");
            string text = App.Field<string>(box, "msgbox_text");
            box.BeginInvoke(new MethodInvoker(() => box.DialogResult = answer));
            App.Wait(() => !box.Visible, 10000, "message box closed");
            return text;
        }

        /// <summary>
        /// Runs a main-window handler while play answers the dialogs it opens from this thread.
        /// </summary>
        static void Click(string handler, Action play)
        {
            Exception error = null;
            Thread t = new Thread(() => { try { play(); } catch (Exception e) { error = e; App.CloseDialogs(); } });
            t.IsBackground = true;
            t.Start();
            App.Click(handler);
            t.Join(30000);
            if (error != null) throw error;
        }

        /// <summary>
        /// A new start with user management on: the login dialog comes before the main window and
        /// gets each user name and password in turn; each refused one must show its message.
        /// </summary>
        static void StartAndLogIn(params string[] userAndPassword)
        {
            App.Stop();
            Exception error = null;
            Thread t = new Thread(() => { try { App.Start(); } catch (Exception e) { error = e; } });
            t.IsBackground = true;
            t.Start();
            for (int i = 0; i < userAndPassword.Length; i += 2)
            {
                Form login = WaitFor(g => g is Login);
                Assert.False(GUIPublic.frameWork.Visible);
                Fill<Login>("txtUserName", userAndPassword[i], "txtPassword", userAndPassword[i + 1]);
                if (i + 2 < userAndPassword.Length)
                {
                    Assert.Equal("The user name or the password is wrong.", Box(DialogResult.OK));
                    Assert.True(login.Visible);
                }
            }
            t.Join(40000);
            if (error != null) throw error;
        }

        static MenuItem Menu(string name)
        {
            return App.Run(() => App.Field<MenuItem>(GUIPublic.frameWork, name));
        }

        static void UserManagementOnWithTheDefaultAccount()
        {
            App.Ensure();
            if (!Menu("menuItemUseUserManagment").Checked)
                App.Click("menuItemUseUserManagment_Click");
            Assert.Contains("<useManagment>true</useManagment>", File.ReadAllText(App.Config(GUIPublic.settingsFileName)));
            File.Delete(App.Config(GUIPublic.UserSettingsFileName));
        }

        [Fact]
        public void WithManagementOnTheLoginComesFirstRefusesAWrongPasswordAndTheDefaultAccountGetsIn()
        {
            using (new Saved())
            {
                UserManagementOnWithTheDefaultAccount();
                StartAndLogIn("Admin", "wrong", "Admin", "123456");
                Assert.Equal("Admin", GUIPublic.gCurrentUserInfo.userName);
                Assert.Equal(UserAccountType.ENUM_ACCOUNT_ADMIN, GUIPublic.gCurrentUserInfo.UserLevel);
                Assert.True(Menu("menuItemUseUserManagment").Checked);
                Assert.True(Menu("menuItemUserManagermant").Visible && Menu("menuItemUserManagermant").Enabled);

                // Switched off: saved, and the next start opens the main window without a login.
                App.Click("menuItemUseUserManagment_Click");
                Assert.False(Menu("menuItemUserManagermant").Visible);
                App.Start();
                Assert.False(BaseTerm.dsrterm.settings.useManagment);
                Assert.False(Menu("menuItemUseUserManagment").Checked);
            }
        }

        [Fact]
        public void AnAddedUserIsReadBackOnANewStartAndAnOperatorCannotReachTheAdministratorsActions()
        {
            using (new Saved())
            {
                UserManagementOnWithTheDefaultAccount();
                StartAndLogIn("Admin", "123456");
                Click("menuItemUserManagermant_Click", () =>
                {
                    // The user type offered first is an operator ("Users").
                    Fill<frmUserManagement>("txtAddName", "oper1", "txtAddPwd", "pw1", "txtAddPwd2", "pw1");
                    Assert.Equal("New User Add Successfully.", Box(DialogResult.OK));
                });

                StartAndLogIn("oper1", "pw1");
                string file = File.ReadAllText(App.Config(GUIPublic.UserSettingsFileName));
                Assert.Contains(">oper1<", file);
                Assert.DoesNotContain(">pw1<", file);
                Assert.Equal(UserAccountType.ENUM_ACCOUNT_OPERATOR, GUIPublic.gCurrentUserInfo.UserLevel);
                Assert.False(Menu("menuItemUserManagermant").Enabled);
                Assert.False(Menu("menuItemUseUserManagment").Visible);
            }
        }

        [Fact]
        public void WebPublishAndLanguageAreSavedAndShownOnTheNextStart()
        {
            using (new Saved())
            {
                App.Ensure();
                bool web = !Menu("menuItemUseWebPublish").Checked;
                App.Click("menuItemUseWebPublish_Click");
                Assert.Equal(web, Menu("menuItemWEBPublishParam").Visible);
                string db = Path.Combine(Path.GetTempPath(), "web.mdb");
                Click("menuItemWEBPublishParam_Click", () => Fill<frmWebPublish>("txtDataBase", db));
                Click("menuItemLanguage_Click", () =>
                {
                    Form f = WaitFor(g => g is frmLanguage);
                    f.BeginInvoke(new MethodInvoker(() =>
                    {
                        ListBox list = App.Field<ListBox>(f, "lbxLanguage");
                        foreach (CultureInfo ci in list.Items)
                            if (ci.Name == "zh-TW") list.SelectedItem = ci;
                        App.Field<Button>(f, "btnOK").PerformClick();
                    }));
                    // Restart later: the language is saved already.
                    Assert.Contains("Restart now?", Box(DialogResult.Cancel));
                });

                App.Start();
                Assert.Equal(web, Menu("menuItemUseWebPublish").Checked);
                Assert.Equal(db, BaseTerm.dsrterm.settings.strWebPublishDataBase);
                Assert.Equal("zh-TW", BaseTerm.dsrterm.settings.Language);
            }
        }

        [Fact]
        public void TheStartWritesTheDsrfFileAssociationAndKeepsRegisterHidden()
        {
            Registry.ClassesRoot.DeleteSubKeyTree(".dsrf", false);
            Registry.ClassesRoot.DeleteSubKeyTree("DSRF_FileType", false);
            App.Start();
            Assert.Equal("DSRF_FileType", Registry.ClassesRoot.OpenSubKey(".dsrf").GetValue(""));
            Assert.Equal("dsr file Type", Registry.ClassesRoot.OpenSubKey("DSRF_FileType").GetValue(""));
            Assert.Equal("\"" + Application.ExecutablePath + "\" \"%1\"", Registry.ClassesRoot.OpenSubKey(@"DSRF_FileType\Shell\Open\Command").GetValue(""));
            // The licence check stays in force: Register is hidden as the code sets it.
            Assert.False(Menu("menuItemRegister").Visible);
        }
    }
}
