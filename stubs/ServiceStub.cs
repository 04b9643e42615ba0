// Stand-in for the two outside services that AutoTagz calls and that can't be reached from here:
// the imgur image API (POST /3/image, GET of a stored picture) and the iqdb tag lookup (GET /?url=).
// It answers on http://localhost:<port>/, the port from its command line, and looks pictures up in
// the small tagged set in samples/ (tags.txt: a file name, then its tags).
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace ServiceStub
{
    public static class Program
    {
        // Mean difference of the grid's colour values under which a picture counts as a match.
        const double Threshold = 24;
        static readonly ConcurrentDictionary<string, byte[]> stored = new ConcurrentDictionary<string, byte[]>();
        static Tuple<string, double[]>[] samples;

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0])).Join();
        }

        public static Thread Start(int port)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "samples");
            samples = File.ReadAllLines(Path.Combine(dir, "tags.txt")).Select(line => line.Split(new[] { ' ' }, 2))
                .Select(parts => Tuple.Create(parts[1], Grid(File.ReadAllBytes(Path.Combine(dir, parts[0]))))).ToArray();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            // Each request is served on its own thread: a lookup fetches a picture from this server.
            Thread serve = new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Handle(context));
                }
            }) { IsBackground = true };
            serve.Start();
            return serve;
        }

        static void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            byte[] picture;
            try
            {
                if (request.HttpMethod == "POST" && path == "/3/image")
                    Upload(context);
                else if (path == "/" && request.QueryString["url"] != null)
                    Lookup(context, request.QueryString["url"]);
                else if (stored.TryGetValue(path.TrimStart('/'), out picture))
                    Answer(context, 200, "image/jpeg", picture);
                else
                    Answer(context, 404, "text/plain", Encoding.UTF8.GetBytes("Not found"));
            }
            catch (Exception e)
            {
                // A lookup whose link can't be fetched, or a request that can't be read, ends here.
                Answer(context, 400, "text/plain", Encoding.UTF8.GetBytes(e.Message));
            }
        }

        static void Upload(HttpListenerContext context)
        {
            string auth = context.Request.Headers["Authorization"] ?? "";
            if (!auth.StartsWith("Client-ID") || auth.Substring("Client-ID".Length).Trim() == "")
            {
                Answer(context, 403, "application/json", Encoding.UTF8.GetBytes("{\"data\":{\"error\":\"Client-ID required\"},\"success\":false,\"status\":403}"));
                return;
            }
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            string id = Guid.NewGuid().ToString("N").Substring(0, 7);
            string image = body.Split('&').First(field => field.StartsWith("image=")).Substring("image=".Length);
            stored[id + ".jpg"] = Convert.FromBase64String(Uri.UnescapeDataString(image.Replace('+', ' ')));
            string link = ("http://" + context.Request.Url.Authority + "/" + id + ".jpg").Replace("/", "\\/");
            Answer(context, 200, "application/json", Encoding.UTF8.GetBytes(
                "{\"data\":{\"id\":\"" + id + "\",\"link\":\"" + link + "\"},\"success\":true,\"status\":200}"));
        }

        static void Lookup(HttpListenerContext context, string url)
        {
            double[] grid = Grid(new WebClient().DownloadData(new Uri(url)));
            Tuple<string, double[]> best = samples.OrderBy(sample => Distance(sample.Item2, grid)).First();
            string page = Distance(best.Item2, grid) < Threshold
                ? "<html><body><table><tr><td><img src=\"" + url + "\" alt=\"Rating: s Score: 0 Tags: " + best.Item1 + "\"></td></tr></table></body></html>"
                : "<html><body><p>No relevant matches</p></body></html>";
            Answer(context, 200, "text/html", Encoding.UTF8.GetBytes(page));
        }

        // Mean red, green and blue of each cell of a 4x4 grid laid over the picture.
        static double[] Grid(byte[] data)
        {
            double[] grid = new double[48];
            int[] counts = new int[16];
            using (Bitmap bitmap = new Bitmap(new MemoryStream(data)))
                for (int y = 0; y < bitmap.Height; y++)
                    for (int x = 0; x < bitmap.Width; x++)
                    {
                        Color pixel = bitmap.GetPixel(x, y);
                        int cell = y * 4 / bitmap.Height * 4 + x * 4 / bitmap.Width;
                        grid[cell * 3] += pixel.R;
                        grid[cell * 3 + 1] += pixel.G;
                        grid[cell * 3 + 2] += pixel.B;
                        counts[cell]++;
                    }
            return grid.Select((sum, i) => sum / counts[i / 3]).ToArray();
        }

        static double Distance(double[] a, double[] b)
        {
            return a.Zip(b, (p, q) => Math.Abs(p - q)).Average();
        }

        static void Answer(HttpListenerContext context, int status, string type, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = type;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
