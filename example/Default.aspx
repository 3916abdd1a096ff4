<%@ Page Language="C#" Inherits="Sytevio.Data.OleDbClient" %>
<%@ Import Namespace="Sytevio" %>
<script runat="server">
	Articles articles;
	void Page_Load(object sender,EventArgs e){
		//拒绝访问时Articles写出提示并结束响应；Mono不总在catch{}之后再次抛出Response.End的ThreadAbortException，代码便接着读已清空的行
		try{articles=Request.QueryString["id"]==null?new Articles(this,1):new Articles(this);}
		catch(System.Data.RowNotInTableException){Response.End();}
		BindGrid(" * from [b_articles]"," where cid in ("+new Categories(this,articles.Cid).GetFamily()+")","id desc","b_articles",grid,3,pager);
		BindDropDownList("select name,id,depth,name as spell from [b_article_categories] where [hidden]=0 order by lft","categories",categories);
	}
</script>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title><%=articles.Title+Configuration["sitename"]%></title></head>
<body>
<%=Articles.ShowMenu()%>
<%=Articles.ShowMenu(false,1)%>
<div>当前位置：<%=articles.Path%></div>
<form runat="server">
<asp:DataGrid id="grid" runat="server" AutoGenerateColumns="false" ShowHeader="false">
	<Columns><asp:TemplateColumn>
		<ItemTemplate><a href="<%#Articles.GetLink(Eval("id"),Eval("link"),Eval("file"))%>"><%#Eval("title")%></a> <%#Articles.GetState(Eval("state"))%> <%#Articles.GetStars(Eval("stars"))%> <%#Articles.GetVerify(Eval("verify"))%></ItemTemplate>
		<FooterTemplate>该栏目暂无文章</FooterTemplate>
	</asp:TemplateColumn></Columns>
</asp:DataGrid>
<asp:Label id="pager" runat="server" />
<asp:DropDownList id="categories" runat="server" />
</form>
<%=Articles.ShowLinks(0)%><%=Articles.ShowLinks(1)%>
<div><%=Demo.Page.ShowSiteLinks("demo")%></div>
</body>
</html>
