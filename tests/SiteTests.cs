/*
 * Runs the main window's new-site menu handler through reflection while a queued answer fills in
 * the modal site-name dialog and confirms it. It then checks the site's settings file, its first
 * camera location folder and the combo box selection. Repeating the same name must bring up a
 * message box about a unique site name instead.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SilentImageDialogs;
using Xunit;

namespace MapView.Tests
{
    public class SiteTests
    {
        [Fact]
        public void CreateSiteMakesFolderIniLocationAndSelectsIt()
        {
            SilentImage.MainWindow window = App.Window;
            using (Dialogs dialogs = new Dialogs().Then<newSiteDlg>(d => { d.SiteName = "North Farm"; d.DialogResult = DialogResult.OK; }))
            {
                App.Call("newSiteMenu_Click", null, System.EventArgs.Empty);
                // Zero pending answers proves that the name dialog opened and took its answer.
                Assert.Equal(0, dialogs.Pending);
            }
            string site = App.ImagesPath.Replace('\\', '/') + "North Farm";
            Assert.True(File.Exists(site + "/North Farm.ini"));
            Assert.True(Directory.Exists(site + "/Camera Location 1"));
            Assert.Equal("North Farm", App.Control<ComboBox>("siteComboBox").SelectedItem);

            using (Dialogs dialogs = new Dialogs().Then<newSiteDlg>(d => { d.SiteName = "North Farm"; d.DialogResult = DialogResult.OK; }).Press("OK"))
            {
                App.Call("newSiteMenu_Click", null, System.EventArgs.Empty);
                Assert.Contains(dialogs.Texts, t => t.Contains("unique site name"));
            }
        }
    }
}
