/*
 * Fetches a per-site XML link list over HTTP, loads it into a DataSet and renders each row of its
 * first table as an HTML anchor. Any failure is swallowed, and the method returns whatever markup
 * was built so far, possibly an empty string.
 */
namespace Demo
{
    using System;
    using System.Data;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Xml;
    


    public class Page
    {
        //show site links
        public static string ShowSiteLinks(string site)
        {
            string ss = "";
            DataSet ds = new DataSet();
            WebClient wc = new WebClient();
            StreamReader sr = null;
            try
            {
                sr=new StreamReader(wc.OpenRead("http://www.friendlinks.example/friends/"+site+".xml"),Encoding.Default);
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Ignore;
                settings.XmlResolver = null;
				ds.ReadXml(XmlReader.Create(sr, settings));
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Braces in the text column become angle brackets, so {b}Home{/b} renders as
                    // bold. A non-breaking space follows each link.
                    ss = ss + "<a target=\"_blank\" href=\"" + dr["url"].ToString() + "\" title=\"" + dr["title"].ToString() + "\" style=\"" + dr["style"].ToString() + "\">" + dr["text"].ToString().Replace("{", "<").Replace("}", ">") + "</a>&nbsp;";
                }
            }
            catch
            {
            }
            finally
            {
                // sr is still null if the download throws before the reader is created, hence the
                // check.
                if (sr != null) sr.Close();
                ds.Dispose();
                wc.Dispose();
            }
            return ss;
        }
    }
}
