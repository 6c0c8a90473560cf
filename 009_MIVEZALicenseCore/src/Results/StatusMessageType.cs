namespace MIVEZA.License.Core.Results {
	/// <summary>
	/// Error is value 0, so an unset status defaults to Error.
	/// </summary>
	public enum StatusMessageType { Error, Warning, Info }
}
