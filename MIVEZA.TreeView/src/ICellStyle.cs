namespace MIVEZA.TreeView
{
	/// <summary>
	/// COM-visible interface of <see cref="CellStyle"/>; nothing calls members through it.
	/// </summary>
	public interface ICellStyle
	{
	}
}
