/*
 * Runs a native command on a BackgroundWorker and re-broadcasts worker and command notifications
 * through its own events. Each public event keeps its subscribers in a private delegate field. Its
 * add and remove accessors are synchronized on the instance, and its raise_ method copies the
 * field to a local before invoking. The public Raise methods let other code push progress, state,
 * cancel, message and cancelation-availability notifications into those events, and
 * RaiseCanceledEvent also logs and asks the worker to stop. Do attaches the three worker handlers
 * cached at construction and starts the worker; Dispose detaches them, cancels a busy worker and
 * passes the factory pointer to Module1.delete.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using MIVEZA.Base;

namespace MIVEZA.CPUInstaller
{
    public unsafe partial class CommandWrapper : ICommandWrapper
    {
        #region Members
        /// <summary>
        /// Backing multicast delegates for the public events below; each is null while it has no
        /// subscribers and only changes inside its synchronized add or remove accessor.
        /// </summary>
        private ProgressChangedEventHandler progressEvent;
        private RunWorkerCompletedEventHandler finishedEvent;
        private EventHandler<CanceledEventArgs> canceledEvent;
        private EventHandler<MessageEventArgs> messageEvent;
        private EventHandler<EventArgs> commandDisposable;
        private EventHandler<EventArgs> cancelationNotPossible;
        private EventHandler<EventArgs> cancelationPossible;
        private EventHandler stateChangedEvent;

        protected ProgressChangedEventHandler progressChangedHandler;
        protected RunWorkerCompletedEventHandler runWorkerCompletedHandler;
        protected DoWorkEventHandler doWorkHandler;

        /// <summary>
        /// Native factory pointer; GetFactory hands it to subclasses, and ReleaseNative deletes it
        /// and sets it to null.
        /// </summary>
        private ICPUInstallerFactory* factory_;
        /// <summary>
        /// Native command pointer, copied from the source by the copy constructor and overwritten
        /// by SetCommand; ReleaseNative does not touch it.
        /// </summary>
        private ObservableCommand* command;
        /// <summary>
        /// Becomes null in ReleaseNative, which is why RaiseCanceledEvent and ReleaseNative test it
        /// before use.
        /// </summary>
        private BackgroundWorker commandWorker;
        private CanceledEventTypeWrapper cancelReason;
        /// <summary>
        /// Cached at construction: progress goes to RaiseProgressEvent, completion to
        /// RaiseFinishEvent and work to StartWork, and Connect and Disconnect add and remove these
        /// same instances.
        /// </summary>
        private ProgressChangedEventHandler progress_changed_event_handler_;
        private RunWorkerCompletedEventHandler run_worker_completed_event_handler_;
        private DoWorkEventHandler do_work_event_handler_;
        #endregion Members

        /// <summary>
        /// Handlers are attached once before the worker starts, so DoWork and completion reach
        /// this wrapper once per run. RunWorkerAsync is only called while idle, because
        /// BackgroundWorker throws InvalidOperationException if it is started while busy.
        /// </summary>
        public virtual void Do()
        {
            if (!commandWorker.IsBusy)
            {
                // Removing first means a repeated Do never leaves a handler attached twice; on the
                // first run there is nothing attached yet and the removals have no effect.
                DisconnectEventHandlers();
                ConnectEventHandlers();
                commandWorker.RunWorkerAsync();
            }

            // Keeps the wrapper reachable until this point so the garbage collector cannot treat
            // it as unreachable mid-call; the event accessors and worker methods end with the same
            // call.
            GC.KeepAlive(this);
        }

        public virtual bool IsBusy()
        {
            // A snapshot only; the worker can start or finish right after it is read.
            var ret = commandWorker.IsBusy;
            GC.KeepAlive(this);
            return ret;
        }

        #region Events

        public virtual event ProgressChangedEventHandler ProgressEvent
        {
            // Synchronized locks on the instance for the whole accessor, so concurrent subscribe
            // and unsubscribe calls cannot overwrite each other's update to the delegate field.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Delegate.Combine treats a null field as an empty list, so the first subscriber
                // becomes the whole list.
                progressEvent = (ProgressChangedEventHandler)Delegate.Combine(progressEvent, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Delegate.Remove returns null once the last subscriber is gone, and returns the
                // list unchanged if value was never added.
                progressEvent = (ProgressChangedEventHandler)Delegate.Remove(progressEvent, value);
                GC.KeepAlive(this);
            }
        }

        protected virtual void raise_ProgressEvent(object value0, ProgressChangedEventArgs value1)
        {
            // Reading the field once means a removal on another thread between the null check and
            // the call cannot cause a NullReferenceException, though a handler removed meanwhile
            // may still get this call.
            var effective = progressEvent;
            if (effective != null)
            {
                // Handlers run on the caller's thread in subscription order; an exception from one
                // skips the rest and propagates to the caller.
                effective(value0, value1);
            }
        }

        public virtual event RunWorkerCompletedEventHandler FinishedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                finishedEvent = (RunWorkerCompletedEventHandler)Delegate.Combine(finishedEvent, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                finishedEvent = (RunWorkerCompletedEventHandler)Delegate.Remove(finishedEvent, value);
                GC.KeepAlive(this);
            }
        }

        protected virtual void raise_FinishedEvent(object value0, RunWorkerCompletedEventArgs value1)
        {
            var effective = finishedEvent;
            if (effective != null)
            {
                effective(value0, value1);
            }
        }

        public virtual event EventHandler<CanceledEventArgs> CanceledEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                canceledEvent = (EventHandler<CanceledEventArgs>)Delegate.Combine(canceledEvent, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                canceledEvent = (EventHandler<CanceledEventArgs>)Delegate.Remove(canceledEvent, value);
                GC.KeepAlive(this);
            }
        }

        protected virtual void raise_CanceledEvent(object value0, CanceledEventArgs value1)
        {
            var effective = canceledEvent;
            if (effective != null)
            {
                effective(value0, value1);
            }
        }

        public virtual event EventHandler<MessageEventArgs> MessageEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                messageEvent = (EventHandler<MessageEventArgs>)Delegate.Combine(messageEvent, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                messageEvent = (EventHandler<MessageEventArgs>)Delegate.Remove(messageEvent, value);
                GC.KeepAlive(this);
            }
        }

        protected virtual void raise_MessageEvent(object value0, MessageEventArgs value1)
        {
            var effective = messageEvent;
            if (effective != null)
            {
                effective(value0, value1);
            }
        }

        public virtual event EventHandler<EventArgs> CommandDisposable
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                commandDisposable = (EventHandler<EventArgs>)Delegate.Combine(commandDisposable, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                commandDisposable = (EventHandler<EventArgs>)Delegate.Remove(commandDisposable, value);
                GC.KeepAlive(this);
            }
        }

        protected virtual void raise_CommandDisposable(object value0, EventArgs value1)
        {
            var effective = commandDisposable;
            if (effective != null)
            {
                effective(value0, value1);
            }
        }

        public virtual event EventHandler<EventArgs> CancelationNotPossible
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                cancelationNotPossible = (EventHandler<EventArgs>)Delegate.Combine(cancelationNotPossible, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                cancelationNotPossible = (EventHandler<EventArgs>)Delegate.Remove(cancelationNotPossible, value);
                GC.KeepAlive(this);
            }
        }

        protected virtual void raise_CancelationNotPossible(object value0, EventArgs value1)
        {
            var effective = cancelationNotPossible;
            if (effective != null)
            {
                effective(value0, value1);
            }
        }

        public virtual event EventHandler<EventArgs> CancelationPossible
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                cancelationPossible = (EventHandler<EventArgs>)Delegate.Combine(cancelationPossible, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                cancelationPossible = (EventHandler<EventArgs>)Delegate.Remove(cancelationPossible, value);
                GC.KeepAlive(this);
            }
        }

        protected virtual void raise_CancelationPossible(object value0, EventArgs value1)
        {
            var effective = cancelationPossible;
            if (effective != null)
            {
                effective(value0, value1);
            }
        }

        /// <summary>
        /// Unlike the other events, this event and its raise method are not virtual, so subclasses
        /// cannot override them.
        /// </summary>
        public event EventHandler StateChangedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                stateChangedEvent = (EventHandler)Delegate.Combine(stateChangedEvent, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                stateChangedEvent = (EventHandler)Delegate.Remove(stateChangedEvent, value);
                GC.KeepAlive(this);
            }
        }

        protected void raise_StateChangedEvent(object value0, EventArgs value1)
        {
            var effective = stateChangedEvent;
            if (effective != null)
            {
                effective(value0, value1);
            }
        }

        #endregion Events

        #region Other Members
        /// <summary>
        /// Also the cached ProgressChanged handler, so progress reported by the worker reaches
        /// ProgressEvent subscribers with the worker as sender.
        /// </summary>
        public void RaiseProgressEvent(object sender, System.ComponentModel.ProgressChangedEventArgs args)
        {
            raise_ProgressEvent(sender, args);
        }

        public void RaiseStateChangedEvent(object sender, EventArgs args)
        {
            // Invokes the list directly rather than through raise_StateChangedEvent, with the same
            // copy-then-check behaviour.
            var effective = stateChangedEvent;
            if (effective != null)
            {
                effective(sender, args);
            }
        }

        public void RaiseCanceledEvent(object sender, CanceledEventArgs args)
        {
            {
                // Logging comes first, prefixed with the hash code and runtime type, so an
                // instance with hash 42 of TransferPreparerWrapper logs "42: command of type
                // MIVEZA.CPUInstaller.TransferPreparerWrapper canceled with message: " followed by
                // the formatted message.
                var lg = Logger.GetLogger("ProjectInstallation");
                lg.Write(AssemblyInfo.Name, string.Concat((object)this.GetHashCode(), ": command of type " + this.GetType().FullName + " canceled with message: ", args.GetMessage().GetFormattedMessage()), LoggingType.Information);
            }
            // CancelAsync only sets CancellationPending and does not interrupt running work; it
            // throws InvalidOperationException when the worker does not support cancellation, and
            // that exception is ignored.
            try
            {
                if (commandWorker != null)
                {
                    commandWorker.CancelAsync();
                }
            }
            catch (InvalidOperationException)
            { }

            // Subscribers are notified whether or not a worker existed or accepted the cancel
            // request.
            raise_CanceledEvent(sender, args);
        }

        public void RaiseMessageEvent(object sender, MessageEventArgs args)
        {
            raise_MessageEvent(sender, args);
        }

        public void RaiseCancelationNotPossibleEvent(object sender, EventArgs args)
        {
            raise_CancelationNotPossible(sender, args);
        }

        public void RaiseCancelationPossibleEvent(object sender, EventArgs args)
        {
            raise_CancelationPossible(sender, args);
        }
        #endregion Other Members

        #region Private and Protected Methods
        /// <summary>
        /// The copy shares the source's factory and command pointers and cancel reason, but gets a
        /// new worker and handlers bound to its own methods; nothing is attached until Do runs.
        /// </summary>
        private CommandWrapper(CommandWrapper src)
        {
            factory_ = src.factory_;
            command = src.command;
            commandWorker = new BackgroundWorker();
            cancelReason = src.cancelReason;
            progress_changed_event_handler_ = RaiseProgressEvent;
            run_worker_completed_event_handler_ = RaiseFinishEvent;
            do_work_event_handler_ = StartWork;
        }

        /// <summary>
        /// Overwrites the pointer; the previous value is not released here.
        /// </summary>
        protected void SetCommand(ObservableCommand* newCommand)
        {
            command = newCommand;
        }

        protected virtual void PrepareCommand()
        {
        }

        protected ICPUInstallerFactory* GetFactory()
        {
            return factory_;
        }
        #endregion Private and Protected Methods

        #region Event Registration

        /// <summary>
        /// Do calls this right after DisconnectEventHandlers, so each handler is attached exactly
        /// once per run.
        /// </summary>
        private void ConnectEventHandlers()
        {
            commandWorker.ProgressChanged += progress_changed_event_handler_;
            commandWorker.RunWorkerCompleted += run_worker_completed_event_handler_;
            commandWorker.DoWork += do_work_event_handler_;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Removing a delegate that is not attached leaves the event unchanged, so this also runs
        /// cleanly before the first Connect.
        /// </summary>
        private void DisconnectEventHandlers()
        {
            commandWorker.ProgressChanged -= progress_changed_event_handler_;
            commandWorker.RunWorkerCompleted -= run_worker_completed_event_handler_;
            commandWorker.DoWork -= do_work_event_handler_;
            GC.KeepAlive(this);
        }

        #endregion Event Registration

        #region Disposable
        /// <summary>
        /// Both disposal paths end in ReleaseNative; Destruct adds no other step.
        /// </summary>
        private void Destruct()
        {
            ReleaseNative();
        }

        private void ReleaseNative()
        {
            try
            {
                // A running worker is asked to stop before its handlers are removed; the same
                // InvalidOperationException as in RaiseCanceledEvent is ignored.
                if (commandWorker != null && commandWorker.IsBusy)
                {
                    commandWorker.CancelAsync();
                }
            }
            catch (InvalidOperationException)
            { }

            // Detaching must come before the field is nulled because DisconnectEventHandlers
            // dereferences commandWorker; a worker still finishing after this will no longer reach
            // RaiseFinishEvent.
            if (commandWorker != null)
                DisconnectEventHandlers();
            commandWorker = null;
            var c_factory = factory_;
            if (c_factory != null)
            {
                // A null factory is skipped, so a second release deletes nothing.
                Module1.delete((void*)c_factory, 4);
                factory_ = null;
            }

            GC.KeepAlive(this);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // Both branches end in ReleaseNative, one by way of Destruct, so the flag only chooses
            // the route.
            if (disposing != false)
            {
                Destruct();
                return;
            }

            ReleaseNative();
        }

        public void Dispose()
        {
            Dispose(true);
            // Stops the garbage collector from finalizing this object after the explicit release.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion Disposable
    }
}
