// Stand-in for Android's UI thread (the main Looper) on which Xamarin.Forms runs the app: one thread working through
// a queue of posted callbacks, installed as its own SynchronizationContext, so that async void handlers and awaits
// come back to it as on a phone. What the app throws there is kept, as Android's "App has stopped" would show it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Syrovia.Host
{
    sealed class UiThread : SynchronizationContext, IDisposable
    {
        readonly BlockingCollection<(SendOrPostCallback Callback, object State)> queue =
            new BlockingCollection<(SendOrPostCallback, object)>();
        readonly List<Exception> crashes = new List<Exception>();
        readonly Thread thread;

        public UiThread()
        {
            thread = new Thread(Run) { IsBackground = true, Name = "UI thread" };
            thread.Start();
        }

        // Callbacks posted after the app was closed are dropped.
        public override void Post(SendOrPostCallback callback, object state)
        {
            lock (queue)
            {
                if (queue.IsAddingCompleted)
                    return;
                Pending.Begin();
                queue.Add((callback, state));
            }
        }

        public override void Send(SendOrPostCallback callback, object state)
        {
            if (Thread.CurrentThread == thread)
                callback(state);
            else
                Invoke(() => callback(state));
        }

        public override SynchronizationContext CreateCopy() => this;

        // Runs the function on the UI thread and waits for it; what it throws is thrown here.
        public T Invoke<T>(Func<T> function)
        {
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(_ =>
            {
                try
                {
                    done.SetResult(function());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            }, null);
            if (!((IAsyncResult)done.Task).AsyncWaitHandle.WaitOne(Pending.Bound))
                throw new TimeoutException("The UI thread has been busy for " + Pending.Bound.TotalSeconds + " s");
            return done.Task.GetAwaiter().GetResult();
        }

        public void Invoke(Action action) => Invoke(() => { action(); return 0; });

        // Records an exception of the app (a handler's, or one an async void method rethrows here).
        public void Crash(Exception e)
        {
            lock (crashes)
                crashes.Add(e);
        }

        // The app's exceptions since the last call.
        public List<Exception> TakeCrashes()
        {
            lock (crashes)
            {
                var taken = new List<Exception>(crashes);
                crashes.Clear();
                return taken;
            }
        }

        public void Dispose()
        {
            lock (queue)
                queue.CompleteAdding();
        }

        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var (callback, state) in queue.GetConsumingEnumerable())
            {
                try
                {
                    if (!queue.IsAddingCompleted)
                        callback(state);
                }
                catch (Exception e)
                {
                    Crash(e);
                }
                finally
                {
                    Pending.End();
                }
            }
        }
    }
}
