/*
 * Exercises the data clients on the SiteTest database. OleDbClient keeps each result in Tables
 * under the given name and binds it to the given control. With a page size and label, it writes a
 * navigator whose links reuse the request's path and query with only page changed.
 * SqlDbClientTests repeats the SQL paging through SqlDbClient.
 */
using System.Data;
using System.Web.UI.WebControls;
using Sytevio.Data;
using Xunit;

public class OleDbClientTests:SiteTest{
	[Fact]
	public void OpensTheDatabaseAndLoadsConfiguration(){
		Assert.Equal("示例站点",client.Configuration["sitename"]);
		Assert.Equal("示例站点",new OleDbClient().Configuration["sitename"]);
		Assert.Equal("示例站点",new OleDbClient(Db,"secret").Configuration["sitename"]);
	}
	[Fact]
	public void RefillReplacesTheRows(){
		client.Fill("select * from [b_links]","links");
		// Two fills under one name still leave the 3 seeded links, so a refill doesn't append.
		client.Fill("select * from [b_links]","links");
		Assert.Equal(3,client.Tables["links"].Rows.Count);
	}
	[Fact]
	public void BindsAllRowsAndShowsTheFooterOnlyWhenEmpty(){
		DataGrid grid=new DataGrid();GridView view=new GridView();DataList list=new DataList();
		client.BindGrid("select * from [b_articles]","articles",grid);
		client.BindView("select * from [b_articles] where id=0","none",view);
		client.BindList("select * from [b_links]","links",list);
		// Without a page size every row is bound, and ShowFooter is on only for the empty result.
		Assert.Equal(8,grid.Items.Count);Assert.False(grid.ShowFooter);
		Assert.Empty(view.Rows);Assert.True(view.ShowFooter);
		Assert.Equal(3,list.Items.Count);Assert.False(list.ShowFooter);
	}
	[Fact]
	public void PagesInMemory(){
		DataList list=new DataList();Label label=new Label();
		client.BindList("select * from [b_articles] order by id","articles",list,3,label);
		Assert.Equal(3,list.Items.Count);
		// 8 rows at 3 per page give ceil(8/3) = 3 pages; on page 1, 首页 and 上一页 stay plain text.
		Assert.StartsWith("共8条记录 每页3条 第1/3页 首页 上一页 <a href=\"/Default.aspx?page=2\">下一页</a>",label.Text);
		Request("id=2&page=2");
		DataGrid grid=new DataGrid();
		client.BindGrid("select * from [b_articles] order by id","articles",grid,3,label);
		Assert.Equal(3,grid.Items.Count);
		// page=2 binds rows 4 to 6, and the links keep id=2, changing only page.
		Assert.Equal("4",grid.Items[0].Cells[0].Text);
		Assert.Equal("共8条记录 每页3条 第2/3页 <a href=\"/Default.aspx?id=2&page=1\">首页</a> <a href=\"/Default.aspx?id=2&page=1\">上一页</a> <a href=\"/Default.aspx?id=2&page=3\">下一页</a> <a href=\"/Default.aspx?id=2&page=3\">尾页</a>",label.Text);
	}
	[Fact]
	public void PagesInSql(){
		DataList list=new DataList();Label label=new Label();
		// Without the select keyword, this form passes the select list and from clause, then the
		// where clause, order key and table name. Only the current page is fetched: ids 2 and 3 of
		// the 5 matches.
		client.BindList(" * from [b_articles]"," where cid in (2,3,4)","id","b_articles",list,2,label);
		Assert.Equal(new[]{"2","3"},Ids(client.Tables["b_articles"]));
		Assert.StartsWith("共5条记录 每页2条 第1/3页 首页 上一页 <a",label.Text);
		Request("page=3");
		DataGrid grid=new DataGrid();
		client.BindGrid(" * from [b_articles]"," where cid in (2,3,4)","id","b_articles",grid,2,label);
		Assert.Equal(new[]{"6"},Ids(client.Tables["b_articles"]));
		// Page 3 of ceil(5/2) = 3 holds only id 6, and 下一页 and 尾页 are plain text.
		Assert.EndsWith("第3/3页 <a href=\"/Default.aspx?page=1\">首页</a> <a href=\"/Default.aspx?page=2\">上一页</a> 下一页 尾页",label.Text);
	}
	[Fact]
	public void FillsListsWithTreeIndentAndPinyinInitials(){
		DropDownList dropDown=new DropDownList();CheckBoxList checkBoxes=new CheckBoxList();
		// spell is name plus 2006, shown as upper-case initials with digits kept: 新闻中心2006 gives
		// XWZX2006. The deeper category gets └, and the value is the id column.
		client.BindDropDownList("select name,id,depth,name||'2006' as spell from [b_article_categories] where id in (2,3)","categories",dropDown);
		client.BindCheckBoxList("select l_title,id from [b_links]","links",checkBoxes);
		Assert.Equal("XWZX2006 新闻中心",dropDown.Items[0].Text);
		Assert.Equal("└ GNXW2006 国内新闻",dropDown.Items[1].Text);
		Assert.Equal("3",dropDown.Items[1].Value);
		Assert.Equal(3,checkBoxes.Items.Count);
		Assert.Equal("示例文字链接",checkBoxes.Items[0].Text);
	}
	[Fact]
	public void SavesNewRowsAndReturnsTheirIds(){
		client.Fill("select * from [b_links]","links");
		client.Fill("select * from [b_articles]","articles");
		// The null id leaves the key to the database. Update returns the new id as a string: 4
		// after 3 seeded links, 9 after 8 articles.
		client.Tables["links"].Rows.Add(null,"新链接","http://www.example.edu/","");
		Assert.Equal("4",client.Update("links"));
		client.Tables["articles"].Rows.Add(null,6,"新文章","","html/article",0,0,0);
		Assert.Equal("9",client.Update("articles",1));
		Assert.Equal("9",client.GetIdentity());
		client.Fill("select l_title from [b_links] where id=4","saved");
		Assert.Equal("新链接",client.Tables["saved"].Rows[0][0]);
	}
	[Fact]
	public void ExecutesAndCloses(){
		// Execute returns the affected-row count, 2 for category 3.
		Assert.Equal(2,client.Execute("update [b_articles] set verify=1 where cid=3"));
		client.Dispose();
		Assert.Equal(ConnectionState.Closed,client.Conn.State);
	}
	internal static string[] Ids(DataTable table){
		string[] ids=new string[table.Rows.Count];
		for(int i=0;i<ids.Length;i++)ids[i]=table.Rows[i]["id"].ToString();
		return ids;
	}
}

