/*
 * Provides a DisplayNameAttribute whose constructor text is treated as a resource key. The first
 * read of DisplayName fetches the static ResourceManager and Culture properties of the supplied
 * resources type by reflection. It then replaces the stored key with the string found for the
 * current Culture, and caches that result for all later reads.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;


namespace VALVINOR.TechnologyGuarding.Utility.Attributes
{
	[AttributeUsage(
		AttributeTargets.All, Inherited = false, AllowMultiple = true)]
	public sealed class LocalizableDisplayNameAttribute : DisplayNameAttribute
	{
		#region Field

		private readonly System.Type _resourcesType;
		private bool _isLocalized = false;

		#endregion


		#region Properties

		public override string DisplayName
		{
			get
			{
				// A null Culture passed to GetString makes the lookup use the current UI culture.
				if (!this._isLocalized)
				{
					ResourceManager resourceManager = this._resourcesType.InvokeMember(
						"ResourceManager",
						System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
						null, null, new object[0]) as ResourceManager;

					CultureInfo cultureInfo = this._resourcesType.InvokeMember(
						"Culture",
						System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
						null, null, new object[0])
						as CultureInfo;

					// Marks localization as done even when no ResourceManager is found, so the
					// lookup runs at most once per attribute instance.
					this._isLocalized = true;

					if (resourceManager != null)
					{
						// Overwrites the key itself, so once a value is found the original key can
						// no longer be recovered from this instance.
						this.DisplayNameValue = resourceManager.GetString(this.DisplayNameValue, cultureInfo);
					}
				}

				return this.DisplayNameValue;
			}
		}

		#endregion


		#region Constructor

		public LocalizableDisplayNameAttribute(string displayName, System.Type resourcesType)
			: base(displayName)
		{
			this._resourcesType = resourcesType;
		}

		#endregion
	}
}
