namespace MIVEZA.TreeView
{
	/// <summary>
	/// COM-visible interface of <see cref="ColumnStyle"/>; nothing calls members through it.
	/// </summary>
	public interface IColumnStyle
	{
	}
}
