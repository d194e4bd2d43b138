// Stand-in for the Unity engine's web requests, saved settings and application services (WWW,
// WWWForm, PlayerPrefs, Application, Resources). The engine is not rebuilt: this is a plain
// stand-in that lets the game's scripts run. WWW makes real HTTP requests; PlayerPrefs are kept in
// a JSON file (env PL_PLAYERPREFS); scenes and prefabs come from what the host registered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine {
	public sealed class WWWForm {
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) {
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
		}

		public void AddField(string fieldName, int i) {
			AddField(fieldName, i.ToString());
		}

		// application/x-www-form-urlencoded
		public byte[] data {
			get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value)))); }
		}
	}

	public sealed class WWW {
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseCookies = false, UseProxy = false });
		static readonly HashSet<WWW> inFlight = new HashSet<WWW>();
		readonly Task task;
		byte[] body;
		string failure;
		Texture2D image;

		public string url { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; }

		public WWW(string url) : this(url, null) {
		}

		public WWW(string url, WWWForm form) {
			this.url = url;
			responseHeaders = new Dictionary<string, string>();
			lock (inFlight) {
				inFlight.Add(this);
			}
			task = Run(form == null ? null : form.data);
		}

		async Task Run(byte[] form) {
			Dictionary<string, string> headers = new Dictionary<string, string>();
			try {
				HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (form != null) {
					request.Content = new ByteArrayContent(form);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false)) {
					headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (var h in response.Headers.Concat(response.Content.Headers)) {
						headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					}
					body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) {
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			} catch (Exception e) {
				failure = e.Message;
			} finally {
				responseHeaders = headers;
				lock (inFlight) {
					inFlight.Remove(this);
				}
			}
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return isDone && body != null ? body : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		// A texture sized from the PNG header (8x8 when the data is not a PNG, as Unity's placeholder).
		public Texture2D texture {
			get {
				if (image == null) {
					byte[] b = bytes;
					// Only PNG data yields real dimensions, and JPEG data also gets the 8x8
					// texture here. Unity decodes both JPEG and PNG into the texture.
					bool png = b.Length >= 24 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G';
					image = png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) : new Texture2D(8, 8);
					image.name = url;
				}
				return image;
			}
		}

		static int BigEndian(byte[] b, int at) {
			return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
		}

		public static string EscapeURL(string s) {
			return WebUtility.UrlEncode(s ?? string.Empty);
		}

		internal static int InFlight {
			get {
				lock (inFlight) {
					return inFlight.Count;
				}
			}
		}

		internal static void WaitForAll() {
			Task[] tasks;
			lock (inFlight) {
				tasks = inFlight.Select(w => w.task).ToArray();
			}
			Task.WaitAll(tasks);
		}

		internal static void Reset() {
			lock (inFlight) {
				inFlight.Clear();
			}
		}
	}

	// Values are strings or ints, saved to the file on each change.
	public static class PlayerPrefs {
		static Dictionary<string, object> values;

		static string FilePath {
			get { return Environment.GetEnvironmentVariable("PL_PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.json"); }
		}

		static Dictionary<string, object> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath)) {
						using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath))) {
							foreach (JsonProperty p in doc.RootElement.EnumerateObject()) {
								values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
							}
						}
					}
				}
				return values;
			}
		}

		internal static void Reset() {
			values = null;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static int GetInt(string key) { return GetInt(key, 0); }

		public static string GetString(string key, string defaultValue) {
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static int GetInt(string key, int defaultValue) {
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetString(string key, string value) {
			Values[key] = value ?? string.Empty;
			Save();
		}

		public static void SetInt(string key, int value) {
			Values[key] = value;
			Save();
		}

		public static void DeleteKey(string key) {
			Values.Remove(key);
			Save();
		}

		public static void Save() {
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application {
		public static string loadedLevelName { get; internal set; } = string.Empty;

		public static RuntimePlatform platform {
			get {
				if (OperatingSystem.IsWindows()) {
					return RuntimePlatform.WindowsPlayer;
				}
				return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}

		public static void LoadLevel(string name) {
			Engine.RequestLoad(name);
		}

		public static void OpenURL(string url) {
			// The URL is only printed and recorded. Unity instead hands it to the system to open,
			// for example in the browser.
			Console.Out.WriteLine("OpenURL: " + url);
			Engine.OpenedURLs.Add(url);
		}

		// A blank (black) PNG of the screen's size.
		public static void CaptureScreenshot(string filename) {
			// The file is written at once when this is called, whereas Unity captures the screen
			// at the end of the current frame.
			File.WriteAllBytes(filename, BlankPng.Bytes(Screen.width, Screen.height));
		}
	}

	public static class Resources {
		// The host's registered prefab, built once on first use.
		public static Object Load(string path) {
			return Engine.LoadPrefab(path);
		}
	}
}
