/*
 * Runs a set of asynchronous tasks as one job, starting each task only after all the tasks it
 * depends on have succeeded. Tasks and dependency edges are registered before Start. Each edge is
 * checked with a cycle test over the whole graph, and a rejected edge is rolled back. Start
 * launches the tasks with no prerequisites. Each task then reports back through OnTaskCompleted,
 * which releases waiting tasks, or cancels everything on the first failure or cancellation.
 * Completion is published once, through SetAsCompleted, to the finalizer, the wait handle and the
 * Completed handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;

namespace Devart.Parallel
{
	/// <summary>
	/// The job accepts tasks and edges, and can be started, only while its state still holds the
	/// default TaskState value.
	/// </summary>
	public sealed class AsyncJob : IAsyncTask, IAsyncResult
	{
		#region Private fields

		/// <summary>
		/// Guards the job state, the task tables, the completion count and the handler list.
		/// </summary>
		private readonly object locker = new object();

		private TaskState state;

		/// <summary>
		/// Keeps tasks in insertion order, which fixes the start order and decides which task
		/// FirstFailedTask returns.
		/// </summary>
		private List<TaskInfo> taskInfoList = new List<TaskInfo>();
		private Dictionary<AsyncTask, TaskInfo> taskInfoMap = new Dictionary<AsyncTask, TaskInfo>();

		private ManualResetEvent completedEvent;
		private List<EventHandler> completedHandlers;

		/// <summary>
		/// Counts successful task completions only; the job succeeds when this reaches the number
		/// of tasks.
		/// </summary>
		private int completedTaskCount = 0;

		private Hashtable data = new Hashtable();

		private List<AsyncTask> taskList = new List<AsyncTask>();
		/// <summary>
		/// Read-only view over taskList, so tasks added after construction still show through it.
		/// </summary>
		private ReadOnlyCollection<AsyncTask> tasks;

		private Func<AsyncJob, object> stateProvider;
		private Action<AsyncJob, TaskState> finalizeMethod;
		private ISynchronizeInvoke syncInvoke;

		#endregion

		#region Constructors

		public AsyncJob()
			: this(null, null)
		{
		}

		/// <summary>
		/// The one-argument constructors reject null, while the parameterless and two-argument ones
		/// let either delegate be null.
		/// </summary>
		public AsyncJob(Func<AsyncJob, object> stateProvider)
		{
			if (stateProvider == null)
				throw new ArgumentNullException("stateProvider");

			this.InitConstructor(stateProvider, null);
		}

		public AsyncJob(Action<AsyncJob, TaskState> finalizeMethod)
		{
			if (finalizeMethod == null)
				throw new ArgumentNullException("finalizeMethod");

			this.InitConstructor(null, finalizeMethod);
		}

		public AsyncJob(Func<AsyncJob, object> stateProvider, Action<AsyncJob, TaskState> finalizeMethod)
		{
			this.InitConstructor(stateProvider, finalizeMethod);
		}

		private void InitConstructor(Func<AsyncJob, object> stateProvider, Action<AsyncJob, TaskState> finalizeMethod)
		{
			this.tasks = new ReadOnlyCollection<AsyncTask>(this.taskList);

			this.stateProvider = stateProvider;
			this.finalizeMethod = finalizeMethod;
		}

		#endregion

		#region Public properties

		public IList<AsyncTask> Tasks
		{
			get { return this.tasks; }
		}

		public AsyncTask FirstFailedTask
		{
			get
			{
				lock (this.locker)
				{
					// Returns null unless the job as a whole ended as Failed, even if individual
					// tasks failed.
					if (this.state != TaskState.Failed)
						return null;

					for (int i = 0; i < this.taskInfoList.Count; i++)
					{
						TaskInfo taskInfo = this.taskInfoList[i];
						if (taskInfo.Task.State == TaskState.Failed)
							return taskInfo.Task;
					}

					// This should never happen.
					return null;
				}
			}
		}

		public IList<AsyncTask> FailedTasks
		{
			get
			{
				lock (this.locker)
				{
					if (this.state != TaskState.Failed)
						return null;

					List<AsyncTask> list = new List<AsyncTask>();
					for (int i = 0; i < this.taskInfoList.Count; i++)
					{
						TaskInfo taskInfo = this.taskInfoList[i];
						if (taskInfo.Task.State == TaskState.Failed)
							list.Add(taskInfo.Task);
					}

					return list;
				}
			}
		}

		#endregion

		#region Public methods

		public void AddTask(AsyncTask task)
		{
			if (task == null)
				throw new ArgumentNullException("task");

			lock (this.locker)
			{
				// The default TaskState value means the job has not been started.
				if (this.state != default(TaskState))
					throw new InvalidOperationException("A task could not be added when the job is in progress or finished.");

				// The task's own monitor is held while its Job and State are checked and its Job
				// is assigned.
				lock (task)
				{
					if (task.Job == this)
						throw new ArgumentException("The specified task is already on a list.", "task");

					if (task.Job != null)
						throw new ArgumentException("The specified task belongs to another job.", "task");

					if (task.State != default(TaskState))
						throw new ArgumentException("The specified task must not be started or finished.", "task");

					task.Job = this;
				}

				TaskInfo taskInfo = new TaskInfo();
				taskInfo.Task = task;

				this.taskInfoList.Add(taskInfo);
				this.taskInfoMap.Add(task, taskInfo);
				this.taskList.Add(task);
			}
		}

		public void DefineDependency(AsyncTask task, AsyncTask dependsOn)
		{
			if (task == null)
				throw new ArgumentNullException("task");

			if (dependsOn == null)
				throw new ArgumentNullException("dependsOn");

			lock (this.locker)
			{
				if (this.state != default(TaskState))
					throw new InvalidOperationException("A relation could not be defined when the job is in progress or finished.");

				TaskInfo taskInfo;
				if (!this.taskInfoMap.TryGetValue(task, out taskInfo))
					throw new ArgumentException("The specified task is not on a list.", "task");

				TaskInfo dependencyInfo;
				if (!this.taskInfoMap.TryGetValue(dependsOn, out dependencyInfo))
					throw new ArgumentException("The specified task is not on a list.", "dependsOn");

				// The names are inverted: a task's DependentTaskInfoList holds its prerequisites,
				// and the prerequisite's DependencyTaskInfoList holds the tasks waiting on it.
				// Adding the same edge twice is rejected.
				if (taskInfo.DependentTaskInfoList != null && taskInfo.DependentTaskInfoList.Contains(dependencyInfo))
					throw new InvalidOperationException("The specified relation already exists.");

				if (taskInfo.DependentTaskInfoList == null)
					taskInfo.DependentTaskInfoList = new List<TaskInfo>();
				taskInfo.DependentTaskInfoList.Add(dependencyInfo);

				if (dependencyInfo.DependencyTaskInfoList == null)
					dependencyInfo.DependencyTaskInfoList = new List<TaskInfo>();
				dependencyInfo.DependencyTaskInfoList.Add(taskInfo);

				// The edge is added first and removed again if it closes a cycle. For example,
				// after A depends on B, asking B to depend on A leaves each waiting on the other,
				// so the edge is undone and an exception is thrown.
				if (HasCycles())
				{
					taskInfo.DependentTaskInfoList.Remove(dependencyInfo);
					dependencyInfo.DependencyTaskInfoList.Remove(taskInfo);

					throw new InvalidOperationException("The specified relation makes a cycle in the dependency graph.");
				}
			}
		}

		public void Start()
		{
			lock (this.locker)
			{
				if (this.state != default(TaskState))
					throw new InvalidOperationException("The job is in progress or finished.");

				if (this.taskInfoList.Count == 0)
					throw new InvalidOperationException("The job has no tasks.");

				// HasCycles reuses and leaves behind the same counters, so they are reset before
				// the real run. After the reset, PendingDependencyCount equals the task's
				// prerequisite count.
				this.ResetTasksDependencyParameters();

				this.state = TaskState.InProgress;

				// Only tasks without prerequisites are started here; the others are started from
				// OnTaskCompleted.
				for (int i = 0; i < this.taskInfoList.Count; i++)
				{
					TaskInfo taskInfo = this.taskInfoList[i];
					if (taskInfo.PendingDependencyCount == 0)
						taskInfo.Task.Perform(false, this);
				}
			}
		}

		public void ThrowCompletionException()
		{
			if (this.state == TaskState.Canceled)
				throw new OperationCanceledException("The job is canceled by user request.");

			// Wraps the first failed task's exception, taken in insertion order.
			if (this.state == TaskState.Failed)
				throw new InvalidOperationException(this.Error.Message, this.Error);

			if (this.state != TaskState.Succeeded)
				throw new InvalidOperationException("The job is not yet completed.");
		}

		#endregion

		#region IAsyncTask members

		public TaskState State
		{
			get { return this.state; }
		}

		public object Result
		{
			get { return null; }
		}

		public Exception Error
		{
			get
			{
				AsyncTask firstFailedTask = this.FirstFailedTask;
				if (firstFailedTask != null)
					return firstFailedTask.Error;

				return null;
			}
		}

		public IDictionary Data
		{
			get { return this.data; }
		}

		public ISynchronizeInvoke SyncInvoke
		{
			get { return this.syncInvoke; }
			set { this.syncInvoke = value; }
		}

		public void Cancel()
		{
			lock (this.locker)
			{
				if (this.state == TaskState.InProgress)
				{
					// The intermediate Cancelling state makes any OnTaskCompleted call reached
					// during CancelAllTasks return early.
					this.state = TaskState.Cancelling;
					this.CancelAllTasks();

					this.SetAsCompleted(TaskState.Canceled);
				}
			}

		}

		public event EventHandler Completed
		{
			add
			{
				lock (this.locker)
				{
					// A handler subscribed after completion runs at once, on the subscribing
					// thread, while the lock is held; it is never stored.
					if (this.IsCompleted)
						value(this, EventArgs.Empty);
					else
					{
						if (this.completedHandlers == null)
							this.completedHandlers = new List<EventHandler>(1);

						this.completedHandlers.Add(value);
					}
				}
			}
			remove
			{
				lock (this.locker)
				{
					if (this.completedHandlers != null)
					{
						this.completedHandlers.Remove(value);
						// The list is dropped when empty, so SetAsCompleted skips handler
						// dispatch.
						if (this.completedHandlers.Count == 0)
							this.completedHandlers = null;
					}
				}
			}
		}

		#endregion

		#region IAsyncResult Members

		public object AsyncState
		{
			get
			{
				if (this.stateProvider == null)
					return null;

				// The provider is invoked on every read, and its result is not cached.
				return this.stateProvider(this);
			}
		}

		public WaitHandle AsyncWaitHandle
		{
			get
			{
				lock (this.locker)
				{
					// Created lazily. If the job has already completed, the event is set at once,
					// because SetAsCompleted only signals an event that already exists.
					if (this.completedEvent == null)
					{
						this.completedEvent = new ManualResetEvent(false);
						if (this.IsCompleted)
							this.completedEvent.Set();
					}

					return this.completedEvent;
				}
			}
		}

		public bool CompletedSynchronously
		{
			get { return false; }
		}

		public bool IsCompleted
		{
			get
			{
				lock (this.locker)
				{
					return this.state == TaskState.Succeeded || this.state == TaskState.Failed || this.state == TaskState.Canceled;
				}
			}
		}

		#endregion

		#region Private

		/// <summary>
		/// Sets each task's pending count to its number of prerequisites and clears the visit state
		/// used by HasCycles and OnTaskCompleted.
		/// </summary>
		private void ResetTasksDependencyParameters()
		{
			for (int i = 0; i < this.taskInfoList.Count; i++)
			{
				var entry = this.taskInfoList[i];
				entry.IsVisited = false;
				entry.VisitedDependencyCount = 0;
				entry.PendingDependencyCount = 0;

				if (entry.DependentTaskInfoList != null)
					entry.PendingDependencyCount = entry.DependentTaskInfoList.Count;
			}
		}

		// This method implements the breadth-first search visiting all nodes of the graph.
		private bool HasCycles()
		{
			// A task counts as visited once all its prerequisites are counted. Every task starts
			// in the queue, and a not-yet-ready task is requeued when a prerequisite is counted.
			// Example with A depending on B, queue [A,B]: A is not ready, so it is marked; B is
			// counted (1) and bumps A, which is requeued; A is then counted (2), and 2 equals 2,
			// so there is no cycle. If A and B depend on each other, neither becomes ready, and 0
			// does not equal 2.
			ResetTasksDependencyParameters();

			Queue<TaskInfo> Q = new Queue<TaskInfo>(this.taskInfoList);

			int vertexCount = this.taskInfoList.Count;
			int visitedCount = 0;
			while (Q.Count > 0)
			{
				TaskInfo taskInfo = Q.Dequeue();
				taskInfo.IsVisited = true;

				if (taskInfo.PendingDependencyCount == taskInfo.VisitedDependencyCount)
				{
					visitedCount++;
					if (taskInfo.DependencyTaskInfoList != null)
					{
						for (int i = 0; i < taskInfo.DependencyTaskInfoList.Count; i++)
						{
							TaskInfo dependencyEntry = taskInfo.DependencyTaskInfoList[i];

							dependencyEntry.VisitedDependencyCount++;

							// IsVisited is cleared before requeueing so that one task sits in the
							// queue at most once at a time.
							if (dependencyEntry.IsVisited)
							{
								dependencyEntry.IsVisited = false;
								Q.Enqueue(dependencyEntry);
							}
						}
					}
				}
			}

			return visitedCount != vertexCount;
		}

		private void CancelAllTasks()
		{
			for (int i = 0; i < this.taskInfoList.Count; i++)
			{
				TaskInfo taskInfo = this.taskInfoList[i];
				taskInfo.Task.Cancel();
			}
		}

		private void SetAsCompleted(TaskState result)
		{
			// Only Succeeded, Failed and Canceled are accepted as final states.
			if (result != TaskState.Succeeded && result != TaskState.Failed && result != TaskState.Canceled)
				throw new ArgumentException(string.Format("The state '{0}' is not a valid value for completion.", result), "result");

			List<EventHandler> handlers = null;

			// Locks the instance itself rather than locker. The handler list is copied inside, and
			// the handlers are invoked after this block.
			lock (this)
			{
				if (this.IsCompleted)
					throw new InvalidOperationException("The operation is already completed.");

				this.state = result;

				if (this.finalizeMethod != null)
				{
					try
					{
						// Exceptions from the finalizer are swallowed. It runs before the wait
						// handle is set and before handlers fire, so both observe a finalized job.
						this.finalizeMethod(this, result);
					}
					catch
					{
					}
				}

				if (this.completedEvent != null)
					this.completedEvent.Set();

				if (this.completedHandlers != null)
					handlers = new List<EventHandler>(this.completedHandlers);
			}

			if (handlers != null)
			{
				ISynchronizeInvoke syncInvoke = this.SyncInvoke;
				object[] args = null;
				// With SyncInvoke set, each handler is queued through BeginInvoke with sender and
				// empty args; otherwise it is called directly on the completing thread.
				if (syncInvoke != null)
					args = new object[2] { this, EventArgs.Empty };

				for (int i = 0; i < handlers.Count; i++)
				{
					if (syncInvoke != null)
						syncInvoke.BeginInvoke(handlers[i], args);
					else
						handlers[i](this, EventArgs.Empty);
				}
			}
		}

		internal void OnTaskCompleted(AsyncTask task)
		{
			lock (this.locker)
			{
				// Reports arriving after the job has begun cancelling, or has already ended as
				// canceled or failed, are ignored.
				if (this.state == TaskState.Cancelling || this.state == TaskState.Canceled || this.state == TaskState.Failed)
					return;

				// The first failed task cancels every task and ends the job as Failed. A canceled
				// task does the same, but ends the job as Canceled.
				if (task.State == TaskState.Failed)
				{
					this.state = TaskState.Cancelling;
					this.CancelAllTasks();

					this.SetAsCompleted(TaskState.Failed);
				}
				else
					if (task.State == TaskState.Canceled)
					{
						this.state = TaskState.Cancelling;
						this.CancelAllTasks();

						this.SetAsCompleted(TaskState.Canceled);
					}
					else
					{
						this.completedTaskCount++;
						// Example: with 3 tasks, the third success makes the count 3 and completes
						// the job, so no waiters are checked.
						if (this.completedTaskCount == this.taskInfoList.Count)
							this.SetAsCompleted(TaskState.Succeeded);
						else
						{
							TaskInfo taskInfo = this.taskInfoMap[task];

							if (taskInfo.DependencyTaskInfoList != null)
							{
								for (int i = 0; i < taskInfo.DependencyTaskInfoList.Count; i++)
								{
									TaskInfo dependencyInfo = taskInfo.DependencyTaskInfoList[i];

									// Counts one more finished prerequisite for a waiting task.
									// That task starts when the count matches its prerequisite
									// total, for example when the second of two prerequisites
									// finishes.
									dependencyInfo.VisitedDependencyCount++;
									if (dependencyInfo.VisitedDependencyCount == dependencyInfo.PendingDependencyCount)
										dependencyInfo.Task.Perform(false, this);
								}
							}
						}
					}
			}
		}

		#endregion

		#region TaskInfo

		private sealed class TaskInfo
		{
			public AsyncTask Task;
			public List<TaskInfo> DependentTaskInfoList;
			public List<TaskInfo> DependencyTaskInfoList;

			/// <summary>
			/// Number of prerequisites, set by ResetTasksDependencyParameters.
			/// </summary>
			public int PendingDependencyCount; // count of tasks that should be completed until starting this one.
			/// <summary>
			/// Prerequisites already counted, by the cycle test or by successful completions at run
			/// time.
			/// </summary>
			public int VisitedDependencyCount;
			/// <summary>
			/// Marks a task dequeued but not yet ready during HasCycles.
			/// </summary>
			public bool IsVisited;
		}

		#endregion
	}
}
