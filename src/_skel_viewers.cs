// TEMPORARY placeholder (viewers helper): delete each type here once the real one exists.
namespace SilentImageUtilities { public class KeywordDefinitions{} }
namespace SilentImageDialogs { public class QuickSearchViewer : System.Windows.Forms.Form{} }
