// Stand-in for Android's main looper: the queue of work that runs on the app's main thread. It is
// also the main thread's SynchronizationContext, so the continuations of the pages' awaits come
// back to that one thread, as on Android.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper : SynchronizationContext
    {
        readonly Queue<Action> queue = new Queue<Action>();
        readonly Thread thread;
        int pendingOperations;

        Looper()
        {
            thread = Thread.CurrentThread;
        }

        public static Looper MainLooper { get; private set; }

        public bool IsCurrentThread => Thread.CurrentThread == thread;

        /// <summary>
        /// Makes the calling thread the main thread.
        /// </summary>
        public static Looper PrepareMainLooper()
        {
            MainLooper = new Looper();
            SetSynchronizationContext(MainLooper);
            return MainLooper;
        }

        public void Post(Action action)
        {
            lock (queue)
            {
                queue.Enqueue(action);
                Monitor.Pulse(queue);
            }
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrentThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { d(state); } finally { done.Set(); } });
                done.Wait();
            }
        }

        // An async void method counts as started until it returns.
        public override void OperationStarted() => Interlocked.Increment(ref pendingOperations);

        public override void OperationCompleted() => Interlocked.Decrement(ref pendingOperations);

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// Runs posted work until the app has settled: no async method is still running and nothing
        /// was posted for a while. Work that never stops posting, such as a looping animation,
        /// settles once no async method has run for a second.
        /// </summary>
        public void RunUntilSettled()
        {
            var lastWork = Stopwatch.StartNew();
            var noOperations = Stopwatch.StartNew();
            while (true)
            {
                Action work = null;
                lock (queue)
                {
                    if (queue.Count == 0)
                        Monitor.Wait(queue, 20);
                    if (queue.Count > 0)
                        work = queue.Dequeue();
                }

                if (Volatile.Read(ref pendingOperations) > 0)
                    noOperations.Restart();

                if (work != null)
                {
                    work();
                    lastWork.Restart();
                }
                else if (noOperations.ElapsedMilliseconds >= 250 && lastWork.ElapsedMilliseconds >= 250)
                {
                    return;
                }

                if (noOperations.ElapsedMilliseconds >= 1000)
                    return;
            }
        }
    }
}
