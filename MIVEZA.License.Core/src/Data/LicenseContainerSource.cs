/*
 * Container sources; Cms is an alias sharing Local's value zero.
 */
namespace MIVEZA.License.Core.Data
{
    public enum LicenseContainerSource
    {
        Local,
        LocalAreaNetwork,
        Online,
        File,
        Cms = Local
    }
}
