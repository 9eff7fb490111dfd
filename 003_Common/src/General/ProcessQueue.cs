/*
 * Two background work queues. ProcessQueueBatched starts its worker in the constructor. The worker
 * waits for an item or cancellation, sleeps for the batch period to gather more items, then drains
 * everything into one call of the action; Stop cancels it. ProcessQueue runs only after Start and
 * hands items one at a time to a function that returns false to have the same item retried. Exit
 * ends its loop, optionally after draining.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Common.General
{
  public class ProcessQueueBatched<TItem>
  {
    private readonly CancellationTokenSource cancelToken;
    private readonly Task<Task> workerTask;
    private ConcurrentQueue<TItem> queue = new ConcurrentQueue<TItem>();
    private readonly AutoResetEvent queueEvent = new AutoResetEvent(false);

    public ProcessQueueBatched(Action<System.Collections.Generic.IEnumerable<TItem>> action, TimeSpan batchPeriod, CancellationToken? cancellationToken = null)
    {
      cancelToken = cancellationToken != null ?
          CancellationTokenSource.CreateLinkedTokenSource(cancellationToken.Value)
          : new CancellationTokenSource();

      // Because the lambda is async, StartNew returns Task<Task>. The outer task completes at the
      // first await, and the loop continues in the inner task.
      workerTask = Task.Factory.StartNew(async () =>
      {
        while (!cancelToken.Token.IsCancellationRequested)
        {
          WaitHandle.WaitAny(new WaitHandle[] { queueEvent, cancelToken.Token.WaitHandle });
          if (cancelToken.IsCancellationRequested) return;

          await Task.Delay(batchPeriod, cancelToken.Token);
          if (cancelToken.Token.IsCancellationRequested) return;
          // Cleared after the delay because items signalled during it are taken in this batch. A
          // signal set after this point, even for an item already drained, causes one extra
          // wake-up that the IsEmpty check turns into a no-op.
          queueEvent.Reset();

          if (!queue.IsEmpty)
          {
            var batch = new System.Collections.Generic.List<TItem>();
            while (queue.TryDequeue(out var item))
            {
              batch.Add(item);
            }

            action(batch);
          }
        }
      }, cancelToken.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
    }

    public void AddToQueue(TItem item)
    {
      queue.Enqueue(item);
      queueEvent.Set();
    }

    public void Stop()
    {
      cancelToken.Cancel();
    }
  }

  public class ProcessQueue<T> where T : class
  {
    private ConcurrentQueue<T> queue = new ConcurrentQueue<T>();

    private bool exiting = false;
    private readonly ManualResetEventSlim queueEvent = new ManualResetEventSlim(false);
    private Task task;
    private readonly Func<T, bool> proccess;
    private readonly bool emptyQueueBeforeExit;
    private T currentItem;

    public ProcessQueue(Func<T, bool> proccess, bool emptyQueueBeforeExit = false)
    {
      this.proccess = proccess;
      this.emptyQueueBeforeExit = emptyQueueBeforeExit;
    }

    private void ProcessPassQueue()
    {
      // Runs until Exit. With emptyQueueBeforeExit set, it also keeps going while queued items or
      // an item awaiting retry remain.
      while (!exiting || (emptyQueueBeforeExit && (!queue.IsEmpty || currentItem is not null)))
      {
        // The one-second timeout retries a failed item even when no new Enqueue arrives.
        queueEvent.Wait(1000);
        queueEvent.Reset();
        // A pending failed item is retried before anything new is dequeued. Otherwise items are
        // processed until the queue empties or one fails; the failed one stays in currentItem,
        // which keeps the order.
        if (currentItem is not null) Process(currentItem);
        else
          while (!queue.IsEmpty && queue.TryDequeue(out T result) && Process(result)) ;
      }
    }

    private bool Process(T item)
    {
      currentItem = item;
      if (proccess(currentItem))
      {
        currentItem = null;
        return true;
      }
      return false;
    }

    public void Enqueue(T item)
    {
      queue.Enqueue(item);
      queueEvent.Set();
    }

    public void Start()
    {
      if (task is not null)
      {
        throw new InvalidOperationException("Task already started");
      }

      task = Task.Run(ProcessPassQueue);
    }

    public void Exit(bool waitForExit)
    {
      exiting = true;
      queueEvent.Set();

      if (waitForExit)
      {
        task?.Wait();
      }
    }

    public void Clear()
    {
      queue = new ConcurrentQueue<T>();
    }
  }
}
