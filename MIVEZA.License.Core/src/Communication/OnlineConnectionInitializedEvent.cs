/*
 * Delegate signature for handlers receiving a sender and OnlineConnectionInitializedEventArgs.
 */
namespace MIVEZA.License.Core.Communication
{
    public delegate void OnlineConnectionInitializedEvent(object sender, OnlineConnectionInitializedEventArgs eventArgs);
}
