namespace XPanderControl { public class XPanderList : System.Windows.Forms.Panel{} public class XPander : System.Windows.Forms.Panel{} }
