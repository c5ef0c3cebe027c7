using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using Android.OS;

namespace BelvoVio.Droid
{
  /// <summary>
  /// A scheduler that executes items on a handler thread.
  /// </summary>
  public class HandlerScheduler : IScheduler
  {
    /// <summary>
    /// Bound to the main looper. Passing its thread id lets work scheduled from the main thread run
    /// inline instead of being posted.
    /// </summary>
    public static IScheduler MainThreadScheduler = new HandlerScheduler(new Handler(Looper.MainLooper), Looper.MainLooper.Thread.Id);

    //thread ID of the looper associated with the handler
    //set this to -1 to disable thread detection (which means we'll always
    //dispatch items on the handler thread
    long looperId;

    //the handler to dispatch items on
    Handler handler;

    /// <summary>
    /// Constructs a new HandlerScheduler
    /// </summary>
    /// <param name="handler">The handler to dispatch on. Can't be null.</param>
    /// <param name="threadIdAssociatedWithHandler">The thread ID that the handler runs on. Pass null if you do not want thread detection. (items will always get queued to your handler in such case)</param>
    public HandlerScheduler (Handler handler, Nullable<long> threadIdAssociatedWithHandler)
    {
      this.handler = handler;
      this.looperId = threadIdAssociatedWithHandler ?? -1;
    }

    public IDisposable Schedule<TState> (TState state, Func<IScheduler, TState, IDisposable> action)
    {
      var isCancelled = false;
      var innerDisp = new SerialDisposable { Disposable = Disposable.Empty };
      // On the handler's own thread, the action runs synchronously and its own disposable is
      // returned. From any other thread, the action is posted.
      if (looperId > 0 && looperId == Java.Lang.Thread.CurrentThread().Id) {
        return action(this, state);
      } else {
        handler.Post(() => {
          try {
          if (isCancelled)
            return;
          innerDisp.Disposable = action(this, state);        
          } catch (Exception)
          {


          }
        });
        // Disposing before the post runs sets the flag, so the action is skipped. Disposing
        // afterwards disposes what the action returned.
        return new CompositeDisposable(Disposable.Create(() => isCancelled = true), innerDisp);
      }
      
    }

    public IDisposable Schedule<TState> (TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
    {
      var isCancelled = false;
      var innerDisp = new SerialDisposable { Disposable = Disposable.Empty };

      // Always posts, even on the handler thread. The delay is in whole milliseconds with
      // fractions dropped, so 1.9 ms becomes 1 ms.
      handler.PostDelayed(() => {
        if (isCancelled)
          return;
        innerDisp.Disposable = action(this, state);
      }, dueTime.Ticks / System.TimeSpan.TicksPerMillisecond);
      return new CompositeDisposable(Disposable.Create(() => isCancelled = true), innerDisp);
    }

    public IDisposable Schedule<TState> (TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
    {
      // Due times at or before Now run through the immediate overload. Later ones become a delay
      // relative to Now.
      if (dueTime <= this.Now)
        return Schedule (state, action);
      return Schedule (state, dueTime - this.Now, action);
    }

    /// <summary>
    /// Local wall-clock time, which absolute due times are measured against.
    /// </summary>
    public DateTimeOffset Now { get { return DateTimeOffset.Now; } }
  }
}
