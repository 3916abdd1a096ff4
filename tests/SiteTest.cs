/*
 * Base fixture for the database tests. The static constructor readies System.Web once outside a
 * host. Each instance rebuilds the database from site.sql, simulates an empty request and opens an
 * OleDbClient, which Dispose closes. Request swaps in a new context and session writing to one
 * shared output. Tests run one at a time since each rebuilds the same file.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.SessionState;
using Mono.Data.Sqlite;
using Sytevio.Data;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization=true)]

//每个测试：由site.sql新建数据库，并模拟一次页面请求
public class SiteTest:IDisposable{
	public const string Db="test:site.db";
	protected StringWriter output=new StringWriter();
	protected OleDbClient client;
	static SiteTest(){
		//宿主之外：给System.Web一个应用程序路径，Page的构造函数才读得到配置；System.Web换掉的配置系统再换回读App.config的那个
		AppDomain.CurrentDomain.SetData(".appPath",AppDomain.CurrentDomain.BaseDirectory);
		AppDomain.CurrentDomain.SetData(".appVPath","/");
		FieldInfo system=typeof(ConfigurationManager).GetField("configSystem",BindingFlags.Static|BindingFlags.NonPublic);
		object exeConfig=system.GetValue(null);
		// Running HttpRuntime's static constructor between the save and the restore makes its
		// configuration swap happen now, not at a later first use.
		RuntimeHelpers.RunClassConstructor(typeof(HttpRuntime).TypeHandle);
		system.SetValue(null,exeConfig);
	}
	public SiteTest(){
		File.Delete(Db);SqliteConnection.CreateFile(Db);
		using(SqliteConnection conn=new SqliteConnection("Data Source="+Db)){
			conn.Open();new SqliteCommand(File.ReadAllText("site.sql"),conn).ExecuteNonQuery();}
		Request("");
		client=new OleDbClient(Db);
	}
	protected void Request(string query,object groupid=null){
		HttpContext.Current=new HttpContext(new HttpRequest("","http://localhost/Default.aspx",query),new HttpResponse(output));
		HttpSessionStateContainer session=new HttpSessionStateContainer("s",new SessionStateItemCollection(),new HttpStaticObjectsCollection(),20,true,HttpCookieMode.UseCookies,SessionStateMode.InProc,false);
		SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current,session);
		// Without groupid the session holds no groupid entry at all.
		if(groupid!=null)HttpContext.Current.Session["groupid"]=groupid;
	}
	public void Dispose(){client.Dispose();}
}
