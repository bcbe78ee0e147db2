/*
 * Builds one shared environment for the tests in a class. It walks up from the test binaries to
 * the folder holding smartfinger.slnx, makes a fresh temp folder with work and scanner subfolders,
 * and launches the SqlServer program from the stubs folder through dotnet on a free loopback port,
 * with the schema and sample scripts. The constructor returns only once that port accepts
 * connections; it then writes the settings files, sets the process-wide current folder and sets
 * UFSCANNER_DIR, which processes started later inherit. Dispose kills the server process.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace smartfinger.tests
{
    /// <summary>
    /// Starts the stand-in SQL Server on a free port with the schema and sample users, writes the
    /// program's settings files into a working folder of its own and makes that the current
    /// folder, and gives the scanner stand-in a folder of its own.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        public readonly string WorkFolder, ScannerFolder, ConnectionString;
        readonly Process server;

        public AppFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // If no parent folder holds smartfinger.slnx, GetDirectoryName reaches null and
            // Path.Combine throws ArgumentNullException.
            while (!File.Exists(Path.Combine(root, "smartfinger.slnx")))
                root = Path.GetDirectoryName(root);
            string temp = Path.Combine(Path.GetTempPath(), "smartfinger-tests-" + Guid.NewGuid().ToString("N"));
            WorkFolder = Directory.CreateDirectory(Path.Combine(temp, "work")).FullName;
            ScannerFolder = Directory.CreateDirectory(Path.Combine(temp, "scanner")).FullName;

            // Port 0 lets the system pick a free port, and the probe is stopped so that the server
            // can bind that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string db = Path.Combine(root, "002_smartfinger", "db");
            server = Process.Start(new ProcessStartInfo("dotnet", string.Format("\"{0}\" --port {1} --data \"{2}\" \"{3}\" \"{4}\"",
                Path.Combine(root, "stubs", "SqlServer", "bin", "Debug", "net10.0", "SqlServer.dll"), port, Path.Combine(temp, "data"),
                Path.Combine(db, "schema.sql"), Path.Combine(db, "sample.sql"))) { UseShellExecute = false });
            // Polls every 200 ms. Once tries reaches 150, the filter no longer matches and the
            // SocketException escapes, so the fixture gives up after about 30 seconds.
            for (int tries = 0; ; tries++)
            {
                try
                {
                    new TcpClient("localhost", port).Close();
                    break;
                }
                catch (SocketException) when (tries < 150)
                {
                    Thread.Sleep(200);
                }
            }

            File.WriteAllText(Path.Combine(WorkFolder, "Server.Dll"), "localhost");
            File.WriteAllText(Path.Combine(WorkFolder, "SmartHall_DB.Dll"), "1");
            File.WriteAllText(Path.Combine(WorkFolder, "Smart_Servername.Dll"), "SQLEXPRESS," + port);
            File.WriteAllText(Path.Combine(WorkFolder, "Sconst.Dll"), "0");
            Environment.CurrentDirectory = WorkFolder;
            Environment.SetEnvironmentVariable("UFSCANNER_DIR", ScannerFolder);
            ConnectionString = "Data Source=localhost," + port + ";Initial Catalog=Talar1;User ID=sa;Password=test";
        }

        /// <summary>Places a finger: an image of gray blocks drawn from the seed, or a white one for seed 0.</summary>
        public void PlaceFinger(int seed)
        {
            // A fixed seed gives the same colours each time, so two calls with one seed place
            // identical images.
            var random = new Random(seed);
            string file = Path.Combine(ScannerFolder, Guid.NewGuid().ToString("N"));
            using (var image = new Bitmap(160, 200))
            using (var graphics = Graphics.FromImage(image))
            {
                graphics.Clear(Color.White);
                // Seed 0 skips the loop and leaves the image white; any other seed colours 8 by 10
                // blocks of 20 pixels.
                for (int y = 0; y < 200 && seed != 0; y += 20)
                    for (int x = 0; x < 160; x += 20)
                        using (var brush = new SolidBrush(Color.FromArgb(255, random.Next(256), random.Next(256), random.Next(256))))
                            graphics.FillRectangle(brush, x, y, 20, 20);
                // The image is saved under .tmp and renamed afterwards, so a .png name appears
                // only once the image is complete.
                image.Save(file + ".tmp", ImageFormat.Png);
            }
            File.Move(file + ".tmp", file + ".png");
        }

        public int FingerCount => Directory.GetFiles(ScannerFolder).Length;

        /// <summary>Runs the action on a thread of its own, as the program's UI thread.</summary>
        public static void OnUiThread(Action action)
        {
            Exception error = null;
            // WinForms needs an STA thread. An exception is caught on that thread and rethrown on
            // the caller with its original stack, so the test fails with it.
            var thread = new Thread(() =>
            {
                try { action(); }
                catch (Exception e) { error = e; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Searches nested controls too; a name that matches no control throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        public void Dispose()
        {
            server.Kill();
        }
    }
}
