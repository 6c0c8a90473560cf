using System.Web;

namespace MIVEZA.License.Gateways.Parameters
{
    /// <summary>
    ///     Holds the parameters for a JSON gateway call to getCustomerId.
    /// </summary>
    public class GetCustomerIdParameters : BaseParameters
    {
        /// <summary>
        ///     Initializes a new instance of the GetCustomerIdParameters class.
        /// </summary>
        /// <param name="url">The base url of the gateway.</param>
        /// <param name="username">The username to identify a customer.</param>
        /// <param name="password">The password to identify a customer.</param>
        public GetCustomerIdParameters(string url, string username, string password)
        {
            Username    = username;
            // Only the password is URL-encoded; the username is sent as given.
            Password    = HttpUtility.UrlEncode(password);
            Query       = $@"username={Username}&userpasswd={Password}";
            Url         = $@"{url.TrimEnd('/')}/{Constants.Gateways.GetCustomerIdGateway}";
        }

        /// <summary>
        ///     Returns the password.
        /// </summary>
        protected string Password { get; }

        /// <summary>
        ///     Returns the username.
        /// </summary>
        protected string Username { get; }
    }
}
