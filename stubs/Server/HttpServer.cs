// Stand-in for the app's HTTP hosts: update files under /app/, photo upload and /user_img/.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Server
{
	public class HttpServer
	{
		readonly HttpListener listener = new HttpListener();
		readonly GameServer game;
		readonly string dir;

		public HttpServer(GameServer game, string dir)
		{
			this.game = game;
			this.dir = dir == null ? null : Path.GetFullPath(dir);
		}

		public void Start(int port)
		{
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(() =>
			{
				while (true)
				{
					HttpListenerContext ctx = listener.GetContext();
					ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
				}
			}) { IsBackground = true }.Start();
		}

		void Serve(HttpListenerContext ctx)
		{
			try
			{
				string path = ctx.Request.Url.AbsolutePath;
				byte[] body = null;
				if (ctx.Request.HttpMethod == "POST" && path == "/uploadimg")
					body = Upload(ctx.Request);
				else if (ctx.Request.HttpMethod == "GET" && path.StartsWith("/app/") && dir != null)
				{
					string file = Path.GetFullPath(Path.Combine(dir, Uri.UnescapeDataString(path.Substring(5))));
					if (file.StartsWith(dir + Path.DirectorySeparatorChar) && File.Exists(file)) body = File.ReadAllBytes(file);
				}
				else if (ctx.Request.HttpMethod == "GET" && path.StartsWith("/user_img/") && path.EndsWith(".png")
					&& long.TryParse(path.Substring(10, path.Length - 14), out long roleId))
					body = game.Image(roleId);
				if (body == null) ctx.Response.StatusCode = 404;
				else ctx.Response.OutputStream.Write(body, 0, body.Length);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("http: " + e.Message);
				ctx.Response.StatusCode = 500;
			}
			ctx.Response.Close();
		}

		// the app posts the form "roleId=<id>&format=png&data=<base64>", its values URL-encoded
		byte[] Upload(HttpListenerRequest req)
		{
			MemoryStream ms = new MemoryStream();
			req.InputStream.CopyTo(ms);
			string roleId = req.QueryString["roleId"], data = null;
			foreach (string kv in Encoding.UTF8.GetString(ms.ToArray()).Split('&'))
			{
				int i = kv.IndexOf('=');
				if (i < 0) continue;
				if (kv.Substring(0, i) == "roleId") roleId = kv.Substring(i + 1);
				else if (kv.Substring(0, i) == "data") data = WebUtility.UrlDecode(kv.Substring(i + 1));
			}
			byte[] png = data != null ? Convert.FromBase64String(data) : ms.ToArray();
			if (!long.TryParse(roleId, out long id) || png.Length == 0) return Encoding.UTF8.GetBytes("FAIL");
			game.StoreImage(id, png);
			return Encoding.UTF8.GetBytes("SUCCESS");
		}
	}
}
