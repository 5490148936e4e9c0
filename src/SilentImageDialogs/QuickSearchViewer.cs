using System;
using System.Collections;
using System.Globalization;

using CalbemexData;
using SilentImageUtilities;

namespace SilentImageDialogs
{
    /// <summary>
    /// The Hit List's viewer: the pictures that carry one keyword value, narrowed to a site and a
    /// location when their ids are given.
    /// </summary>
    public class QuickSearchViewer : ImageViewer
    {
        #region Constructors

        /// <summary>
        /// The pictures carrying keywordPossibleValueId; an empty siteId means every site, an
        /// empty locationId every location of the site.
        /// </summary>
        public QuickSearchViewer(string siteId, string locationId, string keywordPossibleValueId)
            : base(FindFiles(siteId, locationId, keywordPossibleValueId), MakeTitle(keywordPossibleValueId))
        {
            this.Name = "QuickSearchViewer";
        }

        #endregion

        #region Methods

        private static string[] FindFiles(string siteId, string locationId, string keywordPossibleValueId)
        {
            string imagesFolder = GlobalFunctions.GetCurrentImageStorageFolder();
            if (!imagesFolder.EndsWith("\\", StringComparison.Ordinal) && !imagesFolder.EndsWith("/", StringComparison.Ordinal))
            {
                imagesFolder = string.Format(CultureInfo.InvariantCulture, "{0}\\", imagesFolder);
            }
            ArrayList found = CalbemexMapViewDataSet.GetImageDataForKeywordChosenValue(imagesFolder, siteId, locationId, keywordPossibleValueId);
            return (string[])found.ToArray(typeof(string));
        }

        /// <summary>
        /// "Quick Search - keyword: value" for the window's title.
        /// </summary>
        private static string MakeTitle(string keywordPossibleValueId)
        {
            CalbemexMapViewDataSet data = new CalbemexMapViewDataSet();
            data.LoadKeywordDefinitions();
            CalbemexMapViewDataSet.Keyword_Possible_ValueRow valueRow = data.Keyword_Possible_Value.FindBykeyword_possible_value_id(keywordPossibleValueId);
            if (valueRow == null)
            {
                return "Quick Search";
            }
            CalbemexMapViewDataSet.KeywordRow keywordRow = data.Keyword.FindBykeyword_id(valueRow.keyword_id);
            return string.Format(CultureInfo.CurrentCulture, "Quick Search - {0}: {1}", keywordRow == null ? string.Empty : keywordRow.name, valueRow.possible_value);
        }

        #endregion
    }
}
