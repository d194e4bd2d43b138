// Drives the game as the start joins it (example/'s scenes and commands) against the league
// server stand-in, started once on a free loopback port, with PlayerPrefs in a temporary file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game : IDisposable {
	public static readonly PocketLeagueServer.Server Server = StartServer();
	static readonly HttpClient http = new HttpClient();
	static int users;
	readonly List<Exception> thrown = new List<Exception>();
	readonly string prefs = Path.Combine(Path.GetTempPath(), "pl-prefs-" + Guid.NewGuid().ToString("N") + ".json");

	static PocketLeagueServer.Server StartServer() {
		PocketLeagueServer.Server server = new PocketLeagueServer.Server();
		server.Start(0);
		return server;
	}

	/// <summary>A fresh start: the menu scene loaded, the Game Home screen up.</summary>
	public Game() {
		Environment.SetEnvironmentVariable("PL_SERVER_URL", Server.BaseUrl);
		Environment.SetEnvironmentVariable("PL_PLAYERPREFS", prefs);
		Restart();
	}

	/// <summary>Starts the program again, keeping the PlayerPrefs file (as a player's device does).</summary>
	public void Restart() {
		thrown.AddRange(Engine.Exceptions);
		Engine.Reset();
		Engine.Quiet = true;
		Scenes.Register();
		Application.LoadLevel(Scenes.MenuScene);
		Commands.Settle();
	}

	public void Dispose() {
		thrown.AddRange(Engine.Exceptions);
		Engine.Reset();
		File.Delete(prefs);
		Assert.Empty(thrown);
	}

	/// <summary>Typed commands, as at the start's prompt.</summary>
	public void Do(params string[] commands) {
		foreach (string c in commands) {
			Commands.Run(c);
		}
	}

	public static PLManager PL {
		get { return GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>(); }
	}

	public static GameObject Active(string name) {
		return Engine.SceneObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}

	public static List<string> Texts(string kind = "Label") {
		return Engine.LastFrameGUI.Where(e => e.Kind == kind).Select(e => e.Text).ToList();
	}

	/// <summary>The GUI point (top-left origin) at the centre of the first entry drawn with that text.</summary>
	public static string At(string text, string kind = "Label") {
		Rect r = Engine.LastFrameGUI.First(e => e.Kind == kind && e.Text == text).ScreenRect;
		return (int)(r.x + r.width / 2) + " " + (int)(r.y + r.height / 2);
	}

	public static string NewName(string prefix) {
		return prefix + (++users) + Guid.NewGuid().ToString("N").Substring(0, 4);
	}

	/// <summary>A JSON object the server answered.</summary>
	public static System.Collections.IDictionary Json(string json) {
		return (System.Collections.IDictionary)MiniJSON.Json.Deserialize(json);
	}

	/// <summary>A player registered straight at the server (another device); returns the id.</summary>
	public static int Register(string name, string password = "secret") {
		string json = Api("/api/user/register", "email=" + name + "@mail.test&password=" + password + "&name=" + name);
		return int.Parse(Json(json)["id"].ToString());
	}

	/// <summary>A player's record as the server holds it, asked by that user.</summary>
	public static System.Collections.IDictionary Find(int id, string user) {
		return Json(Api("/api/user/find?id=" + id, null, user));
	}

	/// <summary>A call to the league server as another player's device makes it: auth added.</summary>
	public static string Api(string path, string form, string user = null, string password = "secret") {
		string auth = user == null ? string.Empty : "_username=" + Uri.EscapeDataString(user) + "&_password=" + password
			+ "&_isMember=False&_world=POCKET&_version=3.0&_platform=LinuxPlayer&";
		HttpResponseMessage response = form == null
			? http.GetAsync(Server.BaseUrl + path + (path.Contains('?') ? "&" : "?") + auth).Result
			: http.PostAsync(Server.BaseUrl + path, new StringContent(auth + form, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
		return response.Content.ReadAsStringAsync().Result;
	}

	/// <summary>Logs in through the Game Home and Login screens (User or VIP login).</summary>
	public void LogIn(string name, string password = "secret", bool remember = false, bool vip = false) {
		Do(vip ? "click GHVIPButton" : "click GHUserLoginButton", "click UserIDTextField", "type " + name, "click PasswordTextField", "type " + password);
		if (remember) {
			Do("click RememberMe");
		}
		Do("click LoginButton");
	}

	/// <summary>A new player registered at the server and logged in through the screens, at Home.</summary>
	public string NewPlayer(string prefix = "p") {
		string name = NewName(prefix);
		Register(name);
		LogIn(name);
		Assert.True(Active("HMScreen") != null, "Home is shown after logging in");
		return name;
	}
}
