// Part of the game's server stand-in: the web server (HttpListener on 127.0.0.1) over the route table.
// Hosting it in a test or the start:
//   using (var server = new GameServer.GameServerHost()) { server.Start(); ... server.Url ... server.State ... }
// Port 0 takes a free loopback port. State is the in-memory data (users, event parameters, ...); change it under
// lock (server.State) while the server runs.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

namespace GameServer
{
	public class GameServerHost : IDisposable
	{
		readonly HttpListener m_Listener = new HttpListener();
		int m_Port;

		public ServerState State { get; private set; }
		public int Port { get { return m_Port; } }
		/// The address to give the game (GAME_SERVER_URL), e.g. http://127.0.0.1:8642
		public string Url { get { return "http://127.0.0.1:" + m_Port; } }

		public GameServerHost(int port = 0, string assetsDirectory = null)
		{
			m_Port = port;
			State = new ServerState(assetsDirectory);
		}

		public void Start()
		{
			if (m_Port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				m_Port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			m_Listener.Prefixes.Add(Url + "/");
			m_Listener.Start();
			Task.Run(Listen);
		}

		public void Stop()
		{
			if (m_Listener.IsListening) m_Listener.Stop();
		}

		public void Dispose()
		{
			Stop();
			m_Listener.Close();
		}

		async Task Listen()
		{
			while (m_Listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await m_Listener.GetContextAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => Handle(context));
			}
		}

		void Handle(HttpListenerContext context)
		{
			try
			{
				string path = context.Request.Url.AbsolutePath;
				int status = 200;
				byte[] body;
				string type = "application/json";
				lock (State)
				{
					if (path.StartsWith("/assets/")) body = Asset(path.Substring("/assets/".Length), out status, out type);
					else if (Array.Exists(Routes.PagePrefixes, p => path.StartsWith(p))) { body = Page(path); type = "text/html"; }
					else body = Api(context.Request, path, out status);
				}
				context.Response.StatusCode = status;
				context.Response.ContentType = type + (type.StartsWith("text/") || type == "application/json" ? "; charset=utf-8" : "");
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("[GameServer] " + e);
				try { context.Response.StatusCode = 500; context.Response.Close(); } catch (Exception) { }
			}
		}

		byte[] Api(HttpListenerRequest request, string path, out int status)
		{
			string text;
			using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) text = reader.ReadToEnd();
			var form = HttpUtility.ParseQueryString(text);
			foreach (string key in request.QueryString.AllKeys) if (key != null && form[key] == null) form[key] = request.QueryString[key];

			Func<Request, System.Collections.Generic.Dictionary<string, object>> route;
			object answer;
			status = 200;
			if (!Routes.Table.TryGetValue(path, out route))
			{
				status = 404;
				answer = Routes.Error(Routes.ERR_UNKNOWN, "Unknown path " + path);
			}
			else if (string.IsNullOrEmpty(form["deviceId"]))
			{
				answer = Routes.Error(Routes.ERR_USER_EMPTY_DEVICE_ID, "No device id.");
			}
			else
			{
				answer = route(new Request { State = State, User = State.UserOfDevice(form["deviceId"]), Form = form });
			}
			return JsonSerializer.SerializeToUtf8Bytes(answer);
		}

		byte[] Asset(string path, out int status, out string type)
		{
			status = 200;
			type = "application/octet-stream";
			if (State.AssetsDirectory == null) return Encoding.UTF8.GetBytes("asset " + path);
			string root = Path.GetFullPath(State.AssetsDirectory);
			string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(path)));
			if (file.StartsWith(root) && File.Exists(file)) return File.ReadAllBytes(file);
			status = 404;
			type = "text/plain";
			return Encoding.UTF8.GetBytes("no asset " + path);
		}

		static byte[] Page(string path)
		{
			string name = WebUtility.HtmlEncode(path);
			return Encoding.UTF8.GetBytes("<html><head><title>" + name + "</title></head><body><h1>" + name + "</h1><p>Page of the game's server stand-in.</p></body></html>");
		}
	}
}
