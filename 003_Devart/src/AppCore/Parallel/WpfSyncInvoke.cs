/*
 * Adapts a WPF Dispatcher to the ISynchronizeInvoke contract, so code written against that
 * interface can marshal delegates onto a dispatcher's thread. Current and FromThread each wrap the
 * dispatcher that Dispatcher.FromThread returns for a thread. Invoke runs a delegate synchronously
 * through that dispatcher. BeginInvoke queues the delegate and wraps the DispatcherOperation in an
 * InvokeResult, which EndInvoke later unwraps to wait for the operation and read its result. The
 * InvokeResult wait handle is created only when asked for and is signaled from the operation's
 * Completed event.
 */
using System;
using System.Threading;

namespace Devart.AppCore.Parallel
{
    public sealed class WpfSyncInvoke : System.ComponentModel.ISynchronizeInvoke
    {
        private System.Windows.Threading.Dispatcher dispatcher;

        private WpfSyncInvoke(System.Windows.Threading.Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        #region Public Members

        /// <summary>
        /// Each read builds a new wrapper around the calling thread's dispatcher; no instance is
        /// cached.
        /// </summary>
        public static WpfSyncInvoke Current
        {
            get { return FromThread(Thread.CurrentThread); }
        }

        /// <summary>
        /// Dispatcher.FromThread returns null for a thread that has no dispatcher, and in that case
        /// the wrapper holds null.
        /// </summary>
        public static WpfSyncInvoke FromThread(Thread thread)
        {
            return new WpfSyncInvoke(System.Windows.Threading.Dispatcher.FromThread(thread));
        }

        #endregion

        #region ISynchronizeInvoke Members

        public bool InvokeRequired
        {
            // Compares managed thread IDs, so this is true whenever the caller is not the
            // dispatcher's own thread.
            get { return Thread.CurrentThread.ManagedThreadId != dispatcher.Thread.ManagedThreadId; }
        }

        public object Invoke(Delegate method, object[] args)
        {
            return dispatcher.Invoke(method, args);
        }

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            System.Windows.Threading.DispatcherOperation op = dispatcher.BeginInvoke(method, args);
            // CompletedSynchronously is taken from whether the caller is on the dispatcher thread,
            // and it is checked after the operation is queued.
            return new InvokeResult(op, !InvokeRequired);
        }

        public object EndInvoke(IAsyncResult result)
        {
            if (result == null)
                throw new ArgumentNullException("result");

            // Only results produced by this class's BeginInvoke can be passed in; any other
            // IAsyncResult type fails this cast.
            InvokeResult res = (InvokeResult)result;
            // Blocks on the operation while it has not finished, so Result is read only after
            // completion.
            if (!res.IsCompleted)
                res.Operation.Wait();

            return res.Operation.Result;
        }

        #endregion

        #region Private Classes

        private sealed class InvokeResult : IAsyncResult
        {
            /// <summary>
            /// Created lazily by AsyncWaitHandle and guarded by lock(this), which
            /// Operation_Completed also takes.
            /// </summary>
            private ManualResetEvent waitEvent;


            public readonly System.Windows.Threading.DispatcherOperation Operation;


            public InvokeResult(System.Windows.Threading.DispatcherOperation operation, bool synchronous)
            {
                this.Operation = operation;
                this.CompletedSynchronously = synchronous;
            }


            #region IAsyncResult Members

            public object AsyncState
            {
                get { return null; }
            }

            public WaitHandle AsyncWaitHandle
            {
                get
                {
                    lock (this)
                    {
                        // On the first request, an operation that has already finished gets an
                        // event that is set at once; otherwise Operation_Completed sets the event
                        // later. Later requests return the same event.
                        if (waitEvent == null)
                        {
                            waitEvent = new ManualResetEvent(false);
                            if (IsCompleted)
                                waitEvent.Set();
                            else
                                Operation.Completed += Operation_Completed;
                        }
                        return waitEvent;
                    }
                }
            }

            public bool CompletedSynchronously
            {
                get;
                private set;
            }

            public bool IsCompleted
            {
                get { return Operation.Status == System.Windows.Threading.DispatcherOperationStatus.Completed; }
            }

            private void Operation_Completed(object sender, EventArgs e)
            {
                // Unsubscribes so this runs once, then sets the event under the same lock that
                // AsyncWaitHandle uses.
                Operation.Completed -= Operation_Completed;

                lock (this)
                {
                    if (waitEvent != null)
                        waitEvent.Set();
                }
            }

            #endregion
        }

        #endregion
    }
}
