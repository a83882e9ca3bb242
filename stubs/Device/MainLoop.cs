// Stand-in for the phone's main (UI) thread: one thread that runs everything posted to it, as
// MAUI's dispatcher, the main-thread SynchronizationContext and Essentials' MainThread.
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace Device;

public sealed class MainLoop : SynchronizationContext, IDispatcher, IDispatcherProvider
{
	readonly BlockingCollection<Action> queue = new();
	readonly Thread thread;
	int pending;
	long lastActivity = Environment.TickCount64;

	public MainLoop()
	{
		thread = new Thread(Run) { IsBackground = true, Name = "main" };
		thread.Start();
	}

	public bool IsMainThread => Thread.CurrentThread == thread;

	public bool IsDispatchRequired => !IsMainThread;

	/// <summary>Unhandled exceptions of the app (a phone would show a crash), in order.</summary>
	public List<Exception> Crashes { get; } = [];

	void Run()
	{
		SetSynchronizationContext(this);
		foreach (var action in queue.GetConsumingEnumerable())
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Crashes.Add(e);
				Console.Error.WriteLine($"[crash] {e}");
			}
			finally
			{
				lastActivity = Environment.TickCount64;
				Interlocked.Decrement(ref pending);
			}
		}
	}

	public bool Dispatch(Action action)
	{
		Interlocked.Increment(ref pending);
		queue.Add(action);
		return true;
	}

	public bool DispatchDelayed(TimeSpan delay, Action action)
	{
		Interlocked.Increment(ref pending);
		Task.Delay(delay).ContinueWith(_ => { Dispatch(action); Interlocked.Decrement(ref pending); });
		return true;
	}

	public IDispatcherTimer CreateTimer() => new LoopTimer(this);

	public IDispatcher GetForCurrentThread() => this;

	public override void Post(SendOrPostCallback callback, object state) => Dispatch(() => callback(state));

	public override void Send(SendOrPostCallback callback, object state) => Invoke(() => { callback(state); return 0; }).Wait();

	public override SynchronizationContext CreateCopy() => this;

	/// <summary>Runs the function on the main thread and gives its result.</summary>
	public Task<T> Invoke<T>(Func<T> function)
	{
		if (IsMainThread)
		{
			return Task.FromResult(function());
		}

		var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
		Dispatch(() =>
		{
			try
			{
				done.SetResult(function());
			}
			catch (Exception e)
			{
				done.SetException(e);
			}
		});
		return done.Task;
	}

	public Task Invoke(Func<Task> function) => Invoke<Task>(function).Unwrap();

	/// <summary>
	/// Waits until the main thread has had nothing to do and no request was on the network for
	/// quietMs, or maxMs passed.
	/// </summary>
	public async Task Settle(int quietMs = 500, int maxMs = 30000)
	{
		var end = Environment.TickCount64 + maxMs;
		while (Environment.TickCount64 < end)
		{
			await Task.Delay(50);
			if (Volatile.Read(ref pending) == 0 && Xamarin.Android.Net.AndroidMessageHandler.Pending == 0
				&& Environment.TickCount64 - Interlocked.Read(ref lastActivity) >= quietMs)
			{
				return;
			}
		}
	}

	sealed class LoopTimer(MainLoop loop) : IDispatcherTimer
	{
		Timer timer;

		public TimeSpan Interval { get; set; }

		public bool IsRepeating { get; set; } = true;

		public bool IsRunning => timer != null;

		public event EventHandler Tick;

		public void Start()
		{
			Stop();
			timer = new Timer(_ => loop.Dispatch(() =>
			{
				if (!IsRepeating)
				{
					Stop();
				}

				Tick?.Invoke(this, EventArgs.Empty);
			}), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
		}

		public void Stop()
		{
			timer?.Dispose();
			timer = null;
		}
	}
}
