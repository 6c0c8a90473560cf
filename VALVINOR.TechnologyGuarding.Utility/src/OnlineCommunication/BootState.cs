/*
 * Boot and run states as fixed integers, grouped into numeric ranges.
 */
namespace VALVINOR.TechnologyGuarding.Utility.OnlineCommunication
{
    public enum BootState
    {
        Routed    = -3,
        Error     = -2,
        Undefined = -1,
        Offline   =  0,
        BootAR    =  1,
        Diagnose  =  2,
        Service   =  3,
        Run       =  4,
        StartUp   = 10,
        Firmware  = 20,
        InitUp    = 30,
        Ready     = 40,
        /// <summary>
        /// Each Ready variant is 40 plus its matching mode value; for example, ReadyRun 44 is 40
        /// plus Run 4.
        /// </summary>
        ReadyBoot = 41,
        ReadyDiagnose = 42,
        ReadyService = 43,
        ReadyRun = 44,
        Stop = 45
    }
}
