using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;

using VALVINOR.AN.EventDescriptionProviderNet;
using VALVINOR.AN.EventDescriptionProviderNet.Interfaces;

using VALVINOR.AN.EventDescriptionProviderNet64.Interfaces;

namespace VALVINOR.AN.EventDescriptionProviderNet64Wrapper
{
    /// <summary>
    /// Main program intantiating the server and registering callback functions
    /// </summary>
    class Program
    {
        /// <summary>
        /// Shared by all sessions; set by TextProvider64Service.Connect and null until then.
        /// </summary>
        public static ITextProvider64CallBackService Callback { get; set; }
        /// <summary>
        /// Read by the worker loop and written from service threads without locking; the loop
        /// checks it once per second.
        /// </summary>
        internal static bool iAmRunning = true;

        /// <summary>
        /// Main programms creates a separate thread for the wcf communication
        /// </summary>
        /// <param name="args">can be ignored due to typical assembly usage</param>
        static void Main(string[] args)
        {
            WorkerClass w = new WorkerClass();
            // The worker thread hosts the services and Main only waits for it, so the process
            // lives as long as the loop runs.
            Thread t = new Thread(new ThreadStart(w.DoWork));
            t.Start();
            t.Join();
        }

        /// <summary>
        /// Class to represent the inner thread workflow
        /// </summary>
        public class WorkerClass
        {
            /// <summary>
            /// create new server communicator (wcf configuration) and validate if app has to be terminated
            /// </summary>
            public void DoWork()
            {
                new ServerCommunicator();

                // Either service's DisConnect ends the loop, so a disconnect on one service stops
                // both.
                while (iAmRunning)
                {
                    Thread.Sleep(1000);
                    Console.WriteLine("I am Running");
                }
                Thread.Sleep(0);
            }
        }
    }
}
