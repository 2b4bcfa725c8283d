using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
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

        /// <summary>
        /// A dialog step for Answers: fills the named text boxes and clicks the dialog's OK.
        /// </summary>
        static Action<Form> Fill(params string[] boxAndText)
        {
            return f =>
            {
                for (int i = 0; i < boxAndText.Length; i += 2)
                    App.Field<TextBox>(f, boxAndText[i]).Text = boxAndText[i + 1];
                App.Field<Button>(f, "btnOK").PerformClick();
            };
        }

        /// <summary>
        /// A message box step for Answers: adds the box's text to shown and answers it.
        /// </summary>
        static Action<Form> Box(List<string> shown, DialogResult answer)
        {
            return f =>
            {
                shown.Add(App.Field<string>(f, "msgbox_text"));
                f.DialogResult = answer;
            };
        }

        /// <summary>
        /// A new start with user management on: the login dialog comes before the main window and
        /// gets each user name and password in turn; each refused one must show its message.
        /// </summary>
        static void StartAndLogIn(params string[] userAndPassword)
        {
            App.Stop();
            List<string> shown = new List<string>();
            int tries = 0;
            bool mainHidden = true, loginStays = true;
            Action<Form>[] steps = new Action<Form>[userAndPassword.Length / 2];
            // The login dialog: each try clicks OK; a refused one's message box is the next step
            // and is answered while the click waits for it.
            steps[0] = login =>
            {
                for (int i = 0; i < userAndPassword.Length; i += 2, tries++)
                {
                    mainHidden &= !GUIPublic.frameWork.Visible;
                    loginStays &= login.Visible;
                    Fill("txtUserName", userAndPassword[i], "txtPassword", userAndPassword[i + 1])(login);
                }
            };
            for (int i = 1; i < steps.Length; i++)
                steps[i] = Box(shown, DialogResult.OK);
            using (Answers.Do(steps))
                App.Start();
            Assert.Equal(userAndPassword.Length / 2, tries);
            Assert.True(mainHidden);
            Assert.True(loginStays);
            Assert.Equal(steps.Length - 1, shown.Count);
            foreach (string text in shown)
                Assert.Equal("The user name or the password is wrong.", text);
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
                // The user type offered first is an operator ("Users").
                List<string> shown = new List<string>();
                using (Answers.Do(Fill("txtAddName", "oper1", "txtAddPwd", "pw1", "txtAddPwd2", "pw1"), Box(shown, DialogResult.OK)))
                    App.Click("menuItemUserManagermant_Click");
                Assert.Equal(new[] { "New User Add Successfully." }, shown);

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
                using (Answers.Do(Fill("txtDataBase", db)))
                    App.Click("menuItemWEBPublishParam_Click");
                List<string> shown = new List<string>();
                // Restart later: the language is saved already.
                using (Answers.Do(f =>
                {
                    ListBox list = App.Field<ListBox>(f, "lbxLanguage");
                    foreach (CultureInfo ci in list.Items)
                        if (ci.Name == "zh-TW") list.SelectedItem = ci;
                    App.Field<Button>(f, "btnOK").PerformClick();
                }, Box(shown, DialogResult.Cancel)))
                    App.Click("menuItemLanguage_Click");
                Assert.Single(shown);
                Assert.Contains("Restart now?", shown[0]);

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
