namespace Microsoft.JScript { public class GlobalObject{} }
