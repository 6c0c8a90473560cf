/*
 * Delegate shape for handlers that take a sender and BootModeEventArgs.
 */
namespace VALVINOR.TechnologyGuarding.Utility.OnlineCommunication
{
    public delegate void BootModeEventHandler(object pSender, BootModeEventArgs pEventArgs);
}
