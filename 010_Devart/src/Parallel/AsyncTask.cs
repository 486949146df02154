/*
 * Runs one delegate, either on the caller's thread or on a thread-pool thread, and records its
 * outcome as a final state of Succeeded, Failed or Canceled, together with the result or
 * exception. The state moves from Scheduled through Starting and InProgress to a final state, or
 * from Scheduled straight to Canceled, or through Cancelling while the method runs; each change is
 * made under a lock on the task itself. On completion it sets a wait handle that is created only
 * when asked for, then runs the Completed handlers, through SyncInvoke when one is set. Last, it
 * tells the AsyncJob that was passed to Perform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace Devart.Parallel
{
	/// <summary>
	/// Runs a method on a pool thread (or on the caller's thread) and reports its result, error or
	/// cancellation.
	/// </summary>
	public sealed class AsyncTask : IAsyncTask, IAsyncResult
	{
		#region Private fields

		/// <summary>
		/// The method receives the task itself, so it can poll State for Cancelling and return
		/// early.
		/// </summary>
		private readonly Func<AsyncTask, object> method;

		private TaskState state;
		private object result;
		private Exception error;
		private bool completedSynchronously;

		/// <summary>
		/// The same table is exposed as Data and as IAsyncResult.AsyncState.
		/// </summary>
		private Hashtable data = new Hashtable();
		private ISynchronizeInvoke syncInvoke;

		/// <summary>
		/// Stays null until AsyncWaitHandle is first read, and SetAsCompleted sets it only if it
		/// exists.
		/// </summary>
		private ManualResetEvent completedEvent;
		private List<EventHandler> completedHandlers;

		/// <summary>
		/// Only stored here; OnTaskCompleted goes to the job argument passed to Perform, not to
		/// this field.
		/// </summary>
		private AsyncJob job;

		#endregion

		public AsyncTask(Func<AsyncTask, object> method)
		{
			if (method == null)
				throw new ArgumentNullException("method");

			this.method = method;
		}

		#region Public members

		public void Start()
		{
			this.Perform(false, null);
		}

		public TaskState State
		{
			get { return this.state; }
		}

		public object Result
		{
			get { return this.result; }
		}

		public Exception Error
		{
			get { return this.error; }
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
			lock (this)
			{
				// A running task is asked to stop and ends as Canceled when its method returns; a
				// task not yet started ends at once.
				if (this.state == TaskState.Starting || this.state == TaskState.InProgress)
				{
					this.state = TaskState.Cancelling;
					return;
				}

				// A task that has already finished, or is already Cancelling, is left unchanged.
				if (this.state != TaskState.Scheduled)
					return;

				this.state = TaskState.Canceled;
			}

			// A null job is passed, so no job is told here; Perform tells the job later, when it
			// reaches this task.
			this.SetAsCompleted(TaskState.Canceled, null);
		}

		public event EventHandler Completed
		{
			add
			{
				lock (this)
				{
					// A handler added after completion runs at once.
					if (this.IsCompleted)
						value(this, EventArgs.Empty);
					else
					{
						// The list is created on the first add; for a task with no handlers it
						// stays null, and SetAsCompleted checks for that.
						if (this.completedHandlers == null)
							this.completedHandlers = new List<EventHandler>(1);

						this.completedHandlers.Add(value);
					}
				}
			}
			remove
			{
				lock (this)
				{
					if (this.completedHandlers != null)
						this.completedHandlers.Remove(value);
				}
			}
		}

		#endregion

		#region IAsyncResult Members

		public object AsyncState
		{
			get { return this.data; }
		}

		public WaitHandle AsyncWaitHandle
		{
			get
			{
				lock (this)
				{
					// The event is created already signalled if the task has finished. Because it
					// is created under the same lock that SetAsCompleted uses, a completion cannot
					// slip in between the check and the creation.
					if (this.completedEvent == null)
						this.completedEvent = new ManualResetEvent(this.IsCompleted);

					return this.completedEvent;
				}
			}
		}

		public bool CompletedSynchronously
		{
			get { return this.completedSynchronously; }
		}

		public bool IsCompleted
		{
			get
			{
				// State is read once into a local, so all three comparisons test the same value;
				// no lock is taken.
				TaskState s = this.state;
				return s == TaskState.Succeeded || s == TaskState.Failed || s == TaskState.Canceled;
			}
		}

		#endregion

		#region Internal

		internal AsyncJob Job
		{
			get { return this.job; }
			set { this.job = value; }
		}

		internal void Perform(bool synchronously, AsyncJob job)
		{
			bool canceled;
			lock (this)
			{
				// A task cancelled before its turn is not run; its job is told below that it ended,
				// since Cancel did not tell it.
				canceled = this.state == TaskState.Canceled;
				if (!canceled)
				{
					if (this.state != TaskState.Scheduled)
						throw new InvalidOperationException("The task is in progress or finished.");

					this.state = TaskState.Starting;
					this.completedSynchronously = synchronously;
				}
			}

			if (canceled)
			{
				if (job != null)
					job.OnTaskCompleted(this);
			}
			else if (synchronously)
				this.Run(job);
			else
				ThreadPool.QueueUserWorkItem(delegate { this.Run(job); });
		}

		#endregion

		#region Private

		private void Run(AsyncJob job)
		{
			lock (this)
			{
				// If Cancel ran between Perform and Run, the state is already Cancelling. The
				// check below then skips the method, and the final state becomes Canceled.
				if (this.state == TaskState.Starting)
					this.state = TaskState.InProgress;
			}

			object value = null;
			Exception exception = null;
			try
			{
				if (this.state == TaskState.InProgress)
					value = this.method(this);
			}
			catch (Exception ex)
			{
				exception = ex;
			}

			TaskState final;
			lock (this)
			{
				// Cancelling takes precedence over an exception: a method that throws after
				// cancellation was asked for ends Canceled, yet Error still keeps the exception.
				// Result is set only on success.
				final = this.state == TaskState.Cancelling ? TaskState.Canceled : exception != null ? TaskState.Failed : TaskState.Succeeded;
				this.error = exception;
				if (final == TaskState.Succeeded)
					this.result = value;
			}

			this.SetAsCompleted(final, job);
		}

		private void SetAsCompleted(TaskState final, AsyncJob job)
		{
			List<EventHandler> handlers = null;

			lock (this)
			{
				// The final state is set before the event and the handlers run, so any woken
				// waiter or handler sees IsCompleted as true.
				this.state = final;

				if (this.completedEvent != null)
					this.completedEvent.Set();

				// Handlers are copied under the lock and called outside it, so a handler can add
				// or remove handlers while the loop runs.
				if (this.completedHandlers != null)
					handlers = new List<EventHandler>(this.completedHandlers);
			}

			if (handlers != null)
			{
				ISynchronizeInvoke syncInvoke = this.syncInvoke;
				object[] args = new object[2] { this, EventArgs.Empty };

				for (int i = 0; i < handlers.Count; i++)
				{
					// With SyncInvoke, handlers are queued with BeginInvoke and may run after the
					// job has been told. Without it, they run on the completing thread.
					if (syncInvoke != null)
						syncInvoke.BeginInvoke(handlers[i], args);
					else
						handlers[i](this, EventArgs.Empty);
				}
			}

			// The job is told outside the task's lock, since the job holds its own lock while it
			// cancels tasks.
			if (job != null)
				job.OnTaskCompleted(this);
		}

		#endregion
	}
}
