// Stand-in for the school's server: a small HttpListener program answering from data.json beside it.
//   GET  /schools                           {"schools": [...]}
//   GET  /printserver?school=&address=      the print server's name; 404 when unknown
//   POST /login  {"username", "password"}   the user's token; 401 with {"error": ...} when wrong
//   GET  /update?version=                   the newest version, NeedToUpdate when it is newer
//   GET  /<name>                            an installer (stubs/installer) or a file of files/; 404
// Start: api.exe [prefix], by default http://127.0.0.1:5000/ (the program's App.config).
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace api
{
    public class Server : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string folder = AppDomain.CurrentDomain.BaseDirectory;
        private readonly JObject data;

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5000/";
            new Server(prefix);
            Console.WriteLine($"Listening on {prefix}");
            Thread.Sleep(Timeout.Infinite);
        }

        public Server(string prefix)
        {
            data = JObject.Parse(File.ReadAllText(Path.Combine(folder, "data.json")));
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // closed
                }
                Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string name = request.Url.AbsolutePath.TrimStart('/');
            try
            {
                switch (name)
                {
                    case "schools":
                        Send(context, 200, new JObject { ["schools"] = data["schools"] }.ToString());
                        break;
                    case "printserver":
                        JToken school = data["schools"].FirstOrDefault(s => (string)s["shortName"] == request.QueryString["school"]);
                        string printServer = (string)school?["printServers"]?[request.QueryString["address"] ?? ""];
                        if (printServer == null)
                            Send(context, 404, Error("Unknown school or address"));
                        else
                            Send(context, 200, printServer);
                        break;
                    case "login":
                        JObject pair = JObject.Parse(new StreamReader(request.InputStream).ReadToEnd());
                        JToken user = data["users"].FirstOrDefault(u => (string)u["username"] == (string)pair["username"] && (string)u["password"] == (string)pair["password"]);
                        if (user == null)
                        {
                            Send(context, 401, Error("Wrong username or password"));
                        } else
                        {
                            JObject token = (JObject)user.DeepClone();
                            token.Remove("password");
                            Send(context, 200, token.ToString());
                        }
                        break;
                    case "update":
                        JObject update = (JObject)data["update"].DeepClone();
                        Version newest = new Version((int)update["Major"], (int)update["Minor"], (int)update["Build"], (int)update["Revision"]);
                        update["NeedToUpdate"] = newest > new Version(request.QueryString["version"]);
                        update["DownloadUrl"] = new Uri(request.Url, (string)update["DownloadUrl"]).ToString();
                        Send(context, 200, update.ToString());
                        break;
                    default:
                        string file = data["installers"].Any(i => (string)i == name)
                            ? Path.Combine(folder, "installer.exe")
                            : Path.Combine(folder, "files", Path.GetFileName(name));
                        if (File.Exists(file))
                            Send(context, 200, File.ReadAllBytes(file));
                        else
                            Send(context, 404, Error("No such file"));
                        break;
                }
            }
            catch (Exception ex)
            {
                Send(context, 400, Error(ex.Message));
            }
        }

        private static string Error(string message)
        {
            return new JObject { ["error"] = message }.ToString();
        }

        private static void Send(HttpListenerContext context, int status, string body)
        {
            Send(context, status, Encoding.UTF8.GetBytes(body));
        }

        private static void Send(HttpListenerContext context, int status, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
