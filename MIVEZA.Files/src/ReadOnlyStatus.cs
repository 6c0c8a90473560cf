/*
 * Three-state enum whose default value, zero, is None.
 */
namespace MIVEZA.Files
{
	public enum ReadOnlyStatus
	{
		None,
		All,
		Several,
	}
}
