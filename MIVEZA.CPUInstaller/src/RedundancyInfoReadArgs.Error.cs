using System.Collections.Generic;

namespace MIVEZA.CPUInstaller
{
    public partial class RedundancyInfoReadArgs
    {
        /// <summary>The outcome of a redundancy read that carries only its PVI error code (0: read).</summary>
        public RedundancyInfoReadArgs(int errorCode)
        {
            redInfoString = new Dictionary<string, string> { { "ErrorCode", errorCode.ToString() } };
        }
    }
}
