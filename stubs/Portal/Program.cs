// Stand-in for the maker's web portal and download site, which can't be had here. It serves HTTP
// on 127.0.0.1 at the port it is given, from the data folder it is given:
// - GET .../softwarecontroller/listDeviceDetails/{serial}/{board}/{hardware}: the device record
//   devices/{serial}.json in the data folder, or 404 when there is none;
// - POST .../softwarecontroller/logFirmwareLoaded and .../blockFirmwareLoad: appends the JSON body
//   as a line to logFirmwareLoaded.log or blockFirmwareLoad.log in the data folder;
// - any other path: the file under the data folder, or for a folder an IIS-style listing.
// The softwarecontroller calls are answered only when they carry an apikey header and a Basic
// Authorization header.
//   dotnet Portal.dll PORT DATA-FOLDER
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Portal
{
    public static class Program
    {
        private const string Api = "/softwarecontroller/";

        public static int Main(string[] args)
        {
            int port;

            if (args.Length != 2 || !int.TryParse(args[0], out port) || !Directory.Exists(args[1]))
            {
                Console.Error.WriteLine("usage: dotnet Portal.dll PORT DATA-FOLDER");
                return 2;
            }

            string dataFolder = Path.GetFullPath(args[1]);
            string prefix = "http://127.0.0.1:" + port + "/";

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();

            Console.WriteLine(prefix);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();

                try
                {
                    Answer(context.Request, context.Response, dataFolder);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.Message);
                    context.Response.StatusCode = 500;
                }

                context.Response.Close();
            }
        }

        private static void Answer(HttpListenerRequest request, HttpListenerResponse response, string dataFolder)
        {
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            int api = path.IndexOf(Api, StringComparison.OrdinalIgnoreCase);

            if (api >= 0)
            {
                string[] call = path.Substring(api + Api.Length).Split('/');
                string authorization = request.Headers["Authorization"];

                if (string.IsNullOrEmpty(request.Headers["apikey"]) || authorization == null || !authorization.StartsWith("Basic "))
                {
                    response.StatusCode = 401;
                }
                else if (request.HttpMethod == "GET" && call.Length == 4 && call[0] == "listDeviceDetails")
                {
                    SendFile(response, Path.Combine(dataFolder, "devices", call[1] + ".json"), "application/json");
                }
                else if (request.HttpMethod == "POST" && call.Length == 1 && (call[0] == "logFirmwareLoaded" || call[0] == "blockFirmwareLoad"))
                {
                    using (StreamReader body = new StreamReader(request.InputStream, request.ContentEncoding))
                    {
                        File.AppendAllText(Path.Combine(dataFolder, call[0] + ".log"), body.ReadToEnd() + Environment.NewLine);
                    }
                }
                else
                {
                    response.StatusCode = 404;
                }
            }
            else
            {
                string local = Path.Combine(dataFolder, path.TrimStart('/'));

                if (Directory.Exists(local))
                {
                    Send(response, Encoding.UTF8.GetBytes(Listing(path, local)), "text/html");
                }
                else
                {
                    SendFile(response, local, "application/octet-stream");
                }
            }
        }

        /// <summary>
        /// A folder's listing in the form of IIS directory browsing: a line for each folder with
        /// "&lt;dir&gt;" before its link, then a line for each file with its size before its link.
        /// </summary>
        private static string Listing(string path, string local)
        {
            string folderUrl = string.Join("/", path.TrimEnd('/').Split('/').Select(Uri.EscapeDataString)) + "/";
            StringBuilder html = new StringBuilder();

            html.Append("<html><head><title>127.0.0.1 - ").Append(WebUtility.HtmlEncode(path)).Append("</title></head><body><pre>\r\n");

            foreach (DirectoryInfo folder in new DirectoryInfo(local).GetDirectories().OrderBy(d => d.Name, StringComparer.Ordinal))
            {
                html.Append(Date(folder.LastWriteTime)).Append("        &lt;dir&gt; <A HREF=\"").Append(folderUrl).Append(Uri.EscapeDataString(folder.Name)).Append("/\">")
                    .Append(WebUtility.HtmlEncode(folder.Name)).Append("</A><br>\r\n");
            }

            foreach (FileInfo file in new DirectoryInfo(local).GetFiles().OrderBy(f => f.Name, StringComparer.Ordinal))
            {
                html.Append(Date(file.LastWriteTime)).Append(file.Length.ToString(CultureInfo.InvariantCulture).PadLeft(12)).Append(" <A HREF=\"").Append(folderUrl).Append(Uri.EscapeDataString(file.Name)).Append("\">")
                    .Append(WebUtility.HtmlEncode(file.Name)).Append("</A><br>\r\n");
            }

            return html.Append("</pre></body></html>\r\n").ToString();
        }

        private static string Date(DateTime time)
        {
            return time.ToString("M/d/yyyy h:mm tt", CultureInfo.InvariantCulture).PadLeft(20);
        }

        private static void SendFile(HttpListenerResponse response, string file, string contentType)
        {
            if (File.Exists(file))
            {
                Send(response, File.ReadAllBytes(file), contentType);
            }
            else
            {
                response.StatusCode = 404;
            }
        }

        private static void Send(HttpListenerResponse response, byte[] content, string contentType)
        {
            response.ContentType = contentType;
            response.ContentLength64 = content.Length;
            response.OutputStream.Write(content, 0, content.Length);
        }
    }
}
