using System;
using System.Data.SQLite;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace YahooNews.Tests
{
    /// <summary>
    /// Each test runs in a new directory holding a database made from the program's yahoo.sql, as
    /// the start command makes it; the connection string names yahoo.db in the current directory.
    /// Console output is captured, and standard input is the text a test gives.
    /// </summary>
    public abstract class TestDatabase : IDisposable
    {
        private readonly string previousDirectory = Environment.CurrentDirectory;
        private readonly TextWriter previousOut = Console.Out;
        private readonly TextReader previousIn = Console.In;
        protected readonly StringWriter output = new StringWriter();
        protected readonly string directory = Path.Combine(Path.GetTempPath(), "yahoonews-" + Guid.NewGuid().ToString("N"));

        protected TestDatabase()
        {
            string schema = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "yahoo.sql"));
            Directory.CreateDirectory(directory);
            using (SQLiteConnection connection = new SQLiteConnection("data source=" + Path.Combine(directory, "yahoo.db")))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand(schema, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
            Environment.CurrentDirectory = directory;
            Console.SetOut(output);
        }

        /// <summary>
        /// Adds rows of any of the model's sets.
        /// </summary>
        protected static void Store(params object[] rows)
        {
            yahooEntities db = new yahooEntities();
            foreach (object row in rows)
            {
                db.Set(row.GetType()).Add(row);
            }
            db.SaveChanges();
        }

        protected static void Input(string lines)
        {
            Console.SetIn(new StringReader(lines));
        }

        /// <summary>
        /// Runs a job that ends waiting for a key: with input redirected, Console.ReadKey throws.
        /// </summary>
        protected static void UntilKeyWait(Action job)
        {
            InvalidOperationException keyWait = Assert.Throws<InvalidOperationException>(job);
            Assert.Contains("read keys", keyWait.Message);
        }

        public void Dispose()
        {
            Console.SetOut(previousOut);
            Console.SetIn(previousIn);
            Environment.CurrentDirectory = previousDirectory;
            Directory.Delete(directory, true);
        }
    }
}
