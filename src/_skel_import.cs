// TEMPORARY placeholder (import helper): delete each type here once the real one exists.
namespace SilentImageUtilities { public class Metadata{} public struct UserField{} public class CFController{} }
namespace CalbemexData { public class DatabaseSync{} }
namespace SilentImage { public class importImages : WizardControl.step{} public class importDestination : WizardControl.step{} }
