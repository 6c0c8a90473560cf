/*
 * Three line choices with fixed values 0 to 2, including Automatic_ANSL_INA.
 */
namespace VALVINOR.TechnologyGuarding.Utility.OnlineCommunication
{
    public enum PviLine
    {
        INA = 0,
        ANSL = 1,
        Automatic_ANSL_INA = 2
    }
}
