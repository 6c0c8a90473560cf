namespace MIVEZA.TreeView
{
	/// <summary>
	/// COM-visible interface of <see cref="EditEventArgs"/>; nothing calls members through it.
	/// </summary>
	public interface IEditEventArgs
	{
	}
}
