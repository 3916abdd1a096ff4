// Stand-in: what the Jet OLE DB and SQL Server stand-ins share (OleDb.cs, SqlClient.cs). Outside Windows
// there is neither engine: the work is handed on to SQLite through Mono.Data.Sqlite, the code's Jet/T-SQL
// rewritten on the way (top N -> limit N, @@Identity -> last_insert_rowid()).
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Stubs{
public class StandInConnection:IDisposable{
	internal SqliteConnection conn;
	private string file;
	protected StandInConnection(string file){this.file=file;conn=new SqliteConnection("Data Source="+file);}
	public ConnectionState State{get{return conn.State;}}
	public void Open(){
		// Here a missing file throws FileNotFoundException, whereas the real providers report a
		// failed open with their own exception types.
		if(!File.Exists(file))throw new FileNotFoundException("Database file not found",file);
		conn.Open();}
	public void Close(){conn.Close();}
	public void Dispose(){conn.Dispose();}
	internal static string Value(string connectionString,string key){
		System.Data.Common.DbConnectionStringBuilder builder=new System.Data.Common.DbConnectionStringBuilder();
		builder.ConnectionString=connectionString;return builder[key].ToString();}
	//top N在该select末尾改为limit N（子查询止于其右括号）；@@Identity改为last_insert_rowid()
	internal static string Translate(string sql){
		sql=Regex.Replace(sql,"@@identity","last_insert_rowid()",RegexOptions.IgnoreCase);
		Match top;
		// Example: select top 2 a from (select top 1 b from t) becomes select a from (select b
		// from t limit 1) limit 2.
		while((top=Regex.Match(sql,@"\btop\s+(\d+)\s+",RegexOptions.IgnoreCase)).Success){
			int end=top.Index,depth=0;
			for(;end<sql.Length&&depth>=0;end++){if(sql[end]=='(')depth++;else if(sql[end]==')')depth--;}
			if(depth<0)end--;
			sql=sql.Substring(0,top.Index)+sql.Substring(top.Index+top.Length,end-top.Index-top.Length)+" limit "+top.Groups[1].Value+sql.Substring(end);
		}
		return sql;}
}
public class StandInDataAdapter:IDisposable{
	internal SqliteDataAdapter adapter;
	protected StandInDataAdapter(string command,StandInConnection conn){adapter=new SqliteDataAdapter(StandInConnection.Translate(command),conn.conn);}
	public int Fill(DataSet dataSet,string srcTable){return adapter.Fill(dataSet,srcTable);}
	public int Update(DataSet dataSet,string srcTable){return adapter.Update(dataSet,srcTable);}
	public void Dispose(){adapter.Dispose();}
}
public class StandInCommandBuilder:IDisposable{
	private SqliteCommandBuilder builder;
	protected StandInCommandBuilder(StandInDataAdapter adapter){builder=new SqliteCommandBuilder(adapter.adapter);}
	public void Dispose(){builder.Dispose();}
}
public class StandInCommand:IDisposable{
	private SqliteCommand cmd;
	protected StandInCommand(string command,StandInConnection conn){cmd=new SqliteCommand(StandInConnection.Translate(command),conn.conn);}
	public int ExecuteNonQuery(){return cmd.ExecuteNonQuery();}
	public void Dispose(){cmd.Dispose();}
}
}
