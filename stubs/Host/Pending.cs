// Part of the host's stand-in for the Android platform: the app's pending work, as the platform would see it: callbacks waiting on or running on the UI thread and
// HTTP requests in flight (counted from the "System.Net.Http" event source, whose RequestStop comes once the answer's
// body is read). Settle() waits until there is none and nothing has moved for a short quiet time, within a bound.
// Timers and delays that the app awaits are not pending work: a command never waits for them.
using System;
using System.Diagnostics;
using System.Diagnostics.Tracing;
using System.Threading;

namespace Syrovia.Host
{
    static class Pending
    {
        public static readonly TimeSpan Bound = TimeSpan.FromSeconds(15);
        static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(100);
        static readonly Stopwatch Stopwatch = Stopwatch.StartNew();
        static readonly object gate = new object();
        static readonly HttpRequests requests = new HttpRequests();
        static int count;
        static TimeSpan lastChange;

        public static int Count
        {
            get
            {
                lock (gate)
                    return count;
            }
        }

        public static void Begin() => Change(+1);

        public static void End() => Change(-1);

        // True when the app settled, false when the bound passed first.
        public static bool Settle()
        {
            var deadline = Stopwatch.Elapsed + Bound;
            lock (gate)
            {
                while (true)
                {
                    var now = Stopwatch.Elapsed;
                    var quietLeft = lastChange + Quiet - now;
                    if (count == 0 && quietLeft <= TimeSpan.Zero)
                        return true;
                    if (now >= deadline)
                        return false;
                    var wait = count == 0 && quietLeft < deadline - now ? quietLeft : deadline - now;
                    Monitor.Wait(gate, wait);
                }
            }
        }

        static void Change(int by)
        {
            lock (gate)
            {
                count = Math.Max(0, count + by);
                lastChange = Stopwatch.Elapsed;
                Monitor.PulseAll(gate);
            }
        }

        sealed class HttpRequests : EventListener
        {
            protected override void OnEventSourceCreated(EventSource source)
            {
                if (source.Name == "System.Net.Http")
                    EnableEvents(source, EventLevel.Informational);
            }

            protected override void OnEventWritten(EventWrittenEventArgs e)
            {
                if (e.EventName == "RequestStart")
                    Begin();
                else if (e.EventName == "RequestStop")
                    End();
            }
        }
    }
}
