namespace Microsoft.Deployment.WindowsInstaller { public class ProductInstallation{} public enum UserContexts{} public class Installer{} public enum InstallState{} }
