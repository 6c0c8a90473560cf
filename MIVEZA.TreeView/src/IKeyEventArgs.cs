namespace MIVEZA.TreeView
{
	/// <summary>
	/// COM-visible interface of <see cref="KeyEventArgs"/>; nothing calls members through it.
	/// </summary>
	public interface IKeyEventArgs
	{
	}
}
