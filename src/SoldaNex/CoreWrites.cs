/*
 * Serialises core writes by chaining each job onto the previous one's task under a lock, so jobs
 * run one at a time in submission order on the thread pool.
 */
using System.Threading.Tasks;

namespace SoldaNex;

/// Every core write the desktop issues, ordered. The core runs calls on whatever thread makes them,
/// so the short ones and an import cannot be assumed serialised. One FIFO queue, drained in
/// submission order, replaces double-checked locks.
internal static class CoreWrites
{
    private static readonly object Gate = new();
    /// <summary>
    /// The most recently queued job; every new job continues from it.
    /// </summary>
    private static Task _tail = Task.CompletedTask;

    /// Queue `work`; the result lands on the thread that awaits it.
    internal static Task<T> RunAsync<T>(Func<T> work)
    {
        // `ContinueWith` runs after any outcome, so a failed job does not stop later ones; its
        // exception stays in its own task. The lock makes read, chain and store one step.
        lock (Gate) { return (Task<T>)(_tail = _tail.ContinueWith(_ => work(), TaskScheduler.Default)); }
    }

    /// <summary>
    /// The `bool` result is discarded; it only lets the action share the generic path.
    /// </summary>
    internal static Task RunAsync(Action work) => RunAsync(() => { work(); return true; });

    /// Wait until every call queued so far has finished, without joining the queue.
    /// False when the deadline passed first. Only for exit: waiting from a caller that also submits
    /// would wait for work it keeps adding.
    internal static bool Drain(TimeSpan timeout)
    {
        Task tail;
        // Snapshot of the tail: jobs queued after this line are not waited for.
        lock (Gate) { tail = _tail; }
        // `Wait` returns false on timeout; a faulted tail throws, which is caught below.
        try { return tail.Wait(timeout); }
        catch { return true; } // a faulted tail still means nothing is in flight ahead of us
    }
}
