using System.Collections.Generic;

namespace MIVEZA.CPUInstaller
{
    public partial class InstallationTarget
    {
        /// <summary>Formats the controller's storage through its disk service.</summary>
        public virtual void Format()
        {
            ttServiceHandler.Format();
        }

        /// <summary>Partitions the controller's storage as given, through its disk service.</summary>
        public virtual void Partition(IList<IPartitionInfoWrapper> desiredPartitionLayout)
        {
            ttServiceHandler.Partition(desiredPartitionLayout);
        }
    }
}
