/*
 * Blink colors: None is zero, then Green, Red and Switch count up from it.
 */
namespace MIVEZA.License.Core.Data
{
    public enum LicenseContainerBlinkColor
    {
        None = 0,
        Green,
        Red,
        Switch
    }
}
