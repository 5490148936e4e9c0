using System;
using System.Collections.Generic;
using CalbemexData;

namespace SilentImageDialogs
{
    /// <summary>
    /// One site offered in a site list: shows its name and carries its database id.
    /// </summary>
    internal class SiteChoice
    {
        internal SiteChoice(string id, string name)
        {
            this.Id = id;
            this.Name = name;
        }

        /// <summary>The site's database id (site_id).</summary>
        internal string Id { get; }

        /// <summary>The site's name.</summary>
        internal string Name { get; }

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// The sites recorded in the database under the current images folder, sorted by name,
        /// leaving out the site whose id is excludeSiteId (none when it is null).
        /// </summary>
        internal static SiteChoice[] LoadSites(string excludeSiteId)
        {
            CalbemexMapViewDataSet ds = new CalbemexMapViewDataSet();
            ds.GetAllSitesInPath(SilentImageUtilities.GlobalFunctions.GetCurrentImageStorageFolder());

            List<SiteChoice> sites = new List<SiteChoice>();
            foreach (CalbemexMapViewDataSet.SiteRow row in ds.Site.Rows)
            {
                if (excludeSiteId == null || 0 != string.Compare(row.site_id, excludeSiteId, StringComparison.OrdinalIgnoreCase))
                {
                    sites.Add(new SiteChoice(row.site_id, row.site_name));
                }
            }
            sites.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase));
            return sites.ToArray();
        }
    }
}
