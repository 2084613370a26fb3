using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Threading;

namespace SoldaNex {
	// Detects main-thread STARVATION.
	//
	// A plain background thread posts a no-op to the dispatcher and waits for it to run.
	// If a post that normally takes under a millisecond takes 400 ms, the main thread was
	// doing SOMETHING for that long. This measures starvation directly, on the thread that
	// matters, with no dependency on any diagnostic channel being healthy.
	internal sealed class MainThreadWatchdog {
		private readonly object _lock = new object();
		readonly System.Collections.Generic.List<string> _entries = new System.Collections.Generic.List<string>();
		readonly Stopwatch _sinceStart = Stopwatch.StartNew();
		volatile bool _onScreen = true;   // set false while the window is not on screen

		// Anything under this reads as ordinary scheduling jitter.
		private const double StallThresholdMs = 400.0;

		// A stall at or beyond this is not something the process did: for that whole
		// interval it was not running. Such gaps are not recorded.
		private const double SuspensionFloorMs = 15000.0;

		private const int PollMs = 200;
		internal static readonly MainThreadWatchdog Shared = new MainThreadWatchdog();
		private const int Ring = 20;

		// Starting it is idempotent.
		private Dispatcher _dispatcher;
		private volatile bool _running;
		private double _worstMs;
		private int _count;
		internal void Start(Dispatcher dispatcher) {
			lock (_lock) {
				if (_running) return;
				_running = true;
				_dispatcher = dispatcher;
			}

			var t = new System.Threading.Thread(Loop) {
				Name = "quanotro.ui-watchdog",
				IsBackground = true,
				Priority = System.Threading.ThreadPriority.BelowNormal
			};
			t.Start();
		}

		// The watchdog must know when nobody is looking. While off screen the dispatcher is
		// not being pumped for the UI, so posting to it would read long "stalls" that are
		// actually "nobody was there".
		internal void SetOnScreen(bool onScreen) {
			_onScreen = onScreen;
		}

		private void Loop() {
			while (true) {
				Sample();
				System.Threading.Thread.Sleep(PollMs);
			}
		}

		private void Sample() {
			if (!_onScreen) return;
			var d = _dispatcher;
			if (d == null || d.HasShutdownStarted) return;

			var sw = Stopwatch.StartNew();
			DispatcherOperation op;
			try {
				// Input priority: the no-op waits behind any higher-priority work queued on
				// the main thread, so a long wait means that thread was busy.
				op = d.InvokeAsync(() => { }, System.Windows.Threading.DispatcherPriority.Input);
			} catch {
				return;   // dispatcher gone between the check above and now
			}
			try { if (!op.Task.Wait(60000)) return; } catch { return; }
			var ms = sw.Elapsed.TotalMilliseconds;
			// Taken off screen WHILE we were measuring it. The measurement is not
			// the process we are auditing.
			if (!_onScreen) return;
			if (ms < StallThresholdMs || ms >= SuspensionFloorMs) return;
			Record(ms);
		}

		private void Record(double ms) {
			var entry = string.Format(
				CultureInfo.InvariantCulture, "t+{0:F1}s  {1} ms", _sinceStart.Elapsed.TotalSeconds, (int)ms);

			lock (_lock) {
				_count++;
				if (ms > _worstMs) _worstMs = ms;
				_entries.Add(entry);
				if (_entries.Count > Ring) _entries.RemoveAt(0);
			}
		}

		internal string Report() {
			lock (_lock) {
				if (_count == 0) return "";
				var header = $"stalls={_count} worst={(int)_worstMs} ms";
				return string.Join("\n", new[] { header }.Concat(_entries));
			}
		}

		internal void Clear() {
			lock (_lock) {
				_entries.Clear();
				_worstMs = 0.0;
				_count = 0;
			}
		}
	}
}
