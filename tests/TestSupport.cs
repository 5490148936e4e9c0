using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MapView.Tests
{
    /// <summary>
    /// Starts the program once per test run the way Main does (settings, database, preferences,
    /// then the main window and its Load) in the fresh HOME the test command gives it.
    /// </summary>
    internal static class App
    {
        private static SilentImage.MainWindow window;

        /// <summary>
        /// The status bar's site, location and image counts, and the site and location lists, as
        /// the first start left them (other tests add sites and locations later).
        /// </summary>
        public static string[] StartStatus;
        public static string[] StartSites;
        public static string[] StartLocations;

        public static string ImagesPath
        {
            get { return (string)Field("calbemexImgPath"); }
        }

        public static SilentImage.MainWindow Window
        {
            get
            {
                if (window == null)
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    string dataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Calbemex");
                    AppDomain.CurrentDomain.SetData("DataDirectory", dataDirectory);
                    SilentImage.Properties.Settings.Default["DatabaseConnectionString"] = SilentImage.Properties.Settings.Default["RunTimeDatabaseConnectionString"];
                    CalbemexData.Properties.Settings.Default["DatabaseConnectionString"] = SilentImage.Properties.Settings.Default["RunTimeDatabaseConnectionString"];
                    if (CalbemexData.DatabaseManager.Instance.VerifyDatabase(SilentImage.Properties.Settings.Default.DatabaseConnectionString, SilentImage.Properties.Settings.Default.CurrentDBVersion) == CalbemexData.DatabaseManager.VerificationResult.NeedsSync)
                    {
                        new CalbemexData.DatabaseSync().SyncAll(true);
                    }
                    SilentImageUtilities.UserPrefs.GetInstance().Set("ShowStartupHelp", false.ToString());
                    window = new SilentImage.MainWindow();
                    window.Show();
                    Application.DoEvents();
                    StatusBar statusBar = Control<StatusBar>("statusBar");
                    for (int i = 0; i < 200 && !statusBar.Panels[3].Text.StartsWith("Images:  ", StringComparison.Ordinal); i++)
                    {
                        System.Threading.Thread.Sleep(20);
                        Application.DoEvents();
                    }
                    StartStatus = new[] { statusBar.Panels[1].Text, statusBar.Panels[2].Text, statusBar.Panels[3].Text };
                    StartSites = Control<ComboBox>("siteComboBox").Items.Cast<object>().Select(o => o.ToString()).ToArray();
                    StartLocations = Control<ListView>("cameraLocationList").Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
                }
                return window;
            }
        }

        /// <summary>
        /// Reads a private field of the main window.
        /// </summary>
        public static object Field(string name)
        {
            return typeof(SilentImage.MainWindow).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Window);
        }

        public static T Control<T>(string name)
        {
            return (T)Field(name);
        }

        /// <summary>
        /// Calls a private method of the main window, as its menu, link or button does.
        /// </summary>
        public static object Call(string name, params object[] args)
        {
            MethodInfo method = typeof(SilentImage.MainWindow).GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length);
            object result = method.Invoke(method.IsStatic ? null : Window, args);
            Application.DoEvents();
            return result;
        }

        /// <summary>
        /// Selects a site in the site combo box (which loads it) and returns its folder.
        /// </summary>
        public static string SelectSite(string siteName)
        {
            Control<ComboBox>("siteComboBox").SelectedItem = siteName;
            Application.DoEvents();
            return ImagesPath + siteName;
        }
    }

    /// <summary>
    /// Answers the modal windows a handler opens: each expected window gets the next queued answer,
    /// which fills it in and closes it. A window nobody expected fails the test after it is closed.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        private readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
        private readonly Timer timer = new Timer();
        private readonly HashSet<Form> seen = new HashSet<Form>();

        public readonly List<string> Texts = new List<string>();

        public Dialogs()
        {
            foreach (Form form in Application.OpenForms)
            {
                this.seen.Add(form);
            }
            this.timer.Interval = 50;
            this.timer.Tick += this.OnTick;
            this.timer.Start();
        }

        /// <summary>
        /// Queues an answer for the next window of type T.
        /// </summary>
        public Dialogs Then<T>(Action<T> fill) where T : Form
        {
            this.answers.Enqueue(form => fill((T)form));
            return this;
        }

        /// <summary>
        /// Queues a click on the message box button whose text is given ("OK", "Yes", "No" ...).
        /// </summary>
        public Dialogs Press(string buttonText)
        {
            this.answers.Enqueue(form => Find<Button>(form).First(b => b.Text.Replace("&", string.Empty) == buttonText).PerformClick());
            return this;
        }

        public int Pending
        {
            get { return this.answers.Count; }
        }

        private void OnTick(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (this.seen.Contains(form) || !form.Visible || !form.Modal)
                {
                    continue;
                }
                this.seen.Add(form);
                // Mono's message box draws its text itself and keeps it in msgbox_text.
                FieldInfo messageText = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                string message = messageText != null ? (string)messageText.GetValue(form) : string.Join(" ", Find<Label>(form).Select(l => l.Text));
                this.Texts.Add(form.Text + ": " + message);
                if (this.answers.Count > 0)
                {
                    this.answers.Dequeue()(form);
                }
                else
                {
                    form.Close();
                }
            }
        }

        public static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                {
                    yield return (T)child;
                }
                foreach (T inner in Find<T>(child))
                {
                    yield return inner;
                }
            }
        }

        public void Dispose()
        {
            this.timer.Stop();
            this.timer.Dispose();
        }
    }
}
