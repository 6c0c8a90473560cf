using VALVINOR.AN.PviServices;

namespace MIVEZA.CPUInstaller
{
    public abstract partial class SystemBase
    {
        /// <summary>Reads the application information of the CPU through an online target of its own.</summary>
        protected virtual AppInfo ReadApplicationInfoFromCPU(IInstallationTarget cpu)
        {
            using (var target = new OnlineTarget(cpu))
            {
                this.currentAppInfo = target.ReadApplicationInfoFromCPU();
                return this.currentAppInfo;
            }
        }

        protected void raise_UnexpectedPVIEvent(object sender, PviEventArgs args)
        {
            this.UnexpectedPVIEvent?.Invoke(sender, args);
        }
    }
}
