/*
 * Keeps an error log in the application's isolated storage. Logging appends one formatted line per
 * call, and PullLogAndDeleteLogFile reads the whole log and then removes the file, so later
 * entries start a new log. Both methods swallow every exception, so logging never throws to the
 * caller.
 */
using System;
using System.IO.IsolatedStorage;
using System.IO;

namespace GaltaDor
{
    public class ErrorLogger
    {
        private static string errorLogFile = "Error.log";

        public static void Logging(string message, params object[] values)
        {
            try
            {
                using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    using (var stream = iso.OpenFile(errorLogFile, FileMode.Append))
                    {
                        using (StreamWriter writer = new StreamWriter(stream))
                        {
                            // Formatting runs inside the try, so a message whose placeholders
                            // don't match the values is dropped silently instead of throwing.
                            string log = string.Format(message, values);
                            writer.WriteLine(log);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public static string PullLogAndDeleteLogFile()
        {
            string log = null;
            try
            {
                using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    using (var stream = iso.OpenFile(errorLogFile, FileMode.Open))
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            log = reader.ReadToEnd();
                        }
                    }
                    // Deletion comes only after a successful read. If the file is missing, Open
                    // throws and null is returned. If only the delete fails, the text already read
                    // is still returned.
                    iso.DeleteFile(errorLogFile);
                }
            }
            catch (Exception)
            {
            }
            return log;
        }
    }
}
