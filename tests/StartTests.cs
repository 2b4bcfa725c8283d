using System.IO;
using Xunit;

namespace BelvoRia.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainOpensTheMainWindowOnANewFolderAndCloses()
        {
            App.Start(newFolder: true);
            string title = App.Run(() => GUIPublic.frameWork.Text);
            Assert.Contains(GUIPublic.AppVersion, title);
            Assert.True(Directory.Exists(Path.Combine(App.Dir, "DSRTree", "Download")));
            App.Stop();
            Assert.False(App.Running);
            Assert.Null(App.MainError);
        }
    }
}
