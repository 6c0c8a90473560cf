namespace VALVINOR.OPC.Monitor.Auxiliaries
{
    /// <summary>
    /// The interface definition of a foundation object.
    ///
    /// The foundation object represents the level of COM/DCOM initialization.
    /// The current state of initialization is saved and handled.
    /// </summary>
    public interface IFoundation
    {
        /// <summary>
        /// Returns the last occured exception object.
        /// </summary>
        System.Exception LastOccuredException { get; }

        /// <summary>
        /// Initializes COM for this application.
        /// </summary>
        /// <returns>
        /// Result of the COM initialization.
        /// </returns>
        bool Init();

        /// <summary>
        /// Uninitializes COM for this application.
        /// </summary>
        bool Deinit();
    }
}
