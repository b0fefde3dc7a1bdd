using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Threading;

namespace Evacuation
{
    /// <summary>
    /// A type of thread that operates on a task queue (ThreadedTask objects).
    /// For most cases, you should probably look into using the BackgroundWorker class instead.
    /// </summary>
    public class ThreadedTaskQueue : IDisposable
    {
        //Private Members
        private readonly List<Thread> _threads = new List<Thread>();
        private readonly Queue<Task> _taskQueue = new Queue<Task>();
        private readonly AutoResetEvent _internalThreadWait = new AutoResetEvent(false);
        private readonly ManualResetEvent _callerThreadWait = new ManualResetEvent(true);
        private bool _started;
        private bool _abort;
        private int _threadsWithTasks;

        public IEnumerable<Thread> InternalThreads { get { return _threads.Select(t => t); } }
        public int InternalThreadCount { get { return _threads.Count; } }

        //Public Members
        public int Count
        {
            get { lock (_taskQueue) { return _taskQueue.Count; } }
        }

        public ThreadedTaskQueue() : this(1, true) { }
        public ThreadedTaskQueue(int threadCount, bool autoStart)
        {
            for (int i = 0; i < threadCount; i++)
            {
                Thread newThread = new Thread(ProcessTasksThread) { IsBackground = true };
                _threads.Add(newThread);
            }

            if (autoStart)
                Start();
        }
        
        ~ThreadedTaskQueue()
        {
            Abort();
        }

        public void Start()
        {
            if (_abort)
                throw new InvalidOperationException("GenericTaskThread aborted.");

            if (_started == false)
            {
                _started = true;
                foreach (Thread t in _threads)
                    t.Start();
            }
        }

        public void Enqueue(ThreadedTask task)
        {
            Enqueue(task, null);
        }

        public void Enqueue(ThreadedTask task, object data)
        {
            if (task == null)
                throw new ArgumentNullException("task");

            if (_abort)
                throw new InvalidOperationException("ThreadedTaskQueue aborted.");

            lock (_taskQueue)
            {
                _callerThreadWait.Reset();
                lock (_taskQueue)
                {
                    _taskQueue.Enqueue(new Task(task, data));
                }
            }

            _internalThreadWait.Set();
        }

        public void Clear()
        {
            if (_abort)
                throw new InvalidOperationException("GenericTaskThread aborted.");

            lock (_taskQueue)
            {
                _taskQueue.Clear();
            }
        }

        public void Abort()
        {
            _abort = true;
            for (int i = 0; i < InternalThreadCount; i++)
            {
                try
                {
                    _internalThreadWait.Set();
                }
                catch (ObjectDisposedException)
                {
                    //Not a fan of the exception being thrown when the engine exits, but can't see a way around it.
                    //It's not a big deal anyway.
                }
            }

            GC.SuppressFinalize(this);
        }

        void IDisposable.Dispose()
        {
            Abort();
        }

        public void WaitUntilFinished()
        {
            foreach (Thread t in _threads)
                t.Join();
        }

        public void WaitUntilEmpty()
        {
            _callerThreadWait.WaitOne();
        }

        public void AssistUntilFinished()
        {
            ProcessTasks(false);
            WaitUntilFinished();
        }

        public void AssistUntilEmpty()
        {
            ProcessTasks(true);
            WaitUntilEmpty();
        }

        public Thread GetInternalThread(int index)
        {
            return _threads[index];
        }

        private void ProcessTasksThread()
        {
            int index = _threads.IndexOf(Thread.CurrentThread);
            if (index < 0)
                throw new Exception("Could not determine index of current thread in a ThreadedTaskQueue.");

#if XBOX
            //Set thread affinities
            //Try to use all the different cores. Assumes a 6 core machine.
            switch (index % 3)
            {
                case 0:
                    Thread.CurrentThread.SetProcessorAffinity(3);
                    break;
                case 1:
                    Thread.CurrentThread.SetProcessorAffinity(4);
                    break;
                case 2:
                    Thread.CurrentThread.SetProcessorAffinity(5);
                    break;
            }
#endif

            ProcessTasks(false);
        }

        private void ProcessTasks(bool returnWhenEmpty)
        {
            Task curTask = null;
            while (true)
            {
                lock (_taskQueue)
                {
                    if (curTask != null)
                        _threadsWithTasks--;

                    if (_taskQueue.Count > 0) //Get the next queued task
                    {
                        curTask = _taskQueue.Dequeue();
                        _threadsWithTasks++;
                    }
                    else //The task queue is empty
                    {
                        curTask = null;
                        if (_threadsWithTasks == 0)
                        {
                            _callerThreadWait.Set();
                        }
                    }
                }

                if (curTask != null) //There was another task queued
                {
                    curTask.ThreadedTask(curTask.Data);
                }
                else //No tasks left in queue
                {
                    if (_abort || returnWhenEmpty)
                    {
                        if (_abort)
                            _internalThreadWait.Set(); //an auto-reset event wakes one thread a set: wake the next one
                        return;
                    }
                    else
                        _internalThreadWait.WaitOne();
                }
            }
        }

        //Nested Classes
        private class Task
        {
            public readonly ThreadedTask ThreadedTask;
            public readonly object Data;

            public Task(ThreadedTask threadedTask, object data)
            {
                ThreadedTask = threadedTask;
                Data = data;
            }
        }
    }
}
