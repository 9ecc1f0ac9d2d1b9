/*
 * Runs the Python news-site stub as a child process on a free loopback port for the test
 * collection, and serves articles from a temporary JSON data file that each Serve call overwrites.
 * The constructor picks the port, writes an empty data file, starts the stub, waits until /rss/
 * answers, and then publishes the URL through environment variables. Article and Comment build the
 * anonymous objects that Serve serializes, and Dispose kills the process and deletes the file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Newtonsoft.Json;
using Xunit;

namespace YahooNews.Tests
{
    /// <summary>
    /// The news-site stand-in (stubs/newssite) on a free local port, for the whole test run; the
    /// program reaches it through NEWS_SITE_URL and Debian's chromedriver. Each test serves its own
    /// articles: the stand-in reads its data file on every request.
    /// </summary>
    public sealed class NewsSite : IDisposable
    {
        private readonly Process server;
        private readonly string dataFile = Path.Combine(Path.GetTempPath(), "newssite-" + Guid.NewGuid().ToString("N") + ".json");
        public readonly string Url;

        public NewsSite()
        {
            // Binding to port 0 lets the OS choose a free port; the listener is stopped so the
            // stub can bind that same number.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port;
            // Writes an empty article list first, so the data file exists when the stub starts.
            Serve();
            server = Process.Start(new ProcessStartInfo("python3") { ArgumentList = { Path.Combine(AppContext.BaseDirectory, "newssite.py"), port.ToString(), dataFile } });
            using (HttpClient client = new HttpClient())
            {
                for (int i = 0; ; i++)
                {
                    // Polls until the stub answers: the filter lets attempts 0 to 49 sleep 100 ms
                    // and retry, so after about five seconds the next failure escapes and fails
                    // the fixture.
                    try { client.GetAsync(Url + "/rss/").Result.EnsureSuccessStatusCode(); break; }
                    catch (Exception) when (i < 50) { System.Threading.Thread.Sleep(100); }
                }
            }
            // These are process-wide variables, set only once the stub answers, so every test in
            // the collection sees them.
            Environment.SetEnvironmentVariable("NEWS_SITE_URL", Url);
            Environment.SetEnvironmentVariable("CHROMEDRIVER_DIR", "/usr/bin");
        }

        public void Serve(params object[] articles)
        {
            File.WriteAllText(dataFile, JsonConvert.SerializeObject(new { articles = articles }));
        }

        /// <summary>
        /// As outside the EU: the front page shows no consent form.
        /// </summary>
        public void ServeWithoutConsent(params object[] articles)
        {
            File.WriteAllText(dataFile, JsonConvert.SerializeObject(new { consent = false, articles = articles }));
        }

        public static object Article(string id, string context, int total, params object[] comments)
        {
            return new { id = id, feeds = new[] { "" }, title = "Title of " + id, description = "About " + id, published = "2020-12-07T15:04:05", context = context, total = total, comments = comments };
        }

        public static object Comment(string author, string text, params object[] votes)
        {
            return new { author = author, text = text, votes = votes };
        }

        public void Dispose()
        {
            server.Kill();
            File.Delete(dataFile);
        }
    }

    [CollectionDefinition("news site")]
    public class NewsSiteCollection : ICollectionFixture<NewsSite> { }
}
