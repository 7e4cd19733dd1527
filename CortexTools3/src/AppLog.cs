/*
 * Appends timestamped messages to CT3logfile.txt beside the executable. WriteLog returns at once,
 * and AsyncWriteLog makes sure the file exists and then does the write on a thread-pool task. A
 * shared lock makes each three-line entry land whole, and a write failure is shown in a message
 * box.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Markup;

using CortexTools3.Settings;

namespace CortexTools3
{
    public static class AppLog
    {
        /// <summary>
        /// Shared by every write task, so entries from concurrent calls do not interleave. Their
        /// order between calls is not fixed.
        /// </summary>
        public static object _locked = new object();
        /// <summary>
        /// Callers cannot await this method. Errors from the write are caught here and shown to the
        /// user rather than passed back.
        /// </summary>
        public static async void WriteLog(string strLogText)
        {
            string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string directory = Path.GetDirectoryName(location);
            string strLogfile = Path.Combine(directory, "CT3logfile.txt");
            try
            {
                await AsyncWriteLog(strLogfile, strLogText);
            }
            catch (Exception Ex)
            {
                MessageBox.Show("Unable to create the Log File." + Ex.Message, "Error");
            }
        }

        private static async Task AsyncWriteLog(string strLogFile, string strLogText)
        {
            // File.Create returns an open stream, and disposing it at once releases the new empty
            // file so the writer below can open it.
            if (!File.Exists(strLogFile))
            { File.Create(strLogFile).Dispose(); }
            
            // The timestamp is taken when the message is logged, before the task is queued, so a
            // delayed write still shows the call time.
            var timeNow = DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToShortTimeString() + " (date and time of message):";
            // The task is created cold and does nothing until Start queues it on the thread pool.
            Task task = new Task(() =>
            {
                lock (_locked)
                {

                    // Create a writer and open the file:

                    using (StreamWriter log = new StreamWriter(strLogFile, true))
                    {

                        // The writes finish before the writer is disposed, which flushes the
                        // buffered lines into the file.
                        log.WriteLine(timeNow);
                        log.WriteLine(strLogText);
                        // The blank line separates entries in the file.
                        log.WriteLine();

                    }
                }
            });
            task.Start();
            await task;
        }
    }
}
