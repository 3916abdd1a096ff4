/*
 * Builds the category context for an article page and renders shared navigation markup. The
 * constructor resolves a category id, either from the caller or from the "id" query value, then
 * Initialize walks from that category up through its parents, building Title, a breadcrumb Path,
 * ClassName and Root, and checking the category's purview against the session "groupid". The
 * static helpers do not use that state: they turn stored codes into small HTML fragments and build
 * menus and link lists from their own freshly created OleDbClient, which they dispose before
 * returning.
 */
using System;
using System.Web;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Sytevio.Data;
using Sytevio.UI;

namespace Sytevio
{
	/// <summary>
	/// articles 的摘要说明
	/// </summary>
	public class Articles
	{
		private OleDbClient R;
		public string Title;
		public string Path;
		public string ClassName;
		public int Root;
		public int Cid;
		public int Purview;
		/// <summary>
		/// Set only when the constructor created its own client, so the finally block disposes that
		/// client but leaves a caller-supplied one open.
		/// </summary>
		public bool disposing = false;

		public Articles(OleDbClient r,Object cid)
		{
			if(r==null)
			{
				R=new OleDbClient();
				disposing=true;
			}
			else
			{
				R=r;
			}
			try
			{
			// With no explicit id, the id comes from the query string; a missing or non-numeric
			// value leaves Cid at 0.
			if(cid==null)
			{
				if(HttpContext.Current.Request.QueryString["id"]!=null)
				{
					int.TryParse(HttpContext.Current.Request.QueryString["id"],out Cid);
					R.Fill("select id from [b_articles] where cid = "+Cid,"c");
					// A category with no articles is swapped for its first child by lft order, so
					// a parent id lands on its first subcategory; if there is no child, Cid stays
					// unchanged.
					if(R.Tables["c"].Rows.Count == 0)
					{
						R.Fill("select top 1 * from [b_article_categories] where parent = "+Cid+" order by lft asc","child");
						if(R.Tables["child"].Rows.Count > 0)
						{
							Cid = Convert.ToInt32(R.Tables["child"].Rows[0]["id"].ToString());
							
						}
					}				
				}
				Initialize(null);
				
			}
			else
			{
				Cid=Convert.ToInt32(cid);
				Initialize(cid);
			}
			}
			finally
			{
				if(disposing==true)R.Dispose();
			}
		}
		public Articles(OleDbClient r):this(r,null)
		{
		}
		public Articles(int cid):this(null,cid)
		{
		}
		public Articles():this(null,null)
		{
		}
		/// <summary>
		/// Runs once per level, from the starting category up to its top-level ancestor. For
		/// category 7 (depth 2, parent 3) under 3 (depth 1, parent 1), Title becomes "Seven - Three
		/// - One - " and Path becomes "One &gt; Three &gt; Seven &gt; " as links. This is because
		/// names are appended to Title but prepended to Path.
		/// </summary>
		private void Initialize(Object parent)
		{
			int id;
			if (parent == null)
				id = Cid;
			else
				id = int.Parse(parent.ToString());
			
			R.Fill("select * from [b_article_categories] where id = "+id,"data_category");
			// A missing row ends the climb quietly and leaves whatever fields were already set.
			if(R.Data.Tables["data_category"].Rows.Count==0)return;
			DataRow dr = R.Data.Tables["data_category"].Rows[0];
			Root=Convert.ToInt32(dr["root"]);
			// ClassName is null only on the first call, so the name and the access check come from
			// the starting category, not from its ancestors.
			if(ClassName==null)
			{
				ClassName = dr["name"].ToString();
				try
				{
					Purview= int.Parse(dr["purview"].ToString());
					// Access needs a session groupid at least equal to purview: with purview 3,
					// group 2 is refused and group 3 passes; a purview of 0 or below is open.
					if (Purview>0)
					{
						if(HttpContext.Current.Session["groupid"]==null)
						{
							
							Refuse();
						}
						else
						{
							if (Convert.ToInt32(HttpContext.Current.Session["groupid"])<Purview)
							{
						
								Refuse();
							}

					
						}
					}
				}
				catch
				{
				}
			}
			Title+=dr["name"].ToString()+" - ";
			if(dr["link"].ToString()!="")
				Path="<a href=\"../"+dr["link"].ToString()+"\" title=\""+dr["name"].ToString()+"\">"+dr["name"].ToString()+"</a> > "+Path;
			else
				Path="<a href=\"../"+dr["folder"].ToString()+"-"+id+".aspx\" title=\""+dr["name"].ToString()+"\">"+dr["name"].ToString()+"</a> > "+Path;
			// Stops at depth 0; Root was already taken from the first row on each call.
			if (int.Parse(dr["depth"].ToString())>0) Initialize(dr["parent"]);
		}
		public void Refuse()
		{
			
			// Sends a script that alerts "no permission for this section" and redirects to the
			// site root.
			R.JWrite("alert('对不起，您没有访问该栏目的权限！');window.location.href='/';");
			R.Dispose(true);
		}
		public static string GetVerify(Object dr)
		{
			string tmp="";
			// Code 0 gives red "not passed" and 1 gives green "passed"; any other number gives an
			// empty string, and a non-numeric value throws from int.Parse.
			switch(int.Parse(dr.ToString()))
			{
				case 0:
					tmp="<font color=#FF0000>未通过</font>";
					break;
				case 1:
					tmp="<font color=#00AA00>已通过</font>";
					break;
			}
			return tmp;
		}
		public static string GetState(Object dr)
		{
			string tmp="";
			// 1, 2 and 3 give red recommended, hot and top badges; 0 and unknown codes give
			// nothing.
			switch(int.Parse(dr.ToString()))
			{
				case 0:
					tmp="";
					break;
				case 1:
					tmp="<font color=red>荐</font>";
					break;
				case 2:
					tmp="<font color=red>热</font>";
					break;
				case 3:
					tmp="<font color=red>顶</font>";
					break;

			}
			return tmp;
		}
		public static string GetStars(Object dr)
		{
			string tmp;
			tmp="";
			// Emits one star image per unit, so 3 gives three images and 0 or a negative number
			// gives an empty string.
			for(int i=1;i<=int.Parse(dr.ToString());i++)
			{
				tmp+="<img src=../images/star.gif>";
			}
			return tmp;
		}
		public static string GetLink(Object id,Object link,Object file)
		{
			// A non-empty link wins; otherwise id 5 and file "news" give "../news-5.aspx".
			if(link.ToString()!="")
				return link.ToString();
			else
				return "../"+file.ToString()+"-"+id.ToString()+".aspx";

		}
		public static string ShowMenu()
		{
			return ShowMenu(true);
		}

