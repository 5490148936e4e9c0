/*
 * Drives the picture import paths of the running main window and checks the results on disk, in
 * the database and in the location list. Pictures are small JPEGs written by MakeJpeg, with a
 * camera comment in a COM segment. PictureFolder and MakeCard place them in numbered folders under
 * one Scratch folder, and a folder becomes the card by being set as the MEMORY_CARD_FOLDER_PREF,
 * which Dispose clears after each test. RunWizard advances wizards by pressing their private Next
 * button, waits for ImportDone and returns the progress page's error text. Tests that load
 * pictures share one site, created on first use by SelectImportSite, so they check counts taken
 * beforehand or their own file names.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SilentImage;
using SilentImageDialogs;
using SilentImageUtilities;
using Xunit;

namespace MapView.Tests
{
    /// <summary>
    /// Issue 6: loading pictures from a folder and from the memory card (the folder the
    /// MEMORYCARDFOLDER pref names), the card tasks, Configure Camera and autoplay.
    /// </summary>
    public class ImportTests : IDisposable
    {
        /// <summary>
        /// The site and location that every loading test writes into.
        /// </summary>
        private const string Site = "I6 Import Site";
        private const string Location = "Camera Location 1";
        /// <summary>
        /// Exact text GenerateFilenameForImport returns for a JPEG without the camera comment; it
        /// also appears as the cause in the import error text.
        /// </summary>
        private const string Refused = "Image was not taken with a CALBEMEX Camera, JPG comment not found.";
        /// <summary>
        /// Import-name prefix for the comment dt=2024-05-17 06:31:12. The date and time become
        /// 20240517_063112_ and go before the original name, so IMG_0001.JPG imports as
        /// 20240517_063112_IMG_0001.JPG.
        /// </summary>
        private const string Taken = "20240517_063112_";

        /// <summary>
        /// A per-run folder in temp, named with a GUID, so separate runs do not share files.
        /// </summary>
        private static readonly string Scratch = Path.Combine(Path.GetTempPath(), "i6-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Shared counter for PictureFolder and MakeCard; Interlocked.Increment gives each new
        /// folder its own number, as in f1, f2, card3.
        /// </summary>
        private static int folders;

        /// <summary>
        /// xUnit disposes the class after each test, so the card pref is cleared and a later test
        /// does not find an earlier test's card.
        /// </summary>
        public void Dispose()
        {
            UserPrefs.GetInstance().Set(GlobalFunctions.MEMORY_CARD_FOLDER_PREF, null);
        }

        /// <summary>
        /// Folder import through the full wizard. The two camera pictures are copied under their
        /// import names and recorded. The plain JPEG is refused, with its path and cause in the
        /// error text, and the location's count rises by two.
        /// </summary>
        [Fact]
        public void FolderImportCopiesRenamesRecordsAndShowsRefusal()
        {
            string location = SelectImportSite();
            // Picture count shown for the location before loading.
            int before = LocationCount();
            string source = PictureFolder("IMG_0001.JPG", "IMG_0002.JPG");
            MakeJpeg(Path.Combine(source, "IMG_0003.JPG"), null);
            string errors = null;
            App.Control<FolderBrowserDialog>("importFileBrowserDlg").SelectedPath = source;
            // OK accepts the folder browser, whose path is set beforehand; the wizard then takes
            // three Next presses.
            using (Dialogs dialogs = new Dialogs().Press("OK").Then<importWizard>(w => errors = RunWizard(w, 3, null)))
            {
                App.Call("folderImportMenu_Click", null, EventArgs.Empty);
                Assert.Equal(0, dialogs.Pending);
            }
            // Each error gives the source path, then a line break, a tab, Cause:, a tab and the
            // reason.
            Assert.Contains(Path.Combine(source, "IMG_0003.JPG") + "\r\n\tCause:\t" + Refused, errors);
            string[] expected = { Taken + "IMG_0001.JPG", Taken + "IMG_0002.JPG" };
            Assert.All(expected, name => Assert.True(File.Exists(Path.Combine(location, name)), name));
            Assert.False(File.Exists(Path.Combine(location, Taken + "IMG_0003.JPG")));
            // Assert.Subset checks only that the expected names are among the rows, because the
            // shared site keeps rows from other tests.
            Assert.Subset(new HashSet<string>(ImageRows()), new HashSet<string>(expected));
            Assert.Equal(before + 2, LocationCount());
        }

        /// <summary>
        /// The location menu opens the shorter wizard, where one good picture loads after two Next
        /// presses. A picture whose dt is not a date is reported and not copied. An empty folder
        /// stops with a message before any wizard opens.
        /// </summary>
        [Fact]
        public void LocationMenuImportUsesShortWizardAndRejectsEmptyFolder()
        {
            string location = SelectImportSite();
            int before = LocationCount();
            FolderBrowserDialog browser = App.Control<FolderBrowserDialog>("importFileBrowserDlg");
            browser.SelectedPath = PictureFolder("IMG_0011.JPG");
            using (Dialogs dialogs = new Dialogs().Press("OK").Then<ImportShortWizard>(w => Assert.Equal(string.Empty, RunWizard(w, 2, null))))
            {
                App.Call("LocationContextFolderImportMenu_Click", null, EventArgs.Empty);
                Assert.Equal(0, dialogs.Pending);
            }
            Assert.True(File.Exists(Path.Combine(location, Taken + "IMG_0011.JPG")));
            Assert.Contains(Taken + "IMG_0011.JPG", ImageRows());
            Assert.Equal(before + 1, LocationCount());

            // A picture whose import name cannot be made is reported and not copied.
            browser.SelectedPath = PictureFolder();
            // dt=yesterday passes the CALBEMEX check but cannot produce an import name.
            MakeJpeg(Path.Combine(browser.SelectedPath, "IMG_0012.JPG"), "CALBEMEX;v=1;dt=yesterday");
            // File count before this import, used to show that nothing was added.
            int files = Directory.GetFiles(location).Length;
            using (Dialogs dialogs = new Dialogs().Press("OK").Then<ImportShortWizard>(w => Assert.Contains("has no valid date/time", RunWizard(w, 2, null))))
            {
                App.Call("LocationContextFolderImportMenu_Click", null, EventArgs.Empty);
                Assert.Equal(0, dialogs.Pending);
            }
            Assert.Equal(files, Directory.GetFiles(location).Length);

            browser.SelectedPath = PictureFolder();
            // OK for the folder browser, then OK for the no-images message; no wizard is expected.
            using (Dialogs dialogs = new Dialogs().Press("OK").Press("OK"))
            {
                App.Call("LocationContextFolderImportMenu_Click", null, EventArgs.Empty);
                Assert.Contains(dialogs.Texts, t => t.Contains("No images or videos found in " + browser.SelectedPath));
            }
        }

        /// <summary>
        /// Card import lists only the DCIM folders that hold pictures, with their counts, and
        /// imports only the checked folder. With Erase card ticked on the summary and Yes given to
        /// the warning, it leaves the card empty, including camera.cfg and DCIM itself.
        /// </summary>
        [Fact]
        public void CardImportListsFoldersImportsCheckedOnesAndErasesCard()
        {
            string location = SelectImportSite();
            string card = MakeCard();
            string[] listed = null;
            string warning = null;
            using (Dialogs dialogs = new Dialogs().Then<importWizard>(w =>
                {
                    // The folder list sits on the wizard's importSource page.
                    ListView folderList = Dialogs.Find<ListView>(Dialogs.Find<importSource>(w).First()).First();
                    // Each entry reads name=count and is sorted, so the comparison ignores list
                    // order; 102EMPTY holds nothing and must not appear.
                    listed = folderList.Items.Cast<ListViewItem>().Select(i => i.Text + "=" + i.SubItems[1].Text).OrderBy(t => t).ToArray();
                    folderList.Items.Cast<ListViewItem>().First(i => i.Text == "100CALBE").Checked = true;
                    // the erase question comes while this answer runs: a timer of its own answers it
                    using (Dialogs erase = new Dialogs().Press("Yes"))
                    {
                        // Four Next presses, with the Erase card box ticked on the summary page
                        // before the last one.
                        RunWizard(w, 4, summary => Dialogs.Find<CheckBox>(summary).First(c => c.Text.StartsWith("Erase card")).Checked = true);
                        // The first window these inner answers met is the erase warning.
                        warning = erase.Texts.FirstOrDefault();
                    }
                }))
            {
                App.Call("importImagesLink_LinkClicked", null, null);
                Assert.Equal(0, dialogs.Pending);
            }
            Assert.Equal(new[] { "100CALBE=2", "101CALBE=1" }, listed);
            Assert.Contains("WARNING: Erasing your memory card", warning);
            // 0101 and 0102 from the checked 100CALBE are imported, and 0201 from the unchecked
            // 101CALBE is not.
            Assert.Equal(new[] { true, true, false }, new[] { "0101", "0102", "0201" }.Select(n => File.Exists(Path.Combine(location, Taken + "IMG_" + n + ".JPG"))));
            Assert.Empty(Directory.GetFileSystemEntries(card));
        }

        /// <summary>
        /// Preview opens a viewer titled Memory Card Pics/Vids that lists the card's three
        /// pictures, with camera.cfg left out; with no card folder it shows the no-card message.
        /// </summary>
        [Fact]
        public void PreviewOpensCardViewerOrSaysNoCard()
        {
            MakeCard();
            App.Call("previewImagesLink_LinkClicked", null, null);
            ImageViewer viewer = Application.OpenForms.OfType<ImageViewer>().First(v => v.Text == "Memory Card Pics/Vids");
            // The file list is a private field, reached through Private.
            Assert.Equal(3, Private<ListBox>(viewer, "fileListBox").Items.Count);
            viewer.Close();
            AssertNoCard("previewImagesLink_LinkClicked", null, null);
        }

        /// <summary>
        /// Erase Card empties DCIM but keeps files at the card's root, unlike Format in the next
        /// test, which empties the whole card.
        /// </summary>
        [Fact]
        public void EraseCardEmptiesPictureFolderOrSaysNoCard()
        {
            string card = MakeCard();
            AssertSays("The memory card was erased.", "eraseCardLink_LinkClicked", null, null);
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(card, "DCIM")));
            Assert.True(File.Exists(Path.Combine(card, "camera.cfg")));
            AssertNoCard("eraseCardLink_LinkClicked", null, null);
        }

        [Fact]
        public void FormatEmptiesWholeCardOrSaysNoCard()
        {
            string card = MakeCard();
            AssertSays("The memory card was formatted.", "formatCFCardMenu_Click", null, EventArgs.Empty);
            Assert.Empty(Directory.GetFileSystemEntries(card));
            AssertNoCard("formatCFCardMenu_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void CheckFreeSpaceReportsCardSpaceOrSaysNoCard()
        {
            MakeCard();
            // Only the start of the message is checked, because the free-space figure varies.
            AssertSays("Free space on the memory card:", "checkFreeSpaceLink_Click", null, EventArgs.Empty);
            AssertNoCard("checkFreeSpaceLink_Click", null, EventArgs.Empty);
        }

        /// <summary>
        /// With the pref naming a missing program, the handler reports that it is missing. With a
        /// real CameraConfig.exe, it starts exactly one new process, found by comparing the process
        /// lists from before and after, and that process is then killed. The finally block restores
        /// the pref and the controller's path even when a check fails.
        /// </summary>
        [Fact]
        public void ConfigureCameraStartsConfiguredProgramOrSaysItIsMissing()
        {
            // Read so that the main window exists before its CFCard field is fetched.
            SilentImage.MainWindow window = App.Window;
            CFController controller = (CFController)App.Field("CFCard");
            string configured = controller.ConfigAppPath;
            try
            {
                // Initialize hands the pref's path to the controller; done here as it does
                UserPrefs.GetInstance().Set(GUIGlobalFunctions.ConfigAppPathPref, Path.Combine(Scratch, "missing.exe"));
                controller.ConfigAppPath = GUIGlobalFunctions.GetConfigAppPath();
                AssertSays("The camera configuration program was not found", "configureCameraMenuItem_Click", null, EventArgs.Empty);

                // The program is looked for in a bin folder two levels above the test assembly's
                // folder; GetFullPath resolves the .. parts.
                string standIn = Path.Combine(Path.GetDirectoryName(typeof(ImportTests).Assembly.Location), "..", "..", "bin", "CameraConfig.exe");
                UserPrefs.GetInstance().Set(GUIGlobalFunctions.ConfigAppPathPref, Path.GetFullPath(standIn));
                controller.ConfigAppPath = GUIGlobalFunctions.GetConfigAppPath();
                // Ids of the processes already running it before the click, so only the newly
                // started one is left after Except.
                int[] running = StandInProcesses();
                App.Call("configureCameraMenuItem_Click", null, EventArgs.Empty);
                int[] started = StandInProcesses().Except(running).ToArray();
                Assert.Single(started);
                Process.GetProcessById(started[0]).Kill();
            }
            finally
            {
                UserPrefs.GetInstance().Set(GUIGlobalFunctions.ConfigAppPathPref, null);
                controller.ConfigAppPath = configured;
            }
        }

        /// <summary>
        /// A drive path sent in WM_COPYDATA opens the card import at once when the window has
        /// loaded. Before Load it is stored in mbImportDrivePath instead, and Load imports it once
        /// and then clears the field.
        /// </summary>
        [Fact]
        public void AutoplayDrivePathStartsCardImportNowOrAtLoad()
        {
            SelectImportSite();
            string card = MakeCard();
            string[] listed = null;
            // Records the folder names the wizard lists and then cancels it, so nothing is
            // imported.
            Action<importWizard> cancel = w =>
            {
                listed = Dialogs.Find<ListView>(Dialogs.Find<importSource>(w).First()).First().Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                w.DialogResult = DialogResult.Cancel;
            };
            using (Dialogs dialogs = new Dialogs().Then(cancel))
            {
                SendDrivePath(card);
                Assert.Equal(0, dialogs.Pending);
            }
            Assert.Contains("100CALBE", listed);

            // before Load the path is kept, and Load imports it once
            FieldInfo loaded = typeof(SilentImage.MainWindow).GetField("mbLoaded", BindingFlags.Instance | BindingFlags.NonPublic);
            // Clearing mbLoaded makes the window act as if Load had not run yet.
            loaded.SetValue(App.Window, false);
            listed = null;
            using (Dialogs dialogs = new Dialogs().Then(cancel))
            {
                SendDrivePath(card);
                // Still null: the path was stored, not acted on.
                Assert.Null(listed);
                Assert.Equal(card, App.Field("mbImportDrivePath"));
                // Load acts on the stored path, opening the wizard that the cancel answer closes.
                App.Call("MainWindow_Load", null, EventArgs.Empty);
                Assert.Equal(0, dialogs.Pending);
            }
            // Load subscribed the window a second time: the extra subscriptions come off again
            SiteController.Instance().ViewInfoChanged -= (SiteController.ViewInfoChangedDelegate)Delegate.CreateDelegate(typeof(SiteController.ViewInfoChangedDelegate), App.Window, "RefreshLocations");
            // CreateDelegate with the same target and method yields a delegate equal to the
            // subscribed one, so each -= removes one copy.
            KeywordDefinitions.Instance().KeywordDefinitionsSaved -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), App.Window, "handleKeywordDefinitionsSaved");
            Assert.True((bool)loaded.GetValue(App.Window));
            Assert.Contains("101CALBE", listed);
            Assert.Null(App.Field("mbImportDrivePath"));
        }

        /// <summary>
        /// Moving Back and then Next must rebuild the wizard's Parameters rather than add to them.
        /// After one of three pictures is unchecked, the list holds exactly the two checked paths,
        /// and the import copies only those.
        /// </summary>
        [Fact]
        public void StepsShareOneParameterLayoutAcrossBackAndNext()
        {
            string location = SelectImportSite();
            string source = PictureFolder("IMG_0021.JPG", "IMG_0022.JPG", "IMG_0023.JPG");
            string first = Path.Combine(source, "IMG_0021.JPG"), third = Path.Combine(source, "IMG_0023.JPG");
            // Joined with a backslash, matching the destination string the wizard stores.
            string destination = App.ImagesPath + Site + "\\" + Location;
            // The wizard is built directly rather than through a menu, so its pages are driven by
            // hand here.
            using (importWizard wizard = new importWizard("t", "c", source, false, App.ImagesPath, Site, Location, string.Empty))
            {
                wizard.Show();
                Application.DoEvents();
                ListView pictures = Dialogs.Find<ListView>(Dialogs.Find<importImages>(wizard).First()).First();
                // Two Next presses move past the picture list and fill Parameters.
                Click(wizard, "nextButton", "nextButton");
                // The layout is "1", the source folder, the picture count, each picture's path and
                // then the destination; with three pictures the destination sits at index 6 (3 +
                // 3).
                Assert.Equal(new object[] { "1", source, "3" }, wizard.Parameters.GetRange(0, 3).ToArray());
                Assert.Equal(destination, wizard.Parameters[6]);
                Click(wizard, "backButton", "backButton");
                pictures.Items.Cast<ListViewItem>().First(i => (string)i.Tag == Path.Combine(source, "IMG_0022.JPG")).Checked = false;
                Click(wizard, "nextButton", "nextButton");
                // With two pictures the destination moves to index 5 and the list has exactly six
                // items, so nothing from the first pass remains.
                Assert.Equal(new object[] { "1", source, "2", first, third, destination }, wizard.Parameters.ToArray());
                Assert.Contains("load 2 images/videos", Dialogs.Find<RichTextBox>(wizard).First().Text);
                // One more Next starts the import, which must report no errors.
                Assert.Equal(string.Empty, RunWizard(wizard, 1, null));
            }
            Assert.Equal(new[] { true, false, true }, new[] { "1", "2", "3" }.Select(n => File.Exists(Path.Combine(location, Taken + "IMG_002" + n + ".JPG"))));
        }

        /// <summary>
        /// GenerateFilenameForImport returns the import name for a camera picture and a fixed
        /// message otherwise. A missing or foreign comment gives Refused, and v=2 gives the version
        /// message.
        /// </summary>
        [Fact]
        public void ImportNameComesFromCameraCommentAndRefusalsUseExactStrings()
        {
            string folder = PictureFolder("IMG_0031.JPG");
            Assert.Equal(Taken + "IMG_0031.JPG", Metadata.GenerateFilenameForImport(Path.Combine(folder, "IMG_0031.JPG")));
            MakeJpeg(Path.Combine(folder, "plain.jpg"), null);
            Assert.Equal(Refused, Metadata.GenerateFilenameForImport(Path.Combine(folder, "plain.jpg")));
            MakeJpeg(Path.Combine(folder, "other.jpg"), "Created with an editor");
            Assert.Equal(Refused, Metadata.GenerateFilenameForImport(Path.Combine(folder, "other.jpg")));
            MakeJpeg(Path.Combine(folder, "newer.jpg"), "CALBEMEX;v=2;dt=2024-05-17 06:31:12");
            Assert.Equal("Image could not be loaded due to version incompatibility.", Metadata.GenerateFilenameForImport(Path.Combine(folder, "newer.jpg")));
        }

        #region Helpers

        /// <summary>
        /// Creates (once) and selects the site the tests load into; returns its location folder.
        /// </summary>
        private static string SelectImportSite()
        {
            SilentImage.MainWindow window = App.Window;
            // The site is created only on first use; later tests reuse it along with the pictures
            // already loaded there.
            if (!App.Control<ComboBox>("siteComboBox").Items.Contains(Site))
            {
                using (new Dialogs().Then<newSiteDlg>(d => { d.SiteName = Site; d.DialogResult = DialogResult.OK; }))
                {
                    App.Call("newSiteMenu_Click", null, EventArgs.Empty);
                }
            }
            App.SelectSite(Site);
            // Selecting the location and then pumping messages lets the window react before an
            // import starts.
            App.Control<ComboBox>("locationComboBox").SelectedItem = Location;
            Application.DoEvents();
            return Path.Combine(App.ImagesPath.Replace('\\', '/') + Site, Location);
        }

        private static int LocationCount()
        {
            // The second column of the location list holds the picture count; First throws if the
            // location is not listed.
            return int.Parse(App.Control<ListView>("cameraLocationList").Items.Cast<ListViewItem>().First(i => i.Text == Location).SubItems[1].Text);
        }

        /// <summary>
        /// A new folder holding camera JPEGs of the given names.
        /// </summary>
        private static string PictureFolder(params string[] names)
        {
            // For example Scratch/f4 for the fourth folder made in this run.
            string folder = Path.Combine(Scratch, "f" + Interlocked.Increment(ref folders));
            Directory.CreateDirectory(folder);
            foreach (string name in names)
            {
                // Every picture carries the comment that produces the Taken prefix.
                MakeJpeg(Path.Combine(folder, name), "CALBEMEX;v=1;dt=2024-05-17 06:31:12;temp=54F");
            }
            return folder;
        }

        /// <summary>
        /// Writes a small JPEG, with comment (when not null) in a COM segment after SOI.
        /// </summary>
        private static void MakeJpeg(string path, string comment)
        {
            // Encodes a 16×12 JPEG and writes its SOI bytes, then an optional COM segment, then
            // the rest. For the PictureFolder comment, which is 44 bytes, the length field holds
            // 46, written as 0x00 0x2E, because the length counts its own two bytes.
            byte[] jpeg;
            using (Bitmap bitmap = new Bitmap(16, 12))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Jpeg);
                jpeg = stream.ToArray();
            }
            using (FileStream file = File.Create(path))
            {
                file.Write(jpeg, 0, 2);
                // With null no COM segment is written, which gives a plain JPEG that import
                // refuses.
                if (comment != null)
                {
                    byte[] text = Encoding.ASCII.GetBytes(comment);
                    // The cast keeps the low byte of the length, and >> 8 supplies the high byte.
                    file.Write(new byte[] { 0xFF, 0xFE, (byte)((text.Length + 2) >> 8), (byte)(text.Length + 2) }, 0, 4);
                    file.Write(text, 0, text.Length);
                }
                file.Write(jpeg, 2, jpeg.Length - 2);
            }
        }

        /// <summary>
        /// A card (set as the MEMORYCARDFOLDER pref): DCIM\100CALBE with two pictures,
        /// DCIM\101CALBE with one, an empty DCIM\102EMPTY and a file at its root.
        /// </summary>
        private static string MakeCard()
        {
            string card = Path.Combine(Scratch, "card" + Interlocked.Increment(ref folders));
            // Creating DCIM/102EMPTY also creates the card and DCIM folders that the moves below
            // need.
            Directory.CreateDirectory(Path.Combine(card, "DCIM", "102EMPTY"));
            // The picture folders are made under Scratch and then moved into DCIM under the card's
            // folder names.
            Directory.Move(PictureFolder("IMG_0101.JPG", "IMG_0102.JPG"), Path.Combine(card, "DCIM", "100CALBE"));
            Directory.Move(PictureFolder("IMG_0201.JPG"), Path.Combine(card, "DCIM", "101CALBE"));
            File.WriteAllText(Path.Combine(card, "camera.cfg"), "interval=30");
            // Setting this pref is what makes the program treat the folder as the card.
            UserPrefs.GetInstance().Set(GlobalFunctions.MEMORY_CARD_FOLDER_PREF, card);
            return card;
        }

        /// <summary>
        /// Calls the handler answering Yes to its question and OK to what follows; one of the
        /// windows says text.
        /// </summary>
        private static void AssertSays(string text, string handler, params object[] args)
        {
            // The first window is answered by clicking its first button not labelled No, with the
            // & mnemonic removed, which picks Yes on a question or OK on a plain message; OK then
            // closes whatever follows.
            using (Dialogs dialogs = new Dialogs().Then<Form>(f => Dialogs.Find<Button>(f).First(b => b.Text.Replace("&", string.Empty) != "No").PerformClick()).Press("OK"))
            {
                App.Call(handler, args);
                Assert.Contains(dialogs.Texts, t => t.Contains(text));
            }
        }

        private static void AssertNoCard(string handler, params object[] args)
        {
            // A path under Scratch that is never created, so the handler finds no card.
            UserPrefs.GetInstance().Set(GlobalFunctions.MEMORY_CARD_FOLDER_PREF, Path.Combine(Scratch, "no-card"));
            AssertSays("No memory card found.", handler, args);
        }

        private static T Private<T>(object target, string name)
        {
            // GetField does not return private fields declared on base classes, so the loop climbs
            // the base types until one of them declares the name; the field must exist somewhere
            // in the chain.
            Type type = target.GetType();
            while (type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic) == null)
            {
                type = type.BaseType;
            }
            return (T)type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        private static void Click(WizardControl.Wizard wizard, params string[] buttons)
        {
            foreach (string button in buttons)
            {
                // Messages are pumped after each press so the page change finishes before the next
                // press.
                Private<Button>(wizard, button).PerformClick();
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Presses Next steps times (calling onSummary on the summary step before the last),
        /// waits for the import thread, returns the progress step's errors and presses Finish.
        /// </summary>
        private static string RunWizard(WizardControl.Wizard wizard, int steps, Action<importSummary> onSummary)
        {
            for (int i = 0; i < steps; i++)
            {
                // onSummary runs just before the loop's last Next, while the summary page is
                // showing.
                if (i == steps - 1 && onSummary != null)
                {
                    onSummary(Dialogs.Find<importSummary>(wizard).First());
                }
                Click(wizard, "nextButton");
            }
            // ImportDone is found by reflection on the runtime type, because the parameter is
            // declared as a plain Wizard.
            PropertyInfo done = wizard.GetType().GetProperty("ImportDone");
            // Waits up to 1500 × 20 ms, about thirty seconds, for the import thread.
            for (int i = 0; i < 1500 && !(bool)done.GetValue(wizard); i++)
            {
                Thread.Sleep(20);
                Application.DoEvents();
            }
            Assert.True((bool)done.GetValue(wizard), "the import thread did not finish");
            Application.DoEvents();
            // The errors are read before the final Next, which presses Finish.
            string errors = Private<TextBox>(Dialogs.Find<importProgress>(wizard).First(), "ErrorTextBox").Text;
            Click(wizard, "nextButton");
            return errors;
        }

        /// <summary>
        /// File names of the Image rows of the test site's location.
        /// </summary>
        private static List<string> ImageRows()
        {
            // Collects the file names of Image rows joined through Location and Site, matched by
            // the two names.
            List<string> names = new List<string>();
            using (SqlCeConnection conn = new SqlCeConnection(CalbemexData.Properties.Settings.Default.DatabaseConnectionString))
            using (SqlCeCommand command = new SqlCeCommand("SELECT i.file_name FROM Image i JOIN Location l ON i.location_id = l.location_id " +
                "JOIN Site s ON l.site_id = s.site_id WHERE s.site_name = @site AND l.location_name = @location", conn))
            {
                conn.Open();
                command.Parameters.AddWithValue("@site", Site);
                command.Parameters.AddWithValue("@location", Location);
                SqlCeDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    names.Add(reader.GetString(0));
                }
            }
            return names;
        }

        /// <summary>
        /// Ids of the running processes whose command line names CameraConfig.exe.
        /// </summary>
        private static int[] StandInProcesses()
        {
            // Each all-digit folder under /proc is a process id, and its cmdline file holds that
            // process's command line. A process that ends between the listing and the read raises
            // IOException and is skipped.
            return Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(d => d.All(char.IsDigit))
                .Where(d => { try { return File.ReadAllText("/proc/" + d + "/cmdline").Contains("CameraConfig.exe"); } catch (IOException) { return false; } })
                .Select(int.Parse).ToArray();
        }

        /// <summary>
        /// Hands the window a drive path in WM_COPYDATA, as autoplay's sending process does.
        /// </summary>
        private static void SendDrivePath(string drivePath)
        {
            // cbData counts one more than the string's length, to cover its terminating null.
            SilentImage.MainWindow.COPYDATASTRUCT data = new SilentImage.MainWindow.COPYDATASTRUCT { lpData = drivePath, cbData = drivePath.Length + 1 };
            // The structure is copied into unmanaged memory, and its address goes as lParam of
            // message 0x4A (WM_COPYDATA) straight into WndProc.
            IntPtr pointer = Marshal.AllocHGlobal(Marshal.SizeOf(data));
            Marshal.StructureToPtr(data, pointer, false);
            App.Call("WndProc", Message.Create(App.Window.Handle, 0x4A, IntPtr.Zero, pointer));
            // DestroyStructure frees the string marshalled into the block, so it must run before
            // FreeHGlobal releases the block itself.
            Marshal.DestroyStructure(pointer, typeof(SilentImage.MainWindow.COPYDATASTRUCT));
            Marshal.FreeHGlobal(pointer);
        }

        #endregion
    }
}
