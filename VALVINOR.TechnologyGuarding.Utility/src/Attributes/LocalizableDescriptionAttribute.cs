/*
 * Provides a DescriptionAttribute whose constructor text serves as a resource key, not as final
 * text. The first read of Description looks that key up through the static ResourceManager and
 * Culture properties of the supplied resources type, found by reflection. The result then replaces
 * the stored value.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;


namespace VALVINOR.TechnologyGuarding.Utility.Attributes
{
	[AttributeUsage(
		AttributeTargets.All, Inherited = false, AllowMultiple = true)]
	public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
	{
		#region Field

		/// <summary>
		/// Read by reflection on the first Description read, and never read again after that.
		/// </summary>
		private readonly System.Type _resourcesType;
		private bool _isLocalized = false;

		#endregion


		#region Properties

		public override string Description
		{
			get
			{
				if (!this._isLocalized)
				{
					// The binding flags include NonPublic, so a resource class with internal
					// static members still works.
					ResourceManager resourceManager = this._resourcesType.InvokeMember(
						"ResourceManager",
						System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
						null, null, new object[0]) as ResourceManager;

					CultureInfo cultureInfo = this._resourcesType.InvokeMember(
						"Culture",
						System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, null, new object[0])
						as CultureInfo;

					// The flag is set before the lookup, so a missing ResourceManager is never
					// retried and the key is returned as the text. If key "K" maps to "Text", the
					// first read stores "Text" and every later read returns it with no lookup.
					this._isLocalized = true;

					if (resourceManager != null)
					{
						this.DescriptionValue = resourceManager.GetString(
							this.DescriptionValue, cultureInfo);
					}
				}

				return this.DescriptionValue;
			}
		}

		#endregion


		#region Constructor

		public LocalizableDescriptionAttribute(string description, System.Type resourcesType)
			: base(description)
		{
			this._resourcesType = resourcesType;
		}

		#endregion
	}
}