		public static string ShowMenu(bool showdropdown)
		{
			OleDbClient r=new OleDbClient();
			string str="<table align=center cellpadding=0 cellspacing=0 border=0><tr>";
			// Without a valid id in the query, top-level category 1 is treated as the current
			// section.
			int Root=1;
			int id;
			if(HttpContext.Current.Request.QueryString["id"]!=null && int.TryParse(HttpContext.Current.Request.QueryString["id"],out id))
			{
				
				r.Fill("select top 1 root from [b_article_categories] where id = "+id,"root");
				if(r.Tables["root"].Rows.Count>0)
				{
					Root=Convert.ToInt32(r.Tables["root"].Rows[0][0]);
				}
			}
			r.Fill("select *,(select count(id) from [b_article_categories] where parent = c.id and [hidden]=0) as count1 from [b_article_categories] c where [depth]=0 and [hidden]=0 order by lft","menu");
			for (int i=0;i<r.Data.Tables["menu"].Rows.Count;i++)
			{
				DataRow dr=r.Data.Tables["menu"].Rows[i];
				// The last cell always gets the lastitem class, even when it is the current root,
				// so the selected styling only applies to earlier items.
				if (i==r.Data.Tables["menu"].Rows.Count-1)
					str+="<td onmouseover=\"this.className='hover'\" onmouseout=\"this.className='lastitem'\" class=lastitem";
				else
				{
					if(Convert.ToInt32(dr["id"])==Root)
						str+="<td onmouseover=\"this.className='hover'\" onmouseout=\"this.className='selecteditem'\" class=selecteditem";
					else
						str+="<td onmouseover=\"this.className='hover'\" onmouseout=\"this.className='menuitem'\" class=menuitem";
				}
				str+=">";
				if(dr["link"].ToString()!="")
					str+= "<a id=\"menu"+dr["id"].ToString()+"\" href="+dr["link"].ToString()+">"+dr["name"].ToString()+"</a>";
				else
					if(dr["folder"].ToString()=="index")
					str+= "<a id=\"menu"+dr["id"].ToString()+"\" href=../>"+dr["name"].ToString()+"</a>";
				else
					str+= "<a id=\"menu"+dr["id"].ToString()+"\" href=../"+dr["folder"].ToString()+"-"+dr["id"].ToString()+".aspx>"+dr["name"].ToString()+"</a>";
				str+="</td>";
				
			}
			str+="</tr></table>";
			if (showdropdown)
			{
				string strscript="if (mtDropDown.isSupported()) {\r\n\t\t\t\tvar ms = new mtDropDownSet(mtDropDown.direction.down, -124, 7, mtDropDown.reference.bottomLeft);";
				foreach(DataRow dr in r.Data.Tables["menu"].Rows)
				{
					
					// A script menu variable is declared only for top-level items with at least
					// one visible child; it is named after the anchor id "menu" plus the category
					// id so the script can attach to it.
					if(Convert.ToInt32(dr["count1"])>0)
					{
						strscript+="var menu"+dr["id"].ToString()+" = ms.addMenu(document.getElementById('menu"+dr["id"].ToString()+"'));\r\n";
					}
				}
				r.Fill("select * from [b_article_categories] where [depth]=1 and [hidden]=0 order by lft","data_childs");
				foreach(DataRow dr in r.Data.Tables["data_childs"].Rows)
				{
					// Each visible depth-1 child is added to the variable named after its parent
					// id; its name is JavaScript-escaped, and its target is either its link or a
					// "../folder-id.aspx" path.
					if(dr["link"].ToString()!="")
						strscript+="menu"+dr["parent"].ToString()+".addItem('  &nbsp;"+HttpUtility.JavaScriptStringEncode(dr["name"].ToString()) +"&nbsp;  ', '"+ dr["link"]+"');\r\n";
					else
						strscript+="menu"+dr["parent"].ToString()+".addItem('  &nbsp;"+HttpUtility.JavaScriptStringEncode(dr["name"].ToString()) +"&nbsp;  ', '../"+dr["folder"].ToString()+"-"+dr["id"].ToString()+".aspx');\r\n";
				}
				strscript+="mtDropDown.renderAll();\r\n\t\t\t\t}";
				//JavaScript
				str=str+"<script language=javascript>"+strscript+"</script>";
			}
			r.Dispose();
			return str;
		}
		public static string ShowMenu(bool showdropdown,int type)
		{
			OleDbClient r=new OleDbClient();
			// Builds a nested list instead of a table: each top-level item carries its own submenu
			// ul, and links here are not prefixed with "../".
			string str="<div class=navbox><div class=nav><ul class=clearfix>";
			int Root=1;
			int id;
			if(HttpContext.Current.Request.QueryString["id"]!=null && int.TryParse(HttpContext.Current.Request.QueryString["id"],out id))
			{
				
				r.Fill("select top 1 root from [b_article_categories] where id = "+id,"root");
				if(r.Tables["root"].Rows.Count>0)
					Root=Convert.ToInt32(r.Tables["root"].Rows[0][0]);
			}
			r.Fill("select *,(select count(id) from [b_article_categories] where parent = c.id and [hidden]=0) as count1 from [b_article_categories] c where [depth]=0 and [hidden]=0 order by lft","menu");
			for (int i=0;i<r.Data.Tables["menu"].Rows.Count;i++)
			{
				DataRow dr=r.Data.Tables["menu"].Rows[i];
				
				if(Convert.ToInt32(dr["id"])==Root)
					str+="<li class=\"drop-menu-effect selected\" id=selected>";
				else
					str+="<li class=\"drop-menu-effect\">";
				if(dr["link"].ToString()!="")
					str+= "<a href=\""+dr["link"].ToString()+"\"><span>"+dr["name"].ToString()+"</span></a>";
				else
					if(dr["folder"].ToString()=="index")
						str+="<a href=\"/\"><span>"+dr["name"].ToString()+"</span></a>";	// 构建第一级栏目
				else
					str+= "<a href=\""+dr["folder"].ToString()+"-"+dr["id"].ToString()+".aspx\"><span>"+dr["name"].ToString()+"</span></a>";
	
				// Runs one query per top-level item to fetch its visible depth-1 children in lft
				// order.
				r.Fill("select * from [b_article_categories] where parent = " +dr["id"]+ " and [depth]= 1 and [hidden]=0 order by lft","data_childs");
				
				if (r.Data.Tables["data_childs"].Rows.Count>0)
				{
					str+="<ul class=submenu>";
					foreach(DataRow dr1 in r.Data.Tables["data_childs"].Rows)
					{
						if(dr1["link"].ToString()!="")
							str+= "<li><a href=\""+dr1["link"].ToString()+"\">"+dr1["name"].ToString()+"</a></li>";
						else
							str+= "<li><a href=\""+dr1["folder"].ToString()+"-"+dr1["id"].ToString()+".aspx\">"+dr1["name"].ToString()+"</a></li>";
					}
					str+="</ul>";
				}

				str+="</li>";
			}
			str+="</ul></div></div>";

			r.Dispose();
			return str;
			
		}
		/// <summary>
		/// 显示友情链接
		/// </summary>
		/// <param name="type">
		/// 0 代表显示文字链接
		/// 1 代表显示图片链接
		/// </param>
		/// <returns></returns>
		public static string ShowLinks(int type)
		{
			OleDbClient r=new OleDbClient();
			string str="";
			// Type 0 builds a dropdown of text links that opens the choice in a new window; type 1
			// builds 88x31 logo links; any other type returns an empty string.
			switch(type)
			{
				case 0:
					str="<select style='width:152px' onchange=\"if(this.options[this.selectedIndex].value!=''){window.open(this.options[this.selectedIndex].value,'_blank');}\"><option value=''>友情链接</option>";
					r.Fill("select * from [b_links] where l_logo = ''","data_links");
					foreach(DataRow dr in r.Data.Tables[0].Rows)
					{
						str+="<option value='"+dr["l_url"].ToString()+"'>"+dr["l_title"].ToString()+"</option>";
					}
					str+="</select>";
					break;
				case 1:
					r.Fill("select * from [b_links] where l_logo <> ''","data_links");
					foreach(DataRow dr in r.Data.Tables[0].Rows)
					{
						str+="<a href='"+dr["l_url"].ToString()+"'><img src="+dr["l_logo"].ToString()+" width=88 height=31 border=0></a>";
					}
					break;

			}
			r.Dispose();
			return str;
		}

	}
}
