/*
 * Tests AsyncJob over AsyncTask: tasks run in dependency order, a failure or cancellation spreads
 * to the rest, and the job reports its final state and rethrows the exception. Step builds a task
 * that appends its name to a shared log and returns that name. The log is locked because tasks may
 * run on pool threads.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Devart.Parallel;
using Xunit;

namespace BackEnd.Tests.Foundation
{
	public class AsyncJobTests
	{
		static AsyncTask Step(List<string> log, string name)
		{
			return new AsyncTask(t => { lock (log) log.Add(name); return name; });
		}

		[Fact]
		public void DependentTasksRunInOrderAndCompletedFires()
		{
			var log = new List<string>();
			AsyncTask a = Step(log, "a"), b = Step(log, "b"), c = Step(log, "c");
			var job = new AsyncJob();
			// Tasks are added in reverse, so the a, b, c order in the log can only come from the
			// dependencies.
			job.AddTask(c);
			job.AddTask(b);
			job.AddTask(a);
			job.DefineDependency(c, b);
			job.DefineDependency(b, a);
			var fired = new ManualResetEvent(false);
			job.Completed += delegate { fired.Set(); };

			job.Start();

			Assert.True(job.AsyncWaitHandle.WaitOne(10000));
			Assert.True(fired.WaitOne(10000));
			Assert.Equal(new[] { "a", "b", "c" }, log);
			Assert.Equal(TaskState.Succeeded, job.State);
			Assert.Equal("c", c.Result);
			job.ThrowCompletionException();
		}

		[Fact]
		public void FailingTaskCancelsTheRestAndIsRethrown()
		{
			var log = new List<string>();
			var failure = new ArgumentException("broken");
			var a = new AsyncTask(t => { throw failure; });
			AsyncTask b = Step(log, "b");
			var job = new AsyncJob();
			job.AddTask(a);
			job.AddTask(b);
			job.DefineDependency(b, a);
			// The reverse dependency would make a cycle, so it is rejected.
			Assert.Throws<InvalidOperationException>(() => job.DefineDependency(a, b));
			// Cancelling the job from b's Completed handler leaves the job Failed, as the asserts
			// below show.
			b.Completed += delegate { job.Cancel(); };

			job.Start();

			Assert.True(job.AsyncWaitHandle.WaitOne(10000));
			Assert.Equal(TaskState.Failed, job.State);
			Assert.Same(a, job.FirstFailedTask);
			Assert.Equal(TaskState.Canceled, b.State);
			Assert.Empty(log);
			// A failed job rethrows as InvalidOperationException, with the task's original
			// exception as InnerException.
			var ex = Assert.Throws<InvalidOperationException>(() => job.ThrowCompletionException());
			Assert.Same(failure, ex.InnerException);
		}

		[Fact]
		public void TaskCanceledBeforeItsTurnCancelsTheJob()
		{
			var log = new List<string>();
			AsyncTask a = Step(log, "a"), b = Step(log, "b");
			var job = new AsyncJob();
			job.AddTask(a);
			job.AddTask(b);
			job.DefineDependency(b, a);
			// b is cancelled before the job starts; a still runs, and when the job reaches b it
			// finds it Canceled and ends Canceled itself.
			b.Cancel();

			job.Start();

			Assert.True(job.AsyncWaitHandle.WaitOne(10000));
			Assert.Equal(TaskState.Canceled, job.State);
			Assert.Equal(new[] { "a" }, log);
		}

		[Fact]
		public void CancelStopsJobWhileTaskRuns()
		{
			var running = new ManualResetEvent(false);
			// The task polls its own state until Cancel turns it to Cancelling.
			var task = new AsyncTask(t => { running.Set(); while (t.State != TaskState.Cancelling) Thread.Sleep(1); return null; });
			var job = new AsyncJob();
			job.AddTask(task);
			job.Start();
			Assert.True(running.WaitOne(10000));

			job.Cancel();

			// The job is Canceled as soon as Cancel returns, but the task may still be finishing,
			// so the test waits on the task's handle.
			Assert.Equal(TaskState.Canceled, job.State);
			Assert.True(task.AsyncWaitHandle.WaitOne(10000));
			Assert.Equal(TaskState.Canceled, task.State);
			Assert.Throws<OperationCanceledException>(() => job.ThrowCompletionException());
		}
	}
}
