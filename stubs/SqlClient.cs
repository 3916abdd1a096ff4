// Stand-in for SQL Server (System.Data.SqlClient), which can't be had here: it opens the SQLite file named
// by the connection string's initial catalog, taken from the application's base directory; the server,
// user and password have nothing to act on. Compiled in only when not built on Windows.
using Stubs;

namespace System.Data.SqlClient{
public class SqlConnection:StandInConnection{
	public SqlConnection(string connectionString):base(IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory,Value(connectionString,"initial catalog"))){}
}
public class SqlDataAdapter:StandInDataAdapter{
	public SqlDataAdapter(string command,SqlConnection conn):base(command,conn){}
}
public class SqlCommandBuilder:StandInCommandBuilder{
	public SqlCommandBuilder(SqlDataAdapter adapter):base(adapter){}
}
public class SqlCommand:StandInCommand{
	public SqlCommand(string command,SqlConnection conn):base(command,conn){}
}
}
