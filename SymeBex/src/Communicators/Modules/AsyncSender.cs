/*
 * Runs sends on one BackgroundWorker so the calling thread does not wait for transmissions. Every
 * SendAsync overload becomes a batch of (text, wait) pairs, started at once when the worker is
 * idle, otherwise queued. For each item the worker calls the delegate given to the constructor,
 * raises DataSent when it returns true, reports progress and pauses for the item's wait. The
 * completion handler starts the next queued batch, so batches run one at a time in arrival order
 * and IsSending stays true until the queue drains.
 */
using SymeBex.Communicators.EventArgsLib;
using SymeBex.Communicators.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace SymeBex.Communicators.Modules
{
    public class AsyncSender : ObservableObject, ISendAsync, ISend
    {
        public const string IsSendingPropertyName = "IsSending";
        /// <summary>
        /// Pending batches in arrival order; the queue object itself also serves as the lock.
        /// </summary>
        private ConcurrentQueue<ICollection<Tuple<string, int>>> queue = new ConcurrentQueue<ICollection<Tuple<string, int>>>();
        private bool isSending = false;
        private bool senderBusy = false;
        private string append = "";
        private string prepend = "";
        /// <summary>
        /// The actual transmit step, called once per item on the worker's thread; its boolean
        /// result decides whether DataSent is raised.
        /// </summary>
        private Func<string, bool> sendAction;
        private BackgroundWorker worker;

        public AsyncSender(Func<string, bool> send)
        {
            this.sendAction = send;
            worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            // Needed for the ReportProgress calls in worker_DoWork, which throw
            // InvalidOperationException without it.
            worker.WorkerReportsProgress = true;
        }

        #region Evenements

        public event EventHandler<SendingEventArgs> IsSendingChanged;
        public event EventHandler<DataSentEventArgs> DataSent;
        public event EventHandler<ProgressChangedEventArgs> SendingProgressChanged;

        #endregion

        #region Proprietes

        public bool IsSending
        {
            get
            {
                return isSending;
            }
            set
            {
                // Set reports whether the value changed, so IsSendingChanged fires only on a real
                // transition, always tagged Async.
                if (Set(() => IsSending, ref isSending, value))
                {
                    if (IsSendingChanged != null)
                    {
                        IsSendingChanged(this, new SendingEventArgs(SendingEventArgs.SendingTypes.Async, isSending));
                    }
                }
            }
        }

        public bool SenderBusy
        {
            get
            {
                return senderBusy;
            }
            set
            {
                senderBusy = value;
            }
        }

        public string Append
        {
            get
            {
                return append;
            }
            set
            {
                append = value;
            }
        }

        public string Prepend
        {
            get
            {
                return prepend;
            }
            set
            {
                prepend = value;
            }
        }

        #endregion

        public void SendAsync(string data)
        {
            // A wait of 0 makes worker_DoWork skip the pause after this item.
            SendAsync(new Tuple<string, int>(data, 0));
        }

        public void SendAsync(string data, int waitTime)
        {
            SendAsync(new Tuple<string, int>(data, waitTime));
        }

        public void SendAsync(Tuple<string, int> data)
        {
            SendAsync(new Tuple<string, int>[] { data });
        }

        /// <summary>
        /// Starts the worker at once when it is idle, otherwise queues the batch for
        /// worker_RunWorkerCompleted to pick up; both hold the queue, so no batch is queued after
        /// that handler has looked.
        /// </summary>
        public void SendAsync(ICollection<Tuple<string, int>> data)
        {
            lock (queue)
            {
                if (!worker.IsBusy)
                {
                    // Raised on the caller's thread before the worker starts, so listeners see the
                    // change even if the batch finishes quickly.
                    IsSending = true;
                    worker.RunWorkerAsync(data);
                }
                else
                {
                    queue.Enqueue(data);
                }
            }
        }

        #region Worker

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Normally already true on both start paths, in which case Set reports no change and
            // no event is raised from the worker thread.
            IsSending = true;

            worker.ReportProgress(0);
            // Copied to a list so items can be indexed and counted.
            var list = (e.Argument as ICollection<Tuple<string, int>>).ToList();
            for (int i = 0; i < list.Count; i++)
            {
                if (sendAction(list[i].Item1))
                {
                    // The source passed is this object's ToString(); CommunicatorBase replaces it
                    // with its Address when re-raising.
                    OnDataSent(new DataSentEventArgs(this.ToString(), list[i].Item1));
                }
                // Reports the share of items finished before this one: for 4 items the values are
                // 0, 25, 50 and 75, and the final 100 comes after the loop.
                worker.ReportProgress(Convert.ToInt32(Math.Round(Convert.ToDouble(i) / Convert.ToDouble(list.Count) * 100)));
                if (list[i].Item2 > 0)
                {
                    // The pause blocks only the worker thread, delaying the next item and any
                    // queued batch.
                    Thread.Sleep(list[i].Item2);
                }
            }
            worker.ReportProgress(100);
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            OnProgressChanged(e);
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Read before taking the lock: stays true while another batch waits, and drops to
            // false, raising IsSendingChanged, once the queue is empty.
            IsSending = !queue.IsEmpty;

            lock (queue)
            {
                if (!queue.IsEmpty)
                {
                    ICollection<Tuple<string, int>> data;
                    if (queue.TryDequeue(out data))
                    {
                        // Allowed because the worker no longer counts as busy when its completion
                        // event runs; this is what chains queued batches one after another.
                        worker.RunWorkerAsync(data);
                    }
                }
            }
        }

        #endregion

        #region OnEvents

        private void OnProgressChanged(ProgressChangedEventArgs e)
        {
            if (SendingProgressChanged != null)
            {
                // Re-raised with this object as sender and the percentage passed through
                // Helpers.Numbers.Validate with limits 0 and 100; the user state is kept.
                SendingProgressChanged(this, new ProgressChangedEventArgs(Helpers.Numbers.Validate(e.ProgressPercentage, 0, 100), e.UserState));
            }
        }

        #endregion

        #region ISend Members

        public bool Send(string data)
        {
            try
            {
                // Only hands the data to the worker or the queue; true does not mean the transmit
                // delegate succeeded.
                SendAsync(data);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region Événements

        private void OnDataSent(DataSentEventArgs e)
        {
            if (DataSent != null)
            {
                DataSent(this, e);
            }
        }

        #endregion

        #region INotifiable Members

        public void Notified(string message)
        {
            SendAsync(message);
        }

        public void Notified(object data)
        {
            // Checked in the order string, tuple, collection; a string goes through Send, whose
            // result is discarded, while null or any other type does nothing.
            if (data as string != null)
            {
                Send(data as string);
            }
            else if (data as Tuple<string, int> != null)
            {
                SendAsync(data as Tuple<string, int>);
            }
            else if (data as ICollection<Tuple<string, int>> != null)
            {
                SendAsync(data as ICollection<Tuple<string, int>>);
            }
        }

        #endregion
    }
}
