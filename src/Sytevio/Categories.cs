/*
 * Loads one category row, by id, from a named table (by default the article category table) into
 * string fields when constructed. GetFamily then returns a comma-separated list of that category's
 * id and the ids of all rows whose lft lies inside its lft..rgt range, in lft order, and caches
 * the result in Family.
 */
using System;
using System.Data;
using Sytevio.Data;

namespace Sytevio
{
	/// <summary>
	/// Categories 的摘要说明
	/// </summary>
	public class Categories:System.Web.UI.Page
	{
		private OleDbClient R;
		public string Name;
		public string Root;
		public string Depth;
		public string ParentID;
		public string Lft;
		public string Rgt;
		public string Family="";
		public string Table;
		public int Cid;
		public Categories(OleDbClient r,int id,string table)
		{
			R = r;
			Cid = id;
			Table = table;
			Initialize();
		}
		public Categories(OleDbClient r,int id):this(r,id,"b_article_categories")
		{
		}
		private void Initialize()
		{
			R.Fill("select * from ["+Table+"] where id = "+Cid,"category");
			if(R.Tables["category"].Rows.Count==0)return;
			DataRow dr = R.Tables["category"].Rows[0];
			Name = dr["name"].ToString();
			Root = dr["Root"].ToString();
			Depth = dr["Depth"].ToString();
			ParentID = dr["Parent"].ToString();
			Lft = dr["Lft"].ToString();
			Rgt = dr["Rgt"].ToString();
		}
		public string GetFamily()
		{
			// An empty result is not cached: a category with no matches is queried again on every
			// call.
			if(Family=="")
			{
				// For lft 2 and rgt 7, rows with ids 4, 8 and 9 at lft 2, 3 and 5 give "4,8,9".
				R.Fill("select id from "+Table+" where lft between (select lft from ["+Table+"] where id = "+Cid+") and (select rgt from ["+Table+"] where id = "+Cid+") order by lft asc","family");
				foreach(DataRow dr in R.Tables["family"].Rows)
				{
					Family = Family+dr["id"].ToString()+",";
				}
				Family = Family.TrimEnd(',');
			}
			return Family;
		}

	}
}
