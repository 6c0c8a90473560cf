/*
 * Holds optional proxy credentials: a domain, a user name and a password, each null until
 * assigned.
 */
namespace MIVEZA.License.UI
{
    #pragma warning disable S1450 // Remove this field and declare it as a local variable in the relevant methods.
    #pragma warning disable S3459 // Remove this useless object initialization when declaring.
    internal class ProxySettings
    {
        public string Domain { get; set; } = null;

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
