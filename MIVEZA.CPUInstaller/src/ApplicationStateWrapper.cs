/*
 * Wraps a native IApplicationState pointer together with managed values that describe an
 * application change: a TOC difference text, a project file list, and four flags for restart, CIR
 * compatibility, partitioning with update and initial installation. The properties only read and
 * write the managed fields. GetDifferenceState is the only member here that goes through the
 * native pointer. Dispose() and the finalizer both end in Cleanup, and Dispose() then suppresses
 * the finalizer.
 */
using System;
using MIVEZA.ANSLServices;

namespace MIVEZA.CPUInstaller
{
    // ApplicationStateWrapper //
    public partial class ApplicationStateWrapper : IApplicationStateWrapper, IDisposable
    {
        /// <summary>
        /// This is the explicit-disposal route, and it ends in the same Cleanup call that the
        /// finalizer branch makes directly.
        /// </summary>
        private void Destroy()
        {
            this.Cleanup();
        }

        /// <summary>Destruktor</summary>        
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose(System.Boolean disposing)
        {
            // Both branches reach Cleanup, so cleanup is the same whether it is triggered by
            // Dispose() or by the finalizer.
            if(disposing)
            {
                this.Destroy();
            }
            else
            {
                this.Cleanup();
            }
        }
        // Methods
        public void Dispose()
        {
            Dispose(true);
            // Cleanup has already run in Dispose(true), so the finalizer is suppressed and cannot
            // call Cleanup a second time through Dispose(false).
            GC.SuppressFinalize(this);
            // Keeps the object reachable until disposal has finished, so it cannot become eligible
            // for finalization while Dispose is still executing.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Runs only if Dispose() was never called, and takes the non-disposing branch.
        /// </summary>
        ~ApplicationStateWrapper()
        {
            Dispose(false);
        }

        // Variables
        protected unsafe IApplicationState* nativeApplicationState;
        /// <summary>
        /// These values live only in this object. The properties below store and return them
        /// without touching nativeApplicationState.
        /// </summary>
        protected string _tocDifference;
        protected string _projectFileList;
        protected bool _tocRequiresRestart;
        protected bool _cirCompatibleChange;
        protected bool _isPartitioningWithUpdateRequired;
        protected bool _isInitialInstallationRequired;

        public virtual unsafe IApplicationDifferenceStateWrapper GetDifferenceState()
        {
            // Dereferences nativeApplicationState, so the pointer must refer to a live native
            // object when this is called.
            IApplicationDifferenceState differenceState = this.nativeApplicationState->GetDifferenceState();
			// Keeps this wrapper reachable until the native call has returned, so the finalizer
			// cannot run Cleanup while the pointer is in use.
			GC.KeepAlive(this);
			return (IApplicationDifferenceStateWrapper)differenceState;
		}

        public virtual string TocDifference
        
        {
            get        
            {
            	return this._tocDifference;
}
            set        
            {
            	this._tocDifference = value;
}
        }

        public virtual string ProjectFileList
        
        {
            get        
            {
            	return this._projectFileList;
}
            set        
            {
            	this._projectFileList = value;
}
        }

        public virtual bool TocRequiresRestart
        
        {
            // MarshalAs U1 makes the flag cross a native boundary as a single byte instead of the
            // default four-byte BOOL. The other flag properties use the same setting.
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get        
            {
            	return this._tocRequiresRestart;
}
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set        
            {
            	this._tocRequiresRestart = value;
}
        }

        public virtual bool CirCompatibleChange
        
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get        
            {
            	return this._cirCompatibleChange;
}
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set        
            {
            	this._cirCompatibleChange = value;
}
        }

        public virtual bool IsPartitioningWithUpdateRequired
        
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get        
            {
            	return this._isPartitioningWithUpdateRequired;
}
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set        
            {
            	this._isPartitioningWithUpdateRequired = value;
}
        }

        public virtual bool IsInitialInstallationRequired
        
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get        
            {
            	return this._isInitialInstallationRequired;
}
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set        
            {
            	this._isInitialInstallationRequired = value;
}
        }
    }
}
