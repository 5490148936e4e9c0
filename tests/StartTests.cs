using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MapView.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartCreatesMySiteWithItsLocationPinAndCounts()
        {
            SilentImage.MainWindow window = App.Window;
            string site = Path.Combine(App.ImagesPath.Replace('\\', '/'), "My Site");

            Assert.True(Directory.Exists(Path.Combine(site, "Camera Location 1")));
            Assert.True(File.Exists(Path.Combine(site, "My Site.ini")));
            Assert.True(File.Exists(Path.Combine(site, "DefaultMap.jpg")));
            Assert.Contains("My Site", App.Control<ComboBox>("siteComboBox").Items.Cast<object>().Select(o => o.ToString()));
            Assert.Contains("Camera Location 1", App.Control<ListView>("cameraLocationList").Items.Cast<ListViewItem>().Select(i => i.Text));
            Assert.NotNull(App.Control<PictureBox>("mapPicBox").Image);

            StatusBar statusBar = App.Control<StatusBar>("statusBar");
            for (int i = 0; i < 100 && statusBar.Panels[3].Text != "Images:  0"; i++)
            {
                Thread.Sleep(20);
                Application.DoEvents();
            }
            Assert.Equal("Sites:  1", statusBar.Panels[1].Text);
            Assert.Equal("Locations:  1", statusBar.Panels[2].Text);
            Assert.Equal("Images:  0", statusBar.Panels[3].Text);
        }
    }
}
