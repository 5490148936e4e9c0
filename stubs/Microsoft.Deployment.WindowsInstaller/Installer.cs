// Stand-in for Microsoft.Deployment.WindowsInstaller.Installer: see ProductInstallation.cs for why
// nothing is installed here.
namespace Microsoft.Deployment.WindowsInstaller
{
    /// <summary>
    /// Calls into the Windows Installer service.
    /// </summary>
    public static class Installer
    {
        /// <summary>
        /// Installs or removes a product (installState Absent removes it). No product is installed
        /// here (GetProducts finds none), so there is nothing to change.
        /// </summary>
        public static void ConfigureProduct(string productCode, int installLevel, InstallState installState, string commandLine)
        {
        }
    }
}
