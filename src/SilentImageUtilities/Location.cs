using System.Collections;
using System.Drawing;

namespace SilentImageUtilities
{
    /// <summary>
    /// A camera location of a site: a sub-folder of the site folder and, once placed, a pin on
    /// the site map.
    /// </summary>
    public class Location
    {
        #region Constants

        /// <summary>The location has no pin on the map.</summary>
        public const int NotPlaced = 0;

        /// <summary>The location has a pin on the map.</summary>
        public const int Placed = 1;

        /// <summary>The location's pin is the selected one.</summary>
        public const int Selected = 2;

        #endregion

        #region Fields

        /// <summary>The database id of the location (Location.location_id), null when it has no row.</summary>
        public string id;

        /// <summary>The location's name, which is also its folder's name.</summary>
        public string name;

        /// <summary>The description the user gave.</summary>
        public string desc;

        /// <summary>The top-left corner of the pin on the map (negative when not placed).</summary>
        public Point pt;

        /// <summary>0 = not placed, 1 = placed, 2 = placed and selected.</summary>
        public int res;

        #endregion

        #region Construction

        /// <summary>
        /// An empty, unplaced location.
        /// </summary>
        public Location()
        {
            this.name = string.Empty;
            this.desc = string.Empty;
            this.pt = new Point(-10, -10);
            this.res = NotPlaced;
        }

        /// <summary>
        /// A location with the given values.
        /// </summary>
        public Location(string id, string name, string desc, Point pt, int res)
        {
            this.id = id;
            this.name = name;
            this.desc = desc;
            this.pt = pt;
            this.res = res;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// A separate copy of this location.
        /// </summary>
        public Location Copy()
        {
            return new Location(this.id, this.name, this.desc, this.pt, this.res);
        }

        #endregion
    }

    /// <summary>
    /// The camera locations of a site, in list order.
    /// </summary>
    public class LocationCollection
    {
        private readonly ArrayList items = new ArrayList();

        /// <summary>
        /// The number of locations.
        /// </summary>
        public int GetSize()
        {
            return this.items.Count;
        }

        /// <summary>
        /// A copy of the locations (an ArrayList of <see cref="Location"/>), safe to hand to
        /// another thread.
        /// </summary>
        public ArrayList GetLocations()
        {
            ArrayList copy = new ArrayList(this.items.Count);
            foreach (Location location in this.items)
            {
                copy.Add(location.Copy());
            }
            return copy;
        }

        internal Location this[int index]
        {
            get { return (Location)this.items[index]; }
            set { this.items[index] = value; }
        }

        internal void Add(Location location)
        {
            this.items.Add(location);
        }

        internal void Clear()
        {
            this.items.Clear();
        }
    }
}
