/*
 * Contract for types that can supply a CPUInstallerMessage on request.
 */
using VALVINOR.AN.PviServices;

namespace MIVEZA.CPUInstaller
{
    public interface StateInfo
    {
        CPUInstallerMessage GetMessage();
    }
}
