/*
 * Lets only the first copy of a WPF application run for each user name: it owns a named mutex and
 * listens on a named pipe, while each later copy writes its command line arguments into that pipe,
 * one per line, and gets false back. A background thread in the first copy reads each connection's
 * lines into a list. It hands that list to the application's SignalExternalCommandLineArgs on the
 * dispatcher. InitializeAsFirstInstance must run first, since it sets the channel name that both
 * sides use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Windows;

namespace Microsoft.Shell
{
    /// <summary>
    /// Window message ids, as Win32 numbers them.
    /// </summary>
    internal enum WM
    {
    }

    /// <summary>
    /// Lets only the first copy of the application run: a later copy hands its command line
    /// arguments to the first one, which receives them on its dispatcher.
    /// </summary>
    public static class SingleInstance<TApplication> where TApplication : Application, ISingleInstanceApp
    {
        private static Mutex singleInstanceMutex;
        private static string channelName;
        private static Thread listener;

        public static bool InitializeAsFirstInstance(string uniqueName)
        {
            // Appending the user name gives each user its own mutex and pipe, e.g. "App" run by
            // "user1" gives mutex "Appuser1" and pipe "Appuser1:SingleInstanceChannel".
            string applicationIdentifier = uniqueName + Environment.UserName;
            channelName = applicationIdentifier + ":SingleInstanceChannel";
            bool firstInstance;
            // firstInstance is true only when this call created the mutex, so a copy that opens
            // the existing name gets false.
            singleInstanceMutex = new Mutex(true, applicationIdentifier, out firstInstance);
            if (firstInstance)
            {
                // A background thread does not keep the process alive while it blocks in
                // WaitForConnection.
                listener = new Thread(ListenForArguments) { IsBackground = true };
                listener.Start();
            }
            else
            {
                SignalFirstInstance(NativeMethods.CommandLineToArgvW(Environment.CommandLine));
            }
            return firstInstance;
        }

        public static void Cleanup()
        {
            if (singleInstanceMutex != null)
            {
                // Releasing before Close lets a copy started afterwards become the first instance.
                singleInstanceMutex.ReleaseMutex();
                singleInstanceMutex.Close();
                singleInstanceMutex = null;
            }
            listener = null;
        }

        private static void SignalFirstInstance(IList<string> args)
        {
            try
            {
                using (var pipe = new NamedPipeClientStream(".", channelName, PipeDirection.Out))
                {
                    // Waits up to 3000 ms for the first copy's server; on timeout the arguments
                    // are dropped.
                    pipe.Connect(3000);
                    using (var writer = new StreamWriter(pipe))
                    {
                        foreach (string arg in args)
                            writer.WriteLine(arg);
                    }
                }
            }
            catch (TimeoutException)
            {
                // The first copy is not listening (yet); its user is told by the caller anyway.
            }
        }

        private static void ListenForArguments()
        {
            // Each pass serves one connection with a fresh server stream, then waits for the next.
            while (listener != null)
            {
                using (var pipe = new NamedPipeServerStream(channelName, PipeDirection.In))
                {
                    pipe.WaitForConnection();
                    var args = new List<string>();
                    using (var reader = new StreamReader(pipe))
                    {
                        string line;
                        // Reading ends when the client disposes its writer and the stream closes.
                        while ((line = reader.ReadLine()) != null)
                            args.Add(line);
                    }
                    Application application = Application.Current;
                    // The pipe thread may not touch UI objects, so the call is queued on the
                    // application's dispatcher; nothing is sent when no application exists.
                    application?.Dispatcher.BeginInvoke(new Action(() => ((TApplication)application).SignalExternalCommandLineArgs(args)));
                }
            }
        }
    }
}
