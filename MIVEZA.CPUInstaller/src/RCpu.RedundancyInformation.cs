using System.Net;
using System.Threading;
using VALVINOR.AN.PviServices;

namespace MIVEZA.CPUInstaller
{
    public partial class RCpu
    {
        /// <summary>
        /// Reads the CPU's redundancy information and waits for it: whether this CPU is the active one, its partner's
        /// address and link, whether the active CPU can be switched and whether the pair is synchronised. The
        /// information is valid when it was read; with reportInformation, RedundancyInfoRead then carries it readably.
        /// </summary>
        public virtual void UpdateRedundancyInformations(bool reportInformation)
        {
            redundancyInfoReady = new AutoResetEvent(false);
            redundancyInfoReadError = new AutoResetEvent(false);
            cancelationPendingEvent.Reset();
            cpu.RedundancyInfoRead += SetRedundancyInfoReady;
            try
            {
                if (cpu.ReadRedundancyInfo() != 0
                    || WaitHandle.WaitAny(new WaitHandle[] { redundancyInfoReady, redundancyInfoReadError, cancelationPendingEvent }) != 0)
                    return;
            }
            finally
            {
                cpu.RedundancyInfoRead -= SetRedundancyInfoReady;
            }

            RedundancyInformation information = cpu.RedundancyInformationStruct;
            IpConfigurations addresses = information.IpConfigurations;
            lock (redundancyInfoLock)
            {
                IPAddress partner = null;
                bool partnerKnown = addresses != null && addresses.Partner != null && IPAddress.TryParse(addresses.Partner.IpAdress, out partner);
                this.partnerIPAddress = partner;
                this.partnerCPUInfosComplete = partnerKnown;
                this.rLinkUplink = information.CpuRedundancyLink && partnerKnown;
                this.isActive = addresses != null && addresses.Active != null && addresses.Local != null && addresses.Active.IpAdress == addresses.Local.IpAdress;
                this.bumpines = (RedundancySwitchPossibility)information.CpuRedundancySwitchState;
                this.CpuInSync = information.SynchronisationDone;
                this.redundancyInfoValid = true;
            }
            if (reportInformation)
                raise_RedundancyInfoRead(this, new RedundancyInfoReadArgs(information, partnerIPAddress));
        }
    }
}
