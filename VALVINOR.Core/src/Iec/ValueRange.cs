using System;
using VALVINOR.Core.Iec.Resources;

namespace VALVINOR.Core.Iec
{
	/// <summary>
	/// Defines a minimum and maximum range for a value.
	/// </summary>
	[System.ComponentModel.ImmutableObject(true)]
	public sealed class ValueRange : ICloneable
	{
		#region Fields

		/// <summary>
		/// Minus one only fills the field until a bound is set; the IsLowerBoundNumeric and
		/// IsUpperBoundNumeric flags, not this value, tell whether a bound exists.
		/// </summary>
		private double lowerBound = -1;
		private double upperBound = -1;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets a value indicating whether this instance has a lower bound.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance has a lower bound; otherwise, <c>false</c>.
		/// </value>
		public bool IsLowerBoundNumeric
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the lower bound of the range.
		/// </summary>
		/// <value>
		/// The lower bound.
		/// </value>
		public double LowerBound
		{
			get
			{
				return lowerBound;
			}

			set
			{
				// Setting a numeric bound always marks it as numeric; the flag cannot be cleared
				// again from outside.
				IsLowerBoundNumeric = true;
				lowerBound = value;
			}
		}

		/// <summary>
		/// Gets or sets the lower bound as string.
		/// </summary>
		/// <value>
		/// The lower bound string.
		/// </value>
		public string LowerBoundString
		{
			get;
			set;
		}

		/// <summary>
		/// Gets a value indicating whether this instance has a upper bound.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance has a upper bound; otherwise, <c>false</c>.
		/// </value>
		public bool IsUpperBoundNumeric
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the upper bound of the range.
		/// </summary>
		/// <value>
		/// The upper bound.
		/// </value>
		public double UpperBound
		{
			get
			{
				return upperBound;
			}

			set
			{
				IsUpperBoundNumeric = true;
				upperBound = value;
			}
		}

		/// <summary>
		/// Gets or sets the upper bound as string.
		/// </summary>
		/// <value>
		/// The upper bound string.
		/// </value>
		public string UpperBoundString
		{
			get;
			set;
		}

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ValueRange"/> class.
		/// </summary>
		public ValueRange()
		{
			// A new range has no numeric bounds and empty bound texts.
			IsLowerBoundNumeric = false;
			LowerBoundString = string.Empty;
			IsUpperBoundNumeric = false;
			UpperBoundString = string.Empty;
		}

		#endregion Constructors

		#region Implements ICloneable

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// In this initializer the bound fields are copied directly, so the LowerBound and
			// UpperBound setters do not run and the copied flags stay as they are.
			ValueRange range = new ValueRange()
			{
				IsLowerBoundNumeric = this.IsLowerBoundNumeric,
				lowerBound = this.lowerBound,
				LowerBoundString = this.LowerBoundString,
				IsUpperBoundNumeric = this.IsUpperBoundNumeric,
				upperBound = this.upperBound,
				UpperBoundString = this.UpperBoundString
			};
			return range;
		}

		#endregion Implements ICloneable
	}
}
