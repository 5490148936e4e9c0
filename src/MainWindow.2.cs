/*
 * Starts the program, runs the main form, and reports fatal errors; the form picks a site folder
 * and shows its map, either as an offline picture or as an online page. Main calls SubMain, which
 * sets the data folder, syncs the database when it reports NeedsSync, offers to remove older
 * installs, runs MainWindow and then saves user preferences. Any exception that reaches the
 * handlers shows a dialog, tries to post a report and ends the process. The constructor picks a
 * bulletin page and hashes its text, and Load runs Initialize to build marker images and create or
 * choose a site. After that, changing the site combo box runs loadSite. The form keeps the current
 * site's name in currentSite and its state in the shared CurrentSite controller, and it checks
 * isWebConnected to choose between online and offline paths.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Data;
using System.Net;
using System.Text;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using SilentImageUtilities;
using System.Security;
using System.Security.Cryptography;
using SilentImageDialogs;
using System.Threading.Tasks;
using System.Security.Permissions;
using Microsoft.Win32;

namespace SilentImage
{
    using CalbemexData;

    public partial class MainWindow : System.Windows.Forms.Form
    {
        private SilentImageDialogs.AboutMapView amv = new SilentImageDialogs.AboutMapView();
        /// <summary>
        /// Card controller; Initialize gives it configAppPath before any site is set up.
        /// </summary>
        private CFController CFCard = new CFController();
        /// <summary>
        /// Shared site controller from Instance(). Every site read, write and setup in this form
        /// goes through it, and loadSite repoints it each time the combo box selection changes.
        /// </summary>
        private SilentImageDialogs.SiteController CurrentSite = SilentImageDialogs.SiteController.Instance();
        private string webNewLocationName = string.Empty;
        private string exportCensusDataFileName = string.Empty;

        /// <summary>
        /// Windows Forms needs the UI thread in a single-threaded apartment for COM-based features
        /// such as the clipboard, drag and drop and the embedded browsers.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Catches anything thrown synchronously while starting up, or after Application.Run
            // returns, and sends it to the same fatal handler as the event-based paths.
            try
            {
                // Both rendering settings must be applied before the first window is created;
                // SetCompatibleTextRenderingDefault throws if a window already exists.
                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                System.Windows.Forms.Application.DoEvents();

                // All real startup work is in SubMain so that the try block above covers it.
                SubMain();
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception e)
            {
                // The handler shows the error, then exits with code 1, so control does not return
                // here.
                HandleUnhandledException(e);
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        private static void SubMain()
        {
            // Non-UI thread exceptions come through the AppDomain event, and exceptions on the UI
            // message loop come through ThreadException. Both are hooked before any form exists,
            // so exceptions from the constructor's message loop are covered too.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
            System.Windows.Forms.Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(OnGuiUnhandedException);

            // The folder path is only combined here, not created; whatever uses the data directory
            // must cope with the folder being absent.
            var myDateApplicationData = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), @"Calbemex");
            // Connection strings that use |DataDirectory| resolve to the Calbemex folder under
            // roaming AppData. This must be set before the database is verified or synced below.
            AppDomain.CurrentDomain.SetData("DataDirectory", myDateApplicationData);

            // set the actual database file to be the same as the runtime database file to remove the need to change the database connection string in the MapView.config.xml
            SilentImage.Properties.Settings.Default["DatabaseConnectionString"] = SilentImage.Properties.Settings.Default["RunTimeDatabaseConnectionString"];
            // The CalbemexData library reads its own settings object, so both must get the same
            // run-time connection string.
            CalbemexData.Properties.Settings.Default["DatabaseConnectionString"] = SilentImage.Properties.Settings.Default["RunTimeDatabaseConnectionString"];

            //Check if database exists and that it is current
            var result = CalbemexData.DatabaseManager.Instance.VerifyDatabase(SilentImage.Properties.Settings.Default.DatabaseConnectionString, SilentImage.Properties.Settings.Default.CurrentDBVersion);
            // Only the NeedsSync result triggers a full sync; every other verification result lets
            // startup continue unchanged.
            if (result == CalbemexData.DatabaseManager.VerificationResult.NeedsSync)
            {
                var dataSync = new DatabaseSync();
                // The sync runs before preferences are loaded and before the window exists, so it
                // cannot use the form's progress dialog.
                dataSync.SyncAll(true);
            }
            // Creates the preferences singleton before the form constructor and Initialize read
            // from it.
            UserPrefs.GetInstance();
            // Runs before the window opens, so any uninstall prompts appear with no main form
            // behind them.
            uninstall();
            // Blocks until the main form closes.
            System.Windows.Forms.Application.Run(new MainWindow());
            // Preferences are saved only after a normal close. The fatal handler calls
            // Environment.Exit, so after a crash this line is never reached.
            UserPrefs.GetInstance().Save();
        }

        /// <summary>
        /// Uninstall previous version of MapView unless the user says OK to continue
        /// for backwards compatibility
        /// </summary>
        private static void uninstall()
        {
            // Any failure while enumerating or removing products is shown in a message box, and
            // startup then continues.
            try
            {
                // for each of the MapView versions installed on this computer
                foreach (Microsoft.Deployment.WindowsInstaller.ProductInstallation product in Microsoft.Deployment.WindowsInstaller.ProductInstallation.GetProducts(null, null,
                    Microsoft.Deployment.WindowsInstaller.UserContexts.Machine))
                {
                    // The test is a substring match on the app name over machine-wide products, so
                    // each match gets its own prompt. For each one, OK passes InstallState.Absent
                    // to ConfigureProduct to remove it, and Cancel leaves it installed.
                    if ((product.ProductName != null) && product.ProductName.Contains(GlobalFunctions.GetAppName()))
                    {
                        // unistall the previous version of MapView
                        if (DialogResult.OK == MessageBox.Show(String.Format("You have an older version of {0} installed. It is recommended that " +
                            "this be uninstalled before continuing. Click OK to uninstall {0} {1}",
                            product.ProductName, product.ProductVersion), GlobalFunctions.GetFullAppName(), MessageBoxButtons.OKCancel))
                        {
                            // uninstall the previous version of MapView
                            Microsoft.Deployment.WindowsInstaller.Installer.ConfigureProduct(product.ProductCode, 0,
                                Microsoft.Deployment.WindowsInstaller.InstallState.Absent, "");
                        }
                    }
                }
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
            {
                // Only the exception message is shown, and startup goes on to open the main
                // window.
                MessageBox.Show(String.Format("Uninstall failed\n\n{0}", ex.Message), GlobalFunctions.GetFullAppName());
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        /// <summary>
        /// ExceptionObject is typed as object because non-CLS exceptions can arrive, so it is
        /// passed on without a cast.
        /// </summary>
        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            HandleUnhandledException(e.ExceptionObject);
        }

        /// <summary>
        /// Raised for exceptions that escape event handlers on the UI thread.
        /// </summary>
        private static void OnGuiUnhandedException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            HandleUnhandledException(e.Exception);
        }

        /// <summary>
        /// Fatal path shared by Main and both event hooks: it shows a modal error dialog, makes one
        /// attempt to send a report, and ends the process. It never returns to its caller.
        /// </summary>
        private static void HandleUnhandledException(object o)
        {
            ErrorMessage errorMessage = new ErrorMessage(o);
            // ShowDialog blocks, so the report is sent only after the user dismisses the dialog.
            errorMessage.ShowDialog();

#pragma warning disable CA1031 // Do not catch general exception types
            // Every failure here, from building the query to the request itself, is swallowed, so
            // Exit below is always reached.
            try
            {
                // If the object is not an Exception, e is null and reading e.Message throws into
                // the empty catch, so no report is sent.
                Exception e = o as Exception;
                string result = "http://maps.trailcam.example/php/buckviewError.php?";
                // Each value is passed through WebUtility.UrlEncode, which returns null for null
                // input; a missing inner exception or OS version therefore adds an empty value
                // instead of failing. The report carries app name, version, OS, message, inner
                // exception text and stack trace.
                result += "app=" + WebUtility.UrlEncode(GlobalFunctions.GetAppName()) + "&version=" + WebUtility.UrlEncode(System.Windows.Forms.Application.ProductVersion) + "&os=" + WebUtility.UrlEncode(System.Environment.OSVersion?.ToString()) + "&type=" + WebUtility.UrlEncode(e.Message) + "&desc=" + WebUtility.UrlEncode(e.InnerException?.ToString()) + "&source=" + WebUtility.UrlEncode(e.StackTrace);
                WebRequest req = WebRequest.Create(result);
                // All data is in the query string; the POST has no body, and the response is
                // requested only to send the request and is then dropped.
                req.Method = "POST";
                req.GetResponse();
            }
            catch (Exception)
            {
            }
#pragma warning restore CA1031 // Do not catch general exception types
            // Environment.Exit ends every thread at once, from whichever thread the handler runs
            // on, and skips the preference save in SubMain.
            System.Environment.Exit(1);
        }        
        public MainWindow()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Notify toolbar renderer
            MapPaletteToolbar.Renderer = new BorderlessToolStripSystemRenderer();

            // Stops wheel scrolling over the site box from changing the selection, which would
            // otherwise run loadSite for every notch.
            siteComboBox.MouseWheel += new MouseEventHandler(siteComboBox_MouseWheel);
            
            // Set icon from embedded resource
            Icon = SilentImageUtilities.GlobalFunctions.GetAppIcon();
            
            // Set menu item text
            aboutMenu.Text = "&About MapView...";
            userGuide.ToolTipText = "Open the MapView user guide";
            siteLabel.Text = "MapView Site Map  ";
            
            setupKeywordMenu.Text = "Setup &Keywords...";
            searchButton.DropDownMenu = this.searchToolbarMenu;
            
            tabPage2.Text = "Quick Search";
            quickSearchLinkButton.LinkText = "Quick Search";
            exportCensusDataMenuItem.Visible = true;
            exportMenuItem.Visible = true;

            // The title comes from a constant, not from the assembly attributes that Initialize
            // reads later.
            this.Text = MapViewConstants.APPNAME;
            // Each button is placed 5 pixels right of the previous one's right edge, so these
            // three lines must stay in this order: map, quick search, buck pattern, news.
            this.quickSearchLinkButton.Left = this.mapLinkButton.Right + 5;   // Main Tool bar buttons distance
            this.buckPatternLinkButton.Left = this.quickSearchLinkButton.Right + 5;
            this.calbemexNewsLinkButton.Left = this.buckPatternLinkButton.Right+5;

            // The delegates are assigned, not added, so each button has exactly one click handler,
            // and setting it again replaces the old one.
            this.mapLinkButton.NotifyLinkButtonClicked = new SilentImageDialogs.MainNavigationLinkButton.LinkButtonClicked(mapLinkButton_LinkButtonClicked);
            this.quickSearchLinkButton.NotifyLinkButtonClicked = new SilentImageDialogs.MainNavigationLinkButton.LinkButtonClicked(quickSearchLinkButton_LinkButtonClicked);
            this.calbemexNewsLinkButton.NotifyLinkButtonClicked = new SilentImageDialogs.MainNavigationLinkButton.LinkButtonClicked(calbemexNewsLinkButton_LinkButtonClicked);
            this.buckPatternLinkButton.NotifyLinkButtonClicked = new SilentImageDialogs.MainNavigationLinkButton.LinkButtonClicked(buckPatternLinkButton_LinkButtonClicked);

            // The cursor file is looked up relative to the working directory. If loading fails,
            // mapLocCursor keeps whatever value it already had.
            try
            {
                mapLocCursor = new Cursor(LoadCursorFromFile(@"MAP_PIN.CUR"));
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch{}
#pragma warning restore CA1031 // Do not catch general exception types

            // Index 1 is the unselected pin and index 2 the selected pin, so the image list must
            // hold at least three images or this throws.
            MapPin = camLocationImgList.Images[1];
            SelMapPin = camLocationImgList.Images[2];

            // Setup map tool bar and postion
            Point p = MapPaletteToolbar.Location;
            p.X = this.Size.Width-MapPaletteToolbar.Size.Width+5;
            p.Y = 3;

            // The executable path leads to the folder that holds the local bulletin page.
            string calbemexApp = System.Windows.Forms.Application.ExecutablePath;
            if (calbemexApp[calbemexApp.Length-1] == '\\')
            {
                calbemexApp.Remove(calbemexApp.Length-1, 1);
            }
            // The local page web-html\bulletin.html beside the executable stays the URL unless a
            // reachable remote bulletin replaces it below.
            string appDir = Path.GetDirectoryName(calbemexApp);

            appDir += @"\web-html\bulletin.html";
            string url = appDir.ToString();

            string buckviewWebsite = "";
            // The permission covers the app's key under HKEY_LOCAL_MACHINE\Software, the same key
            // the try block opens.
            string regKey = $@"{Registry.LocalMachine.ToString()}\Software\Calbemex\{GlobalFunctions.GetAppName()}";
            RegistryPermission registryPermission = new
                    RegistryPermission(RegistryPermissionAccess.AllAccess,
                    regKey);
            
            // Assert stays in force only until RevertAssert in the finally block.
            registryPermission.Assert();

            try{
                // CreateSubKey opens the key, or creates it if missing, with write access; it
                // needs rights to HKEY_LOCAL_MACHINE, and if that fails the catch uses the default
                // bulletin address.
                Microsoft.Win32.RegistryKey registryKey =
                    Registry.LocalMachine.CreateSubKey(
                        $@"Software\Calbemex\{GlobalFunctions.GetAppName()}");               
                // GetValue returns null for a missing value. A value that is not a string makes
                // the cast throw, which the catch also turns into the default address.
                buckviewWebsite = (string)registryKey.GetValue("bulletinUrl");
                if (buckviewWebsite == null || buckviewWebsite == "") { buckviewWebsite = "http://bulletin.trailcam.example/bulletin_mapview.html"; }
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch{ 
                buckviewWebsite = "http://bulletin.trailcam.example/bulletin_mapview.html";
            }
#pragma warning restore CA1031 // Do not catch general exception types
            finally{
                // Calling Assert without first calling RevertAssert will cause an exception to be thrown.
                CodeAccessPermission.RevertAssert();
            }
                        
            // The remote page is used only when the connection check passes; otherwise the browser
            // shows the local file path built above.
            if(buckviewWebsite != null && DownloadManager.VerifyConnection())
            {
                url = buckviewWebsite;
                Random r = new Random();
                // Next(899999) yields 0 to 899998, so guidRef is always a six-digit number from
                // 100000 to 999998, which makes each load's URL different.
                int guidRef = r.Next(899999) + 100000;
                
                // Picks the separator from whether a query already exists: "page.html" becomes
                // "page.html?dummy=123456", and "page.html?a=1" becomes
                // "page.html?a=1&dummy=123456".
                if (url.IndexOf("?", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    url = url + "&dummy=" + guidRef.ToString(CultureInfo.CurrentCulture);
                }
                else
                {
                    url = url + "?dummy=" + guidRef.ToString(CultureInfo.CurrentCulture);
                }
                Assembly assembly = GetType().Assembly;
                // The dummy parameter always comes first, so "&" is always right for the major
                // version; for example, assembly version 3.2 adds "&version=3".
                url = url + "&version=" + assembly.GetName().Version.Major.ToString();
            }

            // Navigation and hashing are both best-effort; any failure leaves
            // newestBulletinBoardHashcode unchanged and the constructor still completes.
            try
            {
                calbemexWebBrowser.Navigate(url);
                
                // The page is fetched a second time, outside the browser, only to hash its text.
                if (isWebConnected)
                {

                    string content = null;

                    using (HttpWebResponse response = (HttpWebResponse)((HttpWebRequest)WebRequest.Create(url)).GetResponse())
                    {
                        using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                        {
                            content = sr.ReadToEnd();
                            sr.Close();
                        }
                        response.Close();
                    }

                    // An empty or missing body leaves the previous hash in place.
                    if (content != null && content.Length > 0)
                    {
                        SHA1CryptoServiceProvider sp1 = new SHA1CryptoServiceProvider();
                        ASCIIEncoding cdd = new ASCIIEncoding();
                        // ASCII encoding turns every non-ASCII character into '?', so pages that
                        // differ only in such characters hash the same.
                        byte[] dataToHash = cdd.GetBytes(content);
                        byte[] hashvalue = sp1.ComputeHash(dataToHash);

                        StringBuilder hashReturn = new StringBuilder(String.Empty);
                        // Each of the 20 SHA-1 bytes is written in decimal followed by a dash; for
                        // example, bytes 0x0A and 0xFF give "10-255-".
                        for (int i = 0; i < hashvalue.Length; i++)
                        {
                            hashReturn.AppendFormat("{0}-", Convert.ToInt32(hashvalue[i]));
                        }
                        string hashValueReturn = hashReturn.ToString();
                        // Only the hash string is kept, not the page content.
                        newestBulletinBoardHashcode = hashValueReturn;
                    }
                }
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception)
            {
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer's components container is released only on explicit disposal, not from
            // the finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void MainWindow_Load(object sender, System.EventArgs e)
        {
            // Skips all setup while the form is open in the designer, where Initialize would reach
            // into the registry, disk and network.
            if (!DesignMode)
            {
                // Progress dialogs are owned by this window from now on.
                ProgressDialog.Instance().ParentWindow = this;
                Initialize();
                // mbLoaded is set only after Initialize, and a drive path that arrived before then
                // is imported exactly once and then cleared.
                mbLoaded = true;
                if(mbImportDrivePath != null)
                {
                    importDrive(mbImportDrivePath);
                    mbImportDrivePath = null;
                }
                // Only a real Load event, which has a sender, can show the startup help; a direct
                // call with a null sender skips it.
                if (sender != null)
                {
                    // The preference defaults to "True". A stored string that is not a boolean
                    // makes Convert.ToBoolean throw a FormatException.
                    if (Convert.ToBoolean(UserPrefs.GetInstance().Get("ShowStartupHelp", true.ToString()), CultureInfo.InvariantCulture))
                    {
                        HelpDialog helpDialog = new HelpDialog();
                        helpDialog.ShowDialog(this);
                    }
                }
            }
        }

        /// <summary>
        /// Order matters: window state must be copied into CurrentSite before WriteSiteInformation,
        /// or the last splitter and selection changes are not saved.
        /// </summary>
        private void OnFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            WriteRegistrySettings();
            RetrieveSiteSpecificWindowPreferences();
            CurrentSite.WriteSiteInformation();
        }

        private void Initialize()
        {
            // Registry settings are read before the image path, current site and connection state
            // are used below.
            ReadRegistrySettings();

            //-- Setup location list image list
            // For online locations
            if (isWebConnected)
            {
                // Sets TLS 1.2 for every later request in the process, including the marker
                // downloads below and the online site page.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                CalbemexMapViewDataSet markerDataSet = new CalbemexMapViewDataSet();
                DataRow[] rows = null;
                markerDataSet.LoadMarkers();
                // An empty filter selects every current row, sorted by marker_type_id. Select
                // returns an array, which is empty when there are no markers.
                rows = markerDataSet.Marker_Type.Select("", "marker_type_id", DataViewRowState.CurrentRows);

                if (rows != null)
                {
                    // Get string for online marker locations
                    string onlineMarkerLocation = "https://maps.trailcam.example/images/";
                    // Index 0 of the online image list is always filled, either with the
                    // downloaded blank marker or with the built-in blank resource, and it serves
                    // locations with no marker type.
                    try
                    {
                        // Add a default marker for location with no marker type specified
                        using (WebResponse response = WebRequest.Create(onlineMarkerLocation + "blank.png").GetResponse())
                        {
                            Image tmpImage = System.Drawing.Image.FromStream(response.GetResponseStream());
                            locListViewOnlineImgList.Images.Add(tmpImage);
                        }
                    }
#pragma warning disable CA1031 // Do not catch general exception types
                    catch (Exception)
                    {
                        locListViewOnlineImgList.Images.Add(SilentImage.Properties.Resources.blank);
                    }
#pragma warning restore CA1031 // Do not catch general exception types

                    // Loop through all the marker types
                    foreach (DataRow curRow in rows)
                    {
                        try
                        {
                            // Add the online marker..
                            using (WebResponse response = WebRequest.Create(onlineMarkerLocation + curRow["marker_image"].ToString()).GetResponse())
                            {
                                Image tmpImage = System.Drawing.Image.FromStream(response.GetResponseStream());
                                locListViewOnlineImgList.Images.Add(tmpImage);
                            }

                            
                        }
#pragma warning disable CA1031 // Do not catch general exception types
                        catch (Exception)
                        {
                            // If there is any error, use the unselected pin instead..
                            locListViewOnlineImgList.Images.Add(SilentImage.Properties.Resources.unselected_pin_16bit_newest);                            
                        }
#pragma warning restore CA1031 // Do not catch general exception types
                    }
                }
            }
            
            //-- End of setup location list image list

            MapViewConstants.versionInfo = String.Format(CultureInfo.InvariantCulture, "Version: {0}", Application.ProductVersion);

            foreach (object attr in Assembly.GetExecutingAssembly().GetCustomAttributes(true))
            {
                AssemblyProductAttribute productAttribute = attr as AssemblyProductAttribute;
                if (productAttribute != null)
                {
                    StringBuilder descBuilder = new StringBuilder(productAttribute.Product);
                    // Everything up to and including the first space is dropped, so "Calbemex
                    // MapView" gives "MapView". A name without a space is kept whole.
                    int spaceBreak = productAttribute.Product.IndexOf(" ", StringComparison.InvariantCultureIgnoreCase);
                    if (spaceBreak != -1)
                    {
                        descBuilder = descBuilder.Remove(0, spaceBreak + 1);
                    }
                    MapViewConstants.productDesc = descBuilder.ToString();
                }
                AssemblyCopyrightAttribute copyrightAttribute = attr as AssemblyCopyrightAttribute;
                if (copyrightAttribute != null)
                {                    
                    MapViewConstants.copyright = copyrightAttribute.Copyright;
                }
            }

            // In the kiosk build the task pane starts hidden only if no vertical splitter position
            // was ever saved; "-1" is the default when the preference is absent.
            if (GlobalFunctions.GetMapViewVersion() == MapViewVersion.Kiosk && Convert.ToInt32(UserPrefs.GetInstance().Get("verticalsplitterloc", "-1"), CultureInfo.InvariantCulture) == -1)
            {
                taskPane.Visible = false;
            }
            
            // The pin icons and icon size must be on the controller before SetupSite or
            // AddLocation runs below.
            CFCard.ConfigAppPath = configAppPath;
            CurrentSite.PinIcon = MapPin;
            CurrentSite.SelectedPinIcon = SelMapPin;
            CurrentSite.SetIconSize(camLocationImgList.ImageSize);

            // bucky starts as the image root and gains the default site and location folders when
            // they have to be created.
            string bucky = calbemexImgPath;
            if (!Directory.Exists(calbemexImgPath))
            {
                // calbemexImgPath is concatenated directly with the site name, so it must end with
                // a backslash. For example, "C:\Img\" gives "C:\Img\My Site\My Site.ini".
                string initialLoadSite = String.Format(CultureInfo.InvariantCulture, "{0}\\{1}\\", "My Site", "Camera Location 1");
                bucky += initialLoadSite;
                // CreateDirectory builds every missing level at once: root, "My Site" and "Camera
                // Location 1".
                Directory.CreateDirectory(bucky);
                currentSite = "My Site";
                // The site file is named after its folder, here "{root}My Site\My Site.ini"; Close
                // releases the handle so the controller can write the file afterwards.
                File.Create(String.Format(CultureInfo.InvariantCulture, "{0}{1}\\{1}.ini", calbemexImgPath, currentSite)).Close();
                // A new site is set up, given its one location, given the current window state,
                // reset to no selection and an expanded splitter, and then written.
                CurrentSite.SetupSite(calbemexImgPath, currentSite);
                CurrentSite.AddLocation();
                RetrieveSiteSpecificWindowPreferences();
                CurrentSite.SelectedLocation = "";
                CurrentSite.IsSplitterCollapsed = false;
                CurrentSite.WriteSiteInformation();
            }
            else
            {
                // An existing root with no site folders gets the same default site and location as
                // a missing root.
                string[] dirs = Directory.GetDirectories(bucky);
                if ((dirs.Length == 0))
                {
                    string DefaultSiteName = String.Format(CultureInfo.InvariantCulture, "{0}\\{1}\\", "My Site", "Camera Location 1");
                    bucky += DefaultSiteName;
                    Directory.CreateDirectory(bucky);
                    currentSite = "My Site";
                    File.Create(String.Format(CultureInfo.InvariantCulture, "{0}{1}\\{1}.ini", calbemexImgPath, currentSite)).Close();
                    CurrentSite.SetupSite(calbemexImgPath, currentSite);
                    CurrentSite.AddLocation();
                    RetrieveSiteSpecificWindowPreferences();
                    CurrentSite.SelectedLocation = "";
                    CurrentSite.IsSplitterCollapsed = false;
                    CurrentSite.WriteSiteInformation();
                }
                else {
                    // With no remembered site, the first site folder that is not the favorites
                    // folder is chosen.
                    if ((currentSite == null) || (currentSite == ""))
                    {
                        // Begins with the formatted name of the first directory; the loop below
                        // moves on only while the name is the favorites folder.
                        string prevSite = GlobalFunctions.FormatName(dirs[0]);

                        // The loop skips entries whose formatted name is "My Favorite CALBEMEX
                        // Images" and settles on the first one that isn't. The first pass re-reads
                        // dirs[0]. If every entry has that name, it ends on that name.
                        for (int i = 0; (i < dirs.GetLength(0))&&(prevSite == "My Favorite CALBEMEX Images"); prevSite = GlobalFunctions.FormatName(dirs[i]), i++)
                        {
                        }

                        currentSite = prevSite;
                    }
                }
            }

            // open the database file
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            
            // Registers site folders found on disk with the database while the wait cursor shows.
            DatabaseSync syncService = new DatabaseSync();
            // sync the sites on all disks with database
            syncService.SyncNewSites();

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            // Setup runs again for whichever site was chosen, even if it was just created above.
            CurrentSite.SetupSite(calbemexImgPath, currentSite);
            // Map and window settings are restored only when the chosen site's folder exists;
            // otherwise the site keeps no map until one is chosen.
            if (Directory.Exists(String.Format(CultureInfo.InvariantCulture, "{0}\\{1}\\", calbemexImgPath, currentSite)))
            {
                string fileName = String.Format(CultureInfo.InvariantCulture, "{0}{1}\\{1}.ini", calbemexImgPath, currentSite);
                // A site folder without its .ini file gets a fresh one, plus a "Camera Location 1"
                // folder if it has no subfolders, and then default window settings.
                if (!File.Exists(fileName))
                {
                    File.Create(fileName).Close();
                    if (Directory.GetDirectories(calbemexImgPath + currentSite).Length == 0)
                    {
                        Directory.CreateDirectory(calbemexImgPath + currentSite + "\\Camera Location 1");
                        CurrentSite.AddLocation();
                    }
                    RetrieveSiteSpecificWindowPreferences();
                    CurrentSite.SelectedLocation = "";
                    CurrentSite.IsSplitterCollapsed = false;
                    CurrentSite.WriteSiteInformation();
                }

                // Site information must be read before the stored splitter and selection can be
                // applied.
                CurrentSite.ReadSiteInformation();
                ApplySiteSpecificWindowPreferences();
                // A site without a stored map path gets the default map.
                if (CurrentSite.MapPath.Length == 0)
                {
                    setupDefaultMap();
                }
            }

            // Refilling the combo box selects currentSite, which raises SelectedIndexChanged and
            // runs loadSite for it.
            RefreshSites();
            // addCamTag picks which of the two map tools starts checked; exactly one of them is
            // checked.
            SelectBtn.Checked = !addCamTag;
            CameraLocation.Checked = addCamTag;
            // Subscribed only after the first site is loaded, so later view changes on the
            // controller refresh the location list.
            CurrentSite.ViewInfoChanged += new SilentImageDialogs.SiteController.ViewInfoChangedDelegate(RefreshLocations);
            
            // Platforms other than NT, or NT versions with minor number 0, get shorter toolbars;
            // for example, 6.0 is shrunk and 6.1 keeps its size.
            if (System.Environment.OSVersion.Platform != PlatformID.Win32NT || System.Environment.OSVersion.Version.Minor < 1)
            {
                toolBar.Size = new Size(toolBar.Size.Width, 30);
                MapPaletteToolbar.Size = new Size(MapPaletteToolbar.Size.Width, 24);
            }
            // The menu check mirrors the task pane's visibility, including when the kiosk rule
            // above hid it.
            if (taskPane.Visible)
            {
                taskPaneMenuItem.Checked = true;
            }
            else
            {
                taskPaneMenuItem.Checked = false;
            }

            // Keyword definition saves are observed for the rest of the form's life.
            KeywordDefinitions.Instance().KeywordDefinitionsSaved += new EventHandler(handleKeywordDefinitionsSaved);
        }

        /// <summary>
        /// Site and location counts are filled at once, while the image total is computed by an
        /// updater on a separate STA thread. That thread gets the site path, the status bar's
        /// window handle, the locations and panel index 3.
        /// </summary>
        public void FillStatusBar()
        {
            // sites must already be loaded by RefreshSites, or this throws.
            statusBar.Panels[1].Text = String.Format(CultureInfo.CurrentCulture, "Sites:  {0}", sites.Length);
            statusBar.Panels[2].Text = String.Format(CultureInfo.CurrentCulture, "Locations:  {0}", CurrentSite.NumberOfLocations());
            System.Threading.Thread thread = new System.Threading.Thread(new SiteImageCountUpdater(CurrentSite.SitePath, statusBar.Handle,CurrentSite.Locations.GetLocations(), 3).UpdateStatusTotal);
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Pushes the current site's saved state into the window: splitter visibility, splitter
        /// position and selected location.
        /// </summary>
        public void ApplySiteSpecificWindowPreferences()
        {
            // hide the splitter or show it if it is not hidden
            if (CurrentSite.IsSplitterCollapsed)
            {
                horizontalSplitter.ControlToHide.Hide();
            }
            else
            {
                horizontalSplitter.ControlToHide.Show();
            }

            // get the position of the horizontal splitter
            if (CurrentSite.HorizontalSplitterPosition > 0 && horizontalSplitter.SplitPosition != CurrentSite.HorizontalSplitterPosition)
            {
                horizontalSplitter.SplitPosition = CurrentSite.HorizontalSplitterPosition;
            }

            // An empty stored selection keeps whatever selectedLocation already holds.
            if (CurrentSite.SelectedLocation != "")
            {
                selectedLocation = CurrentSite.SelectedLocation;
            }
        }

        /// <summary>
        /// Pulls window state into the current site. Splitter values are read only while the first
        /// tab is shown, so other tabs never overwrite them.
        /// </summary>
        public void RetrieveSiteSpecificWindowPreferences()
        {
            if (mainTabControl.SelectedIndex == 0)
            {
                // set the splitter position
                if (!horizontalSplitter.IsCollapsed && horizontalSplitter.SplitPosition > 0)
                {
                    CurrentSite.HorizontalSplitterPosition = horizontalSplitter.SplitPosition;
                }

                CurrentSite.IsSplitterCollapsed = horizontalSplitter.IsCollapsed;
            }

            // set the selected location
            CurrentSite.SelectedLocation = selectedLocation;
        }

        ///<summary>
        ///Gets the sites from disk and dbase
        /// takes time to complete
        ///</summary>
        private void LoadSites()
        {
            sites = GlobalFunctions.FindAllSites(true );
        }

        /// <summary>
        /// Rebuilds the site list. sites receives the full list, while the combo box gets names
        /// from FindAllSites(false). If either step fails, Yes restarts the whole refresh
        /// recursively, and No asks the application to exit; Application.Exit returns, and the
        /// method then carries on. A name not found gives index -1 and clears the selection, and
        /// focus moves to the map panel afterwards.
        /// </summary>
        private void RefreshSites()
        {
            siteComboBox.Items.Clear();

            try
            {
                LoadSites();
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception exc)
            {                
                if (DialogResult.No == MessageBox.Show("Try Again?\nRefreshSites LoadSites"+Environment.NewLine+Environment.NewLine+exc.ToString(), GlobalFunctions.GetAppName(),MessageBoxButtons.YesNo))
                {
                    System.Windows.Forms.Application.Exit();
                }
                else
                {
                    RefreshSites();
                }
                
            }
#pragma warning restore CA1031 // Do not catch general exception types
            
            //Add offline sites to combo box
            try
            {
                // get the list of site names
                string[] siteNames = GlobalFunctions.FindAllSites(false );
                // add the sites to the site list
                siteComboBox.Items.AddRange(siteNames);
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception exc)
            {                
                if (DialogResult.No == MessageBox.Show("Try Again?\nRefreshSites FinaAllSites" + Environment.NewLine + Environment.NewLine + exc.ToString(), GlobalFunctions.GetAppName(), MessageBoxButtons.YesNo))
                {
                    System.Windows.Forms.Application.Exit();
                }
                else
                {
                    RefreshSites();
                }

            }
#pragma warning restore CA1031 // Do not catch general exception types
            
            //Select site
            siteComboBox.SelectedIndex = siteComboBox.FindStringExact(currentSite);
            mapPanel.Focus();
        }

        /// <summary>
        /// Shows an online site in the web view. It first tries a page path built from the working
        /// directory up to its first "SilentImage" folder. If that name is absent, IndexOf returns
        /// -1, Substring throws, and the empty catch leaves url empty, so the File.Exists test
        /// fails and the remote page is used.
        /// </summary>
        private async Task LoadOnlineSite()
        {
            string url = string.Empty;
#pragma warning disable CA1031 // Do not catch general exception types
            try
            {
                url = System.IO.Directory.GetCurrentDirectory().Substring(0, System.IO.Directory.GetCurrentDirectory().IndexOf("SilentImage", StringComparison.InvariantCultureIgnoreCase)) + "SilentImage\\MapViewWeb\\BuckView.htmXXX";
            }
            catch{}
#pragma warning restore CA1031 // Do not catch general exception types
            if (!File.Exists(url))
            {
                url = "http://maps.trailcam.example/BuckView.htm";
            }

#pragma warning disable CA1031 // Do not catch general exception types
            try
            {
                if (isWebConnected)
                {                    
                    // A fresh GUID per load makes every URL different, alongside app name, version
                    // and OS text.
                    url = String.Format(CultureInfo.CurrentCulture, "{0}?app={1}&appVersion={2}&os={3}&guid={4}", url, GlobalFunctions.GetAppName(), Application.ProductVersion, Environment.OSVersion.VersionString, Guid.NewGuid());
                    // CoreWebView2 stays null until this initialization completes, so Navigate can
                    // only follow the await.
                    await webView21.EnsureCoreWebView2Async();
                    webView21.CoreWebView2.Navigate(url);
                }
                else
                {
                    MessageBox.Show("Unable to find an internet connection. The map could not be updated.", GlobalFunctions.GetAppName(),
                        MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                // Only the message is shown; the web view stays in whatever state it reached.
                MessageBox.Show(ex.Message);
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        /// <summary>
        /// Every selection change, including the one set by RefreshSites, reloads the site.
        /// </summary>
        private void siteComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            loadSite();
        }

        /// <summary>
        /// Switches the form to the site selected in the combo box: tools are reset, the outgoing
        /// site's state is saved, the new site is set up and synced, and online or offline display
        /// is chosen.
        /// </summary>
        private void loadSite()
        {
            addCamTag = false;
            SelectBtn.Checked = true;
            CameraLocation.Checked = false;
            placeCameraMarkerButton.Checked = false;
            placeCameraMarkerMenuItem.Checked = false;
            addLocationButton.Enabled = true;

            // These two calls must stay before currentSite changes below, or the old site's window
            // state would be saved into the new site.
            RetrieveSiteSpecificWindowPreferences();
            CurrentSite.WriteSiteInformation();

            // A cleared selection gives null here, and the paths below then point at the image
            // root itself.
            currentSite = (string)siteComboBox.SelectedItem;
            // The folder is created if missing, so the check that follows normally passes.
            if (!Directory.Exists(String.Format(CultureInfo.InvariantCulture, "{0}{1}", calbemexImgPath, currentSite)))
            {
                Directory.CreateDirectory(String.Format(CultureInfo.InvariantCulture, "{0}{1}", calbemexImgPath, currentSite));
            }
            if (Directory.Exists(String.Format(CultureInfo.InvariantCulture, "{0}{1}", calbemexImgPath, currentSite)))
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                CurrentSite.SetupSite(calbemexImgPath, currentSite);
                // The database sync works by site id, which exists only after SetupSite.
                currentSiteId = CurrentSite.SiteId;
                DatabaseSync sync = new DatabaseSync();
                sync.SyncSite(currentSiteId, false);
                
                string fileName = String.Format(CultureInfo.InvariantCulture, "{0}{1}\\{1}.ini", calbemexImgPath, currentSite);
                // Same recovery as in Initialize: a missing .ini file gets a default location and
                // default window settings.
                if (!File.Exists(fileName))
                {
                    File.Create(fileName).Close();
                    if (Directory.GetDirectories(calbemexImgPath + currentSite).Length == 0)
                    {
                        Directory.CreateDirectory(calbemexImgPath + currentSite + "\\Camera Location 1");
                        CurrentSite.AddLocation();
                    }
                    RetrieveSiteSpecificWindowPreferences();
                    CurrentSite.SelectedLocation = "";
                    CurrentSite.IsSplitterCollapsed = false;
                    CurrentSite.WriteSiteInformation();
                }
                ApplySiteSpecificWindowPreferences();
                RefreshLocations();
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }

            // true means the offline map picture is used, and false means the online web view.
            bool allowedToUseSite = false; 
            
            //Check if site is online
            if (CurrentSite.IsOnlineSite)
            {   
                if (isWebConnected)
                {
                    // Not awaited: the call returns at its first incomplete await and loadSite
                    // carries on, so allowedToUseSite stays false and the web view is shown.
                    LoadOnlineSite();
                    

                }
                else
                {
                    // Answering Yes switches an online site to its offline map; No leaves no map
                    // shown, since the web view is not loaded either.
                    allowedToUseSite = DialogResult.Yes == MessageBox.Show(String.Format("{0} is unable to " +
                            "find an internet connection. You may continue using {0} in \"Offline Mode\" but most " +
                            "mapping features will not function properly. Would you like to switch to " +
                            "\"Offline Mode\"?", GlobalFunctions.GetAppName()), GlobalFunctions.GetAppName(),
                            MessageBoxButtons.YesNo);
                }
            }
            else
            {
                allowedToUseSite = true;
            }
        
            // check that map picture is available
            if (allowedToUseSite == true)
            {
                // ReadSiteInformation returns the stored map path; an empty or null path gets the
                // default map.
                string mapPath = CurrentSite.ReadSiteInformation();
                if (mapPath != null && mapPath.Length > 0)
                {
                    LoadMapPictureBox(mapPath);
                    SelectBtn.Enabled = true;
                    CameraLocation.Enabled = true;
                }
                else
                {
                    setupDefaultMap();
                }
            }

            // Nothing selected shows the background image. A selected site shows either the map
            // picture (offline) or the web view (online), never both.
            BackgroundImagePictureBox.Visible = siteComboBox.SelectedIndex < 0;
            mapPicBox.Visible = siteComboBox.SelectedIndex >= 0 & allowedToUseSite;
            pnlSiteLabelToolbar.Visible = mapPicBox.Visible;
            webView21.Visible = siteComboBox.SelectedIndex >= 0 && !allowedToUseSite;            
            
            if(allowedToUseSite)
            {
                // The link text offers the other mode, and the location list uses the matching
                // marker image list: local pins offline, downloaded markers online.
                toggleOnlineLinkLabel.Text = "Use online map";
                cameraLocationList.SmallImageList = this.locListViewImgList;
            }
            else
            {
                toggleOnlineLinkLabel.Text = "Use offline map";
                cameraLocationList.SmallImageList = this.locListViewOnlineImgList;
            }
            loadMapSiteLabel.Visible = allowedToUseSite;
            loadMapToolbarButton.Visible = allowedToUseSite;

            // Convert.ToString turns a null selection into an empty label.
            siteLabel.Text = Convert.ToString(siteComboBox.SelectedItem, CultureInfo.CurrentCulture);
        }

        private void siteComboBox_MouseWheel(object sender, System.EventArgs e)
        {
            // this action is to remove the mouse wheel event handler
            ((System.Windows.Forms.HandledMouseEventArgs)e).Handled = true;
        }

        /// <summary>
        /// Replaces the picture box image with the map at mapPath, but only for offline sites or
        /// when there is no connection. A missing file leaves the box empty yet shown, with the map
        /// tools enabled.
        /// </summary>
        private void LoadMapPictureBox(string mapPath)
        {
            //Check if site is offline
            if (!CurrentSite.IsOnlineSite || !isWebConnected)
            {
                //Dispose the image to free memory and possibly free file access
                if (mapPicBox.Image != null)
                {
                    // Disposing the old image first releases its memory before the new map is
                    // loaded.
                    mapPicBox.Image.Dispose();
                    mapPicBox.Image = null;
                }
                try
                {
                    //Make sure map exists
                    if (System.IO.File.Exists(mapPath))
                    {
                        //Associate the image with the picture box
                        // Mono's libgdiplus draws 24-bit pictures (such as JPEG maps) on the
                        // screen as black; a 32-bit copy draws, and leaves the file free.
                        using (Image fileImage = System.Drawing.Image.FromFile(mapPath))
                        {
                            // The copy is made inside the using block, so the file is closed as
                            // soon as the copy exists.
                            mapPicBox.Image = new Bitmap(fileImage);
                        }
                    }

                    mapPicBox.Show();
                    mapPicBox.Refresh();

                    SelectBtn.Enabled = true;
                    CameraLocation.Enabled = true;

                }
#pragma warning disable CA1031 // Do not catch general exception types
                catch (OutOfMemoryException)
                {
                    // Image.FromFile throws OutOfMemoryException for unreadable or unsupported
                    // image files, so this is reported as a bad map; other exceptions are not
                    // caught here.
                    MessageBox.Show(String.Format(CultureInfo.CurrentCulture, "Error loading map {0}\n\nCause: {1}",
                        Path.GetFileName(mapPath),
                        "The map has been corrupted or is an invalid file type."),
                        MapViewConstants.APPNAME);
                }
#pragma warning restore CA1031 // Do not catch general exception types
            }
        }
    }
}
