using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

using CalbemexData;
using SilentImageUtilities;

namespace SilentImageDialogs
{
    /// <summary>
    /// The site shown in the main window: its folder, map, settings and camera locations.
    /// A site is a folder under the images folder holding <c>&lt;site&gt;.ini</c> and a map
    /// picture; each sub-folder is a camera location. The locations come from the sub-folders
    /// (in name order) merged with what the <c>.ini</c> says about them (description, pin point,
    /// placed/selected state); a folder without an entry is not placed.
    /// </summary>
    public partial class SiteController
    {
        #region Delegates and Events

        /// <summary>
        /// Handler of <see cref="ViewInfoChanged"/>.
        /// </summary>
        public delegate void ViewInfoChangedDelegate();

        /// <summary>
        /// Raised by <see cref="NotifyListeners"/> when the site's contents changed (e.g. after an
        /// import) and views showing it should refresh.
        /// </summary>
        public event ViewInfoChangedDelegate ViewInfoChanged;

        #endregion

        #region Constants

        private const string SiteSection = "[Site]";
        private const string LocationSection = "[Location]";
        private const string MapFileKey = "MapFile";
        private const string OnlineSiteKey = "OnlineSite";
        private const string SplitterCollapsedKey = "SplitterCollapsed";
        private const string SplitterPositionKey = "SplitterPosition";
        private const string SelectedLocationKey = "SelectedLocation";
        private const string NameKey = "Name";
        private const string DescriptionKey = "Description";
        private const string XKey = "X";
        private const string YKey = "Y";
        private const string ResKey = "Res";

        private static readonly char[] PathSeparators = { '\\', '/' };

        #endregion

        #region Fields

        private static readonly object instanceLock = new object();
        private static SiteController instance;

        private readonly LocationCollection locations = new LocationCollection();
        private string imagesPath;
        private string sitePath;
        private string siteName;
        private string siteId;
        // The map picture: a file name inside the site folder, or a full path elsewhere.
        private string mapFile = string.Empty;
        private bool isOnlineSite;
        private bool isSplitterCollapsed;
        private int horizontalSplitterPosition;
        private string selectedLocation = string.Empty;
        private Size iconSize = new Size(16, 16);
        private Image pinIcon;
        private Image selectedPinIcon;

        #endregion

        #region Construction

        private SiteController()
        {
        }

