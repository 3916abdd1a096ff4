/*
 * Checks Demo.Page.ShowSiteLinks against a fake HTTP server. A loopback listener on a free port
 * becomes the default web proxy, so the page's two requests reach it. It serves demo.xml for the
 * known address and an empty 404 otherwise. The old proxy is restored and the listener stopped
 * even when an assertion fails.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

public class SiteLinksTests{
	[Fact]
	public void ShowsASitesFriendLinksFromTheRemoteXml(){
		TcpListener listener=new TcpListener(IPAddress.Loopback,0);listener.Start();
		IWebProxy proxy=WebRequest.DefaultWebProxy;
		WebRequest.DefaultWebProxy=new WebProxy("http://127.0.0.1:"+((IPEndPoint)listener.LocalEndpoint).Port+"/");
		Task.Run(()=>{
			for(int i=0;i<2;i++)using(TcpClient client=listener.AcceptTcpClient()){
				NetworkStream stream=client.GetStream();
				StreamReader reader=new StreamReader(stream);
				// Through a proxy the request line carries the absolute URL, hence the full
				// address compare.
				string url=reader.ReadLine().Split(' ')[1];
				while(reader.ReadLine()!="");
				byte[] body=url=="http://www.friendlinks.example/friends/demo.xml"?File.ReadAllBytes("demo.xml"):new byte[0];
				byte[] head=Encoding.ASCII.GetBytes((body.Length>0?"HTTP/1.0 200 OK":"HTTP/1.0 404 Not Found")+"\r\nContent-Length: "+body.Length+"\r\nConnection: close\r\n\r\n");
				stream.Write(head,0,head.Length);stream.Write(body,0,body.Length);
			}
		});
		try{
			Assert.Equal("<a target=\"_blank\" href=\"http://www.example.com/\" title=\"示例站点\" style=\"color:#c00\"><b>示例站点</b></a>&nbsp;"
				+"<a target=\"_blank\" href=\"http://www.example.org/\" title=\"另一站点\" style=\"\">另一站点</a>&nbsp;",Demo.Page.ShowSiteLinks("demo"));
			Assert.Equal("",Demo.Page.ShowSiteLinks("unknown"));
		}finally{WebRequest.DefaultWebProxy=proxy;listener.Stop();}
	}
}
