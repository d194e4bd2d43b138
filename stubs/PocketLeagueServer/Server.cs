// Stand-in for the Pocket League servers: the league's web API (PLManager's pocketLeagueAPI +
// "/api/...") and the ad source (PLManager's adSourceURL). Neither is rebuilt: this is a plain
// stand-in, a small HTTP server bound to 127.0.0.1 that keeps its state in memory (League.cs) and
// computes every answer from that state and the request, in the JSON shapes PLManager's parsers
// read. An error answers a 4xx status with a header ERROR holding the message to show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PocketLeagueServer {
	public class Server {
		HttpListener listener;
		Thread thread;
		readonly League league = new League();

		/// <summary>The port listened on, once started.</summary>
		public int Port { get; private set; }
		/// <summary>http://127.0.0.1:PORT, the value for PLManager.pocketLeagueStagingAPI.</summary>
		public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }
		/// <summary>The value for PLManager.adSourceURL.</summary>
		public string AdSourceUrl { get { return BaseUrl + "/adsMAPI.aspx"; } }
		/// <summary>The clock that dates games and scores (leaderboard periods); DateTime.Now by default.</summary>
		public Func<DateTime> Clock { get { return league.Clock; } set { league.Clock = value; } }

		/// <summary>Starts listening on 127.0.0.1:port; port 0 picks a free port (see Port).</summary>
		public void Start(int port) {
			if (listener != null) {
				throw new InvalidOperationException("already started");
			}
			if (port == 0) {
				port = FreePort();
			}
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Port = port;
			thread = new Thread(Loop) { IsBackground = true, Name = "PocketLeagueServer" };
			thread.Start(listener);
		}

		/// <summary>Stops listening; the state is kept.</summary>
		public void Stop() {
			if (listener == null) {
				return;
			}
			listener.Close();
			thread.Join(2000);
			listener = null;
		}

		/// <summary>A loopback port that is free now.</summary>
		public static int FreePort() {
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		void Loop(object state) {
			HttpListener l = (HttpListener)state;
			while (l.IsListening) {
				HttpListenerContext ctx;
				try {
					ctx = l.GetContext();
				} catch (Exception) {
					break;
				}
				ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
			}
		}

		void Handle(HttpListenerContext ctx) {
			HttpListenerResponse res = ctx.Response;
			Reply reply;
			try {
				reply = league.Answer(Request.Read(ctx.Request));
			} catch (Exception e) {
				ApiError error = e as ApiError ?? new ApiError(500, "Server error: " + e.Message);
				string message = error.Message.Replace('\r', ' ').Replace('\n', ' ');
				res.Headers["ERROR"] = message;
				reply = Reply.Json(new Dictionary<string, object> { ["error"] = message });
				reply.Status = error.Status;
			}
			try {
				res.StatusCode = reply.Status;
				res.ContentType = reply.ContentType;
				res.ContentLength64 = reply.Body.Length;
				res.OutputStream.Write(reply.Body, 0, reply.Body.Length);
				res.Close();
			} catch (Exception) {
				// the client went away
			}
		}
	}

	/// <summary>An answer refused: its status and the message for the ERROR header.</summary>
	public class ApiError : Exception {
		public int Status;

		public ApiError(int status, string message) : base(message) {
			Status = status;
		}
	}

	/// <summary>One request: its path and its parameters (query and url-encoded form together).</summary>
	public class Request {
		public string Path;
		public string BaseUrl;
		public Dictionary<string, string> Params = new Dictionary<string, string>();

		public static Request Read(HttpListenerRequest http) {
			Request r = new Request();
			string raw = http.RawUrl ?? "/";
			int q = raw.IndexOf('?');
			r.Path = Uri.UnescapeDataString(q < 0 ? raw : raw.Substring(0, q));
			r.BaseUrl = "http://" + http.Url.Authority;
			if (q >= 0) {
				r.AddPairs(raw.Substring(q + 1));
			}
			if (http.HasEntityBody) {
				using (StreamReader reader = new StreamReader(http.InputStream, Encoding.UTF8)) {
					string body = reader.ReadToEnd();
					string type = http.ContentType ?? string.Empty;
					if (type.Length == 0 || type.Contains("x-www-form-urlencoded")) {
						r.AddPairs(body);
					}
				}
			}
			return r;
		}

		void AddPairs(string text) {
			foreach (string pair in text.Split('&')) {
				if (pair.Length == 0) {
					continue;
				}
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq);
				string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
				Params[Decode(key)] = Decode(value);
			}
		}

		static string Decode(string s) {
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		public string Get(string key) {
			string v;
			return Params.TryGetValue(key, out v) ? v : null;
		}

		public bool Has(string key) {
			return !string.IsNullOrEmpty(Get(key));
		}

		/// <summary>A required whole number; a 400 error when missing or not a number.</summary>
		public int Int(string key) {
			int v;
			if (!int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) {
				throw new ApiError(400, "Missing or invalid " + key);
			}
			return v;
		}

		public int Int(string key, int fallback) {
			return Has(key) ? Int(key) : fallback;
		}
	}

	/// <summary>A 200 answer (or an error's body): bytes and their content type.</summary>
	public class Reply {
		public int Status = 200;
		public string ContentType;
		public byte[] Body;

		public static Reply Json(object value) {
			return new Reply { ContentType = "application/json; charset=utf-8", Body = System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(value) };
		}
	}
}
