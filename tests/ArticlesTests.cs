/*
 * Checks the article helpers on the seeded site. FormatterTests calls static formatters with no
 * database. ArticlesTests and CategoriesTests derive from SiteTest, so each test starts from a
 * freshly built database, an open client and a simulated request. Articles takes its category from
 * the current request's id value, so each case calls Request first, and any response text lands in
 * the fixture's output.
 */
using Sytevio;
using Xunit;

public class FormatterTests{
	[Fact]
	public void ListColumnsAreWrittenAsHtml(){
		// The formatters accept an int, a string or a long, as the calls mix all three.
		Assert.Equal("<font color=#FF0000>未通过</font>",Articles.GetVerify(0));
		Assert.Equal("<font color=#00AA00>已通过</font>",Articles.GetVerify("1"));
		Assert.Equal("",Articles.GetState(0));
		Assert.Equal("<font color=red>热</font>",Articles.GetState(2L));
		Assert.Equal("<font color=red>顶</font>",Articles.GetState(3));
		Assert.Equal("",Articles.GetStars(0));
		Assert.Equal("<img src=../images/star.gif><img src=../images/star.gif>",Articles.GetStars(2));
		// An empty link is built as ../ + prefix + - + id + .aspx, here ../news-7.aspx; a
		// non-empty link comes back as it stands.
		Assert.Equal("../news-7.aspx",Articles.GetLink(7,"","news"));
		Assert.Equal("http://www.example.com/",Articles.GetLink(7,"http://www.example.com/","news"));
	}
}

public class ArticlesTests:SiteTest{
	[Fact]
	public void FindsTheCategoryWithTitleAndPath(){
		Request("id=3");
		Articles articles=new Articles(client);
		// Title runs from the category up through its parent, each name followed by " - ". Path
		// runs root first, each link followed by " > ". Root is the top ancestor's id, 2.
		Assert.Equal("国内新闻 - 新闻中心 - ",articles.Title);
		Assert.Equal("<a href=\"../news-2.aspx\" title=\"新闻中心\">新闻中心</a> > <a href=\"../news-3.aspx\" title=\"国内新闻\">国内新闻</a> > ",articles.Path);
		Assert.Equal(2,articles.Root);
		Request("id=5");
		// A request for id 5 yields Cid 6, and the int constructor takes no client.
		Assert.Equal(6,new Articles(client).Cid);
		Assert.Equal("编程 - 技术文章 - ",new Articles(6).Title);
	}
	[Fact]
	public void RefusesACategoryAboveTheSessionsGroup(){
		Request("id=8");
		//在宿主中Response.End终止线程；在进程内它返回，代码接着读已清空的行
		Record.Exception(()=>new Articles(client));
		// The refusal leaves the connection closed and writes an alert script, so the retry clears
		// output and opens a new client.
		Assert.Equal(System.Data.ConnectionState.Closed,client.Conn.State);
		Assert.Contains("alert('对不起，您没有访问该栏目的权限！');",output.ToString());
		output.GetStringBuilder().Clear();
		Request("id=8",1);
		client=new Sytevio.Data.OleDbClient(Db);
		Assert.Equal("会员专区",new Articles(client).ClassName);
		Assert.Equal("",output.ToString());
	}
	[Fact]
	public void ShowsTheMenus(){
		Request("id=3");
		// The parameterless form marks the request's root, menu2 for id 3, as selected, and leaves
		// the category named 草稿 out of every menu.
		string menu=Articles.ShowMenu();
		Assert.StartsWith("<table align=center cellpadding=0 cellspacing=0 border=0><tr><td onmouseover=\"this.className='hover'\" onmouseout=\"this.className='menuitem'\" class=menuitem><a id=\"menu1\" href=../>首页</a></td>",menu);
		Assert.Contains("class=selecteditem><a id=\"menu2\" href=../news-2.aspx>新闻中心</a>",menu);
		Assert.Contains("class=lastitem><a id=\"menu9\" href=http://bbs.example.com/>论坛</a></td></tr></table><script",menu);
		Assert.Contains("var menu5 = ms.addMenu(document.getElementById('menu5'));",menu);
		Assert.Contains("menu2.addItem('  &nbsp;国内新闻&nbsp;  ', '../news-3.aspx');",menu);
		Assert.DoesNotContain("草稿",menu);
		Assert.Equal("<div class=navbox><div class=nav><ul class=clearfix><li class=\"drop-menu-effect\"><a href=\"/\"><span>首页</span></a></li>"
			+"<li class=\"drop-menu-effect selected\" id=selected><a href=\"news-2.aspx\"><span>新闻中心</span></a><ul class=submenu><li><a href=\"news-3.aspx\">国内新闻</a></li><li><a href=\"news-4.aspx\">国际新闻</a></li></ul></li>"
			+"<li class=\"drop-menu-effect\"><a href=\"tech-5.aspx\"><span>技术文章</span></a><ul class=submenu><li><a href=\"tech-6.aspx\">编程</a></li></ul></li>"
			+"<li class=\"drop-menu-effect\"><a href=\"vip-8.aspx\"><span>会员专区</span></a></li><li class=\"drop-menu-effect\"><a href=\"http://bbs.example.com/\"><span>论坛</span></a></li></ul></div></div>",Articles.ShowMenu(false,1));
	}
	[Fact]
	public void ShowsTextAndLogoLinks(){
		string text=Articles.ShowLinks(0);
		Assert.EndsWith("<option value=''>友情链接</option><option value='http://www.example.com/'>示例文字链接</option><option value='http://www.example.org/'>另一文字链接</option></select>",text);
		Assert.Equal("<a href='http://www.example.net/'><img src=images/logo.gif width=88 height=31 border=0></a>",Articles.ShowLinks(1));
	}
}

public class CategoriesTests:SiteTest{
	[Fact]
	public void ReadsACategoryAndItsFamily(){
		Categories category=new Categories(client,2);
		Assert.Equal("新闻中心",category.Name);
		// Lft comes back as a string, and GetFamily gives ids in the comma form the paging tests
		// put in where cid in (...).
		Assert.Equal("3",category.Lft);
		Assert.Equal("2,3,4",category.GetFamily());
		Assert.Equal("5,6,7",new Categories(client,5).GetFamily());
	}
}
