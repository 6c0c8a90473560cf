namespace MIVEZA.TreeView
{
	/// <summary>
	/// COM-visible interface of <see cref="ColumnEventArgs"/>; nothing calls members through it.
	/// </summary>
	public interface IColumnEventArgs
	{
	}
}
