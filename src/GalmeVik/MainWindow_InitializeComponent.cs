/*
 * Builds the main window's menus, toolbar, status bar and tabbed map, hit-list and web-view pages,
 * and wires their events to the form's handlers.
 */
namespace SilentImage
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel;
    using System.Timers;
    using System.IO;
    using System.Drawing.Printing;
    using Microsoft.Win32;

    using Microsoft.Deployment.WindowsInstaller;

    using XPanderControl;
    using WizardControl;
    using VirtualListView;
    using CalbemexData;

    using System.Collections.Generic;
    using System.Data.SqlClient;

    using System.Linq;

    public partial class MainWindow : System.Windows.Forms.Form
    {
        
        /// <summary>
        /// Layout stays suspended and initialization deferred until every property is set, so each
        /// container lays out once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.textStatusBarPanel = new System.Windows.Forms.StatusBarPanel();
            this.siteCountStatusPanel = new System.Windows.Forms.StatusBarPanel();
            this.locationCountStatusBarPanel = new System.Windows.Forms.StatusBarPanel();
            this.imageCountStatusBarPanel = new System.Windows.Forms.StatusBarPanel();
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.importButton = new System.Windows.Forms.ToolBarButton();
            this.importToolbarMenu = new System.Windows.Forms.ContextMenu();
            this.cfCardImportMenu = new System.Windows.Forms.MenuItem();
            this.folderImportMenu = new System.Windows.Forms.MenuItem();
            this.eraseCfCard = new System.Windows.Forms.ToolBarButton();
            this.changeCameraSettingsToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
            this.searchButton = new System.Windows.Forms.ToolBarButton();
            this.searchToolbarMenu = new System.Windows.Forms.ContextMenu();
            this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
            this.favoritesButton = new System.Windows.Forms.ToolBarButton();
            this.userGuide = new System.Windows.Forms.ToolBarButton();
            this.toolBarImageList = new System.Windows.Forms.ImageList(this.components);
            this.SearchMenuItem = new System.Windows.Forms.MenuItem();
            this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
            this.fileMenu = new System.Windows.Forms.MenuItem();
            this.fileExitMenu = new System.Windows.Forms.MenuItem();
            this.viewMenuItem = new System.Windows.Forms.MenuItem();
            this.taskPaneMenuItem = new System.Windows.Forms.MenuItem();
            this.siteMenu = new System.Windows.Forms.MenuItem();
            this.currentSiteMenu = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.renameCurrentSiteMenu = new System.Windows.Forms.MenuItem();
            this.deleteCurrentSiteMenu = new System.Windows.Forms.MenuItem();
            this.changeSiteFolderMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.searchSiteMenu = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.loadMapMenu = new System.Windows.Forms.MenuItem();
            this.placeCameraMarkerMenuItem = new System.Windows.Forms.MenuItem();
            this.mapCursorMenu = new System.Windows.Forms.MenuItem();
            this.selectMarkerMenu = new System.Windows.Forms.MenuItem();
            this.placeCameraMenu = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.newSiteMenu = new System.Windows.Forms.MenuItem();
            this.importSiteMapMenuItem = new System.Windows.Forms.MenuItem();
            this.forceSiteSyncMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem13 = new System.Windows.Forms.MenuItem();
            this.currentLocationMenu = new System.Windows.Forms.MenuItem();
            this.menuItem39 = new System.Windows.Forms.MenuItem();
            this.menuItem40 = new System.Windows.Forms.MenuItem();
            this.menuItem41 = new System.Windows.Forms.MenuItem();
            this.menuItem15 = new System.Windows.Forms.MenuItem();
            this.renameCurrentLocationMenu = new System.Windows.Forms.MenuItem();
            this.deleteCurrentLocationMenu = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.searchLocationImagesMenu = new System.Windows.Forms.MenuItem();
            this.menuItem19 = new System.Windows.Forms.MenuItem();
            this.viewLocationImagesMenu = new System.Windows.Forms.MenuItem();
            this.importLocationMenu = new System.Windows.Forms.MenuItem();
            this.importLocationFromCfCardMenu = new System.Windows.Forms.MenuItem();
            this.importLocationFromFolderMenu = new System.Windows.Forms.MenuItem();
            this.menuItem21 = new System.Windows.Forms.MenuItem();
            this.menuItem14 = new System.Windows.Forms.MenuItem();
            this.menuItem25 = new System.Windows.Forms.MenuItem();
            this.addLocationMenu = new System.Windows.Forms.MenuItem();
            this.menuItem18 = new System.Windows.Forms.MenuItem();
            this.viewFavoritesMenuItem = new System.Windows.Forms.MenuItem();
            this.openFavoritesMenuItem = new System.Windows.Forms.MenuItem();
            this.Map = new System.Windows.Forms.MenuItem();
            this.cfCardMenu = new System.Windows.Forms.MenuItem();
            this.previewCfCardImagesMenu = new System.Windows.Forms.MenuItem();
            this.importCfCardImagesMenu = new System.Windows.Forms.MenuItem();
            this.eraseCfCardMenu = new System.Windows.Forms.MenuItem();
            this.menuItem12 = new System.Windows.Forms.MenuItem();
            this.formatCFCardMenu = new System.Windows.Forms.MenuItem();
            this.keywordsSeparatorMenuItem = new System.Windows.Forms.MenuItem();
            this.exportMenuItem = new System.Windows.Forms.MenuItem();
            this.exportCensusDataMenuItem = new System.Windows.Forms.MenuItem();
            this.exportTagDataMenuItem = new System.Windows.Forms.MenuItem();
            this.setupKeywordMenu = new System.Windows.Forms.MenuItem();
            this.settings = new System.Windows.Forms.MenuItem();
            this.configureCameraMenuItem = new System.Windows.Forms.MenuItem();
            this.changeImageDirectoryMenuItem = new System.Windows.Forms.MenuItem();
            this.setterSeperatorMenuItem = new System.Windows.Forms.MenuItem();
            this.preferredTempMenuItem = new System.Windows.Forms.MenuItem();
            this.preferredTempFahrenheitMenuItem = new System.Windows.Forms.MenuItem();
            this.preferredTempCelciusMenuItem = new System.Windows.Forms.MenuItem();
            this.helpMenu = new System.Windows.Forms.MenuItem();
            this.welcomeGuideMenuItem = new System.Windows.Forms.MenuItem();
            this.userGuideMenu = new System.Windows.Forms.MenuItem();
            this.menuItem28 = new System.Windows.Forms.MenuItem();
            this.cleanupDataMenuItem = new System.Windows.Forms.MenuItem();
            this.checkForUpdatesMenu = new System.Windows.Forms.MenuItem();
            this.aboutMenu = new System.Windows.Forms.MenuItem();
            this.rightPanel = new System.Windows.Forms.Panel();
            this.topNavigationPanel = new System.Windows.Forms.Panel();
            this.currentlyViewingLabel = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.mapLinkButton = new SilentImageDialogs.MainNavigationLinkButton();
            this.quickSearchLinkButton = new SilentImageDialogs.MainNavigationLinkButton();
            this.calbemexNewsLinkButton = new SilentImageDialogs.MainNavigationLinkButton();
            this.buckPatternLinkButton = new SilentImageDialogs.MainNavigationLinkButton();
            this.mainTabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.mapPanel = new System.Windows.Forms.Panel();
            this.webView21 = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.scrollingMapPanel = new System.Windows.Forms.Panel();
            this.BackgroundImagePictureBox = new System.Windows.Forms.PictureBox();
            this.runAction = new System.Windows.Forms.Button();
            this.mapPicBox = new System.Windows.Forms.PictureBox();
            this.pnlSiteLabelToolbar = new System.Windows.Forms.Panel();
            this.MapPaletteToolbar = new System.Windows.Forms.ToolStrip();
            this.placeCameraMarkerButton = new System.Windows.Forms.ToolStripButton();
            this.loadMapToolbarButton = new System.Windows.Forms.ToolStripButton();
            this.viewImagesAtCurrentLocationButton = new System.Windows.Forms.ToolStripButton();
            this.SelectBtn = new System.Windows.Forms.ToolStripButton();
            this.CameraLocation = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.siteLabel = new System.Windows.Forms.Label();
            this.horizontalSplitter = new SilentImageUtilities.CollapsibleSplitter();
            this.siteSearchMenu = new System.Windows.Forms.Panel();
            this.logoPanel = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.leftPanel = new System.Windows.Forms.Panel();
            this.otherLocationTasksButton = new System.Windows.Forms.Button();
            this.cameraLocationContextMenu = new System.Windows.Forms.ContextMenu();
            this.locationViewImagesMenu = new System.Windows.Forms.MenuItem();
            this.locationImportMenu = new System.Windows.Forms.MenuItem();
            this.locationCFImport = new System.Windows.Forms.MenuItem();
            this.locationFolderImport = new System.Windows.Forms.MenuItem();
            this.menuItem20 = new System.Windows.Forms.MenuItem();
            this.SearchImagesMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem16 = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.removePin = new System.Windows.Forms.MenuItem();
            this.deleteLocationButton = new System.Windows.Forms.Button();
            this.viewImagesButton = new System.Windows.Forms.Button();
            this.addLocationButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.cameraLocationList = new System.Windows.Forms.ListView();
            this.nameHeader = new System.Windows.Forms.ColumnHeader();
            this.imageCountHeader = new System.Windows.Forms.ColumnHeader();
            this.locListViewImgList = new System.Windows.Forms.ImageList(this.components);
            this.verticalSplitter = new SilentImageUtilities.CollapsibleSplitter();
            this.taskPane = new XPanderControl.XPanderList();
            this.cfCardTasks = new XPanderControl.XPander();
            this.checkFreeSpaceLink = new System.Windows.Forms.LinkLabel();
            this.importImagesLink = new System.Windows.Forms.LinkLabel();
            this.previewImagesLink = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.eraseCardLink = new System.Windows.Forms.LinkLabel();
            this.siteTasks = new XPanderControl.XPander();
            this.toggleOnlineLinkLabel = new System.Windows.Forms.LinkLabel();
            this.label7 = new System.Windows.Forms.Label();
            this.loadMapSiteLabel = new System.Windows.Forms.LinkLabel();
            this.renameSiteLabel = new System.Windows.Forms.LinkLabel();
            this.deleteSiteLink = new System.Windows.Forms.LinkLabel();
            this.createSiteLink = new System.Windows.Forms.LinkLabel();
            this.siteComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.locationTasks = new XPanderControl.XPander();
            this.searchLocationImagesLink = new System.Windows.Forms.LinkLabel();
            this.viewLocationImagesLink = new System.Windows.Forms.LinkLabel();
            this.locationComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.quickSearchFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.searchButtonPanel = new System.Windows.Forms.Panel();
            this.refreshQuickSearchButton = new System.Windows.Forms.Button();
            this.quickSearchTopPanelShared = new System.Windows.Forms.Panel();
            this.refreshQuickSearchLinkLabel = new System.Windows.Forms.LinkLabel();
            this.breakdownQuickSearchCheckBox = new System.Windows.Forms.CheckBox();
            this.breakdownQuickSearchLabel = new System.Windows.Forms.Label();
            this.lineLabel = new System.Windows.Forms.Label();
            this.quickSearchTopPanelMapView = new System.Windows.Forms.Panel();
            this.quickSearchKeywordComboBox = new System.Windows.Forms.ComboBox();
            this.quickSearchDescriptionLabel = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.calbemexWebBrowser = new System.Windows.Forms.WebBrowser();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.buckPatternWebView2 = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.camLocationImgList = new System.Windows.Forms.ImageList(this.components);
            this.toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.xpNoticeButton = new System.Windows.Forms.Button();
            this.importFileBrowserDlg = new System.Windows.Forms.FolderBrowserDialog();
            this.mapContextViewImages = new System.Windows.Forms.MenuItem();
            this.mapContextImportImages = new System.Windows.Forms.MenuItem();
            this.locListViewOnlineImgList = new System.Windows.Forms.ImageList(this.components);
            this.xpNoticeLabel = new System.Windows.Forms.Label();
            this.xpNoticePanel = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.textStatusBarPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.siteCountStatusPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.locationCountStatusBarPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCountStatusBarPanel)).BeginInit();
            this.rightPanel.SuspendLayout();
            this.topNavigationPanel.SuspendLayout();
            this.mainTabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.mapPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webView21)).BeginInit();
            this.scrollingMapPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BackgroundImagePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mapPicBox)).BeginInit();
            this.pnlSiteLabelToolbar.SuspendLayout();
            this.MapPaletteToolbar.SuspendLayout();
            this.siteSearchMenu.SuspendLayout();
            this.logoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.leftPanel.SuspendLayout();
            this.taskPane.SuspendLayout();
            this.cfCardTasks.SuspendLayout();
            this.siteTasks.SuspendLayout();
            this.locationTasks.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.searchButtonPanel.SuspendLayout();
            this.quickSearchTopPanelShared.SuspendLayout();
            this.quickSearchTopPanelMapView.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buckPatternWebView2)).BeginInit();
            this.xpNoticePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 859);
            this.statusBar.Name = "statusBar";
            this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.textStatusBarPanel,
            this.siteCountStatusPanel,
            this.locationCountStatusBarPanel,
            this.imageCountStatusBarPanel});
            this.statusBar.ShowPanels = true;
            this.statusBar.Size = new System.Drawing.Size(1888, 19);
            this.statusBar.TabIndex = 0;
            // 
            // textStatusBarPanel
            // 
            this.textStatusBarPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.textStatusBarPanel.Name = "textStatusBarPanel";
            this.textStatusBarPanel.Text = "Ready";
            this.textStatusBarPanel.Width = 1571;
            // 
            // siteCountStatusPanel
            // 
            this.siteCountStatusPanel.Name = "siteCountStatusPanel";
            this.siteCountStatusPanel.Text = "Sites: 1";
            // 
            // locationCountStatusBarPanel
            // 
            this.locationCountStatusBarPanel.Name = "locationCountStatusBarPanel";
            this.locationCountStatusBarPanel.Text = "Locations: 1";
            // 
            // imageCountStatusBarPanel
            // 
            this.imageCountStatusBarPanel.Name = "imageCountStatusBarPanel";
            this.imageCountStatusBarPanel.Text = "Images: 432";
            // 
            // toolBar
            // 
            this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.importButton,
            this.eraseCfCard,
            this.changeCameraSettingsToolBarButton,
            this.toolBarButton3,
            this.searchButton,
            this.toolBarButton4,
            this.favoritesButton,
            this.userGuide});
            this.toolBar.DropDownArrows = true;
            this.toolBar.ImageList = this.toolBarImageList;
            this.toolBar.Location = new System.Drawing.Point(0, 42);
            this.toolBar.Name = "toolBar";
            this.toolBar.ShowToolTips = true;
            this.toolBar.Size = new System.Drawing.Size(1888, 37);
            this.toolBar.TabIndex = 3;
            this.toolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
            this.toolBar.Wrappable = false;
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // importButton
            // 
            this.importButton.DropDownMenu = this.importToolbarMenu;
            this.importButton.ImageIndex = 1;
            this.importButton.Name = "importButton";
            this.importButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.importButton.Text = "View/Load New Pics && Vids";
            this.importButton.ToolTipText = "Import images and videos from your memory card or another folder on your computer" +
                " into BuckView";
            // 
            // importToolbarMenu
            // 
            this.importToolbarMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.cfCardImportMenu,
            this.folderImportMenu});
            // 
            // cfCardImportMenu
            // 
            this.cfCardImportMenu.Index = 0;
            this.cfCardImportMenu.Text = "From &Memory Card...";
            this.cfCardImportMenu.Click += new System.EventHandler(this.cfCardImportMenu_Click);
            // 
            // folderImportMenu
            // 
            this.folderImportMenu.Index = 1;
            this.folderImportMenu.Text = "From Another &Folder...";
            this.folderImportMenu.Click += new System.EventHandler(this.folderImportMenu_Click);
            // 
            // eraseCfCard
            // 
            this.eraseCfCard.ImageIndex = 3;
            this.eraseCfCard.Name = "eraseCfCard";
            this.eraseCfCard.Text = "Erase Memory Card";
            this.eraseCfCard.ToolTipText = "Remove all files on your Memory card";
            // 
            // changeCameraSettingsToolBarButton
            // 
            this.changeCameraSettingsToolBarButton.ImageIndex = 7;
            this.changeCameraSettingsToolBarButton.Name = "changeCameraSettingsToolBarButton";
            this.changeCameraSettingsToolBarButton.Text = "Change Camera Settings";
            this.changeCameraSettingsToolBarButton.Visible = false;
            // 
            // toolBarButton3
            // 
            this.toolBarButton3.Name = "toolBarButton3";
            this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // searchButton
            // 
            this.searchButton.DropDownMenu = this.searchToolbarMenu;
            this.searchButton.ImageIndex = 2;
            this.searchButton.Name = "searchButton";
            this.searchButton.Text = "Search Site";
            this.searchButton.ToolTipText = "Find images & videos based on keywords and other metadata";
            // 
            // toolBarButton4
            // 
            this.toolBarButton4.Name = "toolBarButton4";
            this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // favoritesButton
            // 
            this.favoritesButton.ImageIndex = 8;
            this.favoritesButton.Name = "favoritesButton";
            this.favoritesButton.Text = "View Favorite Pics/Vids";
            this.favoritesButton.ToolTipText = "Look at your favorite pics/vids";
            // 
            // userGuide
            // 
            this.userGuide.ImageIndex = 4;
            this.userGuide.Name = "userGuide";
            this.userGuide.Text = "User Guide";
            this.userGuide.ToolTipText = "Open the MapView user guide";
            // 
            // toolBarImageList
            // 
            this.toolBarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolBarImageList.ImageStream")));
            this.toolBarImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.toolBarImageList.Images.SetKeyName(0, "");
            this.toolBarImageList.Images.SetKeyName(1, "");
            this.toolBarImageList.Images.SetKeyName(2, "");
            this.toolBarImageList.Images.SetKeyName(3, "");
            this.toolBarImageList.Images.SetKeyName(4, "");
            this.toolBarImageList.Images.SetKeyName(5, "");
            this.toolBarImageList.Images.SetKeyName(6, "");
            this.toolBarImageList.Images.SetKeyName(7, "");
            this.toolBarImageList.Images.SetKeyName(8, "");
            this.toolBarImageList.Images.SetKeyName(9, "");
            // 
            // SearchMenuItem
            // 
            this.SearchMenuItem.Index = -1;
            this.SearchMenuItem.Text = "&Search Site";
            this.SearchMenuItem.Click += new System.EventHandler(this.SearchMenuItem_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileMenu,
            this.viewMenuItem,
            this.siteMenu,
            this.menuItem13,
            this.menuItem18,
            this.Map,
            this.helpMenu});
            // 
            // fileMenu
            // 
            this.fileMenu.Index = 0;
            this.fileMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileExitMenu});
            this.fileMenu.Text = "&File";
            // 
            // fileExitMenu
            // 
            this.fileExitMenu.Index = 0;
            this.fileExitMenu.Text = "E&xit";
            this.fileExitMenu.Click += new System.EventHandler(this.fileExitMenu_Click);
            // 
            // viewMenuItem
            // 
            this.viewMenuItem.Index = 1;
            this.viewMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.taskPaneMenuItem});
            this.viewMenuItem.Text = "&View";
            // 
            // taskPaneMenuItem
            // 
            this.taskPaneMenuItem.Index = 0;
            this.taskPaneMenuItem.Text = "Task Pane";
            this.taskPaneMenuItem.Click += new System.EventHandler(this.taskPaneMenuItem_Click);
            // 
            // siteMenu
            // 
            this.siteMenu.Index = 2;
            this.siteMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.currentSiteMenu,
            this.menuItem3,
            this.renameCurrentSiteMenu,
            this.deleteCurrentSiteMenu,
            this.changeSiteFolderMenuItem,
            this.menuItem6,
            this.searchSiteMenu,
            this.menuItem5,
            this.loadMapMenu,
            this.placeCameraMarkerMenuItem,
            this.mapCursorMenu,
            this.menuItem9,
            this.newSiteMenu,
            this.importSiteMapMenuItem,
            this.forceSiteSyncMenuItem});
            this.siteMenu.Shortcut = System.Windows.Forms.Shortcut.AltF9;
            this.siteMenu.Text = "&Site";
            // 
            // currentSiteMenu
            // 
            this.currentSiteMenu.Index = 0;
            this.currentSiteMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem4});
            this.currentSiteMenu.Text = "&Current Site";
            this.currentSiteMenu.Popup += new System.EventHandler(this.currentSiteMenu_Popup);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 0;
            this.menuItem4.Text = "Placeholder";
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 1;
            this.menuItem3.Text = "-";
            // 
            // renameCurrentSiteMenu
            // 
            this.renameCurrentSiteMenu.Index = 2;
            this.renameCurrentSiteMenu.Text = "Re&name...";
            this.renameCurrentSiteMenu.Click += new System.EventHandler(this.renameCurrentSiteMenu_Click);
            // 
            // deleteCurrentSiteMenu
            // 
            this.deleteCurrentSiteMenu.Index = 3;
            this.deleteCurrentSiteMenu.Text = "&Delete";
            this.deleteCurrentSiteMenu.Click += new System.EventHandler(this.deleteCurrentSiteMenu_Click);
            // 
            // changeSiteFolderMenuItem
            // 
            this.changeSiteFolderMenuItem.Index = 4;
            this.changeSiteFolderMenuItem.Text = "Change Image &Folder...";
            this.changeSiteFolderMenuItem.Click += new System.EventHandler(this.changeSiteFolderMenuItem_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 5;
            this.menuItem6.Text = "-";
            // 
            // searchSiteMenu
            // 
            this.searchSiteMenu.Index = 6;
            this.searchSiteMenu.Text = "&Search Site";
            this.searchSiteMenu.Click += new System.EventHandler(this.searchSiteMenu_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 7;
            this.menuItem5.Text = "-";
            // 
            // loadMapMenu
            // 
            this.loadMapMenu.Index = 8;
            this.loadMapMenu.Text = "Load &Map...";
            this.loadMapMenu.Click += new System.EventHandler(this.loadMapMenu_Click);
            // 
            // placeCameraMarkerMenuItem
            // 
            this.placeCameraMarkerMenuItem.Index = 9;
            this.placeCameraMarkerMenuItem.Text = "&Place Camera Marker";
            this.placeCameraMarkerMenuItem.Click += new System.EventHandler(this.placeCameraMarkerMenuItem_Click);
            // 
            // mapCursorMenu
            // 
            this.mapCursorMenu.Index = 10;
            this.mapCursorMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.selectMarkerMenu,
            this.placeCameraMenu});
            this.mapCursorMenu.Text = "Ma&p Cursor";
            this.mapCursorMenu.Visible = false;
            this.mapCursorMenu.Popup += new System.EventHandler(this.mapCursorMenu_Popup);
            // 
            // selectMarkerMenu
            // 
            this.selectMarkerMenu.Checked = true;
            this.selectMarkerMenu.Index = 0;
            this.selectMarkerMenu.Text = "&Select Marker";
            this.selectMarkerMenu.Click += new System.EventHandler(this.selectMarkerMenu_Click);
            // 
            // placeCameraMenu
            // 
            this.placeCameraMenu.Index = 1;
            this.placeCameraMenu.Text = "&Place Camera Marker";
            this.placeCameraMenu.Click += new System.EventHandler(this.placeCameraMenu_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 11;
            this.menuItem9.Text = "-";
            // 
            // newSiteMenu
            // 
            this.newSiteMenu.Index = 12;
            this.newSiteMenu.Text = "&Add Site...";
            this.newSiteMenu.Click += new System.EventHandler(this.newSiteMenu_Click);
            // 
            // importSiteMapMenuItem
            // 
            this.importSiteMapMenuItem.Index = 13;
            this.importSiteMapMenuItem.Text = "Copy Map from another Site...";
            this.importSiteMapMenuItem.Click += new System.EventHandler(this.importSiteMapMenuItem_Click);
            // 
            // forceSiteSyncMenuItem
            // 
            this.forceSiteSyncMenuItem.Index = 14;
            this.forceSiteSyncMenuItem.Text = "Re-sync Image Data";
            this.forceSiteSyncMenuItem.Click += new System.EventHandler(this.forceSiteSyncMenuItem_Click);
            // 
            // menuItem13
            // 
            this.menuItem13.Index = 3;
            this.menuItem13.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.currentLocationMenu,
            this.menuItem15,
            this.renameCurrentLocationMenu,
            this.deleteCurrentLocationMenu,
            this.menuItem2,
            this.searchLocationImagesMenu,
            this.menuItem19,
            this.viewLocationImagesMenu,
            this.importLocationMenu,
            this.menuItem21,
            this.menuItem14,
            this.menuItem25,
            this.addLocationMenu});
            this.menuItem13.Text = "&Location";
            this.menuItem13.Popup += new System.EventHandler(this.menuItem13_Popup);
            // 
            // currentLocationMenu
            // 
            this.currentLocationMenu.Index = 0;
            this.currentLocationMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem39,
            this.menuItem40,
            this.menuItem41});
            this.currentLocationMenu.Text = "&Current Location";
            this.currentLocationMenu.Popup += new System.EventHandler(this.currentLocationMenu_Popup);
            // 
            // menuItem39
            // 
            this.menuItem39.Checked = true;
            this.menuItem39.Index = 0;
            this.menuItem39.Text = "North Clearing";
            // 
            // menuItem40
            // 
            this.menuItem40.Index = 1;
            this.menuItem40.Text = "South River Bend";
            // 
            // menuItem41
            // 
            this.menuItem41.Index = 2;
            this.menuItem41.Text = "<All Available Locations Listed Here>";
            // 
            // menuItem15
            // 
            this.menuItem15.Index = 1;
            this.menuItem15.Text = "-";
            // 
            // renameCurrentLocationMenu
            // 
            this.renameCurrentLocationMenu.Index = 2;
            this.renameCurrentLocationMenu.Text = "Re&name Current...";
            this.renameCurrentLocationMenu.Click += new System.EventHandler(this.editLocationButton_Click);
            // 
            // deleteCurrentLocationMenu
            // 
            this.deleteCurrentLocationMenu.Index = 3;
            this.deleteCurrentLocationMenu.Text = "&Delete Current";
            this.deleteCurrentLocationMenu.Click += new System.EventHandler(this.deleteLocationButton_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 4;
            this.menuItem2.Text = "-";
            // 
            // searchLocationImagesMenu
            // 
            this.searchLocationImagesMenu.Index = 5;
            this.searchLocationImagesMenu.Text = "&Search Location";
            this.searchLocationImagesMenu.Click += new System.EventHandler(this.SearchImagesMenuItem_Click);
            // 
            // menuItem19
            // 
            this.menuItem19.Index = 6;
            this.menuItem19.Text = "-";
            // 
            // viewLocationImagesMenu
            // 
            this.viewLocationImagesMenu.Index = 7;
            this.viewLocationImagesMenu.Text = "&View Pics/Vids";
            this.viewLocationImagesMenu.Click += new System.EventHandler(this.locationViewImagesMenu_Click);
            // 
            // importLocationMenu
            // 
            this.importLocationMenu.Index = 8;
            this.importLocationMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.importLocationFromCfCardMenu,
            this.importLocationFromFolderMenu});
            this.importLocationMenu.Text = "&Load New Pics/Vids";
            // 
            // importLocationFromCfCardMenu
            // 
            this.importLocationFromCfCardMenu.Index = 0;
            this.importLocationFromCfCardMenu.Text = "From &Memory Card...";
            this.importLocationFromCfCardMenu.Click += new System.EventHandler(this.LocationContextCfCardImportMenu_Click);
            // 
            // importLocationFromFolderMenu
            // 
            this.importLocationFromFolderMenu.Index = 1;
            this.importLocationFromFolderMenu.Text = "From Another &Folder...";
            this.importLocationFromFolderMenu.Click += new System.EventHandler(this.LocationContextFolderImportMenu_Click);
            // 
            // menuItem21
            // 
            this.menuItem21.Index = 9;
            this.menuItem21.Text = "-";
            // 
            // menuItem14
            // 
            this.menuItem14.Index = 10;
            this.menuItem14.Text = "&Remove Camera Marker";
            this.menuItem14.Click += new System.EventHandler(this.removePin_Click);
            // 
            // menuItem25
            // 
            this.menuItem25.Index = 11;
            this.menuItem25.Text = "-";
            // 
            // addLocationMenu
            // 
            this.addLocationMenu.Index = 12;
            this.addLocationMenu.Text = "&Add Location...";
            this.addLocationMenu.Click += new System.EventHandler(this.addLocationButton_Click);
            // 
            // menuItem18
            // 
            this.menuItem18.Index = 4;
            this.menuItem18.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.viewFavoritesMenuItem,
            this.openFavoritesMenuItem});
            this.menuItem18.Text = "F&avorites";
            // 
            // viewFavoritesMenuItem
            // 
            this.viewFavoritesMenuItem.Index = 0;
            this.viewFavoritesMenuItem.Text = "&View Favorite Pics/Vids";
            this.viewFavoritesMenuItem.Click += new System.EventHandler(this.viewFavoritesMenuItem_Click);
            // 
            // openFavoritesMenuItem
            // 
            this.openFavoritesMenuItem.Index = 1;
            this.openFavoritesMenuItem.Text = "&Open Favorites Folder";
            this.openFavoritesMenuItem.Click += new System.EventHandler(this.openFavoritesMenuItem_Click);
            // 
            // Map
            // 
            this.Map.Index = 5;
            this.Map.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.cfCardMenu,
            this.keywordsSeparatorMenuItem,
            this.exportMenuItem,
            this.setupKeywordMenu,
            this.settings,
            this.configureCameraMenuItem,
            this.changeImageDirectoryMenuItem,
            this.setterSeperatorMenuItem,
            this.preferredTempMenuItem});
            this.Map.Text = "&Tools";
            // 
            // cfCardMenu
            // 
            this.cfCardMenu.Index = 0;
            this.cfCardMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.previewCfCardImagesMenu,
            this.importCfCardImagesMenu,
            this.eraseCfCardMenu,
            this.menuItem12,
            this.formatCFCardMenu});
            this.cfCardMenu.Text = "&Memory Card";
            // 
            // previewCfCardImagesMenu
            // 
            this.previewCfCardImagesMenu.Index = 0;
            this.previewCfCardImagesMenu.Text = "Pre&view Pics/Vids";
            this.previewCfCardImagesMenu.Visible = false;
            this.previewCfCardImagesMenu.Click += new System.EventHandler(this.previewCfCardImagesMenu_Click);
            // 
            // importCfCardImagesMenu
            // 
            this.importCfCardImagesMenu.Index = 1;
            this.importCfCardImagesMenu.Text = "&View/Load New Images...";
            this.importCfCardImagesMenu.Click += new System.EventHandler(this.importCfCardImagesMenu_Click);
            // 
            // eraseCfCardMenu
            // 
            this.eraseCfCardMenu.Index = 2;
            this.eraseCfCardMenu.Text = "&Erase";
            this.eraseCfCardMenu.Click += new System.EventHandler(this.eraseCfCardMenu_Click);
            // 
            // menuItem12
            // 
            this.menuItem12.Index = 3;
            this.menuItem12.Text = "&Check Free Space";
            this.menuItem12.Click += new System.EventHandler(this.checkFreeSpaceLink_Click);
            // 
            // formatCFCardMenu
            // 
            this.formatCFCardMenu.Index = 4;
            this.formatCFCardMenu.Text = "Format (Repair)";
            this.formatCFCardMenu.Click += new System.EventHandler(this.formatCFCardMenu_Click);
            // 
            // keywordsSeparatorMenuItem
            // 
            this.keywordsSeparatorMenuItem.Index = 1;
            this.keywordsSeparatorMenuItem.Text = "-";
            // 
            // exportMenuItem
            // 
            this.exportMenuItem.Index = 2;
            this.exportMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.exportCensusDataMenuItem,
            this.exportTagDataMenuItem});
            this.exportMenuItem.Text = "Export Image Data";
            // 
            // exportCensusDataMenuItem
            // 
            this.exportCensusDataMenuItem.Index = 0;
            this.exportCensusDataMenuItem.Text = "E&xport Census Data (All Sites)";
            this.exportCensusDataMenuItem.Click += new System.EventHandler(this.exportCensusDataMenuItem_Click);
            // 
            // exportTagDataMenuItem
            // 
            this.exportTagDataMenuItem.Index = 1;
            this.exportTagDataMenuItem.Text = "Export All Data (Current Site)";
            this.exportTagDataMenuItem.Visible = false;
            this.exportTagDataMenuItem.Click += new System.EventHandler(this.exportTagDataMenuItem_Click);
            // 
            // setupKeywordMenu
            // 
            this.setupKeywordMenu.Index = 3;
            this.setupKeywordMenu.Text = "Setup &Keywords...";
            this.setupKeywordMenu.Click += new System.EventHandler(this.setupKeywordMenu_Click);
            // 
            // settings
            // 
            this.settings.Index = 4;
            this.settings.Text = "&Settings ...";
            this.settings.Visible = false;
            // 
            // configureCameraMenuItem
            // 
            this.configureCameraMenuItem.Index = 5;
            this.configureCameraMenuItem.Text = "C&onfigure Camera";
            this.configureCameraMenuItem.Visible = false;
            this.configureCameraMenuItem.Click += new System.EventHandler(this.configureCameraMenuItem_Click);
            // 
            // changeImageDirectoryMenuItem
            // 
            this.changeImageDirectoryMenuItem.Index = 6;
            this.changeImageDirectoryMenuItem.Text = "Image Folders...";
            this.changeImageDirectoryMenuItem.Click += new System.EventHandler(this.changeImageDirectoryMenuItem_Click);
            // 
            // setterSeperatorMenuItem
            // 
            this.setterSeperatorMenuItem.Index = 7;
            this.setterSeperatorMenuItem.Text = "-";
            // 
            // preferredTempMenuItem
            // 
            this.preferredTempMenuItem.Index = 8;
            this.preferredTempMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.preferredTempFahrenheitMenuItem,
            this.preferredTempCelciusMenuItem});
            this.preferredTempMenuItem.Text = "Set Preferred &Temperature";
            // 
            // preferredTempFahrenheitMenuItem
            // 
            this.preferredTempFahrenheitMenuItem.Index = 0;
            this.preferredTempFahrenheitMenuItem.RadioCheck = true;
            this.preferredTempFahrenheitMenuItem.Text = "&Fahrenheit";
            this.preferredTempFahrenheitMenuItem.Click += new System.EventHandler(this.preferredTempFahrenheitMenuItem_Click);
            // 
            // preferredTempCelciusMenuItem
            // 
            this.preferredTempCelciusMenuItem.Index = 1;
            this.preferredTempCelciusMenuItem.RadioCheck = true;
            this.preferredTempCelciusMenuItem.Text = "&Celcius";
            this.preferredTempCelciusMenuItem.Click += new System.EventHandler(this.preferredTempCelciusMenuItem_Click);
            // 
            // helpMenu
            // 
            this.helpMenu.Index = 6;
            this.helpMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.welcomeGuideMenuItem,
            this.userGuideMenu,
            this.menuItem28,
            this.cleanupDataMenuItem,
            this.checkForUpdatesMenu,
            this.aboutMenu});
            this.helpMenu.Text = "&Help";
            // 
            // welcomeGuideMenuItem
            // 
            this.welcomeGuideMenuItem.Index = 0;
            this.welcomeGuideMenuItem.Text = "&Welcome Guide";
            this.welcomeGuideMenuItem.Click += new System.EventHandler(this.welcomeGuideMenuItem_Click);
            // 
            // userGuideMenu
            // 
            this.userGuideMenu.Index = 1;
            this.userGuideMenu.Text = "&User Guide";
            this.userGuideMenu.Click += new System.EventHandler(this.userGuideMenu_Click);
            // 
            // menuItem28
            // 
            this.menuItem28.Index = 2;
            this.menuItem28.Text = "-";
            // 
            // cleanupDataMenuItem
            // 
            this.cleanupDataMenuItem.Index = 3;
            this.cleanupDataMenuItem.Text = "Cleanup Data File";
            this.cleanupDataMenuItem.Click += new System.EventHandler(this.cleanupDataMenuItem_Click);
            // 
            // checkForUpdatesMenu
            // 
            this.checkForUpdatesMenu.Index = 4;
            this.checkForUpdatesMenu.Text = "&Check for Updates";
            this.checkForUpdatesMenu.Click += new System.EventHandler(this.checkForUpdatesMenu_Click);

            this.aboutMenu.Index = 5;
            this.aboutMenu.Text = "&About MapView...";
            this.aboutMenu.Click += new System.EventHandler(this.aboutMenu_Click);
            // 
            // rightPanel
            // 
            this.rightPanel.BackColor = System.Drawing.Color.Transparent;
            this.rightPanel.Controls.Add(this.topNavigationPanel);
            this.rightPanel.Controls.Add(this.mainTabControl);
            this.rightPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rightPanel.Location = new System.Drawing.Point(0, 79);
            this.rightPanel.Name = "rightPanel";
            this.rightPanel.Size = new System.Drawing.Size(1888, 780);
            this.rightPanel.TabIndex = 4;
            // 
            // topNavigationPanel
            // 
            this.topNavigationPanel.Controls.Add(this.currentlyViewingLabel);
            this.topNavigationPanel.Controls.Add(this.label5);
            this.topNavigationPanel.Controls.Add(this.mapLinkButton);
            this.topNavigationPanel.Controls.Add(this.quickSearchLinkButton);
            this.topNavigationPanel.Controls.Add(this.calbemexNewsLinkButton);
            this.topNavigationPanel.Controls.Add(this.buckPatternLinkButton);
            this.topNavigationPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topNavigationPanel.Location = new System.Drawing.Point(0, 0);
            this.topNavigationPanel.Name = "topNavigationPanel";
            this.topNavigationPanel.Size = new System.Drawing.Size(1888, 35);
            this.topNavigationPanel.TabIndex = 10;
            // 
            // currentlyViewingLabel
            // 
            this.currentlyViewingLabel.AutoSize = true;
            this.currentlyViewingLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.currentlyViewingLabel.Location = new System.Drawing.Point(7, 10);
            this.currentlyViewingLabel.Name = "currentlyViewingLabel";
            this.currentlyViewingLabel.Size = new System.Drawing.Size(109, 13);
            this.currentlyViewingLabel.TabIndex = 5;
            this.currentlyViewingLabel.Text = "Currently Viewing:";
            // 
            // label5
            // 
            this.label5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label5.Location = new System.Drawing.Point(0, 33);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(1888, 2);
            this.label5.TabIndex = 3;
            this.label5.Text = "label1";
            // 
            // mapLinkButton
            // 
            this.mapLinkButton.BackColor = System.Drawing.Color.Transparent;
            this.mapLinkButton.LinkText = "Map";
            this.mapLinkButton.Location = new System.Drawing.Point(123, 4);
            this.mapLinkButton.Margin = new System.Windows.Forms.Padding(4);
            this.mapLinkButton.Name = "mapLinkButton";
            this.mapLinkButton.Selected = true;
            this.mapLinkButton.Size = new System.Drawing.Size(51, 27);
            this.mapLinkButton.TabIndex = 2;
            // 
            // quickSearchLinkButton
            // 
            this.quickSearchLinkButton.BackColor = System.Drawing.Color.Transparent;
            this.quickSearchLinkButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.quickSearchLinkButton.LinkText = "Hit List";
            this.quickSearchLinkButton.Location = new System.Drawing.Point(180, 4);
            this.quickSearchLinkButton.Margin = new System.Windows.Forms.Padding(4);
            this.quickSearchLinkButton.Name = "quickSearchLinkButton";
            this.quickSearchLinkButton.Selected = false;
            this.quickSearchLinkButton.Size = new System.Drawing.Size(104, 27);
            this.quickSearchLinkButton.TabIndex = 1;
            // 
            // calbemexNewsLinkButton
            // 
            this.calbemexNewsLinkButton.BackColor = System.Drawing.Color.Transparent;
            this.calbemexNewsLinkButton.LinkText = "CALBEMEX News";
            this.calbemexNewsLinkButton.Location = new System.Drawing.Point(408, 4);
            this.calbemexNewsLinkButton.Margin = new System.Windows.Forms.Padding(4);
            this.calbemexNewsLinkButton.Name = "calbemexNewsLinkButton";
            this.calbemexNewsLinkButton.Selected = false;
            this.calbemexNewsLinkButton.Size = new System.Drawing.Size(121, 27);
            this.calbemexNewsLinkButton.TabIndex = 0;
            // 
            // buckPatternLinkButton
            // 
            this.buckPatternLinkButton.BackColor = System.Drawing.Color.Transparent;
            this.buckPatternLinkButton.LinkText = "PatternTracker";
            this.buckPatternLinkButton.Location = new System.Drawing.Point(290, 4);
            this.buckPatternLinkButton.Margin = new System.Windows.Forms.Padding(4);
            this.buckPatternLinkButton.Name = "buckPatternLinkButton";
            this.buckPatternLinkButton.Selected = false;
            this.buckPatternLinkButton.Size = new System.Drawing.Size(110, 27);
            this.buckPatternLinkButton.TabIndex = 6;
            // 
            // mainTabControl
            // 
            this.mainTabControl.Controls.Add(this.tabPage1);
            this.mainTabControl.Controls.Add(this.tabPage2);
            this.mainTabControl.Controls.Add(this.tabPage3);
            this.mainTabControl.Controls.Add(this.tabPage4);
            this.mainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTabControl.HotTrack = true;
            this.mainTabControl.ItemSize = new System.Drawing.Size(42, 32);
            this.mainTabControl.Location = new System.Drawing.Point(0, 0);
            this.mainTabControl.Name = "mainTabControl";
            this.mainTabControl.SelectedIndex = 0;
            this.mainTabControl.Size = new System.Drawing.Size(1888, 780);
            this.mainTabControl.TabIndex = 21;
            this.mainTabControl.SelectedIndexChanged += new System.EventHandler(this.mainTabControl_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.mapPanel);
            this.tabPage1.Controls.Add(this.horizontalSplitter);
            this.tabPage1.Controls.Add(this.siteSearchMenu);
            this.tabPage1.Controls.Add(this.verticalSplitter);
            this.tabPage1.Controls.Add(this.taskPane);
            this.tabPage1.Location = new System.Drawing.Point(4, 36);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(1880, 740);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Maps";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // mapPanel
            // 
            this.mapPanel.AutoScroll = true;
            this.mapPanel.BackColor = System.Drawing.Color.Black;
            this.mapPanel.Controls.Add(this.webView21);
            this.mapPanel.Controls.Add(this.scrollingMapPanel);
            this.mapPanel.Controls.Add(this.pnlSiteLabelToolbar);
            this.mapPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mapPanel.ForeColor = System.Drawing.Color.White;
            this.mapPanel.Location = new System.Drawing.Point(174, 3);
            this.mapPanel.Name = "mapPanel";
            this.mapPanel.Size = new System.Drawing.Size(1703, 571);
            this.mapPanel.TabIndex = 0;
            this.mapPanel.TabStop = true;
            // 
            // webView21
            // 
            this.webView21.AllowExternalDrop = true;
            this.webView21.CreationProperties = null;
            this.webView21.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webView21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webView21.Location = new System.Drawing.Point(0, 32);
            this.webView21.Name = "webView21";
            this.webView21.Size = new System.Drawing.Size(1703, 539);
            this.webView21.TabIndex = 23;
            this.webView21.ZoomFactor = 1D;
            this.webView21.NavigationCompleted += new System.EventHandler <Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs>(this.webView21_NavigationCompleted);
            this.webView21.WebMessageReceived += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs>(this.webView21_WebMessageReceived);
            // 
            // scrollingMapPanel
            // 
            this.scrollingMapPanel.AutoScroll = true;
            this.scrollingMapPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.scrollingMapPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.scrollingMapPanel.Controls.Add(this.BackgroundImagePictureBox);
            this.scrollingMapPanel.Controls.Add(this.runAction);
            this.scrollingMapPanel.Controls.Add(this.mapPicBox);
            this.scrollingMapPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scrollingMapPanel.Location = new System.Drawing.Point(0, 32);
            this.scrollingMapPanel.Name = "scrollingMapPanel";
            this.scrollingMapPanel.Size = new System.Drawing.Size(1703, 539);
            this.scrollingMapPanel.TabIndex = 23;
            // 
            // BackgroundImagePictureBox
            // 
            this.BackgroundImagePictureBox.BackColor = System.Drawing.Color.Black;
            this.BackgroundImagePictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BackgroundImagePictureBox.Image = ((System.Drawing.Image)(resources.GetObject("BackgroundImagePictureBox.Image")));
            this.BackgroundImagePictureBox.Location = new System.Drawing.Point(0, 0);
            this.BackgroundImagePictureBox.Name = "BackgroundImagePictureBox";
            this.BackgroundImagePictureBox.Size = new System.Drawing.Size(1703, 539);
            this.BackgroundImagePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.BackgroundImagePictureBox.TabIndex = 18;
            this.BackgroundImagePictureBox.TabStop = false;
            // 
            // runAction
            // 
            this.runAction.Location = new System.Drawing.Point(0, 0);
            this.runAction.Name = "runAction";
            this.runAction.Size = new System.Drawing.Size(85, 23);
            this.runAction.TabIndex = 10;
            this.runAction.Text = "Run Action";
            this.runAction.UseVisualStyleBackColor = true;
            this.runAction.Visible = false;
            this.runAction.Click += new System.EventHandler(this.runActionButton_Click);
            // 
            // mapPicBox
            // 
            this.mapPicBox.Location = new System.Drawing.Point(8, 8);
            this.mapPicBox.Name = "mapPicBox";
            this.mapPicBox.Size = new System.Drawing.Size(96, 72);
            this.mapPicBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.mapPicBox.TabIndex = 12;
            this.mapPicBox.TabStop = false;
            this.mapPicBox.Visible = false;
            this.mapPicBox.Click += new System.EventHandler(this.mapPicBox_Click);
            this.mapPicBox.Paint += new System.Windows.Forms.PaintEventHandler(this.OnMapPaint);
            this.mapPicBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMapPBClick);
            this.mapPicBox.MouseEnter += new System.EventHandler(this.OnMapMouseEnter);
            this.mapPicBox.MouseLeave += new System.EventHandler(this.OnMapMouseLeave);
            // 
            // pnlSiteLabelToolbar
            // 
            this.pnlSiteLabelToolbar.BackColor = System.Drawing.Color.Transparent;
            this.pnlSiteLabelToolbar.Controls.Add(this.MapPaletteToolbar);
            this.pnlSiteLabelToolbar.Controls.Add(this.panel1);
            this.pnlSiteLabelToolbar.Controls.Add(this.siteLabel);
            this.pnlSiteLabelToolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSiteLabelToolbar.Location = new System.Drawing.Point(0, 0);
            this.pnlSiteLabelToolbar.Name = "pnlSiteLabelToolbar";
            this.pnlSiteLabelToolbar.Padding = new System.Windows.Forms.Padding(4, 4, 0, 0);
            this.pnlSiteLabelToolbar.Size = new System.Drawing.Size(1703, 32);
            this.pnlSiteLabelToolbar.TabIndex = 22;
            this.pnlSiteLabelToolbar.Visible = false;
            // 
            // MapPaletteToolbar
            // 
            this.MapPaletteToolbar.BackColor = System.Drawing.Color.Transparent;
            this.MapPaletteToolbar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.MapPaletteToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.MapPaletteToolbar.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.MapPaletteToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.placeCameraMarkerButton,
            this.loadMapToolbarButton,
            this.viewImagesAtCurrentLocationButton,
            this.SelectBtn,
            this.CameraLocation});
            this.MapPaletteToolbar.Location = new System.Drawing.Point(236, -7);
            this.MapPaletteToolbar.Name = "MapPaletteToolbar";
            this.MapPaletteToolbar.Size = new System.Drawing.Size(1467, 39);
            this.MapPaletteToolbar.TabIndex = 10;
            this.MapPaletteToolbar.Text = "toolStrip1";
            this.MapPaletteToolbar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.MapPaletteToolbar_ItemClicked);
            // 
            // placeCameraMarkerButton
            // 
            this.placeCameraMarkerButton.Image = ((System.Drawing.Image)(resources.GetObject("placeCameraMarkerButton.Image")));
            this.placeCameraMarkerButton.ImageTransparentColor = System.Drawing.Color.White;
            this.placeCameraMarkerButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.placeCameraMarkerButton.Name = "placeCameraMarkerButton";
            this.placeCameraMarkerButton.Size = new System.Drawing.Size(155, 36);
            this.placeCameraMarkerButton.Text = "Place Camera Marker";
            this.placeCameraMarkerButton.ToolTipText = "Place a pin on the map representing a camera location";
            // 
            // loadMapToolbarButton
            // 
            this.loadMapToolbarButton.Image = ((System.Drawing.Image)(resources.GetObject("loadMapToolbarButton.Image")));
            this.loadMapToolbarButton.ImageTransparentColor = System.Drawing.Color.White;
            this.loadMapToolbarButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.loadMapToolbarButton.Name = "loadMapToolbarButton";
            this.loadMapToolbarButton.Size = new System.Drawing.Size(130, 36);
            this.loadMapToolbarButton.Text = "Load a new map";
            this.loadMapToolbarButton.ToolTipText = "Load an actual image of your land to track places you\\'ve put your camera";
            // 
            // viewImagesAtCurrentLocationButton
            // 
            this.viewImagesAtCurrentLocationButton.Image = ((System.Drawing.Image)(resources.GetObject("viewImagesAtCurrentLocationButton.Image")));
            this.viewImagesAtCurrentLocationButton.ImageTransparentColor = System.Drawing.Color.White;
            this.viewImagesAtCurrentLocationButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.viewImagesAtCurrentLocationButton.Name = "viewImagesAtCurrentLocationButton";
            this.viewImagesAtCurrentLocationButton.Size = new System.Drawing.Size(264, 36);
            this.viewImagesAtCurrentLocationButton.Text = "View Images/Videos at Camera Location 1";
            this.viewImagesAtCurrentLocationButton.ToolTipText = "View the images/videos at the currently selected camera location";
            // 
            // SelectBtn
            // 
            this.SelectBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.SelectBtn.Image = ((System.Drawing.Image)(resources.GetObject("SelectBtn.Image")));
            this.SelectBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SelectBtn.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.SelectBtn.Name = "SelectBtn";
            this.SelectBtn.Size = new System.Drawing.Size(82, 36);
            this.SelectBtn.Text = "Select Marker";
            this.SelectBtn.ToolTipText = "Use this tool to select existing camera location markers on your site map";
            this.SelectBtn.Visible = false;
            // 
            // CameraLocation
            // 
            this.CameraLocation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.CameraLocation.Image = ((System.Drawing.Image)(resources.GetObject("CameraLocation.Image")));
            this.CameraLocation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.CameraLocation.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.CameraLocation.Name = "CameraLocation";
            this.CameraLocation.Size = new System.Drawing.Size(123, 36);
            this.CameraLocation.Text = "Place Camera Marker";
            this.CameraLocation.ToolTipText = "Use this tool to add camera location markers to your site map";
            this.CameraLocation.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(228, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(8, 28);
            this.panel1.TabIndex = 9;
            // 
            // siteLabel
            // 
            this.siteLabel.AutoSize = true;
            this.siteLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.siteLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 16.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.siteLabel.Location = new System.Drawing.Point(4, 4);
            this.siteLabel.Name = "siteLabel";
            this.siteLabel.Size = new System.Drawing.Size(224, 26);
            this.siteLabel.TabIndex = 8;
            this.siteLabel.Text = "MapView Site Map  ";
            this.siteLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // horizontalSplitter
            // 
            this.horizontalSplitter.AnimationDelay = 40;
            this.horizontalSplitter.AnimationStep = 10;
            this.horizontalSplitter.BorderStyle3D = System.Windows.Forms.Border3DStyle.RaisedInner;
            this.horizontalSplitter.ControlToHide = this.siteSearchMenu;
            this.horizontalSplitter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.horizontalSplitter.ExpandParentForm = false;
            this.horizontalSplitter.IsCollapsible = true;
            this.horizontalSplitter.Location = new System.Drawing.Point(174, 574);
            this.horizontalSplitter.MinSize = 28;
            this.horizontalSplitter.Name = "horizontalSplitter";
            this.horizontalSplitter.TabIndex = 1;
            this.horizontalSplitter.TabStop = false;
            this.horizontalSplitter.UseAnimations = false;
            this.horizontalSplitter.VisualStyle = SilentImageUtilities.CollapsibleSplitterVisualStyles.ExplorerBar;
            // 
            // siteSearchMenu
            // 
            this.siteSearchMenu.AutoScroll = true;
            this.siteSearchMenu.BackColor = System.Drawing.Color.LightGray;
            this.siteSearchMenu.Controls.Add(this.logoPanel);
            this.siteSearchMenu.Controls.Add(this.leftPanel);
            this.siteSearchMenu.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.siteSearchMenu.Location = new System.Drawing.Point(174, 577);
            this.siteSearchMenu.Name = "siteSearchMenu";
            this.siteSearchMenu.Size = new System.Drawing.Size(1703, 160);
            this.siteSearchMenu.TabIndex = 2;
            //
            // logoPanel
            //
            this.logoPanel.BackColor = System.Drawing.Color.Transparent;
            this.logoPanel.Controls.Add(this.pictureBox1);
            this.logoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logoPanel.Location = new System.Drawing.Point(621, 0);
            this.logoPanel.Name = "logoPanel";
            this.logoPanel.Size = new System.Drawing.Size(1082, 160);
            this.logoPanel.TabIndex = 20;
            this.pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(6, 49);
            this.pictureBox1.MaximumSize = new System.Drawing.Size(1200, 200);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(941, 65);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // leftPanel
            // 
            this.leftPanel.BackColor = System.Drawing.Color.Transparent;
            this.leftPanel.Controls.Add(this.otherLocationTasksButton);
            this.leftPanel.Controls.Add(this.deleteLocationButton);
            this.leftPanel.Controls.Add(this.viewImagesButton);
            this.leftPanel.Controls.Add(this.addLocationButton);
            this.leftPanel.Controls.Add(this.label4);
            this.leftPanel.Controls.Add(this.cameraLocationList);
            this.leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftPanel.Location = new System.Drawing.Point(0, 0);
            this.leftPanel.Name = "leftPanel";
            this.leftPanel.Size = new System.Drawing.Size(621, 160);
            this.leftPanel.TabIndex = 19;
            // 
            // otherLocationTasksButton
            // 
            this.otherLocationTasksButton.ContextMenu = this.cameraLocationContextMenu;
            this.otherLocationTasksButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.otherLocationTasksButton.Location = new System.Drawing.Point(527, 115);
            this.otherLocationTasksButton.Name = "otherLocationTasksButton";
            this.otherLocationTasksButton.Size = new System.Drawing.Size(85, 22);
            this.otherLocationTasksButton.TabIndex = 18;
            this.otherLocationTasksButton.Text = "Other >";
            this.toolTips.SetToolTip(this.otherLocationTasksButton, "Click to display other options for the currenlty selected camera location");
            this.otherLocationTasksButton.Click += new System.EventHandler(this.otherLocationTasksButton_Click);
            // 
            // cameraLocationContextMenu
            // 
            this.cameraLocationContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.locationViewImagesMenu,
            this.locationImportMenu,
            this.menuItem20,
            this.SearchImagesMenuItem,
            this.menuItem1,
            this.menuItem16,
            this.menuItem7,
            this.menuItem8,
            this.menuItem11,
            this.removePin});
            this.cameraLocationContextMenu.Popup += new System.EventHandler(this.cameraLocationContextMenu_Popup);
            // 
            // locationViewImagesMenu
            // 
            this.locationViewImagesMenu.Index = 0;
            this.locationViewImagesMenu.Text = "&View Pics/Vids";
            this.locationViewImagesMenu.Click += new System.EventHandler(this.locationViewImagesMenu_Click);
            // 
            // locationImportMenu
            // 
            this.locationImportMenu.Index = 1;
            this.locationImportMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.locationCFImport,
            this.locationFolderImport});
            this.locationImportMenu.Text = "&Load New Pics/Vids";
            // 
            // locationCFImport
            // 
            this.locationCFImport.Index = 0;
            this.locationCFImport.Text = "From &Memory Card...";
            this.locationCFImport.Click += new System.EventHandler(this.LocationContextCfCardImportMenu_Click);
            // 
            // locationFolderImport
            // 
            this.locationFolderImport.Index = 1;
            this.locationFolderImport.Text = "From Another &Folder...";
            this.locationFolderImport.Click += new System.EventHandler(this.LocationContextFolderImportMenu_Click);
            // 
            // menuItem20
            // 
            this.menuItem20.Index = 2;
            this.menuItem20.Text = "-";
            // 
            // SearchImagesMenuItem
            // 
            this.SearchImagesMenuItem.Index = 3;
            this.SearchImagesMenuItem.Text = "&Search Location";
            this.SearchImagesMenuItem.Click += new System.EventHandler(this.SearchImagesMenuItem_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 4;
            this.menuItem1.Text = "-";
            // 
            // menuItem16
            // 
            this.menuItem16.Index = 5;
            this.menuItem16.Text = "&Add Location...";
            this.menuItem16.Click += new System.EventHandler(this.addLocationButton_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 6;
            this.menuItem7.Text = "Re&name Location...";
            this.menuItem7.Click += new System.EventHandler(this.editLocationButton_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 7;
            this.menuItem8.Text = "&Delete Location";
            this.menuItem8.Click += new System.EventHandler(this.deleteLocationButton_Click);
            // 
            // menuItem11
            // 
            this.menuItem11.Index = 8;
            this.menuItem11.Text = "-";
            // 
            // removePin
            // 
            this.removePin.Index = 9;
            this.removePin.Text = "&Remove Camera Marker";
            this.removePin.Click += new System.EventHandler(this.removePin_Click);
            // 
            // deleteLocationButton
            // 
            this.deleteLocationButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.deleteLocationButton.Location = new System.Drawing.Point(527, 86);
            this.deleteLocationButton.Name = "deleteLocationButton";
            this.deleteLocationButton.Size = new System.Drawing.Size(85, 23);
            this.deleteLocationButton.TabIndex = 17;
            this.deleteLocationButton.Text = "Delete";
            this.toolTips.SetToolTip(this.deleteLocationButton, "Delete the selected camera location including all images && videos associated wit" +
                    "h it");
            this.deleteLocationButton.Click += new System.EventHandler(this.deleteLocationButton_Click);
            // 
            // viewImagesButton
            // 
            this.viewImagesButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.viewImagesButton.Location = new System.Drawing.Point(527, 28);
            this.viewImagesButton.Name = "viewImagesButton";
            this.viewImagesButton.Size = new System.Drawing.Size(85, 23);
            this.viewImagesButton.TabIndex = 15;
            this.viewImagesButton.Text = "View Pics/Vids";
            this.toolTips.SetToolTip(this.viewImagesButton, "View images && videos for the currently selected camera location");
            this.viewImagesButton.Click += new System.EventHandler(this.viewImagesButton_Click);
            // 
            // addLocationButton
            // 
            this.addLocationButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.addLocationButton.Location = new System.Drawing.Point(527, 57);
            this.addLocationButton.Name = "addLocationButton";
            this.addLocationButton.Size = new System.Drawing.Size(85, 23);
            this.addLocationButton.TabIndex = 16;
            this.addLocationButton.Text = "Add...";
            this.toolTips.SetToolTip(this.addLocationButton, "Add a new camera location for storing Pics/Vids");
            this.addLocationButton.Click += new System.EventHandler(this.addLocationButton_Click);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(9, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(95, 16);
            this.label4.TabIndex = 1;
            this.label4.Text = "Marker locations:";
            // 
            // cameraLocationList
            // 
            this.cameraLocationList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left))));
            this.cameraLocationList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameHeader,
            this.imageCountHeader});
            this.cameraLocationList.ContextMenu = this.cameraLocationContextMenu;
            this.cameraLocationList.FullRowSelect = true;
            this.cameraLocationList.HideSelection = false;
            this.cameraLocationList.Location = new System.Drawing.Point(9, 28);
            this.cameraLocationList.MultiSelect = false;
            this.cameraLocationList.Name = "cameraLocationList";
            this.cameraLocationList.Size = new System.Drawing.Size(512, 129);
            this.cameraLocationList.SmallImageList = this.locListViewImgList;
            this.cameraLocationList.TabIndex = 14;
            this.cameraLocationList.UseCompatibleStateImageBehavior = false;
            this.cameraLocationList.View = System.Windows.Forms.View.Details;
            this.cameraLocationList.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.cameraLocationList_ColumnClick);
            this.cameraLocationList.SelectedIndexChanged += new System.EventHandler(this.cameraLocationList_SelectedIndexChanged);
            this.cameraLocationList.Click += new System.EventHandler(this.cameraLocationList_Click);
            this.cameraLocationList.DoubleClick += new System.EventHandler(this.OnCameraLocationListDblClk);
            this.cameraLocationList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cameraLocationList_KeyDown);
            // 
            // nameHeader
            // 
            this.nameHeader.Text = "Name";
            this.nameHeader.Width = 250;
            // 
            // imageCountHeader
            // 
            this.imageCountHeader.Text = "# Pics/Vids";
            this.imageCountHeader.Width = 75;
            // 
            // locListViewImgList
            // 
            this.locListViewImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("locListViewImgList.ImageStream")));
            this.locListViewImgList.TransparentColor = System.Drawing.Color.White;
            this.locListViewImgList.Images.SetKeyName(0, "");
            this.locListViewImgList.Images.SetKeyName(1, "");
            this.locListViewImgList.Images.SetKeyName(2, "");
            // 
            // verticalSplitter
            // 
            this.verticalSplitter.AnimationDelay = 40;
            this.verticalSplitter.AnimationStep = 10;
            this.verticalSplitter.BorderStyle3D = System.Windows.Forms.Border3DStyle.Raised;
            this.verticalSplitter.ControlToHide = this.taskPane;
            this.verticalSplitter.ExpandParentForm = false;
            this.verticalSplitter.IsCollapsible = true;
            this.verticalSplitter.Location = new System.Drawing.Point(171, 3);
            this.verticalSplitter.MinSize = 175;
            this.verticalSplitter.Name = "verticalSplitter";
            this.verticalSplitter.TabIndex = 3;
            this.verticalSplitter.TabStop = false;
            this.verticalSplitter.UseAnimations = false;
            this.verticalSplitter.VisualStyle = SilentImageUtilities.CollapsibleSplitterVisualStyles.ExplorerBar;
            // 
            // taskPane
            // 
            this.taskPane.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(94)), ((System.Byte)(61)));
            this.taskPane.BackColorDark = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(94)), ((System.Byte)(61)));
            this.taskPane.BackColorLight = System.Drawing.Color.FromArgb(((System.Byte)(93)), ((System.Byte)(117)), ((System.Byte)(83)));
            this.taskPane.Controls.Add(this.cfCardTasks);
            this.taskPane.Controls.Add(this.siteTasks);
            this.taskPane.Controls.Add(this.locationTasks);
            this.taskPane.Dock = System.Windows.Forms.DockStyle.Left;
            this.taskPane.Location = new System.Drawing.Point(3, 3);
            this.taskPane.Name = "taskPane";
            this.taskPane.Size = new System.Drawing.Size(168, 734);
            this.taskPane.TabIndex = 1;
            this.taskPane.VisibleChanged += new System.EventHandler(this.taskPane_VisibleChanged);
            // 
            // cfCardTasks
            // 
            this.cfCardTasks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cfCardTasks.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(214)), ((System.Byte)(214)), ((System.Byte)(180)));
            this.cfCardTasks.CaptionColor = System.Drawing.Color.FromArgb(((System.Byte)(93)), ((System.Byte)(117)), ((System.Byte)(83)));
            this.cfCardTasks.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
            this.cfCardTasks.CaptionText = "Memory Card";
            this.cfCardTasks.CaptionTextColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(94)), ((System.Byte)(61)));
            this.cfCardTasks.CaptionTextHighlightColor = System.Drawing.Color.FromArgb(((System.Byte)(93)), ((System.Byte)(117)), ((System.Byte)(83)));
            this.cfCardTasks.Controls.Add(this.checkFreeSpaceLink);
            this.cfCardTasks.Controls.Add(this.importImagesLink);
            this.cfCardTasks.Controls.Add(this.previewImagesLink);
            this.cfCardTasks.Controls.Add(this.label1);
            this.cfCardTasks.Controls.Add(this.eraseCardLink);
            this.cfCardTasks.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(94)), ((System.Byte)(61)));
            this.cfCardTasks.Location = new System.Drawing.Point(8, 10);
            this.cfCardTasks.Name = "cfCardTasks";
            this.cfCardTasks.Padding = new System.Windows.Forms.Padding(0, 25, 0, 0);
            this.cfCardTasks.Size = new System.Drawing.Size(152, 106);
            this.cfCardTasks.TabIndex = 2;
            this.cfCardTasks.Tag = ((object)(0));
            // 
            // checkFreeSpaceLink
            // 
            this.checkFreeSpaceLink.AutoSize = true;
            this.checkFreeSpaceLink.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(94)), ((System.Byte)(61)));
            this.checkFreeSpaceLink.Location = new System.Drawing.Point(8, 56);
            this.checkFreeSpaceLink.Name = "checkFreeSpaceLink";
            this.checkFreeSpaceLink.Size = new System.Drawing.Size(91, 13);
            this.checkFreeSpaceLink.TabIndex = 14;
            this.checkFreeSpaceLink.TabStop = true;
            this.checkFreeSpaceLink.Text = "Check free space";
            this.checkFreeSpaceLink.Click += new System.EventHandler(this.checkFreeSpaceLink_Click);
            // 
            // importImagesLink
            // 
            this.importImagesLink.AutoSize = true;
            this.importImagesLink.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(94)), ((System.Byte)(61)));
            this.importImagesLink.Location = new System.Drawing.Point(8, 83);
            this.importImagesLink.Name = "importImagesLink";
            this.importImagesLink.Size = new System.Drawing.Size(137, 13);
            this.importImagesLink.TabIndex = 13;
            this.importImagesLink.TabStop = true;
            this.importImagesLink.Text = "View/Load new Pics && Vids";
            this.importImagesLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.importImagesLink_LinkClicked);
            // 
            // previewImagesLink
            // 
            this.previewImagesLink.AutoSize = true;
            this.previewImagesLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.previewImagesLink.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(94)), ((System.Byte)(61)));
            this.previewImagesLink.Location = new System.Drawing.Point(8, 107);
            this.previewImagesLink.Name = "previewImagesLink";
            this.previewImagesLink.Size = new System.Drawing.Size(93, 13);
            this.previewImagesLink.TabIndex = 12;
            this.previewImagesLink.TabStop = true;
            this.previewImagesLink.Text = "Preview Pics/Vids";
            this.previewImagesLink.Visible = false;
            this.previewImagesLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.previewImagesLink_LinkClicked);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(8, 77);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 1);
            this.label1.TabIndex = 4;
            // 
            // eraseCardLink
            // 
            this.eraseCardLink.AutoSize = true;
            this.eraseCardLink.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(94)), ((System.Byte)(61)));
            this.eraseCardLink.Location = new System.Drawing.Point(8, 34);
            this.eraseCardLink.Name = "eraseCardLink";
            this.eraseCardLink.Size = new System.Drawing.Size(97, 13);
            this.eraseCardLink.TabIndex = 11;
            this.eraseCardLink.TabStop = true;
            this.eraseCardLink.Text = "Erase memory card";
            this.eraseCardLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.eraseCardLink_LinkClicked);
            // 
            // siteTasks
            // 
            this.siteTasks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.siteTasks.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(214)), ((System.Byte)(214)), ((System.Byte)(180)));
            this.siteTasks.CaptionColor = System.Drawing.Color.FromArgb(((System.Byte)(93)), ((System.Byte)(117)), ((System.Byte)(83)));
            this.siteTasks.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
            this.siteTasks.CaptionText = "Site";
            this.siteTasks.CaptionTextColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(94)), ((System.Byte)(61)));
            this.siteTasks.CaptionTextHighlightColor = System.Drawing.Color.FromArgb(((System.Byte)(93)), ((System.Byte)(117)), ((System.Byte)(83)));
            this.siteTasks.Controls.Add(this.toggleOnlineLinkLabel);
            this.siteTasks.Controls.Add(this.label7);
            this.siteTasks.Controls.Add(this.loadMapSiteLabel);
            this.siteTasks.Controls.Add(this.renameSiteLabel);
            this.siteTasks.Controls.Add(this.deleteSiteLink);
            this.siteTasks.Controls.Add(this.createSiteLink);
            this.siteTasks.Controls.Add(this.siteComboBox);
            this.siteTasks.Controls.Add(this.label3);
            this.siteTasks.Location = new System.Drawing.Point(8, 130);
            this.siteTasks.Name = "siteTasks";
            this.siteTasks.Padding = new System.Windows.Forms.Padding(0, 25, 0, 0);
            this.siteTasks.Size = new System.Drawing.Size(152, 176);
            this.siteTasks.TabIndex = 0;
            this.siteTasks.Tag = ((object)(1));
            // 
            // toggleOnlineLinkLabel
            // 
            this.toggleOnlineLinkLabel.AutoSize = true;
            this.toggleOnlineLinkLabel.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(94)), ((System.Byte)(61)));
            this.toggleOnlineLinkLabel.Location = new System.Drawing.Point(8, 135);
            this.toggleOnlineLinkLabel.Name = "toggleOnlineLinkLabel";
            this.toggleOnlineLinkLabel.Size = new System.Drawing.Size(84, 13);
            this.toggleOnlineLinkLabel.TabIndex = 6;
            this.toggleOnlineLinkLabel.TabStop = true;
            this.toggleOnlineLinkLabel.Text = "View offline map";
            this.toggleOnlineLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.toggleOnlineLinkLabel_LinkClicked);
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label7.Location = new System.Drawing.Point(8, 131);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(136, 1);
            this.label7.TabIndex = 9;
            // 
            // loadMapSiteLabel
            // 
            this.loadMapSiteLabel.AutoSize = true;
            this.loadMapSiteLabel.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(94)), ((System.Byte)(61)));
            this.loadMapSiteLabel.Location = new System.Drawing.Point(8, 153);
            this.loadMapSiteLabel.Name = "loadMapSiteLabel";
            this.loadMapSiteLabel.Size = new System.Drawing.Size(86, 13);
            this.loadMapSiteLabel.TabIndex = 5;
            this.loadMapSiteLabel.TabStop = true;
            this.loadMapSiteLabel.Text = "Load a new map";
            this.loadMapSiteLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.loadMapSiteLabel_LinkClicked);
            // 
            // renameSiteLabel
            // 
            this.renameSiteLabel.AutoSize = true;
            this.renameSiteLabel.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(94)), ((System.Byte)(61)));
            this.renameSiteLabel.Location = new System.Drawing.Point(8, 93);
            this.renameSiteLabel.Name = "renameSiteLabel";
            this.renameSiteLabel.Size = new System.Drawing.Size(66, 13);
            this.renameSiteLabel.TabIndex = 3;
            this.renameSiteLabel.TabStop = true;
            this.renameSiteLabel.Text = "Rename site";
            this.renameSiteLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.renameSiteLabel_LinkClicked);
            // 
            // deleteSiteLink
            // 
            this.deleteSiteLink.AutoSize = true;
            this.deleteSiteLink.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(94)), ((System.Byte)(61)));
            this.deleteSiteLink.Location = new System.Drawing.Point(8, 111);
            this.deleteSiteLink.Name = "deleteSiteLink";
            this.deleteSiteLink.Size = new System.Drawing.Size(57, 13);
            this.deleteSiteLink.TabIndex = 4;
            this.deleteSiteLink.TabStop = true;
            this.deleteSiteLink.Text = "Delete site";
            this.deleteSiteLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.deleteSiteLink_LinkClicked);
            // 
            // createSiteLink
            // 
            this.createSiteLink.AutoSize = true;
            this.createSiteLink.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(94)), ((System.Byte)(61)));
            this.createSiteLink.Location = new System.Drawing.Point(8, 75);
            this.createSiteLink.Name = "createSiteLink";
            this.createSiteLink.Size = new System.Drawing.Size(89, 13);
            this.createSiteLink.TabIndex = 2;
            this.createSiteLink.TabStop = true;
            this.createSiteLink.Text = "Create a new site";
            this.createSiteLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.createSiteLink_LinkClicked);
            // 
            // siteComboBox
            // 
            this.siteComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.siteComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.siteComboBox.Location = new System.Drawing.Point(8, 49);
            this.siteComboBox.Name = "siteComboBox";
            this.siteComboBox.Size = new System.Drawing.Size(136, 21);
            this.siteComboBox.TabIndex = 1;
            this.siteComboBox.SelectedIndexChanged += new System.EventHandler(this.siteComboBox_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(74, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Choose a site:";
            // 
            // locationTasks
            // 
            this.locationTasks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.locationTasks.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(214)), ((System.Byte)(214)), ((System.Byte)(180)));
            this.locationTasks.CaptionColor = System.Drawing.Color.FromArgb(((System.Byte)(93)), ((System.Byte)(117)), ((System.Byte)(83)));
            this.locationTasks.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
            this.locationTasks.CaptionText = "Marker Location";
            this.locationTasks.CaptionTextColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(94)), ((System.Byte)(61)));
            this.locationTasks.CaptionTextHighlightColor = System.Drawing.Color.FromArgb(((System.Byte)(93)), ((System.Byte)(117)), ((System.Byte)(83)));
            this.locationTasks.Controls.Add(this.searchLocationImagesLink);
            this.locationTasks.Controls.Add(this.viewLocationImagesLink);
            this.locationTasks.Controls.Add(this.locationComboBox);
            this.locationTasks.Controls.Add(this.label2);
            this.locationTasks.Location = new System.Drawing.Point(8, 320);
            this.locationTasks.Name = "locationTasks";
            this.locationTasks.Padding = new System.Windows.Forms.Padding(0, 25, 0, 0);
            this.locationTasks.Size = new System.Drawing.Size(152, 112);
            this.locationTasks.TabIndex = 1;
            this.locationTasks.Tag = ((object)(2));
            // 
            // searchLocationImagesLink
            // 
            this.searchLocationImagesLink.AutoSize = true;
            this.searchLocationImagesLink.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(94)), ((System.Byte)(61)));
            this.searchLocationImagesLink.Location = new System.Drawing.Point(8, 88);
            this.searchLocationImagesLink.Name = "searchLocationImagesLink";
            this.searchLocationImagesLink.Size = new System.Drawing.Size(89, 13);
            this.searchLocationImagesLink.TabIndex = 8;
            this.searchLocationImagesLink.TabStop = true;
            this.searchLocationImagesLink.Text = "Search Pics/Vids";
            this.searchLocationImagesLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.searchLocationImagesLink_LinkClicked);
            // 
            // viewLocationImagesLink
            // 
            this.viewLocationImagesLink.AutoSize = true;
            this.viewLocationImagesLink.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(94)), ((System.Byte)(61)));
            this.viewLocationImagesLink.Location = new System.Drawing.Point(8, 72);
            this.viewLocationImagesLink.Name = "viewLocationImagesLink";
            this.viewLocationImagesLink.Size = new System.Drawing.Size(78, 13);
            this.viewLocationImagesLink.TabIndex = 7;
            this.viewLocationImagesLink.TabStop = true;
            this.viewLocationImagesLink.Text = "View Pics/Vids";
            this.viewLocationImagesLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.viewLocationImagesLink_LinkClicked);
            // 
            // locationComboBox
            // 
            this.locationComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.locationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.locationComboBox.Location = new System.Drawing.Point(8, 49);
            this.locationComboBox.Name = "locationComboBox";
            this.locationComboBox.Size = new System.Drawing.Size(136, 21);
            this.locationComboBox.TabIndex = 6;
            this.locationComboBox.SelectedIndexChanged += new System.EventHandler(this.locationComboBox_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(95, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Choose a location:";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.Black;
            this.tabPage2.Controls.Add(this.quickSearchFlowLayoutPanel);
            this.tabPage2.Controls.Add(this.searchButtonPanel);
            this.tabPage2.Controls.Add(this.quickSearchTopPanelShared);
            this.tabPage2.Controls.Add(this.quickSearchTopPanelMapView);
            this.tabPage2.ForeColor = System.Drawing.Color.White;
            this.tabPage2.Location = new System.Drawing.Point(4, 36);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(6);
            this.tabPage2.Size = new System.Drawing.Size(1880, 740);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Hit List";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // quickSearchFlowLayoutPanel
            // 
            this.quickSearchFlowLayoutPanel.AutoScroll = true;
            this.quickSearchFlowLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this.quickSearchFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.quickSearchFlowLayoutPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.quickSearchFlowLayoutPanel.Location = new System.Drawing.Point(6, 104);
            this.quickSearchFlowLayoutPanel.Name = "quickSearchFlowLayoutPanel";
            this.quickSearchFlowLayoutPanel.Size = new System.Drawing.Size(1868, 630);
            this.quickSearchFlowLayoutPanel.TabIndex = 2;
            // 
            // searchButtonPanel
            // 
            this.searchButtonPanel.BackColor = System.Drawing.SystemColors.Control;
            this.searchButtonPanel.Controls.Add(this.refreshQuickSearchButton);
            this.searchButtonPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.searchButtonPanel.Location = new System.Drawing.Point(6, 69);
            this.searchButtonPanel.Name = "searchButtonPanel";
            this.searchButtonPanel.Size = new System.Drawing.Size(1868, 35);
            this.searchButtonPanel.TabIndex = 17;
            // 
            // refreshQuickSearchButton
            // 
            this.refreshQuickSearchButton.AutoSize = true;
            this.refreshQuickSearchButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.refreshQuickSearchButton.Location = new System.Drawing.Point(3, 6);
            this.refreshQuickSearchButton.Name = "refreshQuickSearchButton";
            this.refreshQuickSearchButton.Size = new System.Drawing.Size(173, 34);
            this.refreshQuickSearchButton.TabIndex = 16;
            this.refreshQuickSearchButton.Text = "Refresh Hit List";
            this.toolTips.SetToolTip(this.refreshQuickSearchButton, "View images && videos for the currently selected camera location");
            this.refreshQuickSearchButton.Click += new System.EventHandler(this.refreshQuickSearchButton_Click);
            // 
            // quickSearchTopPanelShared
            // 
            this.quickSearchTopPanelShared.Controls.Add(this.refreshQuickSearchLinkLabel);
            this.quickSearchTopPanelShared.Controls.Add(this.breakdownQuickSearchCheckBox);
            this.quickSearchTopPanelShared.Controls.Add(this.breakdownQuickSearchLabel);
            this.quickSearchTopPanelShared.Controls.Add(this.lineLabel);
            this.quickSearchTopPanelShared.Dock = System.Windows.Forms.DockStyle.Top;
            this.quickSearchTopPanelShared.Location = new System.Drawing.Point(6, 33);
            this.quickSearchTopPanelShared.Name = "quickSearchTopPanelShared";
            this.quickSearchTopPanelShared.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.quickSearchTopPanelShared.Size = new System.Drawing.Size(1868, 36);
            this.quickSearchTopPanelShared.TabIndex = 3;
            // 
            // refreshQuickSearchLinkLabel
            // 
            this.refreshQuickSearchLinkLabel.ActiveLinkColor = System.Drawing.Color.White;
            this.refreshQuickSearchLinkLabel.AutoSize = true;
            this.refreshQuickSearchLinkLabel.DisabledLinkColor = System.Drawing.Color.Silver;
            this.refreshQuickSearchLinkLabel.LinkColor = System.Drawing.Color.White;
            this.refreshQuickSearchLinkLabel.Location = new System.Drawing.Point(244, 8);
            this.refreshQuickSearchLinkLabel.Name = "refreshQuickSearchLinkLabel";
            this.refreshQuickSearchLinkLabel.Size = new System.Drawing.Size(79, 13);
            this.refreshQuickSearchLinkLabel.TabIndex = 1;
            this.refreshQuickSearchLinkLabel.TabStop = true;
            this.refreshQuickSearchLinkLabel.Text = "Refresh Hit List";
            this.refreshQuickSearchLinkLabel.Visible = false;
            this.refreshQuickSearchLinkLabel.VisitedLinkColor = System.Drawing.SystemColors.Window;
            this.refreshQuickSearchLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.refreshQuickSearchLinkLabel_LinkClicked);
            // 
            // breakdownQuickSearchCheckBox
            // 
            this.breakdownQuickSearchCheckBox.AutoSize = true;
            this.breakdownQuickSearchCheckBox.Location = new System.Drawing.Point(195, 7);
            this.breakdownQuickSearchCheckBox.Name = "breakdownQuickSearchCheckBox";
            this.breakdownQuickSearchCheckBox.Size = new System.Drawing.Size(15, 14);
            this.breakdownQuickSearchCheckBox.TabIndex = 0;
            this.breakdownQuickSearchCheckBox.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.breakdownQuickSearchCheckBox.UseVisualStyleBackColor = true;
            this.breakdownQuickSearchCheckBox.CheckedChanged += new System.EventHandler(this.breakdownQuickSearchCheckBox_CheckedChanged);
            // 
            // breakdownQuickSearchLabel
            // 
            this.breakdownQuickSearchLabel.AutoSize = true;
            this.breakdownQuickSearchLabel.Location = new System.Drawing.Point(0, 5);
            this.breakdownQuickSearchLabel.Name = "breakdownQuickSearchLabel";
            this.breakdownQuickSearchLabel.Size = new System.Drawing.Size(167, 13);
            this.breakdownQuickSearchLabel.TabIndex = 8;
            this.breakdownQuickSearchLabel.Text = "Show count by Site and Location:";
            this.breakdownQuickSearchLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lineLabel
            // 
            this.lineLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lineLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lineLabel.Location = new System.Drawing.Point(0, 34);
            this.lineLabel.Name = "lineLabel";
            this.lineLabel.Size = new System.Drawing.Size(1868, 2);
            this.lineLabel.TabIndex = 7;
            this.lineLabel.Text = "label1";
            // 
            // quickSearchTopPanelMapView
            // 
            this.quickSearchTopPanelMapView.Controls.Add(this.quickSearchKeywordComboBox);
            this.quickSearchTopPanelMapView.Controls.Add(this.quickSearchDescriptionLabel);
            this.quickSearchTopPanelMapView.Dock = System.Windows.Forms.DockStyle.Top;
            this.quickSearchTopPanelMapView.Location = new System.Drawing.Point(6, 6);
            this.quickSearchTopPanelMapView.Name = "quickSearchTopPanelMapView";
            this.quickSearchTopPanelMapView.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.quickSearchTopPanelMapView.Size = new System.Drawing.Size(1868, 27);
            this.quickSearchTopPanelMapView.TabIndex = 0;
            // 
            // quickSearchKeywordComboBox
            // 
            this.quickSearchKeywordComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.quickSearchKeywordComboBox.FormattingEnabled = true;
            this.quickSearchKeywordComboBox.Location = new System.Drawing.Point(195, 4);
            this.quickSearchKeywordComboBox.Name = "quickSearchKeywordComboBox";
            this.quickSearchKeywordComboBox.Size = new System.Drawing.Size(189, 21);
            this.quickSearchKeywordComboBox.TabIndex = 2;
            this.quickSearchKeywordComboBox.SelectedIndexChanged += new System.EventHandler(this.quickSearchKeywordComboBox_SelectedIndexChanged);
            // 
            // quickSearchDescriptionLabel
            // 
            this.quickSearchDescriptionLabel.AutoSize = true;
            this.quickSearchDescriptionLabel.Location = new System.Drawing.Point(0, 8);
            this.quickSearchDescriptionLabel.Name = "quickSearchDescriptionLabel";
            this.quickSearchDescriptionLabel.Size = new System.Drawing.Size(227, 13);
            this.quickSearchDescriptionLabel.TabIndex = 1;
            this.quickSearchDescriptionLabel.Text = "View images && videos categorized by keyword:";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.calbemexWebBrowser);
            this.tabPage3.Location = new System.Drawing.Point(4, 36);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(1880, 740);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "CALBEMEX";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // calbemexWebBrowser
            // 
            this.calbemexWebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.calbemexWebBrowser.Location = new System.Drawing.Point(0, 0);
            this.calbemexWebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.calbemexWebBrowser.Name = "calbemexWebBrowser";
            this.calbemexWebBrowser.Size = new System.Drawing.Size(1880, 740);
            this.calbemexWebBrowser.TabIndex = 20;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.buckPatternWebView2);
            this.tabPage4.Location = new System.Drawing.Point(4, 36);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(1880, 740);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "BuckPattern";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // buckPatternWebView2
            // 
            this.buckPatternWebView2.AllowExternalDrop = true;
            this.buckPatternWebView2.CreationProperties = null;
            this.buckPatternWebView2.DefaultBackgroundColor = System.Drawing.Color.White;
            this.buckPatternWebView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buckPatternWebView2.Location = new System.Drawing.Point(0, 0);
            this.buckPatternWebView2.MinimumSize = new System.Drawing.Size(20, 20);
            this.buckPatternWebView2.Name = "buckPatternWebView2";
            this.buckPatternWebView2.Size = new System.Drawing.Size(1880, 740);
            this.buckPatternWebView2.TabIndex = 22;
            this.buckPatternWebView2.ZoomFactor = 1D;
            this.buckPatternWebView2.CoreWebView2InitializationCompleted += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs>(this.buckPatternWebView2_CoreWebView2InitializationCompleted);
            this.buckPatternWebView2.WebMessageReceived += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs>(this.buckPatternWebView2_WebMessageReceived);
            // 
            // camLocationImgList
            // 
            this.camLocationImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("camLocationImgList.ImageStream")));
            this.camLocationImgList.TransparentColor = System.Drawing.Color.White;
            this.camLocationImgList.Images.SetKeyName(0, "");
            this.camLocationImgList.Images.SetKeyName(1, "");
            this.camLocationImgList.Images.SetKeyName(2, "");
            // 
            // xpNoticeButton
            // 
            this.xpNoticeButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(36)))), ((int)(((byte)(36)))));
            this.xpNoticeButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.xpNoticeButton.FlatAppearance.BorderSize = 0;
            this.xpNoticeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.xpNoticeButton.ForeColor = System.Drawing.Color.White;
            this.xpNoticeButton.Location = new System.Drawing.Point(9, 9);
            this.xpNoticeButton.MaximumSize = new System.Drawing.Size(24, 24);
            this.xpNoticeButton.MinimumSize = new System.Drawing.Size(24, 24);
            this.xpNoticeButton.Name = "xpNoticeButton";
            this.xpNoticeButton.Size = new System.Drawing.Size(24, 24);
            this.xpNoticeButton.TabIndex = 21;
            this.xpNoticeButton.Text = "X";
            this.xpNoticeButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTips.SetToolTip(this.xpNoticeButton, "Click here to hide this message");
            this.xpNoticeButton.UseVisualStyleBackColor = false;
            this.xpNoticeButton.Click += new System.EventHandler(this.xpNoticeButton_Click);
            // 
            // importFileBrowserDlg
            // 
            this.importFileBrowserDlg.Description = "Choose the folder containing the images/videos you wish to import.";
            this.importFileBrowserDlg.ShowNewFolderButton = false;
            // 
            // mapContextViewImages
            // 
            this.mapContextViewImages.Index = -1;
            this.mapContextViewImages.Text = "View Pics/Vids";
            // 
            // mapContextImportImages
            // 
            this.mapContextImportImages.Index = -1;
            this.mapContextImportImages.Text = "Import Pics/Vids";
            // 
            // locListViewOnlineImgList
            // 
            this.locListViewOnlineImgList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.locListViewOnlineImgList.ImageSize = new System.Drawing.Size(16, 16);
            this.locListViewOnlineImgList.TransparentColor = System.Drawing.Color.White;
            // 
            // xpNoticeLabel
            // 
            this.xpNoticeLabel.AutoSize = true;
            this.xpNoticeLabel.BackColor = System.Drawing.Color.Transparent;
            this.xpNoticeLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.xpNoticeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.xpNoticeLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(36)))), ((int)(((byte)(36)))));
            this.xpNoticeLabel.Location = new System.Drawing.Point(39, 6);
            this.xpNoticeLabel.MaximumSize = new System.Drawing.Size(500, 0);
            this.xpNoticeLabel.Name = "xpNoticeLabel";
            this.xpNoticeLabel.Size = new System.Drawing.Size(0, 30);
            this.xpNoticeLabel.TabIndex = 20;
            this.xpNoticeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // xpNoticePanel
            // 
            this.xpNoticePanel.AutoSize = true;
            this.xpNoticePanel.Controls.Add(this.xpNoticeButton);
            this.xpNoticePanel.Controls.Add(this.xpNoticeLabel);
            this.xpNoticePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.xpNoticePanel.Location = new System.Drawing.Point(0, 0);
            this.xpNoticePanel.MinimumSize = new System.Drawing.Size(0, 34);
            this.xpNoticePanel.Name = "xpNoticePanel";
            this.xpNoticePanel.Padding = new System.Windows.Forms.Padding(6);
            this.xpNoticePanel.Size = new System.Drawing.Size(1888, 42);
            this.xpNoticePanel.TabIndex = 22;
            this.xpNoticePanel.Visible = false;
            this.xpNoticePanel.Resize += new System.EventHandler(this.xpNoticePanel_Resize);
            // 
            // MainWindow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(1888, 878);
            this.Controls.Add(this.rightPanel);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.xpNoticePanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu;
            this.Name = "MainWindow";
            this.Text = "CALBEMEX - MapView";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnFormClosing);
            this.Load += new System.EventHandler(this.MainWindow_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textStatusBarPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.siteCountStatusPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.locationCountStatusBarPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCountStatusBarPanel)).EndInit();
            this.rightPanel.ResumeLayout(false);
            this.topNavigationPanel.ResumeLayout(false);
            this.topNavigationPanel.PerformLayout();
            this.mainTabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.mapPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.webView21)).EndInit();
            this.scrollingMapPanel.ResumeLayout(false);
            this.scrollingMapPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BackgroundImagePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mapPicBox)).EndInit();
            this.pnlSiteLabelToolbar.ResumeLayout(false);
            this.pnlSiteLabelToolbar.PerformLayout();
            this.MapPaletteToolbar.ResumeLayout(false);
            this.MapPaletteToolbar.PerformLayout();
            this.siteSearchMenu.ResumeLayout(false);
            this.logoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.leftPanel.ResumeLayout(false);
            this.taskPane.ResumeLayout(false);
            this.cfCardTasks.ResumeLayout(false);
            this.cfCardTasks.PerformLayout();
            this.siteTasks.ResumeLayout(false);
            this.siteTasks.PerformLayout();
            this.locationTasks.ResumeLayout(false);
            this.locationTasks.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.searchButtonPanel.ResumeLayout(false);
            this.searchButtonPanel.PerformLayout();
            this.quickSearchTopPanelShared.ResumeLayout(false);
            this.quickSearchTopPanelShared.PerformLayout();
            this.quickSearchTopPanelMapView.ResumeLayout(false);
            this.quickSearchTopPanelMapView.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.buckPatternWebView2)).EndInit();
            this.xpNoticePanel.ResumeLayout(false);
            this.xpNoticePanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
