namespace VirtualListView { class X{} }
namespace OwnerDataListView { public class Win32Structs{} public struct POINT{} public struct LVITEM{} public enum LVFINDINFOFlags{} }
