using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Background threads for socket I/O: one job thread running posted jobs in order, and loops of
/// their own (a reader per connection). Destroy stops them; a later Post starts again.
/// </summary>
public class Worker
{
    public static readonly Worker Ins = new Worker();

    private readonly object locker = new object();
    private readonly List<Thread> threads = new List<Thread>();
    private BlockingCollection<Action> jobs;

    public void Post(Action job)
    {
        lock (locker)
        {
            if (jobs == null)
            {
                // The loop drains its own collection q, so after Destroy and a new Post the old
                // thread never takes jobs from the new collection.
                BlockingCollection<Action> q = jobs = new BlockingCollection<Action>();
                Start(() =>
                {
                    foreach (Action a in q.GetConsumingEnumerable())
                    {
                        // After Destroy, jobs still queued are skipped instead of run.
                        if (q.IsAddingCompleted) break;
                        // A failing job is logged and does not stop the thread.
                        try { a(); } catch (Exception e) { Debug.LogError(e.ToString()); }
                    }
                });
            }
            jobs.Add(job);
        }
    }

    public void Start(ThreadStart loop)
    {
        // Background threads do not keep the process alive.
        Thread t = new Thread(loop) { IsBackground = true, Name = "Worker" };
        lock (locker)
        {
            // Finished threads are pruned, so the list does not grow with each connection.
            threads.RemoveAll(x => !x.IsAlive);
            threads.Add(t);
            t.Start();
        }
    }

    public void Destroy()
    {
        Thread[] all;
        lock (locker)
        {
            if (jobs != null)
            {
                jobs.CompleteAdding();
                jobs = null;
            }
            all = threads.ToArray();
            threads.Clear();
        }
        foreach (Thread t in all)
        {
            // Waits up to one second per thread. The calling thread cannot join itself.
            if (t != Thread.CurrentThread) t.Join(1000);
        }
    }
}
