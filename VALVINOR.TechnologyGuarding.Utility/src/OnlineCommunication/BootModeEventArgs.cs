namespace VALVINOR.TechnologyGuarding.Utility.OnlineCommunication
{
    using System;

    /// <summary>
    /// A change of a CPU's boot state, with the target type and runtime version where they are known.
    /// </summary>
    public class BootModeEventArgs : EventArgs
    {
        public BootModeEventArgs(string pName, string pAction, int pErrorCode, string pErrorText, BootState pBootState, string pTargetType, string pRuntimeVersion)
        {
            Name = pName;
            Action = pAction;
            ErrorCode = pErrorCode;
            ErrorText = pErrorText;
            BootState = pBootState;
            TargetType = pTargetType;
            RuntimeVersion = pRuntimeVersion;
        }

        public string Name { get; private set; }

        public string Action { get; private set; }

        public int ErrorCode { get; private set; }

        public string ErrorText { get; private set; }

        public BootState BootState { get; private set; }

        public string TargetType { get; private set; }

        public string RuntimeVersion { get; private set; }
    }
}
