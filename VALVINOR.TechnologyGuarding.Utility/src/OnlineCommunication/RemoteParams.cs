/*
 * Pairs a remote address with a port number, both set by the constructor and changeable
 * afterwards.
 */
using System;

namespace VALVINOR.TechnologyGuarding.Utility.OnlineCommunication
{
    public class RemoteParams
    {
        /// <summary>
        /// Nothing is checked, so a null address or a negative port is stored as given.
        /// </summary>
        public RemoteParams(string strRemoteAddress, int nPortNumber)
        {
            RemoteAddress = strRemoteAddress;
            PortNumber = nPortNumber;
        }

        public String RemoteAddress
        {
            get;
            set;
        }

        public int PortNumber
        {
            get;
            set;
        }
    }
}
