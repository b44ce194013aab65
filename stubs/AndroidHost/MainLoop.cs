/*
 * Plays the Android main thread: posted work and timers run only while some thread is inside
 * RunUntil. Unlike the base SynchronizationContext, Post keeps the work in this loop's queue
 * instead of sending it to the thread pool, and started operations are counted instead of ignored.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace AndroidHost
{
    /// <summary>
    /// The device's main (UI) thread: posted work and Forms timers run here, one at a time. It is
    /// also the SynchronizationContext, so the pages' awaits come back to it, and it counts the
    /// async void handlers that are still running.
    /// </summary>
    public class MainLoop : SynchronizationContext
    {
        private class LoopTimer
        {
            public DateTime Due;
            public TimeSpan Interval;
            public Func<bool> Callback;
        }

        private static readonly TimeSpan StallLimit = TimeSpan.FromSeconds(30);
        private readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();
        private readonly List<LoopTimer> _timers = new List<LoopTimer>();
        private int _operations;

        public MainLoop(Action<Exception> crashed)
        {
            Crashed = crashed;
        }

        public Thread Thread { get; private set; } = Thread.CurrentThread;

        public int Operations
        {
            get { return Volatile.Read(ref _operations); }
        }

        private Action<Exception> Crashed { get; }

        public override void Post(SendOrPostCallback d, object state)
        {
            _work.Add(() => d(state));
        }

        /// <summary>
        /// Unlike the base class, which runs the callback at once on the caller's thread, a caller
        /// off the loop thread waits here until the loop runs it.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                _work.Add(() =>
                {
                    try
                    {
                        d(state);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref _operations);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _operations);
        }

        /// <summary>
        /// The base class returns a new context; this one returns itself.
        /// </summary>
        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (_timers)
            {
                _timers.Add(new LoopTimer { Due = DateTime.UtcNow + interval, Interval = interval, Callback = callback });
            }
        }

        /// <summary>
        /// Runs work and due timers on this thread until <paramref name="done"/> holds while
        /// nothing is queued, or until nothing has happened for StallLimit. <paramref name="settle"/>
        /// runs after each piece of work; while it reports a change the loop goes on.
        /// </summary>
        public void RunUntil(Func<bool> done, Func<bool> settle)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            Thread = Thread.CurrentThread;
            try
            {
                var lastWork = DateTime.UtcNow;
                while (true)
                {
                    bool changed = false;
                    if (RunDueTimer())
                    {
                        continue;
                    }
                    if (_work.TryTake(out Action work) && Execute(work) || Execute(() => changed = settle()) && changed)
                    {
                        lastWork = DateTime.UtcNow;
                        continue;
                    }
                    if (done() || DateTime.UtcNow - lastWork > StallLimit)
                    {
                        return;
                    }
                    if (_work.TryTake(out work, 20))
                    {
                        Execute(work);
                        lastWork = DateTime.UtcNow;
                    }
                }
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }

        private bool RunDueTimer()
        {
            LoopTimer timer;
            lock (_timers)
            {
                timer = _timers.Find(t => t.Due <= DateTime.UtcNow);
                if (timer == null)
                {
                    return false;
                }
                _timers.Remove(timer);
            }
            return Execute(() =>
            {
                if (timer.Callback())
                {
                    StartTimer(timer.Interval, timer.Callback);
                }
            });
        }

        private bool Execute(Action work)
        {
            try
            {
                work();
            }
            catch (Exception e)
            {
                Crashed(e);
            }
            return true;
        }
    }
}
