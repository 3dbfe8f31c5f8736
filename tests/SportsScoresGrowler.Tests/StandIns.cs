/*
 * What the tests run the program against: a Growl server and a web server on this machine, each
 * keeping what it is sent or serves, and a fresh start of the program on settings files written in
 * a folder of the test run's own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace SportsScoresGrowler.Tests
{
    class GrowlListener
    {
        public List<string> messages = new List<string>();
        public int port;
        private TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public GrowlListener()
        {
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        private void Accept()
        {
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    // The connector keeps its side open, so a message ends when nothing more comes.
                    NetworkStream stream = client.GetStream();
                    stream.ReadTimeout = 300;
                    StringBuilder text = new StringBuilder();
                    byte[] buffer = new byte[65536];
                    try
                    {
                        for (int n; (n = stream.Read(buffer, 0, buffer.Length)) > 0; )
                        {
                            text.Append(Encoding.UTF8.GetString(buffer, 0, n));
                        }
                    }
                    catch (IOException) { }
                    byte[] ok = Encoding.ASCII.GetBytes("GNTP/1.0 -OK NONE\r\n\r\n");
                    stream.Write(ok, 0, ok.Length);
                    lock (messages)
                    {
                        messages.Add(text.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// A copy of the messages received so far, taken while none is being added.
        /// </summary>
        public List<string> Received()
        {
            lock (messages)
            {
                return messages.ToList();
            }
        }

        /// <summary>
        /// Waits for the messages that hold every part given, and returns them.
        /// </summary>
        public List<string> WaitFor(params string[] parts)
        {
            for (DateTime end = DateTime.Now.AddSeconds(10); DateTime.Now < end; Thread.Sleep(100))
            {
                lock (messages)
                {
                    List<string> found = messages.Where(m => parts.All(m.Contains)).ToList();
                    if (found.Count > 0)
                    {
                        return found;
                    }
                }
            }
            return new List<string>();
        }
    }

    class WebServer
    {
        public Dictionary<string, string> files = new Dictionary<string, string>();
        private HttpListener listener = new HttpListener();

        /// <summary>
        /// Serves the files by the path of any address, as the program's web proxy.
        /// </summary>
        public WebServer()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                // The program asks while the test waits on its answer, so files never changes meanwhile.
                string body;
                files.TryGetValue(context.Request.Url.AbsolutePath, out body);
                context.Response.StatusCode = body == null ? 404 : 200;
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }

    static class TestRun
    {
        public static GrowlListener growl = new GrowlListener();
        public static WebServer web = new WebServer();
        public static string folder;

        static TestRun()
        {
            // SettingsFile and Mlb take their paths from it again.
            string config = Path.Combine(Path.GetTempPath(), "SportsScoresGrowler.Tests." + Guid.NewGuid());
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            typeof(SettingsFile).TypeInitializer.Invoke(null, null);
            typeof(Mlb).TypeInitializer.Invoke(null, null);
            folder = Path.Combine(config, "SportsScoresGrowler");
            Directory.CreateDirectory(folder);
        }

        /// <summary>
        /// Writes both settings files: the Growl server is the listener, with the values given on top.
        /// </summary>
        public static void WriteSettings(string appSettings, string mlbSettings)
        {
            File.WriteAllText(Path.Combine(folder, "SportsScoresGrowler.xml"), "<SportsScoresGrowler><setting name=\"GrowlServerPort\" value=\"" + growl.port + "\"/>" + appSettings + "</SportsScoresGrowler>");
            File.WriteAllText(Path.Combine(folder, "mlbSportsScoresGrowler.xml"), "<SportsScoresGrowler><MLB>" + mlbSettings + "</MLB></SportsScoresGrowler>");
        }

        /// <summary>
        /// Starts the program afresh, as a new process would, and shows its window.
        /// </summary>
        public static Form1 Start()
        {
            lock (growl.messages)
            {
                growl.messages.Clear();
            }
            SettingsFile.defaultSettings.Clear();
            Mlb.teamDict.Clear();
            Mlb.defaultSettings.Clear();
            Mlb.settings.Clear();
            Form1 form = new Form1();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Find<T>(this Form1 form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Runs a handler of the form, as its timer, tray icon or button does.
        /// </summary>
        public static void Raise(this Form1 form, string handler, EventArgs e)
        {
            typeof(Form1).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { form, e });
        }
    }
}
