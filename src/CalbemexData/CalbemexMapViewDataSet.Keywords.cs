namespace CalbemexData
{
    /// <summary>
    /// Saving the keyword definitions changed in Setup Keywords.
    /// </summary>
    public partial class CalbemexMapViewDataSet
    {
        #region Keyword definitions

        /// <summary>
        /// Writes the added and changed Keyword_Possible_Value rows (name, sort order, hidden) to
        /// the database, then accepts them.
        /// </summary>
        public void SaveKeywordDefinitions()
        {
            SaveTable(this.Keyword_Possible_Value, "keyword_possible_value_id");
        }

        #endregion
    }
}
