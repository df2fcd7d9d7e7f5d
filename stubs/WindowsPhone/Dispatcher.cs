// Stands in for the Windows Phone 8 platform (System.Windows.Threading): one UI queue that the
// phone shell runs, and what the phone shows the user (toasts, message boxes), reported to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows;

namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        private readonly Queue<Action> queue = new Queue<Action>();

        internal Dispatcher()
        {
        }

        public void BeginInvoke(Action a)
        {
            lock (queue)
            {
                queue.Enqueue(a);
                Monitor.PulseAll(queue);
            }
        }

        public void BeginInvoke(Delegate d, params object[] args)
        {
            BeginInvoke(() =>
            {
                try
                {
                    d.DynamicInvoke(args);
                }
                catch (TargetInvocationException ex)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            });
        }

        /// <summary>
        /// Runs the queued work, and waits for more while the app is waiting for work to come back
        /// (an overlay shown, a background operation running), up to the timeout.
        /// </summary>
        internal void Run(TimeSpan timeout)
        {
            DateTime deadline = DateTime.UtcNow + timeout;
            while (true)
            {
                Action next = null;
                lock (queue)
                {
                    if (queue.Count == 0)
                    {
                        TimeSpan left = deadline - DateTime.UtcNow;
                        if (!PhoneScreen.IsWaiting || left <= TimeSpan.Zero) return;
                        Monitor.Wait(queue, left < TimeSpan.FromMilliseconds(50) ? left : TimeSpan.FromMilliseconds(50));
                        continue;
                    }
                    next = queue.Dequeue();
                }
                PhoneScreen.Guard(next);
            }
        }
    }

    /// <summary>Posts back to the UI queue; BackgroundWorker completions come back this way.</summary>
    internal sealed class DispatcherSynchronizationContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() => d(state));
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref PhoneScreen.Operations);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref PhoneScreen.Operations);
        }
    }
}

namespace System.Windows
{
    /// <summary>What the phone shows its user goes to the shell that hosts the app.</summary>
    internal static class PhoneScreen
    {
        internal static TextWriter Out = Console.Out;

        /// <summary>The answer the next message box with OK and Cancel gets.</summary>
        internal static MessageBoxResult Answer = MessageBoxResult.OK;

        internal static Microsoft.Phone.Controls.PhoneApplicationFrame Frame;

        internal static readonly HashSet<object> Waiting = new HashSet<object>();

        internal static int Operations;

        internal static bool IsWaiting
        {
            get { return Waiting.Count > 0 || Volatile.Read(ref Operations) > 0; }
        }

        internal static void Report(string kind, string text)
        {
            Out.WriteLine(kind + ": " + text);
        }

        /// <summary>Runs app code; what it throws goes to the app's UnhandledException, as on the phone.</summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                if (Application.Current == null || !Application.Current.RaiseUnhandled(ex))
                {
                    Report("unhandled", ex.ToString());
                }
            }
        }
    }
}
