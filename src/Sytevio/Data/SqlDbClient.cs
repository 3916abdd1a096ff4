/*
 * Wraps one SQL Server connection inside a page object that opens it from four connection parts
 * and loads the first row of b_config into Configuration. Queries go through Fill into one shared
 * DataSet, keeping each adapter it creates in the public adapters list in call order. Bind methods
 * fill a named table and attach it to a web control, paging either in memory or through TOP
 * queries, and Update writes changes back through a kept adapter chosen by position. The
 * connection and DataSet are released when the page errors or unloads.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Sytevio.UI;

namespace Sytevio.Data{
public class SqlDbClient:Sytevio.UI.Page{
	private SqlConnection conn;
	private DataSet data;
	public SqlConnection Conn{get{return conn;}set{conn=value;}}
	public DataSet Data{get{return data;}set{data=value;}}
	public DataTableCollection Tables{get{return data.Tables;}}//2005-10-10
	/// <summary>
	/// Public, so callers can read the kept adapters; index 0 is the first Fill after construction,
	/// since the constructor's adapter is local.
	/// </summary>
	public ArrayList adapters=new ArrayList();
	//构造函数
			public
SqlDbClient(string[] args){
			data=new DataSet();
			// args must hold server, database, user and password in that order; fewer than four
			// entries throws before any connection is made.
			conn=new System.Data.SqlClient.SqlConnection("data source="+args[0]+";initial catalog="+args[1]+";user id="+args[2]+";password="+args[3]+";persist security info=True;packet size=4096");
			conn.Open();
			// Both catches swallow failures, so a missing or empty b_config just leaves
			// Configuration without those values while the connection stays open.
			try{
			SqlDataAdapter adapter=new System.Data.SqlClient.SqlDataAdapter("select * from [b_config]",conn);
			DataSet adpSet=new DataSet();
			try{
			adapter.Fill(adpSet,"config");
			DataRow row=adpSet.Tables[0].Rows[0];
			for(int c=0;c<row.Table.Columns.Count;c++){
				Configuration.Add(row.Table.Columns[c].ColumnName,row[c].ToString());
			}
			}catch{}finally{adpSet.Dispose();adapter.Dispose();}
			}catch{}
			}
			public
SqlDbClient():this(ConfigurationSettings.AppSettings["SqlConnString"].Split(',')){}
		protected override void
OnError(EventArgs e){
			Dispose();base.OnError(e);}
		protected override void
OnUnload(EventArgs e){
			Dispose();base.OnUnload(e);}
		public override void
Dispose(){
			// Called from OnError and OnUnload, so the connection and DataSet are released at the
			// end of each request.
			Conn.Close();Conn.Dispose();this.Data.Clear();this.Data.Dispose();
			}
		public void
Dispose(bool end){
			Conn.Close();Conn.Dispose();this.Data.Clear();this.Data.Dispose();
			// When end is true the response ends after releasing, so nothing after this call runs
			// for the request.
			if(end)HttpContext.Current.Response.End();
			}
		public void
Fill(string command,string srcTable){
			// The table indexer returns null for an unknown name, so the first Fill into a name
			// throws here and is caught; later Fills clear old rows so results replace them.
			try{data.Tables[srcTable].Clear();//先清空表数据
			}catch(NullReferenceException){}
			System.Data.SqlClient.SqlDataAdapter adapter=new System.Data.SqlClient.SqlDataAdapter(command,Conn);
			adapter.Fill(data,srcTable);
			adapters.Add(adapter);
			}
		public void
BindGrid(string command,string srcTable,DataGrid srcDataGrid){
			Fill(command,srcTable);
			srcDataGrid.DataSource=data.Tables[srcTable].DefaultView;
			srcDataGrid.DataBind();
			// The footer is visible only when the query returned no rows.
			if(data.Tables[srcTable].Rows.Count==0)srcDataGrid.ShowFooter=true;else srcDataGrid.ShowFooter=false;
			}
		public void
BindGrid(string command,string srcTable,DataGrid srcDataGrid,int pagesize,Label srcLabel){
			int index;
			// A missing, non-numeric or below-1 page value falls back to page 1; PagedDataSource
			// counts from 0, hence index-1.
			if(!int.TryParse(HttpContext.Current.Request.QueryString["page"],out index)||index<1)index=1;
			Fill(command,srcTable);
			PagedDataSource page=new PagedDataSource();
			page.DataSource=this.Data.Tables[srcTable].DefaultView;
			page.AllowPaging=true;
			page.PageSize=pagesize;
			page.CurrentPageIndex=index-1;
			srcDataGrid.DataSource=page;srcDataGrid.DataBind();
			srcLabel.Text=GetPagedButtons(index,page.PageCount,pagesize,this.Data.Tables[srcTable].Rows.Count);
			}
		public void
BindGrid(string sql,string filter,string order,string srcTable,DataGrid srcDataGrid,int pageSize,Label srcLabel){
			// Pages in the database: the count gives the total and only one page is fetched. sql
			// must start with a space and hold the column list and FROM part, and filter must
			// always be a WHERE clause because "and" is appended on every page.
			Fill("Select count(id) as count from "+srcTable+filter,"count");
			int count=int.Parse(this.Data.Tables["count"].Rows[0]["count"].ToString());
			int pageIndex,pageCount=(int)Math.Ceiling((double)count/pageSize);
			if(!int.TryParse(HttpContext.Current.Request.QueryString["page"],out pageIndex)||pageIndex<1)pageIndex=1;
			sql="Select top "+pageSize+sql+filter;
			// On page 1 the subquery is select top 0, which returns no ids, so NOT IN excludes
			// nothing; on page 2 with pageSize 10 it excludes the first 10 ids in that order.
			sql=sql+" and id not in (select top "+pageSize*(pageIndex-1)+" id from "+srcTable+filter+" order by "+order+") order by "+order;
			
			// The three-argument overload fills srcTable with just this page and binds it.
			BindGrid(sql,srcTable,srcDataGrid);
			srcLabel.Text=GetPagedButtons(pageIndex,pageCount,pageSize,count);
			}
		public void
BindView(string command,string srcTable,GridView srcGridView){
			Fill(command,srcTable);
			srcGridView.DataSource=data.Tables[srcTable].DefaultView;
			srcGridView.DataBind();
			if(data.Tables[srcTable].Rows.Count==0)srcGridView.ShowFooter=true;else srcGridView.ShowFooter=false;
			}
		public void
BindList(string command,string srcTable,DataList srcDataList){
			Fill(command,srcTable);
			srcDataList.DataSource=data.Tables[srcTable].DefaultView;
			srcDataList.DataBind();
			if(data.Tables[srcTable].Rows.Count==0)srcDataList.ShowFooter=true;else srcDataList.ShowFooter=false;
			}
		public void
BindList(string command,string srcTable,DataList srcDataList,int pagesize,Label srcLabel){
			int index;
			if(!int.TryParse(HttpContext.Current.Request.QueryString["page"],out index)||index<1)index=1;
			Fill(command,srcTable);
			PagedDataSource page=new PagedDataSource();
			page.DataSource=this.Data.Tables[srcTable].DefaultView;
			page.AllowPaging=true;
			page.PageSize=pagesize;
			page.CurrentPageIndex=index-1;
			srcDataList.DataSource=page;srcDataList.DataBind();
			srcLabel.Text=GetPagedButtons(index,page.PageCount,pagesize,this.Data.Tables[srcTable].Rows.Count);
			}
		/// <summary>
		/// Same database-side paging as the matching BindGrid overload, bound to a DataList.
		/// </summary>
		public void
BindList(string sql,string filter,string order,string srcTable,DataList srcDataList,int pageSize,Label srcLabel){
			Fill("Select count(id) as count from "+srcTable+filter,"count");
			int count=int.Parse(this.Data.Tables["count"].Rows[0]["count"].ToString());
			int pageIndex,pageCount=(int)Math.Ceiling((double)count/pageSize);
			if(!int.TryParse(HttpContext.Current.Request.QueryString["page"],out pageIndex)||pageIndex<1)pageIndex=1;
			sql="Select top "+pageSize+sql+filter;
			sql=sql+" and id not in (select top "+pageSize*(pageIndex-1)+" id from "+srcTable+filter+" order by "+order+") order by "+order;
			BindList(sql,srcTable,srcDataList);
			srcLabel.Text=GetPagedButtons(pageIndex,pageCount,pageSize,count);
			}
		public void
BindDropDownList(string command,string srcTable,DropDownList srcList){
			Fill(command,srcTable);
			// Items are appended to the existing list. Text is an optional depth prefix, an
			// optional spell prefix plus a space, then column 0; value is column 1. Rows without
			// depth or spell columns throw inside the try and get no prefix.
			foreach(DataRow row in this.Data.Tables[srcTable].Rows){
				ListItem item=new ListItem();
				try{
					item.Text+=ConvertDepth(row["depth"]);
				}catch{}
				try{
					item.Text+=Sytevio.UI.Page.GetChineseSpell(row["spell"].ToString())+" ";
				}catch{}
				item.Text+=row[0].ToString();item.Value=row[1].ToString();
				srcList.Items.Add(item);
				}}
		public void//2005-10-8
BindCheckBoxList(string command,string srcTable,CheckBoxList srcList){
			Fill(command,srcTable);
			foreach(DataRow row in this.Data.Tables[srcTable].Rows){
				ListItem item=new ListItem();
				item.Text=row[0].ToString();item.Value=row[1].ToString();
				srcList.Items.Add(item);
				}}
		public string
Update(string srcTable){
						// The command builder derives write commands from the first kept adapter's
						// select, so srcTable must be what that select loaded; the identity Fill
						// afterwards adds one more adapter.
						SqlDataAdapter adapter=(System.Data.SqlClient.SqlDataAdapter)adapters[0];using(new System.Data.SqlClient.SqlCommandBuilder(adapter)){
						adapter.Update(data,srcTable);
						data.Tables[srcTable].AcceptChanges();
						//return the value of the last inserted row
						Fill("Select @@Identity as ID","data_id");return data.Tables["data_id"].Rows[0]["ID"].ToString();
							}}
		public string
Update(string srcTable,int index){
						// index follows Fill order, e.g. after Fill into "a" and then into "b",
						// index 1 saves "b".
						SqlDataAdapter adapter=(System.Data.SqlClient.SqlDataAdapter)adapters[index];using(new System.Data.SqlClient.SqlCommandBuilder(adapter)){
						adapter.Update(data,srcTable);data.Tables[srcTable].AcceptChanges();
						//return the value of the last inserted row
						Fill("Select @@Identity as ID","data_id");return data.Tables["data_id"].Rows[0]["ID"].ToString();
							}}
			public int
Execute(string command){
				using(SqlCommand cmd=new System.Data.SqlClient.SqlCommand(command,conn)){
				return cmd.ExecuteNonQuery();//return the rows affected
					}}//execute a command statement
			public string
GetIdentity(){
				Fill("Select @@Identity as ID","GetIdentity");return this.Data.Tables["GetIdentity"].Rows[0]["id"].ToString();
				}//return the auto identity code of the last row
	}
}
