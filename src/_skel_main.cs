// TEMPORARY placeholder (main): delete each type here once the real one exists.
namespace SilentImage.Properties { public class Settings{} public class Resources{} }
