using System;

using CalbemexData;

namespace SilentImageUtilities
{
    /// <summary>
    /// The one place that stores the keyword definitions and tells the program when they were
    /// saved (Tools > Setup Keywords).
    /// </summary>
    public sealed class KeywordDefinitions
    {
        #region Fields
        private static KeywordDefinitions instance;
        #endregion

        #region Events

        /// <summary>
        /// Raised after the keyword definitions were saved to the database.
        /// </summary>
        public event EventHandler KeywordDefinitionsSaved;

        #endregion

        #region Constructors
        private KeywordDefinitions()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// The single instance.
        /// </summary>
        public static KeywordDefinitions Instance()
        {
            if (instance == null)
            {
                instance = new KeywordDefinitions();
            }
            return instance;
        }

        /// <summary>
        /// Stores the changed keyword possible values of data in the database, then raises
        /// KeywordDefinitionsSaved.
        /// </summary>
        public void Save(CalbemexMapViewDataSet data)
        {
            data.SaveKeywordDefinitions();

            EventHandler handler = this.KeywordDefinitionsSaved;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
