/*
 * Checks what the first start in a fresh home folder leaves behind: a default site folder holding
 * one camera location, its settings file and default map, the site, location and status texts
 * App.Window captured before other tests changed them, and a loaded map image.
 */
using System.IO;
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
            Assert.Equal(new[] { "My Site" }, App.StartSites);
            Assert.Equal(new[] { "Camera Location 1" }, App.StartLocations);
            Assert.Equal(new[] { "Sites:  1", "Locations:  1", "Images:  0" }, App.StartStatus);
            Assert.NotNull(App.Control<PictureBox>("mapPicBox").Image);
        }
    }
}
