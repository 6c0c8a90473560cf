/*
 * Carries what a gateway call reports back: a numeric return code and error text, plus
 * application, function and version strings.
 */
namespace MIVEZA.License.Gateways.Data
{
    public class GatewayReturnMessageData
    {
        public string Application { get; set; }

        public string ErrorText { get; set; }
        
        public string Function { get; set; }
      
        public int ReturnCode { get; set; }
     
        public string Version { get; set; }
    }
}
