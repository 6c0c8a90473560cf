using System.Runtime.InteropServices;


namespace VALVINOR.TechnologyGuarding.Utility.Enums
{
	/// <summary>
	/// Specifies the type of target.
	/// </summary>
	[ComVisible(true)]
	public enum TargetType
	{
		/// <summary>
		/// None TargetType
		/// </summary>
		None = 0,

		/// <summary>
		/// SG3
		/// </summary>
		SG3 = 1,

		/// <summary>
		/// SG4
		/// </summary>
		SG4 = 2,

		/// <summary>
		/// SGC
		/// </summary>
		SGC = 3
	}
}
