/*
 * Flag values naming the kind of license container, such as a stick or a software container.
 */
using System;

namespace MIVEZA.License.Core.Data
{
	[Flags]
	public enum LicenseContainerType
	{
		Unknown                  = 0x0,
		Stick                    = 0x1,
		SoftwareLicenseContainer = 0x2,
		All                      = 0x0
	}
}
