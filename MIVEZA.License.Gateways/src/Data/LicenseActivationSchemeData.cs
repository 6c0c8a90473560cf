/*
 * Holds four settable string properties describing a license activation scheme; it has no logic.
 */
using System;

namespace MIVEZA.License.Gateways.Data
{
  public class LicenseActivationSchemeData
  {
    public string ActivationMethod { get; set; }
    public string CmActId { get; set; }
    public string Name { get; set; }
    public string OperatingSystem { get; set; }
  }
}
