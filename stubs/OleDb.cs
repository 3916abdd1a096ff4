// Stand-in for the Jet OLE DB provider (System.Data.OleDb), which has no engine outside Windows: it opens
// the SQLite file named by the connection string's Data Source. Compiled in only when not built on Windows.
using Stubs;

namespace System.Data.OleDb{
public class OleDbConnection:StandInConnection{
	public OleDbConnection(string connectionString):base(Value(connectionString,"Data Source")){}
}
public class OleDbDataAdapter:StandInDataAdapter{
	public OleDbDataAdapter(string command,OleDbConnection conn):base(command,conn){}
}
public class OleDbCommandBuilder:StandInCommandBuilder{
	public OleDbCommandBuilder(OleDbDataAdapter adapter):base(adapter){}
}
public class OleDbCommand:StandInCommand{
	public OleDbCommand(string command,OleDbConnection conn):base(command,conn){}
}
}
