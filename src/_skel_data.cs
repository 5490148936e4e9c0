// TEMPORARY placeholder (data helper): delete each type here once the real one exists.
namespace SilentImageUtilities { public class Keyword{} public enum KeywordTypeEnum{} public struct PossibleValue{} public class TimelineInfo{} }
namespace CalbemexData { public class CalbemexMapViewDataSet : System.Data.DataSet{} public class DatabaseManager{} }
namespace CalbemexData.Properties { public class Settings{} }
