// Stand-in for the game's web service, not the real one: add-user.php only, listening on
// 127.0.0.1 on the port it is given, with its users in memory. It takes requests in absolute
// form too, so http_proxy can point the game's own URL at it.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;

public class GameService
{
    readonly TcpListener listener;
    readonly Dictionary<string, (int id, string username)> users = new Dictionary<string, (int, string)>();

    public static void Main(string[] args)
    {
        var service = new GameService(args.Length > 0 ? int.Parse(args[0]) : 8642);
        Console.Error.WriteLine($"game service stand-in on 127.0.0.1:{service.Port}");
        Thread.Sleep(Timeout.Infinite);
    }

    public GameService(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        _ = Accept();
    }

    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    public void Stop() => listener.Stop();

    async Task Accept()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = await listener.AcceptTcpClientAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Serve(client);
        }
    }

    async Task Serve(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            var reader = new StreamReader(stream);
            var request = (await reader.ReadLineAsync() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
            var status = "404 Not Found";
            var body = "";
            if (request.Length > 1 && Uri.TryCreate(new Uri("http://127.0.0.1/"), request[1], out var uri) && uri.AbsolutePath.EndsWith("/add-user.php"))
            {
                var query = HttpUtility.ParseQueryString(uri.Query);
                string udid = query["udid"];
                if (string.IsNullOrEmpty(udid))
                {
                    status = "400 Bad Request";
                }
                else
                {
                    status = "200 OK";
                    body = $"{{\"status\":{{\"user_id\":{AddUser(udid, query["username"])}}}}}";
                }
            }
            var reply = Encoding.UTF8.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: application/json\r\nContent-Length: {Encoding.UTF8.GetByteCount(body)}\r\nConnection: close\r\n\r\n{body}");
            await stream.WriteAsync(reply);
        }
    }

    /// <summary>A new udid gets the next id; a known one keeps its id and has its username updated.</summary>
    int AddUser(string udid, string username)
    {
        lock (users)
        {
            int id = users.TryGetValue(udid, out var user) ? user.id : users.Count + 1;
            users[udid] = (id, username);
            return id;
        }
    }
}
