// Stand-in for the game's server: one process on the host and port of the settings'
// jar URL. It serves the placeholder resource files of data/ under URL_DATA and answers
// the score CGIs (regist, registscore, getscore, ranking) with the query it received.
namespace server
{
	using System;
	using System.IO;
	using System.Net;
	using System.Text;

	public static class Server
	{
		public static void Main() {
			string jar = null;
			foreach(string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "settings.conf"))) {
				if(line.StartsWith("MIDlet-Jar-URL:")) jar = line.Substring(15).Trim();
			}
			Uri uri    = new Uri(jar);
			string dir = uri.AbsolutePath.Substring(0, uri.AbsolutePath.LastIndexOf('/') + 1);
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(uri.Scheme + "://" + uri.Host + ":" + uri.Port + "/");
			listener.Start();
			Console.WriteLine("server: listening on " + uri.Host + ":" + uri.Port + dir);
			while(true) {
				HttpListenerContext ctx = listener.GetContext();
				string path  = ctx.Request.Url.AbsolutePath;
				string name  = path.StartsWith(dir) ? path.Substring(dir.Length) : "";
				string file  = Path.Combine(AppContext.BaseDirectory, name);
				byte[] body;
				if(name.EndsWith(".cgi")) {
					body = Encoding.UTF8.GetBytes(name + ctx.Request.Url.Query);
				} else if(name.StartsWith("data/") && File.Exists(file)) {
					body = File.ReadAllBytes(file);
				} else {
					body = Encoding.UTF8.GetBytes("not found");
					ctx.Response.StatusCode = 404;
				}
				Console.WriteLine("server: " + ctx.Response.StatusCode + " " + ctx.Request.Url.PathAndQuery);
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
		}
	}
}
