/*
 * Base classes for the site's controls and pages. The page class adds helpers that render pager
 * links keeping the current query string, indent tree items by depth, reduce Chinese text to
 * pinyin initials through GB2312 codes, and write inline script.
 */
using System;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.UI;


namespace  Sytevio.UI
{
  public class Control:UserControl
  {
      public Control()
      {
      }
  }
  public class Page:System.Web.UI.Page
  {
      //站点设置，按b_config的列名
      public Hashtable Configuration=new Hashtable();
      //GB2312一级汉字各拼音首字母的起始区位码
      private static int[] spellCodes={45217,45253,45761,46318,46826,47010,47297,47614,48119,49062,49324,49896,50371,50614,50622,50906,51387,51446,52218,52698,52980,53689,54481,55290};
      private const string spellLetters="ABCDEFGHJKLMNOPQRSTWXYZ";
      public string GetPagedButtons(int pageIndex,int pageCount,int pageSize,int recordCount)
      {
          HttpRequest request=HttpContext.Current.Request;
          string url=request.Path+"?";
          foreach(string key in request.QueryString.AllKeys)
          {
              // Every parameter except page is kept and re-encoded, so the links change only the
              // page number.
              if(key!=null&&key!="page")url+=key+"="+HttpUtility.UrlEncode(request.QueryString[key])+"&";
          }
          url+="page=";
          string str="共"+recordCount+"条记录 每页"+pageSize+"条 第"+pageIndex+"/"+pageCount+"页 ";
          // On page 3 of 5, first and previous link to page=1 and page=2. On page 1 they are plain
          // text.
          if(pageIndex>1)str+="<a href=\""+url+"1\">首页</a> <a href=\""+url+(pageIndex-1)+"\">上一页</a> ";
          else str+="首页 上一页 ";
          if(pageIndex<pageCount)str+="<a href=\""+url+(pageIndex+1)+"\">下一页</a> <a href=\""+url+pageCount+"\">尾页</a>";
          else str+="下一页 尾页";
          return str;
      }
      public string ConvertDepth(object depth)
      {
          int d=Convert.ToInt32(depth);
          // Depth 3 gives four full-width spaces before the corner mark, depth 1 gives the mark
          // alone, and zero or less gives nothing.
          return d>0?new string('　',d*2-2)+"└ ":"";
      }
      public static string GetChineseSpell(string text)
      {
          string spell="";
          Encoding gb2312=Encoding.GetEncoding("gb2312");
          foreach(char c in text)
          {
              byte[] bytes=gb2312.GetBytes(c.ToString());
              // Single-byte characters such as ASCII get code 0, match no range and pass through
              // unchanged.
              int code=bytes.Length==2?bytes[0]*256+bytes[1]:0;
              string letter=c.ToString();
              for(int i=0;i<spellLetters.Length;i++)
              {
                  // Letter i covers codes from spellCodes[i] up to, but not including,
                  // spellCodes[i+1], so the table has one more entry than there are letters.
                  if(code>=spellCodes[i]&&code<spellCodes[i+1])letter=spellLetters[i].ToString();
              }
              spell+=letter;
          }
          return spell;
      }
      public void JWrite(string script)
      {
          HttpContext.Current.Response.Write("<script language=javascript>"+script+"</script>");
      }
  }
}
