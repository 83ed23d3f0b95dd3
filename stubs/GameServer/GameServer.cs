// Stand-in for the game's own server (player profiles and friends' farms, gifts between players, special
// offers, banner config, statistics): a small HTTP server on 127.0.0.1 that keeps what the game sends in
// files of a folder and serves it back. Start(port) starts it (port 0: a free port), Stop() ends it.
//
// Routes (relative to Address; a "rand" parameter is ignored):
//   GET  profiles/?id=ID&mode=PATH[&cc=1]  the folder address of ID's profile, "-" if ID saved nothing
//   GET  profiles/ID/user_KEY.txt          the saved text of KEY (404 if none)
//   POST profiles/  userID, MODE, KEY=text  MODE SAVE (or none): stores each KEY field (not Bundle, Platform,
//                                          AppVersion, FOLDER, URL); MODE DROP: forgets ID
//   GET  offers/                           offers.json of the folder ("[]" if none)
//   GET  gifts/?id=ID                      the gifts waiting for ID as [[from, code], ...]; they are then removed
//   POST gifts/  id, to, code              "1" stored, "-1" a gift from id waits already, "0" unknown player
//   GET  users/                            every known player as [{"id", "name"}, ...]
//   POST users/  id, name                  registers or renames a player
//   POST content/...                       banner router events (logged); answers banners.txt of the folder
//   GET  content/.../NAME                  the file NAME of the folder content/, as its bytes
//   POST getb.php, statistic/              the body is appended to statistics.log
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public static class GameServer
{
	static HttpListener listener;
	static Thread thread;
	static readonly object sync = new object();
	static bool temporary;

	/// <summary>
	/// The server's address, "http://127.0.0.1:PORT/".
	/// </summary>
	public static string Address { get; private set; }

	/// <summary>
	/// The folder that holds the stored data.
	/// </summary>
	public static string Folder { get; private set; }

	/// <summary>
	/// Starts the server with a fresh empty folder, deleted again by Stop.
	/// </summary>
	public static void Start(int port)
	{
		Start(port, null);
	}

	/// <summary>
	/// Starts the server on the folder (created if missing; null for a fresh temporary one).
	/// </summary>
	public static void Start(int port, string folder)
	{
		Stop();
		if (port == 0)
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
		}
		temporary = folder == null;
		Folder = folder ?? Directory.CreateTempSubdirectory("gameserver").FullName;
		Directory.CreateDirectory(Folder);
		Address = "http://127.0.0.1:" + port + "/";
		listener = new HttpListener();
		listener.Prefixes.Add(Address);
		listener.Start();
		thread = new Thread(serve);
		thread.IsBackground = true;
		thread.Start(listener);
	}

	public static void Stop()
	{
		if (listener == null)
			return;
		listener.Close();
		thread.Join();
		listener = null;
		thread = null;
		if (temporary)
			Directory.Delete(Folder, true);
	}

	static void serve(object state)
	{
		HttpListener l = (HttpListener)state;
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = l.GetContext();
			}
			catch (Exception)
			{
				return; // closed by Stop
			}
			try
			{
				handle(context);
			}
			catch (Exception e)
			{
				Console.WriteLine("game server: " + e.Message);
				context.Response.Abort();
			}
		}
	}

	static void handle(HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		string body;
		using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			body = reader.ReadToEnd();
		NameValueCollection query = HttpUtility.ParseQueryString(request.Url.Query);
		NameValueCollection form = readForm(request.ContentType, body);
		bool post = request.HttpMethod == "POST";
		string[] path = request.Url.AbsolutePath.Trim('/').Split('/');

		object answer;
		lock (sync)
			answer = route(post, path, query, form, body);

		HttpListenerResponse response = context.Response;
		if (answer == null)
		{
			response.StatusCode = 404;
			answer = string.Empty;
		}
		byte[] bytes = answer as byte[] ?? Encoding.UTF8.GetBytes((string)answer);
		response.ContentType = answer is byte[] ? "application/octet-stream" : "text/plain; charset=utf-8";
		response.ContentLength64 = bytes.Length;
		response.OutputStream.Write(bytes, 0, bytes.Length);
		response.Close();
	}

	/// <summary>
	/// The answer to a request (a text, or a file's bytes), null for "not found".
	/// </summary>
	static object route(bool post, string[] path, NameValueCollection query, NameValueCollection form, string body)
	{
		switch (path[0])
		{
			case "profiles":
				if (path.Length == 1 && post)
					return saveProfile(form);
				if (path.Length == 1 && query["mode"] == "PATH")
					return profilePath(query["id"]);
				if (path.Length == 3 && safe(path[1]) && path[2].StartsWith("user_") && path[2].EndsWith(".txt"))
					return read(Path.Combine("profiles", path[1], path[2]));
				return null;
			case "offers":
				return read("offers.json") ?? "[]";
			case "gifts":
				return post ? sendGift(form["id"], form["to"], form["code"]) : takeGifts(query["id"]);
			case "users":
				return post ? register(form["id"], form["name"]) : users();
			case "content":
				if (post)
				{
					log("banner " + string.Join("/", path) + " udid=" + form["udid"] + " event=" + form["event"] + " lang=" + form["lang"] + " ver=" + form["ver"]);
					return read("banners.txt") ?? string.Empty;
				}
				string name = path[path.Length - 1];
				string file = Path.Combine(Folder, "content", name);
				return safe(name) && File.Exists(file) ? File.ReadAllBytes(file) : null;
			case "getb.php":
			case "statistic":
				if (!post)
					return null;
				log(string.Join("/", path) + " " + body);
				return "1";
		}
		return null;
	}

	static string profilePath(string id)
	{
		string dir = safe(id) ? Path.Combine(Folder, "profiles", id) : null;
		if (dir == null || !Directory.Exists(dir) || Directory.GetFiles(dir).Length == 0)
			return "-";
		return Address + "profiles/" + id + "/";
	}

	static string saveProfile(NameValueCollection form)
	{
		string id = form["userID"];
		if (!safe(id))
			return "0";
		string dir = Path.Combine("profiles", id);
		if (form["MODE"] == "DROP")
		{
			if (Directory.Exists(Path.Combine(Folder, dir)))
				Directory.Delete(Path.Combine(Folder, dir), true);
			return "1";
		}
		foreach (string key in form.AllKeys)
		{
			if (Array.IndexOf(requestFields, key) < 0 && safe(key))
				write(Path.Combine(dir, "user_" + key + ".txt"), form[key]);
		}
		return "1";
	}

	/// <summary>
	/// Fields of a profile post that are not profile keys.
	/// </summary>
	static readonly string[] requestFields = { "userID", "MODE", "FOLDER", "Bundle", "Platform", "AppVersion", "URL", "rand" };

	static string sendGift(string from, string to, string code)
	{
		if (!safe(from) || !known(to) || string.IsNullOrEmpty(code))
			return "0";
		string file = Path.Combine("gifts", to + ".txt");
		string waiting = read(file) ?? string.Empty;
		foreach (string line in waiting.Split('\n'))
		{
			if (line.StartsWith(from + "\t"))
				return "-1";
		}
		write(file, waiting + from + "\t" + code + "\n");
		return "1";
	}

	static string takeGifts(string id)
	{
		List<object[]> gifts = new List<object[]>();
		if (safe(id))
		{
			string file = Path.Combine("gifts", id + ".txt");
			foreach (string line in (read(file) ?? string.Empty).Split('\n'))
			{
				string[] cells = line.Split('\t');
				if (cells.Length != 2)
					continue;
				int code;
				if (int.TryParse(cells[1], out code))
					gifts.Add(new object[] { cells[0], code });
				else
					gifts.Add(new object[] { cells[0], cells[1] });
			}
			if (File.Exists(Path.Combine(Folder, file)))
				File.Delete(Path.Combine(Folder, file));
		}
		return JsonSerializer.Serialize(gifts);
	}

	static string register(string id, string name)
	{
		if (!safe(id))
			return "0";
		write(Path.Combine("users", id + ".txt"), name ?? string.Empty);
		return "1";
	}

	static string users()
	{
		SortedDictionary<string, string> names = new SortedDictionary<string, string>();
		string dir = Path.Combine(Folder, "profiles");
		if (Directory.Exists(dir))
		{
			foreach (string d in Directory.GetDirectories(dir))
				names[Path.GetFileName(d)] = Path.GetFileName(d);
		}
		dir = Path.Combine(Folder, "users");
		if (Directory.Exists(dir))
		{
			foreach (string f in Directory.GetFiles(dir, "*.txt"))
				names[Path.GetFileNameWithoutExtension(f)] = File.ReadAllText(f);
		}
		List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
		foreach (KeyValuePair<string, string> pair in names)
			list.Add(new Dictionary<string, string> { { "id", pair.Key }, { "name", pair.Value } });
		return JsonSerializer.Serialize(list);
	}

	static bool known(string id)
	{
		return safe(id) && (Directory.Exists(Path.Combine(Folder, "profiles", id)) || File.Exists(Path.Combine(Folder, "users", id + ".txt")));
	}

	/// <summary>
	/// A name that can stand as one file name in the folder.
	/// </summary>
	static bool safe(string name)
	{
		if (string.IsNullOrEmpty(name) || name.StartsWith("."))
			return false;
		foreach (char c in name)
		{
			if (!char.IsLetterOrDigit(c) && c != '-' && c != '_' && c != '.')
				return false;
		}
		return true;
	}

	static string read(string file)
	{
		string full = Path.Combine(Folder, file);
		return File.Exists(full) ? File.ReadAllText(full) : null;
	}

	static void write(string file, string text)
	{
		string full = Path.Combine(Folder, file);
		Directory.CreateDirectory(Path.GetDirectoryName(full));
		File.WriteAllText(full, text);
	}

	static void log(string line)
	{
		File.AppendAllText(Path.Combine(Folder, "statistics.log"), DateTime.UtcNow.ToString("u") + " " + line + "\n");
	}

	/// <summary>
	/// The fields of a url-encoded or multipart form body.
	/// </summary>
	static NameValueCollection readForm(string contentType, string body)
	{
		if (contentType != null && contentType.StartsWith("multipart/form-data"))
		{
			NameValueCollection fields = new NameValueCollection();
			string boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');
			foreach (string part in body.Split(boundary))
			{
				int head = part.IndexOf("\r\n\r\n");
				int name = part.IndexOf("name=");
				if (head < 0 || name < 0 || name > head)
					continue;
				string value = part.Substring(head + 4);
				if (value.EndsWith("\r\n"))
					value = value.Substring(0, value.Length - 2);
				fields.Add(part.Substring(name + 5).Split(';', '\r')[0].Trim('"'), value);
			}
			return fields;
		}
		if (contentType != null && contentType.StartsWith("application/x-www-form-urlencoded"))
			return HttpUtility.ParseQueryString(body);
		return new NameValueCollection();
	}
}
