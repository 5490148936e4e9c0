namespace System.Data.SqlServerCe { public class SqlCeConnection : IDisposable { public SqlCeConnection(string s){} public void Dispose(){} } }
