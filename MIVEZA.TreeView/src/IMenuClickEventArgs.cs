namespace MIVEZA.TreeView
{
	/// <summary>
	/// COM-visible interface of <see cref="MenuClickEventArgs"/>; nothing calls members through it.
	/// </summary>
	public interface IMenuClickEventArgs
	{
	}
}
