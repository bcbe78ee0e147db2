// Stand-in for SQL Server: listens on 127.0.0.1, speaks enough of TDS 7.4 (without TLS) for
// System.Data.SqlClient, and hands the SQL to SQLite, one database file per catalog.
// Usage: SqlServer [--port 1433] [--data DIR] [SCRIPT.sql ...]; the scripts run against a catalog
// when its file is new.
using System.Net;
using System.Net.Sockets;

int port = 1433;
string dataFolder = "data";
var scripts = new List<string>();
for (int i = 0; i < args.Length; i++)
{
    if (args[i] == "--port") port = int.Parse(args[++i]);
    else if (args[i] == "--data") dataFolder = args[++i];
    else scripts.Add(Path.GetFullPath(args[i]));
}
Directory.CreateDirectory(dataFolder);
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine("Listening on 127.0.0.1:" + port);
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => new Session(client, name => Catalog.Open(name, dataFolder, scripts)).Run()) { IsBackground = true }.Start();
}
