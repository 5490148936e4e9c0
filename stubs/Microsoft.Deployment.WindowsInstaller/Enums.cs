// Stand-in enums of Microsoft.Deployment.WindowsInstaller: see ProductInstallation.cs. Values are
// those of the Windows Installer API.
using System;

namespace Microsoft.Deployment.WindowsInstaller
{
    /// <summary>
    /// The installation contexts a product search covers.
    /// </summary>
    [Flags]
    public enum UserContexts
    {
        /// <summary>Products installed for all users of the machine.</summary>
        Machine = 4,
    }

    /// <summary>
    /// The state a product or feature is brought to.
    /// </summary>
    public enum InstallState
    {
        /// <summary>Not installed (removes an installed product).</summary>
        Absent = 2,
    }
}
