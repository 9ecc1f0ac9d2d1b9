using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace YahooNews.Controllers
{
    partial class TracingController
    {
        /// <summary>
        /// Guid of the news stored last by PullTraceNews; menu option 1 traces it.
        /// </summary>
        public static string guid;

        private static readonly string[] stepCounts = { "upVoteCount", "downVoteCount", "abuseVoteCount", "replyCount" };

        /// <summary>
        /// The four step series exist only as properties named by their step, so a step is reached
        /// by composing the name (see message.cs).
        /// </summary>
        private static PropertyInfo StepProperty(string count, int step)
        {
            return typeof(message).GetProperty(string.Format("reactionStats_{0}_step{1}", count, step));
        }

        /// <summary>
        /// A tracing round sees the same comments every time: a comment is stored once, the first
        /// time it is seen, and every round writes its counts into that step and into the current
        /// counts.
        /// </summary>
        private static void AddJsonMessage(dynamic jsonMessage, int position, long unixTimeStamp, int step)
        {
            yahooEntities db = new yahooEntities();
            string messageId = jsonMessage.messageId;
            message message = db.message.FirstOrDefault(m => m.messageId == messageId);
            if (message == null)
            {
                MessagesController.AddJsonMessage(jsonMessage, position, unixTimeStamp);
                message = db.message.First(m => m.messageId == messageId);
            }

            int?[] counts = { jsonMessage.reactionStats.upVoteCount, jsonMessage.reactionStats.downVoteCount, jsonMessage.reactionStats.abuseVoteCount, jsonMessage.reactionStats.replyCount };
            for (int i = 0; i < stepCounts.Length; i++)
            {
                StepProperty(stepCounts[i], step).SetValue(message, counts[i]);
            }
            message.reactionStats_upVoteCount = counts[0];
            message.reactionStats_downVoteCount = counts[1];
            message.reactionStats_abuseVoteCount = counts[2];
            message.reactionStats_replyCount = counts[3];
            db.SaveChanges();
        }

        /// <summary>
        /// Writes the messages of one news, ordered by position and with their step series, to
        /// &lt;guid&gt;.json in the current directory.
        /// </summary>
        public static void ExportTracing()
        {
            Console.WriteLine("Insert news guid:");
            string newsGuid = Console.ReadLine();
            yahooEntities ye = new yahooEntities();
            news newsItem = ye.news.FirstOrDefault(n => n.guid == newsGuid);
            if (newsItem == null)
            {
                Console.WriteLine("\nNo news found for the guid {0}", newsGuid);
            }
            else
            {
                List<message> messages = ye.message.Where(m => m.contextId == newsItem.context).OrderBy(m => m.position).ToList();
                string fileName = newsGuid + ".json";
                File.WriteAllText(fileName, JsonConvert.SerializeObject(messages, Formatting.Indented));
                Console.WriteLine("\nExported {0} messages to {1}", messages.Count, fileName);
            }
            Console.WriteLine("\nPress any key to continue...");
            Console.ReadKey();
        }

        /// <summary>
        /// A trace stopped at step k (0 &lt; k &lt; 144) has its last samples far from steps
        /// 120-143, which the *_last variables read: its series are shifted right by 144 - k, the
        /// first steps left null, and the news is closed as TraceMessages closes a finished one.
        /// </summary>
        public static void DisplaceLast()
        {
            yahooEntities ye = new yahooEntities();
            List<news> stopped = ye.news.Where(n => n.tracing == 1 && n.tracingStep > 0 && n.tracingStep < 144).ToList();
            foreach (news newsItem in stopped)
            {
                int shift = 144 - newsItem.tracingStep.Value;
                foreach (message message in ye.message.Where(m => m.contextId == newsItem.context).ToList())
                {
                    foreach (string count in stepCounts)
                    {
                        // From the top down, so each step is read before it is overwritten.
                        for (int step = 143; step >= 0; step--)
                        {
                            object value = step >= shift ? StepProperty(count, step - shift).GetValue(message) : null;
                            StepProperty(count, step).SetValue(message, value);
                        }
                    }
                }
                newsItem.processed = 1;
                newsItem.tracing = 2;
                newsItem.tracingStep = 144;
            }
            ye.SaveChanges();
            Console.WriteLine("\n{0} news displaced", stopped.Count);
            Console.WriteLine("\nPress any key to continue...");
            Console.ReadKey();
        }
    }
}
