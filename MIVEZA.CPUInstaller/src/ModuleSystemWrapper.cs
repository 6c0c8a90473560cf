/*
 * Three ordered constants, where NONE is 0 and the default value.
 */
using VALVINOR.AN.PviServices;

namespace MIVEZA.CPUInstaller
{
    public enum ModuleSystemWrapper
    {
        NONE, SAFE, NORMAL
    }
}
