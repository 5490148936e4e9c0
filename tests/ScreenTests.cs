/*
 * Exercises the window's help, preference and other remaining dialogs, and what a restart reads
 * back. Handlers are called by name through App.Call, dialogs are answered through queued Dialogs
 * actions, and stored settings are checked through the UserPrefs singleton. Many tests save
 * settings with WriteRegistrySettings, change the window by hand, and then call
 * ReadRegistrySettings to show that the saved values come back. Because the prefs are shared
 * between tests, several tests write a default state again at the end.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SilentImage;
using SilentImageDialogs;
using SilentImageUtilities;
using Xunit;

namespace MapView.Tests
{
    /// <summary>
    /// Issue 9: help, preferences and the remaining screens, and the restart of issue 2.
    /// </summary>
    public class ScreenTests
    {
        /// <summary>
        /// The prefs singleton is fetched on each use, which matters once the restart test has
        /// cleared its instance field.
        /// </summary>
        private static UserPrefs Prefs => UserPrefs.GetInstance();

        /// <summary>
        /// Selects the first tab and pumps messages so the change is handled before any asserts.
        /// </summary>
        private static void ShowMapTab()
        {
            App.Control<TabControl>("mainTabControl").SelectedIndex = 0;
            Application.DoEvents();
        }

        [Fact]
        public void AboutShowsProductVersionAndCopyrightCollectedAtStart()
        {
            SilentImage.MainWindow window = App.Window;
            Assembly program = typeof(SilentImage.MainWindow).Assembly;
            string product = program.GetCustomAttribute<AssemblyProductAttribute>().Product;
            // Filled from inside the dialog, where the label texts are read before the dialog is
            // closed.
            string[] labels = null;
            using (Dialogs dialogs = new Dialogs().Then<AboutMapView>(d => { labels = Dialogs.Find<Label>(d).Select(l => l.Text).ToArray(); d.Close(); }))
            {
                App.Call("aboutMenu_Click", null, EventArgs.Empty);
                // Pending of 0 shows that the queued action for the about box ran.
                Assert.Equal(0, dialogs.Pending);
            }
            // The product name loses its first word ("Calbemex MapView" shows "MapView").
            Assert.Contains(product.Substring(product.IndexOf(' ') + 1), labels);
            // The full product name must not appear, only the shortened one.
            Assert.DoesNotContain(product, labels);
            Assert.Contains("Version: " + Application.ProductVersion, labels);
            Assert.Contains(program.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright, labels);
        }

        [Fact]
        public void WelcomeGuideKeepsItsShowAtStartChoiceInThePrefsFile()
        {
            SilentImage.MainWindow window = App.Window;
            // The prefs are saved to this file under the user's application-data folder, and the
            // loop reads it back line by line.
            string prefsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Calbemex", "MapView.prefs");
            // Two passes, checking and then unchecking the box, so each pass opens with the value
            // the previous pass saved; the first pass expects the box to start unchecked.
            foreach (bool choice in new[] { true, false })
            {
                bool shownChecked = choice;
                using (Dialogs dialogs = new Dialogs().Then<HelpDialog>(d =>
                {
                    CheckBox showAtStart = Dialogs.Find<CheckBox>(d).Single();
                    shownChecked = showAtStart.Checked;
                    showAtStart.Checked = choice;
                    // The Close button is clicked as a user would click it, so the dialog's own
                    // button handling runs.
                    Dialogs.Find<Button>(d).Single(b => b.Text == "Close").PerformClick();
                }))
                {
                    App.Call("welcomeGuideMenuItem_Click", null, EventArgs.Empty);
                    Assert.Equal(0, dialogs.Pending);
                }
                // The box opens showing the stored choice, and the new one is stored and saved.
                Assert.Equal(!choice, shownChecked);
                Assert.Equal(choice.ToString(), Prefs.Get("ShowStartupHelp", null));
                // The saved line uses bool.ToString text, so the file holds True or False.
                Assert.Contains("ShowStartupHelp=" + choice, File.ReadAllLines(prefsFile));
            }
        }

        [Fact]
        public void UserGuideIsShippedBesideTheProgramAndHandedToTheDesktopHandler()
        {
            SilentImage.MainWindow window = App.Window;
            // The guide must sit in a Help folder beside the executable and contain an html tag.
            string guide = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Help", "UserGuide.html");
            Assert.Contains("<html", File.ReadAllText(guide), StringComparison.OrdinalIgnoreCase);

            // A stand-in desktop handler (first on the PATH) records what it is asked to open.
            string folder = Path.Combine(Path.GetTempPath(), "i9-handler-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string opened = Path.Combine(folder, "opened.txt");
            // The script writes its first argument and a newline into opened.txt. chmod makes it
            // executable, and its folder goes first on PATH so this xdg-open is found before any
            // other.
            File.WriteAllText(Path.Combine(folder, "xdg-open"), "#!/bin/sh\necho \"$1\" > '" + opened + "'\n");
            Process.Start("chmod", "+x " + Path.Combine(folder, "xdg-open")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", folder + Path.PathSeparator + path);
            try
            {
                using (Dialogs dialogs = new Dialogs())
                {
                    App.Call("userGuideMenu_Click", null, EventArgs.Empty);
                    // The handler runs in another process, so the loop waits up to 100 tries of 50
                    // ms, five seconds, until the file ends with a newline, which shows the write
                    // finished.
                    for (int i = 0; i < 100 && !(File.Exists(opened) && File.ReadAllText(opened).EndsWith("\n", StringComparison.Ordinal)); i++)
                    {
                        System.Threading.Thread.Sleep(50);
                    }
                    Assert.Empty(dialogs.Texts);
                }
            }
            finally
            {
                // PATH is restored even when the wait or an assert throws, so later tests use the
                // normal handler.
                Environment.SetEnvironmentVariable("PATH", path);
            }
            // Trim drops the newline the script wrote, and the handler must have been given the
            // guide's full path.
            Assert.Equal(Path.GetFullPath(guide), File.ReadAllText(opened).Trim());
        }

        [Fact]
        public void CheckForUpdatesSaysTheServerCouldNotBeReached()
        {
            SilentImage.MainWindow window = App.Window;
            using (Dialogs dialogs = new Dialogs().Press("OK"))
            {
                App.Call("checkForUpdatesMenu_Click", null, EventArgs.Empty);
                // Exactly one message must appear, and it reports that the server could not be
                // reached.
                Assert.Contains("could not reach the update server", Assert.Single(dialogs.Texts));
            }
        }

        [Fact]
        public void TaskPaneHidesAndShowsAndItsSectionsAndSplittersComeBackFromThePrefs()
        {
            SilentImage.MainWindow window = App.Window;
            ShowMapTab();
            Control pane = App.Control<Control>("taskPane");
            MenuItem menu = App.Control<MenuItem>("taskPaneMenuItem");
            // The menu item toggles the pane, and its check mark follows the pane's visibility.
            App.Call("taskPaneMenuItem_Click", null, EventArgs.Empty);
            Assert.False(pane.Visible);
            Assert.False(menu.Checked);
            App.Call("taskPaneMenuItem_Click", null, EventArgs.Empty);
            Assert.True(pane.Visible);
            Assert.True(menu.Checked);

            // A click on a section's caption bar collapses it, another expands it.
            XPanderControl.XPander siteTasks = App.Control<XPanderControl.XPander>("siteTasks");
            // OnMouseUp is protected, so it is called by reflection; the point (20, 10) lies in
            // the section's caption bar.
            MethodInfo mouseUp = typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic);
            Action clickCaption = () => mouseUp.Invoke(siteTasks, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 20, 10, 0) });
            clickCaption();
            Assert.False(siteTasks.IsExpanded);

            CollapsibleSplitter vertical = App.Control<CollapsibleSplitter>("verticalSplitter");
            CollapsibleSplitter horizontal = App.Control<CollapsibleSplitter>("horizontalSplitter");
            // Positions are set, saved, and then changed again, so only ReadRegistrySettings can
            // put 230 and 150 back.
            vertical.SplitPosition = 230;
            horizontal.SplitPosition = 150;
            App.Call("WriteRegistrySettings");
            // Expanded states are stored as bool.ToString text; the location section was never
            // collapsed, so it reads True.
            Assert.Equal(false.ToString(), Prefs.Get("SITETASKS_EXPANDED", null));
            Assert.Equal(true.ToString(), Prefs.Get("LOCATIONTASKS_EXPANDED", null));

            clickCaption();
            Assert.True(siteTasks.IsExpanded);
            vertical.SplitPosition = 200;
            horizontal.SplitPosition = 120;
            App.Call("ReadRegistrySettings");
            Assert.False(siteTasks.IsExpanded);
            Assert.True(App.Control<XPanderControl.XPander>("locationTasks").IsExpanded);
            Assert.Equal(230, vertical.SplitPosition);
            Assert.Equal(150, horizontal.SplitPosition);

            // The section is expanded and the settings written again so later tests start with it
            // open.
            siteTasks.Expand();
            App.Call("WriteRegistrySettings");
        }

        [Fact]
        public void PreferredTemperatureIsKeptAndReadBack()
        {
            SilentImage.MainWindow window = App.Window;
            MenuItem fahrenheit = App.Control<MenuItem>("preferredTempFahrenheitMenuItem");
            MenuItem celsius = App.Control<MenuItem>("preferredTempCelciusMenuItem");
            App.Call("preferredTempCelciusMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal("C", Prefs.Get("PREFERREDTEMPUNIT", null));
            Assert.True(celsius.Checked);
            Assert.False(fahrenheit.Checked);

            // The menus as a start leaves them without the preference; reading the prefs restores C.
            fahrenheit.Checked = true;
            celsius.Checked = false;
            App.Call("ReadRegistrySettings");
            Assert.True(celsius.Checked);
            Assert.False(fahrenheit.Checked);

            // Fahrenheit is chosen last, leaving F stored for the tests that follow.
            App.Call("preferredTempFahrenheitMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal("F", Prefs.Get("PREFERREDTEMPUNIT", null));
            Assert.True(fahrenheit.Checked);
            Assert.False(celsius.Checked);
        }

        [Fact]
        public void NavigationButtonsSwitchTabsShowTheSelectedOneAndTheTabIsKept()
        {
            SilentImage.MainWindow window = App.Window;
            ShowMapTab();
            TabControl tabs = App.Control<TabControl>("mainTabControl");
            MainNavigationLinkButton map = App.Control<MainNavigationLinkButton>("mapLinkButton");
            MainNavigationLinkButton hitList = App.Control<MainNavigationLinkButton>("quickSearchLinkButton");
            // Calls NotifyLinkButtonClicked with the button as sender, then pumps messages so the
            // tab change completes.
            Action<MainNavigationLinkButton> click = b => { b.NotifyLinkButtonClicked(b, null); Application.DoEvents(); };

            click(hitList);
            // The hit-list button shows tab 1 and marks itself selected while the map button is
            // cleared.
            Assert.Equal(1, tabs.SelectedIndex);
            Assert.True(hitList.Selected);
            Assert.False(map.Selected);
            App.Call("WriteRegistrySettings");
            // The chosen view is stored by name, QUICKSEARCH, rather than as a tab index.
            Assert.Equal("QUICKSEARCH", Prefs.Get("CHOSENVIEW", null));

            click(map);
            Assert.Equal(0, tabs.SelectedIndex);
            Assert.True(map.Selected);
            Assert.False(hitList.Selected);

            // Reading back restores the saved tab even though the map was shown in between.
            App.Call("ReadRegistrySettings");
            Assert.Equal(1, tabs.SelectedIndex);
            Assert.True(hitList.Selected);

            // The map is chosen and written last so later tests start on the map view.
            click(map);
            App.Call("WriteRegistrySettings");
        }

        [Fact]
        public void ErrorReportShowsTheError()
        {
            Exception error = new InvalidOperationException("I9 the map file is locked", new IOException("I9 inner"));
            // Runs once with an exception that carries an inner exception and once with a plain
            // string.
            foreach (object thrown in new object[] { error, "I9 a thrown string" })
            {
                string details = null;
                using (Dialogs dialogs = new Dialogs().Then<ErrorMessage>(d => { details = Dialogs.Find<TextBox>(d).Single().Text; d.Close(); }))
                {
                    // HandleUnhandledException shows the dialog this way, then ends the process.
                    new ErrorMessage(thrown).ShowDialog();
                    Assert.Contains(thrown is Exception ? error.Message : (string)thrown, Assert.Single(dialogs.Texts));
                }
                // For an exception, the details box holds the whole ToString text, inner exception
                // included; for a string, it holds the string itself.
                Assert.Contains(thrown is Exception ? error.ToString() : (string)thrown, details);
            }
        }

        [Fact]
        public void OlderVersionCheckAsksNothingWhenNoProductIsListed()
        {
            SilentImage.MainWindow window = App.Window;
            using (Dialogs dialogs = new Dialogs())
            {
                // With no older product listed, the uninstall check must finish without any
                // dialog.
                App.Call("uninstall");
                Assert.Empty(dialogs.Texts);
            }
        }

        [Fact]
        public void SetupWeatherDataReturnsTheAirportPickedInFindAndTheStartDate()
        {
            SilentImage.MainWindow window = App.Window;
            // The date picked in the dialog differs from today, so the result shows the picked
            // value was taken.
            DateTime start = new DateTime(2020, 5, 1);
            DateTime maxDate = DateTime.MinValue, opened = DateTime.MinValue;
            // Each action is posted with BeginInvoke so it runs once that dialog's modal loop is
            // running, not while the dialog is still being shown.
            using (Dialogs dialogs = new Dialogs()
                .Then<SetupWeatherDataDlg>(d => d.BeginInvoke(new Action(() =>
                {
                    DateTimePicker picker = Dialogs.Find<DateTimePicker>(d).Single();
                    maxDate = picker.MaxDate;
                    opened = picker.Value.Date;
                    picker.Value = start;
                    // Find... opens the airport dialog modally, so its queued action runs inside
                    // this click, and the setup dialog's OK is pressed only after that dialog
                    // closes.
                    Dialogs.Find<Button>(d).Single(b => b.Text == "Find...").PerformClick();
                    Dialogs.Find<Button>(d).Single(b => b.Text == "OK").PerformClick();
                })))
                .Then<FindAirportCodeDlg>(d => d.BeginInvoke(new Action(() =>
                {
                    // The first Find and the first OK each bring up a message, answered in turn by
                    // the two Press("OK") entries queued after the Then actions.
                    Dialogs.Find<TextBox>(d).Single().Text = "Denver";
                    Dialogs.Find<Button>(d).Single(b => b.Text == "Find").PerformClick();
                    Dialogs.Find<Button>(d).Single(b => b.Text == "OK").PerformClick();
                    // The row Find would list from the airport table; choosing it and OK return it.
                    ListView results = Dialogs.Find<ListView>(d).Single();
                    // A row is added by hand with the code in its first column, and the dialog
                    // returns that code once the row is selected and OK is pressed.
                    results.Items.Add(new ListViewItem(new[] { "DEN", "Denver International" }));
                    results.Items[0].Selected = true;
                    Dialogs.Find<Button>(d).Single(b => b.Text == "OK").PerformClick();
                })))
                .Press("OK")
                .Press("OK"))
            {
                using (SetupWeatherDataDlg setup = new SetupWeatherDataDlg())
                {
                    // A caller may preset today before showing the dialog.
                    setup.StartDate = DateTime.Today.ToString("d", System.Globalization.CultureInfo.CurrentCulture);
                    // The start date comes back as text and is parsed with the same culture it was
                    // written in.
                    Assert.Equal(DialogResult.OK, setup.ShowDialog(window));
                    Assert.Equal("DEN", setup.AirportCode);
                    Assert.Equal(start, DateTime.Parse(setup.StartDate, System.Globalization.CultureInfo.CurrentCulture));
                }
                Assert.Equal(0, dialogs.Pending);
                // Find without the Jet provider says so; OK without a chosen airport asks for one.
                Assert.Contains(dialogs.Texts, t => t.Contains("could not be looked up"));
                Assert.Contains(dialogs.Texts, t => t.Contains("Please find and choose an airport"));
            }
            // The picker allowed no date after today and opened on today, the value preset before
            // the dialog was shown.
            Assert.Equal(new[] { DateTime.Today, DateTime.Today }, new[] { maxDate, opened });
        }

        [Fact]
        public void ExitWritesThePrefsAndTheNextStartReopensSiteTabAndWindowSize()
        {
            SilentImage.MainWindow window = App.Window;
            const string site = "I9 Restart Ridge";
            // The site is created only when the combo box lacks it, so reruns reuse it.
            if (!App.Control<ComboBox>("siteComboBox").Items.Contains(site))
            {
                using (Dialogs dialogs = new Dialogs().Then<newSiteDlg>(d => { d.SiteName = site; d.DialogResult = DialogResult.OK; }))
                {
                    App.Call("newSiteMenu_Click", null, EventArgs.Empty);
                }
            }
            App.SelectSite(site);
            TabControl tabs = App.Control<TabControl>("mainTabControl");
            tabs.SelectedIndex = 1;
            window.WindowState = FormWindowState.Normal;
            // The normal window state is set first so the size is applied and can be saved.
            window.Size = new Size(900, 650);
            Application.DoEvents();

            // What File > Exit does before Application.Exit, then what Main does after the loop.
            App.Call("WriteRegistrySettings");
            App.Call("RetrieveSiteSpecificWindowPreferences");
            ((SiteController)App.Field("CurrentSite")).WriteSiteInformation();
            Prefs.Save();

            // Every saved value is then changed, so reading back shows it came from the file.
            App.SelectSite("My Site");
            tabs.SelectedIndex = 0;
            window.Size = new Size(700, 500);
            Application.DoEvents();

            // The next start reads the prefs file afresh.
            typeof(UserPrefs).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            // currentSite is a private field of the window, separate from the CurrentSite
            // controller used above, and must hold the saved site after the read.
            App.Call("ReadRegistrySettings");
            Assert.Equal(site, App.Field("currentSite"));
            Assert.Equal(1, tabs.SelectedIndex);
            Assert.Equal(FormWindowState.Normal, window.WindowState);
            Assert.Equal(new Size(900, 650), window.Size);

            // The window goes back to the map tab, maximized and on My Site, and this state is
            // written so later tests start from it.
            tabs.SelectedIndex = 0;
            window.WindowState = FormWindowState.Maximized;
            App.SelectSite("My Site");
            App.Call("WriteRegistrySettings");
        }
    }
}