        /// <summary>
        /// The one site controller of the program.
        /// </summary>
        public static SiteController Instance()
        {
            lock (instanceLock)
            {
                if (instance == null)
                {
                    instance = new SiteController();
                }
                return instance;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The site folder: the images folder followed by the site name (no trailing separator);
        /// null before a site is set up.
        /// </summary>
        public string SitePath
        {
            get { return this.sitePath; }
        }

        /// <summary>
        /// The site's name (its folder's name).
        /// </summary>
        public string SiteName
        {
            get { return this.siteName; }
        }

        /// <summary>
        /// The database id of the site (Site.site_id), found when the site is set up; null when
        /// the database has no row for it.
        /// </summary>
        public string SiteId
        {
            get { return this.siteId; }
        }

        /// <summary>
        /// The full path of the site's map picture in the platform's form (as Image.FromFile
        /// needs it), or "" when the site has no map. Set it to the path of the map picture.
        /// </summary>
        public string MapPath
        {
            get
            {
                if (string.IsNullOrEmpty(this.mapFile))
                {
                    return string.Empty;
                }
                if (this.mapFile.IndexOfAny(PathSeparators) >= 0 || this.sitePath == null)
                {
                    return ToPlatformPath(this.mapFile);
                }
                return ToPlatformPath(this.sitePath + "\\" + this.mapFile);
            }
            set
            {
                string path = value ?? string.Empty;
                if (path.Length > 0 && this.sitePath != null && SamePath(GetFolder(path), this.sitePath))
                {
                    // A map inside the site folder is kept by name, so it follows the folder when
                    // the site is renamed or moved.
                    path = GlobalFunctions.FormatName(path);
                }
                this.mapFile = path;
            }
        }

        /// <summary>
        /// Whether the site uses the online map instead of its map picture.
        /// </summary>
        public bool IsOnlineSite
        {
            get { return this.isOnlineSite; }
            set { this.isOnlineSite = value; }
        }

        /// <summary>
        /// Whether the site's map/list splitter is collapsed.
        /// </summary>
        public bool IsSplitterCollapsed
        {
            get { return this.isSplitterCollapsed; }
            set { this.isSplitterCollapsed = value; }
        }

        /// <summary>
        /// The site's map/list splitter position (0 when none was kept).
        /// </summary>
        public int HorizontalSplitterPosition
        {
            get { return this.horizontalSplitterPosition; }
            set { this.horizontalSplitterPosition = value; }
        }

        /// <summary>
        /// The name of the site's selected location ("" when none).
        /// </summary>
        public string SelectedLocation
        {
            get { return this.selectedLocation; }
            set { this.selectedLocation = value ?? string.Empty; }
        }

        /// <summary>
        /// The picture drawn for a placed location.
        /// </summary>
        public Image PinIcon
        {
            get { return this.pinIcon; }
            set { this.pinIcon = value; }
        }

        /// <summary>
        /// The picture drawn for the selected location.
        /// </summary>
        public Image SelectedPinIcon
        {
            get { return this.selectedPinIcon; }
            set { this.selectedPinIcon = value; }
        }

        /// <summary>
        /// The site's camera locations, in list order.
        /// </summary>
        public LocationCollection Locations
        {
            get { return this.locations; }
        }

        #endregion

        #region Site

        /// <summary>
        /// Makes <paramref name="siteName"/> under <paramref name="imagesPath"/> the current site:
        /// reads its <c>.ini</c> and location folders and finds its database id.
        /// </summary>
        public void SetupSite(string imagesPath, string siteName)
        {
            this.imagesPath = imagesPath ?? string.Empty;
            this.siteName = siteName;
            this.sitePath = string.IsNullOrEmpty(siteName) ? null : WithSeparator(this.imagesPath) + siteName;
            this.siteId = null;

            this.ReadSiteInformation();
            this.siteId = this.FindSiteId();
            this.ReadLocationIds();
        }

        /// <summary>
        /// As <see cref="SetupSite(string, string)"/>, and sets whether the site uses the online
        /// map.
        /// </summary>
        public void SetupSite(string imagesPath, string siteName, bool onlineSite)
        {
            this.SetupSite(imagesPath, siteName);
            this.isOnlineSite = onlineSite;
        }

        /// <summary>
        /// Re-reads the site's <c>.ini</c> and location folders and returns the map path ("" when
        /// the site has no map).
        /// </summary>
        public string ReadSiteInformation()
        {
            this.mapFile = string.Empty;
            this.isOnlineSite = false;
            this.isSplitterCollapsed = false;
            this.horizontalSplitterPosition = 0;
            this.selectedLocation = string.Empty;

            Dictionary<string, Location> saved = new Dictionary<string, Location>(StringComparer.Ordinal);
            string iniPath = this.IniPath;
            if (iniPath != null && File.Exists(ToPlatformPath(iniPath)))
            {
                this.ParseIni(File.ReadAllLines(ToPlatformPath(iniPath), Encoding.UTF8), saved);
            }

            this.locations.Clear();
            foreach (string name in this.GetLocationFolderNames())
            {
                Location entry = FindSaved(saved, name);
                Location location = entry != null
                    ? new Location(null, name, entry.desc, entry.pt, entry.res)
                    : new Location(null, name, string.Empty, new Point(-10, -10), Location.NotPlaced);
                if (location.res < Location.NotPlaced || location.res > Location.Selected)
                {
                    location.res = Location.NotPlaced;
                }
                this.locations.Add(location);
            }
            this.ReadLocationIds();

            return this.MapPath;
        }

        /// <summary>
        /// Writes the site's <c>&lt;site&gt;\&lt;site&gt;.ini</c>: map, online flag, splitter,
        /// selected location and each location's name, description, point and state. Does
        /// nothing while no site (or no site folder) exists.
        /// </summary>
        public void WriteSiteInformation()
        {
            if (this.sitePath == null || !Directory.Exists(ToPlatformPath(this.sitePath)))
            {
                return;
            }

            StringBuilder text = new StringBuilder();
            text.Append(SiteSection).Append('\n');
            AppendValue(text, MapFileKey, this.mapFile);
            AppendValue(text, OnlineSiteKey, this.isOnlineSite.ToString(CultureInfo.InvariantCulture));
            AppendValue(text, SplitterCollapsedKey, this.isSplitterCollapsed.ToString(CultureInfo.InvariantCulture));
            AppendValue(text, SplitterPositionKey, this.horizontalSplitterPosition.ToString(CultureInfo.InvariantCulture));
            AppendValue(text, SelectedLocationKey, this.selectedLocation);
            for (int i = 0; i < this.locations.GetSize(); i++)
            {
                Location location = this.locations[i];
                text.Append('\n').Append(LocationSection).Append('\n');
                AppendValue(text, NameKey, location.name);
                AppendValue(text, DescriptionKey, location.desc);
                AppendValue(text, XKey, location.pt.X.ToString(CultureInfo.InvariantCulture));
                AppendValue(text, YKey, location.pt.Y.ToString(CultureInfo.InvariantCulture));
                AppendValue(text, ResKey, location.res.ToString(CultureInfo.InvariantCulture));
            }
            File.WriteAllText(ToPlatformPath(this.IniPath), text.ToString(), new UTF8Encoding(false));
        }

        /// <summary>
        /// After the site folder was renamed or moved: the site is now
        /// <paramref name="newName"/> under <paramref name="imagesPath"/>. The paths, the name
        /// and the site's database row follow.
        /// </summary>
        public void RenameSitePaths(string imagesPath, string newName)
        {
            this.imagesPath = imagesPath ?? string.Empty;
            this.siteName = newName;
            this.sitePath = WithSeparator(this.imagesPath) + newName;

            if (this.siteId != null)
            {
                CalbemexMapViewDataSet dataSet = new CalbemexMapViewDataSet();
                dataSet.LoadSiteBySiteId(this.siteId);
                CalbemexMapViewDataSet.SiteRow row = dataSet.Site.FindBysite_id(this.siteId);
                if (row != null)
                {
                    row.site_name = newName;
                    row.site_path = this.sitePath;
                    CalbemexMapViewDataSet.SaveTable(dataSet.Site, "site_id");
                }
            }
        }

        /// <summary>
        /// Raises <see cref="ViewInfoChanged"/>.
        /// </summary>
        public void NotifyListeners()
        {
            ViewInfoChangedDelegate handler = this.ViewInfoChanged;
            if (handler != null)
            {
                handler();
            }
        }

        #endregion

        #region Locations

        /// <summary>
        /// Records location folders just created in the site folder (such as "Camera Location
        /// 1") that are not in the list yet; they are not placed.
        /// </summary>
        public void AddLocation()
        {
            foreach (string name in this.GetLocationFolderNames())
            {
                if (this.IsLocation(name) < 0)
                {
                    this.locations.Add(new Location(null, name, string.Empty, new Point(-10, -10), Location.NotPlaced));
                }
            }
            this.ReadLocationIds();
        }

        /// <summary>
        /// Adds a location to the list (res: 0 not placed, 1 placed, 2 selected; pt: its pin
        /// point) and makes sure the database has a row for it. Returns the location's database
        /// id.
        /// </summary>
        public string AddLocation(string name, string desc, int res, Point pt)
        {
            Location location = new Location(null, name, desc ?? string.Empty, pt, res);
            location.id = this.EnsureLocationRow(name);
            this.locations.Add(location);
            return location.id;
        }

        /// <summary>
        /// The location at <paramref name="index"/> (the list's own object: changes to it show at
        /// once; <see cref="SetLocation"/> stores it).
        /// </summary>
        public Location GetLocation(int index)
        {
            return this.locations[index];
        }

        /// <summary>
        /// Stores <paramref name="location"/> at <paramref name="index"/>.
        /// </summary>
        public void SetLocation(Location location, int index)
        {
            this.locations[index] = location;
        }

        /// <summary>
        /// The index of the location named <paramref name="name"/> (an exact match first, else one
        /// that differs only in case, as folder names do on Windows), or -1.
        /// </summary>
        public int IsLocation(string name)
        {
            if (name == null)
            {
                return -1;
            }
            for (int i = 0; i < this.locations.GetSize(); i++)
            {
                if (string.Equals(this.locations[i].name, name, StringComparison.Ordinal))
                {
                    return i;
                }
            }
            for (int i = 0; i < this.locations.GetSize(); i++)
            {
                if (string.Equals(this.locations[i].name, name, StringComparison.CurrentCultureIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The index of the placed location whose pin is under <paramref name="p"/>, or -1.
        /// <paramref name="p"/> is a map click moved up by the icon height, as the main window
        /// computes it (and as a new pin's point is stored): a pin drawn with its top-left corner
        /// at pt covers clicks from pt to pt + icon size, that is points from
        /// (pt.X, pt.Y - height) to (pt.X + width, pt.Y). The selected pin, drawn on top, wins.
        /// </summary>
        public int IsLocation(Point p)
        {
            int found = -1;
            for (int i = this.locations.GetSize() - 1; i >= 0; i--)
            {
                Location location = this.locations[i];
                if (location.res != Location.NotPlaced
                    && p.X >= location.pt.X && p.X <= location.pt.X + this.iconSize.Width
                    && p.Y >= location.pt.Y - this.iconSize.Height && p.Y <= location.pt.Y)
                {
                    if (location.res == Location.Selected)
                    {
                        return i;
                    }
                    if (found < 0)
                    {
                        found = i;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// True when a new pin can go at <paramref name="p"/> (computed as for
        /// <see cref="IsLocation(Point)"/>): on the map (both coordinates above 0, as placed
        /// points are) and not on an existing pin.
        /// </summary>
        public bool NewLocationCheck(Point p)
        {
            return p.X > 0 && p.Y > 0 && this.IsLocation(p) < 0;
        }

        /// <summary>
        /// The number of locations.
        /// </summary>
        public int NumberOfLocations()
        {
            return this.locations.GetSize();
        }

        /// <summary>
        /// The full folder path of each location, in list order.
        /// </summary>
        public string[] LocationPaths()
        {
            string[] paths = new string[this.locations.GetSize()];
            for (int i = 0; i < paths.Length; i++)
            {
                paths[i] = this.sitePath + "\\" + this.locations[i].name;
            }
            return paths;
        }

        /// <summary>
        /// The number of pictures and videos in the folder <paramref name="path"/>.
        /// </summary>
        public int FindTotalImages(string path)
        {
            return GlobalFunctions.GetImageAndVideoFiles(path, false).Length;
        }

        /// <summary>
        /// Fills the controls from the locations. Mode 0: <paramref name="list"/> gets one row per
        /// location (name, "# Pics/Vids" count, pin icon) and <paramref name="combo"/> the names.
        /// Mode 1: <paramref name="list"/> (a new map point dialog's list) gets the locations not
        /// placed yet; <paramref name="combo"/> is left alone.
        /// </summary>
        public void RefreshLocations(ListView list, ComboBox combo, int mode)
        {
            list.BeginUpdate();
            try
            {
                list.Items.Clear();
                string[] paths = this.LocationPaths();
                for (int i = 0; i < this.locations.GetSize(); i++)
                {
                    Location location = this.locations[i];
                    if (mode == 0)
                    {
                        ListViewItem item = new ListViewItem(location.name);
                        item.SubItems.Add(this.FindTotalImages(paths[i]).ToString(CultureInfo.CurrentCulture));
                        this.SetLocationListIcon(item);
                        list.Items.Add(item);
                    }
                    else if (location.res == Location.NotPlaced)
                    {
                        list.Items.Add(new ListViewItem(location.name));
                    }
                }
            }
            finally
            {
                list.EndUpdate();
            }

            if (mode == 0)
            {
                combo.BeginUpdate();
                combo.Items.Clear();
                for (int i = 0; i < this.locations.GetSize(); i++)
                {
                    combo.Items.Add(this.locations[i].name);
                }
                combo.EndUpdate();
            }
        }

        /// <summary>
        /// Sets the row's icon from its location's state: 0 not placed (blank), 1 placed (pin),
        /// 2 selected (selected pin).
        /// </summary>
        public void SetLocationListIcon(ListViewItem item)
        {
            int index = this.IsLocation(item.Text);
            item.ImageIndex = index < 0 ? Location.NotPlaced : this.locations[index].res;
        }

        /// <summary>
        /// Turns the selected pin back into a plain placed pin.
        /// </summary>
        public void ResetIcons()
        {
            for (int i = 0; i < this.locations.GetSize(); i++)
            {
                if (this.locations[i].res == Location.Selected)
                {
                    this.locations[i].res = Location.Placed;
                }
            }
        }

        /// <summary>
        /// Takes every location off the map (e.g. when a new map is loaded).
        /// </summary>
        public void VoidPointData()
        {
            for (int i = 0; i < this.locations.GetSize(); i++)
            {
                this.VoidPointData(i);
            }
        }

        /// <summary>
        /// Takes the location at <paramref name="index"/> off the map.
        /// </summary>
        public void VoidPointData(int index)
        {
            Location location = this.locations[index];
            location.pt = new Point(-10, -10);
            location.res = Location.NotPlaced;
        }

        #endregion

        #region Map

        /// <summary>
        /// The size pins are drawn and hit-tested at.
        /// </summary>
        public void SetIconSize(Size size)
        {
            this.iconSize = size;
        }

        /// <summary>
        /// Draws a pin with its name beside it at each placed location's point: the selected pin
        /// for the selected location, <see cref="PinIcon"/> (or <paramref name="mapPin"/>) for
        /// the others.
        /// </summary>
        public void PaintMapOverlay(PaintEventArgs e, Image mapPin)
        {
            Image plain = this.pinIcon ?? mapPin;
            Image selected = this.selectedPinIcon ?? plain;
            using (Font font = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Bold))
            using (Brush labelBack = new SolidBrush(Color.FromArgb(190, Color.White)))
            {
                // The selected pin is drawn last, so that it lies on top.
                foreach (int state in new int[] { Location.Placed, Location.Selected })
                {
                    for (int i = 0; i < this.locations.GetSize(); i++)
                    {
                        Location location = this.locations[i];
                        if (location.res != state)
                        {
                            continue;
                        }
                        Image icon = state == Location.Selected ? selected : plain;
                        Rectangle pin = new Rectangle(location.pt, this.iconSize);
                        if (icon != null)
                        {
                            e.Graphics.DrawImage(icon, pin);
                        }

                        SizeF textSize = e.Graphics.MeasureString(location.name, font);
                        PointF textPoint = new PointF(pin.Right + 2, pin.Top + (pin.Height - textSize.Height) / 2);
                        e.Graphics.FillRectangle(labelBack, textPoint.X, textPoint.Y, textSize.Width, textSize.Height);
                        e.Graphics.DrawString(location.name, font, state == Location.Selected ? Brushes.DarkRed : Brushes.Black, textPoint);
                    }
                }
            }
        }

        #endregion

        #region Private Members

        private string IniPath
        {
            get { return this.sitePath == null ? null : this.sitePath + "\\" + this.siteName + ".ini"; }
        }

        // The names of the site's sub-folders, sorted as the lists show them.
        private List<string> GetLocationFolderNames()
        {
            List<string> names = new List<string>();
            if (this.sitePath != null && Directory.Exists(ToPlatformPath(this.sitePath)))
            {
                foreach (string folder in Directory.GetDirectories(ToPlatformPath(this.sitePath)))
                {
                    names.Add(GlobalFunctions.FormatName(folder));
                }
            }
            names.Sort(GlobalFunctions.CompareNames);
            return names;
        }

        private void ParseIni(string[] lines, Dictionary<string, Location> saved)
        {
            Location current = null;
            bool inSite = false;
            foreach (string rawLine in lines)
            {
                string line = rawLine.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line == SiteSection)
                {
                    this.StoreSaved(saved, current);
                    current = null;
                    inSite = true;
                    continue;
                }
                if (line == LocationSection)
                {
                    this.StoreSaved(saved, current);
                    current = new Location();
                    inSite = false;
                    continue;
                }

                int split = line.IndexOf('=');
                if (split <= 0)
                {
                    continue;
                }
                string key = line.Substring(0, split);
                string value = Unescape(line.Substring(split + 1));
                if (inSite)
                {
                    this.ReadSiteValue(key, value);
                }
                else if (current != null)
                {
                    ReadLocationValue(current, key, value);
                }
            }
            this.StoreSaved(saved, current);
        }

        private void StoreSaved(Dictionary<string, Location> saved, Location location)
        {
            if (location != null && location.name.Length > 0)
            {
                saved[location.name] = location;
            }
        }

        private void ReadSiteValue(string key, string value)
        {
            bool flag;
            int number;
            switch (key)
            {
                case MapFileKey:
                    this.mapFile = value;
                    break;
                case OnlineSiteKey:
                    this.isOnlineSite = bool.TryParse(value, out flag) && flag;
                    break;
                case SplitterCollapsedKey:
                    this.isSplitterCollapsed = bool.TryParse(value, out flag) && flag;
                    break;
                case SplitterPositionKey:
                    this.horizontalSplitterPosition = int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? number : 0;
                    break;
                case SelectedLocationKey:
                    this.selectedLocation = value;
                    break;
                default:
                    break;
            }
        }

        private static void ReadLocationValue(Location location, string key, string value)
        {
            int number;
            bool isNumber = int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
            switch (key)
            {
                case NameKey:
                    location.name = value;
                    break;
                case DescriptionKey:
                    location.desc = value;
                    break;
                case XKey:
                    if (isNumber)
                    {
                        location.pt = new Point(number, location.pt.Y);
                    }
                    break;
                case YKey:
                    if (isNumber)
                    {
                        location.pt = new Point(location.pt.X, number);
                    }
                    break;
                case ResKey:
                    if (isNumber)
                    {
                        location.res = number;
                    }
                    break;
                default:
                    break;
            }
        }

        // The .ini entry for a folder: same name, else the same name in another case.
        private static Location FindSaved(Dictionary<string, Location> saved, string name)
        {
            Location entry;
            if (saved.TryGetValue(name, out entry))
            {
                return entry;
            }
            foreach (KeyValuePair<string, Location> pair in saved)
            {
                if (string.Equals(pair.Key, name, StringComparison.CurrentCultureIgnoreCase))
                {
                    return pair.Value;
                }
            }
            return null;
        }

        // A value stays on one line: backslashes and line breaks are escaped.
        private static void AppendValue(StringBuilder text, string key, string value)
        {
            string escaped = (value ?? string.Empty).Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
            text.Append(key).Append('=').Append(escaped).Append('\n');
        }

        private static string Unescape(string value)
        {
            StringBuilder result = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    i++;
                    switch (value[i])
                    {
                        case 'r':
                            result.Append('\r');
                            break;
                        case 'n':
                            result.Append('\n');
                            break;
                        default:
                            result.Append(value[i]);
                            break;
                    }
                }
                else
                {
                    result.Append(value[i]);
                }
            }
            return result.ToString();
        }

        // The site's database id: its Site row, matched by folder path, else by name. A site
        // without a row yet gets one from the database sync.
        private string FindSiteId()
        {
            if (this.sitePath == null)
            {
                return null;
            }
            string id = this.LookUpSiteId();
            if (id == null && Directory.Exists(ToPlatformPath(this.sitePath)))
            {
                new DatabaseSync().SyncNewSites();
                id = this.LookUpSiteId();
            }
            return id;
        }

        private string LookUpSiteId()
        {
            CalbemexMapViewDataSet dataSet = new CalbemexMapViewDataSet();
            dataSet.GetAllSitesInPath(this.imagesPath);
            string byName = null;
            foreach (CalbemexMapViewDataSet.SiteRow row in dataSet.Site)
            {
                if (SamePath(row.site_path, this.sitePath))
                {
                    return row.site_id;
                }
                if (byName == null && string.Equals(row.site_name, this.siteName, StringComparison.OrdinalIgnoreCase))
                {
                    byName = row.site_id;
                }
            }
            return byName;
        }

        // Gives each location the id of its Location row (matched by name).
        private void ReadLocationIds()
        {
            if (this.siteId == null || this.locations.GetSize() == 0)
            {
                return;
            }
            CalbemexMapViewDataSet dataSet = new CalbemexMapViewDataSet();
            dataSet.LoadLocationBySiteId(this.siteId);
            for (int i = 0; i < this.locations.GetSize(); i++)
            {
                CalbemexMapViewDataSet.LocationRow row = FindLocationRow(dataSet, this.locations[i].name);
                this.locations[i].id = row == null ? null : row.location_id;
            }
        }

        // The id of the site's Location row named name, adding the row when there is none.
        private string EnsureLocationRow(string name)
        {
            if (this.siteId == null)
            {
                this.siteId = this.FindSiteId();
                if (this.siteId == null)
                {
                    return null;
                }
            }
            CalbemexMapViewDataSet dataSet = new CalbemexMapViewDataSet();
            dataSet.LoadLocationBySiteId(this.siteId);
            CalbemexMapViewDataSet.LocationRow row = FindLocationRow(dataSet, name);
            if (row == null)
            {
                row = dataSet.Location.NewLocationRow();
                row.location_id = Guid.NewGuid().ToString();
                row.site_id = this.siteId;
                row.location_name = name;
                dataSet.Location.AddLocationRow(row);
                dataSet.SaveLocation();
            }
            return row.location_id;
        }

        private static CalbemexMapViewDataSet.LocationRow FindLocationRow(CalbemexMapViewDataSet dataSet, string name)
        {
            CalbemexMapViewDataSet.LocationRow byCase = null;
            foreach (CalbemexMapViewDataSet.LocationRow row in dataSet.Location)
            {
                if (string.Equals(row.location_name, name, StringComparison.Ordinal))
                {
                    return row;
                }
                if (byCase == null && string.Equals(row.location_name, name, StringComparison.CurrentCultureIgnoreCase))
                {
                    byCase = row;
                }
            }
            return byCase;
        }

        private static string WithSeparator(string folder)
        {
            return folder.Length == 0 || GlobalFunctions.EndsWithSeparator(folder) ? folder : folder + "\\";
        }

        // The folder part of a path (either separator).
        private static string GetFolder(string path)
        {
            int split = path.LastIndexOfAny(PathSeparators);
            return split < 0 ? string.Empty : path.Substring(0, split);
        }

        // Whether two paths name the same folder, whichever separators they use.
        private static bool SamePath(string a, string b)
        {
            if (a == null || b == null)
            {
                return false;
            }
            return string.Equals(a.Replace('\\', '/').TrimEnd('/'), b.Replace('\\', '/').TrimEnd('/'), StringComparison.OrdinalIgnoreCase);
        }

        // The program builds paths with backslashes; on Linux only '/' separates.
        private static string ToPlatformPath(string path)
        {
            return Path.DirectorySeparatorChar == '\\' ? path : path.Replace('\\', Path.DirectorySeparatorChar);
        }

        #endregion
    }
}
