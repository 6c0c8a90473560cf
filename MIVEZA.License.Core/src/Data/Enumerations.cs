using System;

namespace MIVEZA.License.Core.Data
{
	/// <summary>
	/// Describes the different types of licence restriction methods available
	/// for licensing a product.
	/// </summary>
	public enum RestrictionType
	{
		/// <summary>
		/// Unknown restriction type.
		/// </summary>
		None = 0,
		/// <summary>
		/// Normal restriction which uses one complete container entry
		/// for one restriction level count.
		/// </summary>
		Normal,
		/// <summary>
		/// Dual use restriction which allow you to span a 
		/// single complete container entry to restrict the licence
		/// on two restriction level containers.
		/// This type is mainly used for acopos motion axis licences.
		/// </summary>
		DualUse,
	}

	/// <summary>
	/// This emun describes the licensing category.
	/// </summary>
	public enum LicenseCategory
	{
		/// <summary>
		/// No category defined
		/// </summary>
		None = 0,
		/// <summary>
		/// Restriction level for infinitely usage
		/// </summary>
		Single,
		/// <summary>
		/// Restriction level for consumption
		/// </summary>
		Cpu
	}
}
