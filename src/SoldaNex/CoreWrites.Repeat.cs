namespace SoldaNex;

/// <summary>개별 명령 경로의 Core 쓰기를 순서대로 공유하는 명령 게이트.</summary>
/// <remarks>
/// 쓰기마다 이전에 등록된 쓰기가 끝난 뒤 시작하도록 한 줄로 세운다.
/// </remarks>
internal static class CoreWrites
{
    private static readonly object Gate = new();
    private static Task _tail = Task.CompletedTask;

    /// <summary>순서대로 직렬화된 Core 쓰기를 실행하고 결과를 돌려준다.</summary>
    internal static Task<T> RunAsync<T>(Func<T> work)
    {
        lock (Gate)
        {
            // ContinueWith는 이전 쓰기가 실패해도 실행된다 — 흐름은 이어진다.
            Task<T> next = _tail.ContinueWith(
                _ => work(),
                CancellationToken.None,
                TaskContinuationOptions.None,
                TaskScheduler.Default);
            _tail = next;
            return next;
        }
    }

    /// <summary>결과 없는 쓰기판 — <see cref="RunAsync{T}(Func{T})"/>의 단순 별칭.</summary>
    internal static Task RunAsync(Action work)
        => RunAsync(() => { work(); return true; });

    /// <summary>등록된 Core 쓰기가 모두 끝날 때까지 기다린다.</summary>
    /// <remarks>
    /// 새 작업을 등록하지 않고 지금까지 등록된 꼬리만 기다린다.
    /// </remarks>
    internal static bool Drain(TimeSpan timeout)
    {
        Task snapshot;
        lock (Gate)
        {
            snapshot = _tail;
        }

        try
        {
            return snapshot.Wait(timeout);
        }
        catch
        {
            // 꼬리 작업의 내부 오류가 종료를 막아서는 안 된다.
            return true;
        }
    }
}
