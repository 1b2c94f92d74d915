// Stands in for the game server: answers each request with <folder>/<command>.json, where the command is the last path segment of the URL.
using System;
using System.IO;
using System.Net;
using System.Text;

public static class Program
{
	// usage: GameServer <port> <folder>
	public static int Main(string[] args)
	{
		if (args.Length < 2)
		{
			Console.Error.WriteLine("usage: GameServer <port> <folder>");
			return 2;
		}
		string folder = args[1];
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
		listener.Start();
		Console.WriteLine("GameServer: listening on 127.0.0.1:" + args[0] + ", answers from " + Path.GetFullPath(folder));
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			Answer(context, folder);
		}
	}

	static void Answer(HttpListenerContext context, string folder)
	{
		using (StreamReader reader = new StreamReader(context.Request.InputStream))
		{
			reader.ReadToEnd();
		}
		string path = context.Request.Url.AbsolutePath.TrimEnd('/');
		string command = path.Substring(path.LastIndexOf('/') + 1);
		string file = Path.Combine(folder, command + ".json");
		string body;
		if (command.Length > 0 && File.Exists(file))
		{
			context.Response.StatusCode = 200;
			body = File.ReadAllText(file);
		}
		else
		{
			// the error answer that NetworkManager reads: result other than 0, a NetworkError name, the text to show
			context.Response.StatusCode = 404;
			body = "{\"result\":-1,\"error\":\"ServerError\",\"message\":\"no answer for " + command + "\"}";
		}
		Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " -> " + context.Response.StatusCode);
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		context.Response.ContentType = "application/json";
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}
}
