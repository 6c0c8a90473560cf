/*
 * Defines a contract that exposes an application state as two strings, four boolean flags, a
 * difference state and a set of possible transitions.
 */
namespace MIVEZA.CPUInstaller
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    public interface IApplicationStateWrapper
    {
        string TocDifference { get; }

        string ProjectFileList { get; }

        /// <summary>
        /// U1 marshals each boolean getter's result as a single byte for interop.
        /// </summary>
        bool TocRequiresRestart { [return: MarshalAs(UnmanagedType.U1)] get; }

        bool CirCompatibleChange { [return: MarshalAs(UnmanagedType.U1)] get; }

        bool IsPartitioningWithUpdateRequired { [return: MarshalAs(UnmanagedType.U1)] get; }

        bool IsInitialInstallationRequired { [return: MarshalAs(UnmanagedType.U1)] get; }

        IApplicationDifferenceStateWrapper GetDifferenceState();

        /// <summary>
        /// Returned as a set, so equal transitions are held only once.
        /// </summary>
        HashSet<IApplicationStateTransitionsWrapper> GetPossibleTransitions();
    }
}