public class SqlDbClientTests:SiteTest{
	[Fact]
	public void OpensFromSettingsAndPagesInSql(){
		SqlDbClient sql=new SqlDbClient();
		Assert.Equal("示例站点",sql.Configuration["sitename"]);
		DataGrid grid=new DataGrid();Label label=new Label();
		sql.BindGrid(" * from [b_articles]"," where cid in (2,3,4)","id","b_articles",grid,2,label);
		Assert.Equal(new[]{"2","3"},OleDbClientTests.Ids(sql.Tables["b_articles"]));
		// An empty page value is read as page 1; with id desc, page 1 holds 6 and 5 and page 2
		// holds 4 and 3.
		Request("page=");
		sql.BindList(" * from [b_articles]"," where cid in (2,3,4)","id desc","b_articles",new DataList(),2,label);
		Assert.Equal(new[]{"6","5"},OleDbClientTests.Ids(sql.Tables["b_articles"]));
		Request("page=2");
		sql.BindList(" * from [b_articles]"," where cid in (2,3,4)","id desc","b_articles",new DataList(),2,label);
		Assert.Equal(new[]{"4","3"},OleDbClientTests.Ids(sql.Tables["b_articles"]));
		Assert.Contains("第2/3页",label.Text);
		sql.Dispose();
	}
}
