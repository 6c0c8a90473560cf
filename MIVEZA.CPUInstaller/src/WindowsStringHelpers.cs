/*
 * Declares an empty public class with only a parameterless constructor.
 */
namespace MIVEZA.CPUInstaller
{
    public unsafe class WindowsStringHelpers
    {
        public WindowsStringHelpers()
        {
        }
    }
}
