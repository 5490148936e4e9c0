// Stand-in for Microsoft.Deployment.WindowsInstaller (the managed wrapper of the Windows Installer
// service). That service does not exist on this machine, so no product is ever installed through
// it: GetProducts finds none and ConfigureProduct has nothing to change. The program uses it only
// at start-up, to offer to uninstall an older version of itself.
using System;
using System.Collections.Generic;

namespace Microsoft.Deployment.WindowsInstaller
{
    /// <summary>
    /// A product installed by the Windows Installer.
    /// </summary>
    public class ProductInstallation
    {
        #region Fields

        private readonly string productCode;
        private readonly string productName;
        private readonly Version productVersion;

        #endregion

        #region Constructor

        internal ProductInstallation(string productCode, string productName, Version productVersion)
        {
            this.productCode = productCode;
            this.productName = productName;
            this.productVersion = productVersion;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The product's code (a GUID in braces).
        /// </summary>
        public string ProductCode
        {
            get { return this.productCode; }
        }

        /// <summary>
        /// The product's name as registered.
        /// </summary>
        public string ProductName
        {
            get { return this.productName; }
        }

        /// <summary>
        /// The product's version as registered.
        /// </summary>
        public Version ProductVersion
        {
            get { return this.productVersion; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The products installed in the given contexts, optionally only those with the given code
        /// or for the given user. The installer service is absent here, so there are none.
        /// </summary>
        public static IEnumerable<ProductInstallation> GetProducts(string productCode, string userSid, UserContexts contexts)
        {
            yield break;
        }

        #endregion
    }
}
