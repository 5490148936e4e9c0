/*
 * Declares the state of the application's main form: the WinForms controls, menus, toolbars, image
 * lists and two WebView2 controls it shows, string fields for the current site, location and
 * paths, three user32 functions called through P/Invoke, and two read-only properties. The only
 * fields given a value here are the two message constants and mbLoaded, so every other field keeps
 * its language default until some method assigns it. CurrSite lets other classes read currentSite.
 * The private isWebConnected property runs a connection check on each read instead of keeping a
 * stored flag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SilentImage
{
    /// <summary>
    /// Main application window.
    /// </summary>
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Each control field is a reference that stays null until it is assigned. An event handler
        /// that reads one before then throws NullReferenceException.
        /// </summary>
        private StatusBar statusBar;
        private ToolBar toolBar;
        private MainMenu mainMenu;
        /// <summary>
        /// This is a const int, so it matches the int msg parameter of the SendMessage import below
        /// and is compiled into each place that uses it as a literal.
        /// </summary>
        private const int ccmDpiScale = 0x200C;		// Adjust to system DPI settings
        private MenuItem fileMenu;
        private MenuItem fileExitMenu;
        private MenuItem helpMenu;
        private XPanderControl.XPanderList taskPane;
        private XPanderControl.XPander cfCardTasks;
        private XPanderControl.XPander siteTasks;
        private SilentImageUtilities.CollapsibleSplitter verticalSplitter;
        private Panel rightPanel;
        private ToolBarButton importButton;
        private ToolBarButton searchButton;
        private System.Windows.Forms.ImageList toolBarImageList;
        private LinkLabel eraseCardLink;
        private Label label1;
        private LinkLabel previewImagesLink;
        private LinkLabel importImagesLink;
        private System.Windows.Forms.ContextMenu importToolbarMenu;
        private MenuItem cfCardImportMenu;
        private MenuItem folderImportMenu;
        private Label label3;
        private ComboBox siteComboBox;
        private LinkLabel createSiteLink;
        private ListView cameraLocationList;
        private Label label4;
        private ToolTip toolTips;
        private Button addLocationButton;
        private Button deleteLocationButton;
        private ColumnHeader nameHeader;
        private ColumnHeader imageCountHeader;
        private StatusBarPanel siteCountStatusPanel;
        private StatusBarPanel locationCountStatusBarPanel;
        private StatusBarPanel imageCountStatusBarPanel;
        private StatusBarPanel textStatusBarPanel;
        private ContextMenu cameraLocationContextMenu;
        private MenuItem locationViewImagesMenu;
        private MenuItem locationImportMenu;
        /// <summary>
        /// An IContainer holds the components that are added to it, and disposing the container
        /// disposes each of them. Components such as ToolTip, ImageList and ContextMenu can be
        /// passed a container when they are built.
        /// </summary>
        private IContainer components;
        private SilentImageUtilities.CollapsibleSplitter horizontalSplitter;
        private Panel mapPanel;
        private MenuItem Map;
        private MenuItem settings;
        private PictureBox mapPicBox;
        private LinkLabel deleteSiteLink;
        private ImageList camLocationImgList;
        private ImageList locListViewImgList;
        private MenuItem mapContextViewImages;
        private MenuItem mapContextImportImages;
        private Cursor mapLocCursor;
        private FolderBrowserDialog importFileBrowserDlg;
        private MenuItem menuItem1;
        private MenuItem removePin;
        private MenuItem locationCFImport;
        private MenuItem locationFolderImport;
        private Button otherLocationTasksButton;
        private ContextMenu searchToolbarMenu;
        private MenuItem SearchMenuItem;
        private MenuItem SearchImagesMenuItem;
        private MenuItem renameCurrentLocationMenu;
        private MenuItem menuItem7;
        private MenuItem menuItem8;
        private MenuItem menuItem11;
        private LinkLabel checkFreeSpaceLink;
        private MenuItem menuItem12;
        private MenuItem menuItem14;
        private MenuItem menuItem16;
        private ToolBarButton toolBarButton4;
        private Panel pnlSiteLabelToolbar;
        private Label siteLabel;
        private Panel panel1;
        private ToolBarButton eraseCfCard;
        private ToolBarButton userGuide;
        private Button viewImagesButton;
        private MenuItem viewMenuItem;
        private MenuItem taskPaneMenuItem;
        private ToolBarButton favoritesButton;
        private MenuItem viewFavoritesMenuItem;
        private MenuItem openFavoritesMenuItem;
        private MenuItem menuItem18;
        private MenuItem keywordsSeparatorMenuItem;
        private MenuItem menuItem2;
        private MenuItem placeCameraMarkerMenuItem;
        private MenuItem menuItem9;
        private Panel scrollingMapPanel;
        private MenuItem menuItem19;
        private MenuItem menuItem20;
        private MenuItem configureCameraMenuItem;
        private ToolBarButton changeCameraSettingsToolBarButton;
        private MenuItem changeImageDirectoryMenuItem;
        private MenuItem formatCFCardMenu;
        private Button runAction;
        private LinkLabel toggleOnlineLinkLabel;
        private WebBrowser calbemexWebBrowser;
        private TabControl mainTabControl;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private PictureBox BackgroundImagePictureBox;
        private Panel quickSearchTopPanelMapView;
        private FlowLayoutPanel quickSearchFlowLayoutPanel;
        private Label quickSearchDescriptionLabel;
        private ComboBox quickSearchKeywordComboBox;
        private Panel quickSearchTopPanelShared;
        private CheckBox breakdownQuickSearchCheckBox;
        private Label lineLabel;
        private Label breakdownQuickSearchLabel;
        private Panel topNavigationPanel;
        private SilentImageDialogs.MainNavigationLinkButton calbemexNewsLinkButton;
        private SilentImageDialogs.MainNavigationLinkButton quickSearchLinkButton;
        private SilentImageDialogs.MainNavigationLinkButton mapLinkButton;
        private Label label5;
        private Label currentlyViewingLabel;
        private ToolStrip MapPaletteToolbar;
        private ToolStripButton placeCameraMarkerButton;
        private ToolStripButton loadMapToolbarButton;
        private ToolStripButton viewImagesAtCurrentLocationButton;
        private ToolStripButton SelectBtn;
        private ToolStripButton CameraLocation;
        private ImageList locListViewOnlineImgList;
        private MenuItem preferredTempMenuItem;
        private MenuItem preferredTempFahrenheitMenuItem;
        private MenuItem preferredTempCelciusMenuItem;
        private MenuItem setterSeperatorMenuItem;
        private Panel logoPanel;
        private Panel leftPanel;
        private PictureBox pictureBox1;
        private MenuItem welcomeGuideMenuItem;
        private LinkLabel refreshQuickSearchLinkLabel;
        private Button refreshQuickSearchButton;
        private Panel searchButtonPanel;
        private TabPage tabPage4;
        private SilentImageDialogs.MainNavigationLinkButton buckPatternLinkButton;
        private MenuItem exportCensusDataMenuItem;
        private MenuItem checkForUpdatesMenu;
        private MenuItem exportMenuItem;
        private MenuItem exportTagDataMenuItem;
        private MenuItem changeSiteFolderMenuItem;
        /// <summary>
        /// Starts as null, so code that enumerates or indexes sites must check that it has been
        /// filled first.
        /// </summary>
        private string[] sites;
        private bool addCamTag;
        /// <summary>
        /// The string fields below all start as null. None of them is checked or set in the shown
        /// code.
        /// </summary>
        private string calbemexImgPath;
        private string calbemexImgPathName;
        private string currentSite;
        private string currentSiteId;
        private string selectedLocation;
        private string configAppPath;
        /// <summary>
        /// Both hashcode strings start as null. String equality treats two nulls as equal, so
        /// comparing them before either is set finds them the same.
        /// </summary>
        private string newestBulletinBoardHashcode;
        private string bulletinBoardHashcode;
        private string m_locationId;
        /// <summary>
        /// MapPin and SelMapPin hold Image objects, which own GDI+ resources. Replacing one without
        /// disposing the old image keeps that memory until the finalizer runs.
        /// </summary>
        private System.Drawing.Image MapPin;
        private System.Windows.Forms.LinkLabel loadMapSiteLabel;
        private Label xpNoticeLabel;
        private Button xpNoticeButton;
        private FlowLayoutPanel xpNoticePanel;
        private MenuItem importSiteMapMenuItem;
        /// <summary>
        /// These fields have no access modifier, so they default to private, the same as the fields
        /// marked private.
        /// </summary>
        XPanderControl.XPander locationTasks;
        MenuItem siteMenu;
        MenuItem currentSiteMenu;
        MenuItem menuItem3;
        MenuItem renameCurrentSiteMenu;
        MenuItem deleteCurrentSiteMenu;
        MenuItem menuItem6;
        MenuItem loadMapMenu;
        MenuItem mapCursorMenu;
        MenuItem newSiteMenu;
        MenuItem selectMarkerMenu;
        MenuItem placeCameraMenu;
        MenuItem menuItem13;
        MenuItem currentLocationMenu;
        MenuItem menuItem15;
        MenuItem deleteCurrentLocationMenu;
        MenuItem viewLocationImagesMenu;
        MenuItem searchLocationImagesMenu;
        MenuItem menuItem21;
        MenuItem importLocationMenu;
        MenuItem importLocationFromCfCardMenu;
        MenuItem importLocationFromFolderMenu;
        MenuItem menuItem25;
        MenuItem userGuideMenu;
        MenuItem menuItem28;
        MenuItem aboutMenu;
        MenuItem menuItem39;
        MenuItem menuItem40;
        MenuItem menuItem41;
        ComboBox locationComboBox;
        Label label2;
        LinkLabel viewLocationImagesLink;
        LinkLabel searchLocationImagesLink;
        MenuItem eraseCfCardMenu;
        Panel siteSearchMenu;
        MenuItem searchSiteMenu;
        MenuItem menuItem5;
        MenuItem setupKeywordMenu;
        MenuItem previewCfCardImagesMenu;
        MenuItem importCfCardImagesMenu;
        MenuItem cfCardMenu;
        ToolBarButton toolBarButton3;
        MenuItem menuItem4;
        Label label7;
        MenuItem addLocationMenu;
        private MenuItem forceSiteSyncMenuItem;
        /// <summary>
        /// WM_COPYDATA is the standard Windows message that passes a COPYDATASTRUCT, which points
        /// to a block of data, from one window to another, including across processes. The
        /// receiving window gets a copy of the data that is valid only while the message is being
        /// handled.
        /// </summary>
        private const int WM_COPYDATA = 0x4A;
        private Image SelMapPin;
        private MenuItem cleanupDataMenuItem;
        /// <summary>
        /// A bool field already defaults to false, so this initializer only states the starting
        /// value.
        /// </summary>
        private bool mbLoaded = false;


        private string mbImportDrivePath;
        private Microsoft.Web.WebView2.WinForms.WebView2 webView21;
        /// <summary>
        /// A short holds values from -32768 to 32767. Outside a checked context, adding past 32767
        /// wraps to a negative number.
        /// </summary>
        private short exportCensusDataImageCount;
        private Microsoft.Web.WebView2.WinForms.WebView2 buckPatternWebView2;
        private LinkLabel renameSiteLabel;

        /// <summary>
        /// Returns a message id from 0xC000 to 0xFFFF that is the same in every process registering
        /// the same string, which lets separate programs agree on one message. It returns 0 on
        /// failure, and because SetLastError is true, Marshal.GetLastWin32Error then gives the
        /// reason. CharSet.Auto marshals the string as Unicode on current Windows.
        /// </summary>
        [DllImport("user32", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern uint RegisterWindowMessage(string lpString);

        /// <summary>
        /// Loads a cursor from a .cur or .ani file and returns its handle, or IntPtr.Zero if the
        /// file cannot be loaded. The handle can be wrapped with new Cursor(IntPtr) to use it on a
        /// control.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr LoadCursorFromFile(String lpFileName);

        /// <summary>
        /// SendMessage is synchronous: it does not return until the target window procedure has
        /// handled the message. A bool parameter is marshalled by default as a 4-byte Win32 BOOL,
        /// so true arrives as 1 and false as 0.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, bool wParam, int lParam);

        /// <summary>
        /// Read-only, with no setter. It returns null until currentSite has been assigned, so
        /// callers must expect null before a site is chosen.
        /// </summary>
        public string CurrSite
        {
            get { return currentSite; }
        }

        /// <summary>
        /// Nothing is cached here: each read calls DownloadManager.VerifyConnection again and
        /// returns its result directly. Code that reads this property more than once pays the cost
        /// of the check each time.
        /// </summary>
        private bool isWebConnected
        {
            get
            {
                return SilentImageUtilities.DownloadManager.VerifyConnection();
            }
        }
    }
}
