// Stand-in for the game's server: an HttpListener on 127.0.0.1 that answers the paths of the client's
// GameServerPath with {"jsonResponse":{"statusCode":..,"response":..}}, from the in-memory State.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
	// One request: the form fields (url-encoded body) and query fields, read as the client sent them.
	public class Request
	{
		public string Path;
		public Dictionary<string, string> Fields = new Dictionary<string, string>();
		public User User;

		public bool Has(string k) { return Fields.TryGetValue(k, out string v) && v != null && v != "null" && v != ""; }
		public string Str(string k, string def = null) { return Has(k) ? Fields[k] : def; }
		public int Int(string k, int def = 0)
		{
			if (!Has(k)) return def;
			if (int.TryParse(Fields[k], out int i)) return i;
			if (double.TryParse(Fields[k], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d)) return (int)d;
			if (bool.TryParse(Fields[k], out bool b)) return b ? 1 : 0;
			return def;
		}
		public bool Bool(string k) { string s = Str(k, "").ToLowerInvariant(); return s == "1" || s == "true"; }
		// A field holding JSON (the client JSON-encodes Hashtable values).
		public Dictionary<string, object> Obj(string k) { return Json.Parse(Str(k)) as Dictionary<string, object>; }
		// A list of ids sent as "1,2,3", as a JSON array or as one number.
		public List<int> Ids(string k)
		{
			List<int> ids = new List<int>();
			string s = Str(k);
			if (s == null) return ids;
			foreach (string p in s.Trim('[', ']').Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
				if (int.TryParse(p.Trim('"'), out int i)) ids.Add(i);
			return ids;
		}
	}

	// The answer's statusCode and response; an error code from the client's ServiceLayer when the state can't do it.
	public class Reply
	{
		public int Code;
		public object Response;
		public Reply(int code, object response) { Code = code; Response = response; }
	}

	public sealed class Server : IDisposable
	{
		readonly HttpListener m_listener;
		readonly Api m_api;
		public int Port { get; private set; }
		public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }
		public State State { get; private set; }

		Server(int port)
		{
			Port = port;
			State = new State();
			m_api = new Api(State, this);
			m_listener = new HttpListener();
			m_listener.Prefixes.Add(BaseUrl + "/");
			m_listener.Start();
			Task.Run(Loop);
		}

		// Starts the stand-in on 127.0.0.1:port (port 0: a free port); dispose it to stop.
		public static Server Start(int port)
		{
			if (port == 0)
			{
				TcpListener l = new TcpListener(IPAddress.Loopback, 0);
				l.Start();
				port = ((IPEndPoint)l.LocalEndpoint).Port;
				l.Stop();
			}
			return new Server(port);
		}

		async Task Loop()
		{
			while (m_listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = await m_listener.GetContextAsync().ConfigureAwait(false); }
				catch (Exception) { return; }
				try { Handle(ctx); }
				catch (Exception e) { Console.Error.WriteLine("GameServer: " + e); }
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			Request req = new Request();
			req.Path = ctx.Request.Url.AbsolutePath;
			foreach (string k in ctx.Request.QueryString.AllKeys)
				if (k != null) req.Fields[k] = ctx.Request.QueryString[k];
			if (ctx.Request.HasEntityBody)
			{
				string body;
				using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
				foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
				{
					int i = pair.IndexOf('=');
					string k = Uri.UnescapeDataString((i < 0 ? pair : pair.Substring(0, i)).Replace('+', ' '));
					string v = i < 0 ? "" : Uri.UnescapeDataString(pair.Substring(i + 1).Replace('+', ' '));
					req.Fields[k] = v;
				}
			}
			string text;
			lock (State)
			{
				Reply reply = m_api.Dispatch(req);
				Dictionary<string, object> inner = new Dictionary<string, object>();
				inner["statusCode"] = reply.Code;
				inner["response"] = reply.Response;
				if (reply.Code != 0) inner["additionalInfo"] = "error " + reply.Code + " at " + req.Path;
				text = Json.Write(new Dictionary<string, object> { { "jsonResponse", inner } });
			}
			if (Environment.GetEnvironmentVariable("GAME_SERVER_LOG") == "1")
				Console.WriteLine(req.Path + " " + Json.Write(req.Fields) + " -> " + (text.Length > 300 ? text.Substring(0, 300) + "..." : text));
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			ctx.Response.StatusCode = 200;
			ctx.Response.ContentType = "application/json; charset=utf-8";
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.OutputStream.Close();
		}

		public void Dispose()
		{
			try { m_listener.Stop(); m_listener.Close(); } catch (Exception) { }
		}
	}
}
