using System.Runtime.InteropServices;

namespace MIVEZA.TreeView
{
	/// <summary>
	/// Returns the search result of the <see cref="M:MIVEZA.TreeView.Control.Find" /> method.
	/// </summary>
	/// <see cref="M:MIVEZA.TreeView.Control.Find" />
	/// <seealso cref="M:MIVEZA.TreeView.Control.FindNext" />
	[ClassInterface(ClassInterfaceType.None)]
	public class FindResult
	{
		private string cellText;
		/// <summary>
		/// Line and column are stored exactly as passed; this class neither checks nor changes
		/// them.
		/// </summary>
		private int line, column;

		/// <summary>
		/// Initializes a new instance of the <b>FindResult</b> class.
		/// </summary>
		/// <param name="cellText">The cell text of the found node.</param>
		/// <param name="line">The line number of the found node.</param>
		/// <param name="column">The column number of the found node.</param>
		public FindResult(string cellText, int line, int column)
		{
			this.cellText = cellText;
			this.line = line;
			this.column = column;
		}

		/// <summary>
		/// Gets the cell text of a FindResult.
		/// </summary>
		public string CellText {
			get {return cellText; }
		}
		
		/// <summary>
		/// Gets the line number of a FindResult.
		/// </summary>
		public int Line {
			get {return line; }
		}
		
		/// <summary>
		/// Gets the column number of a FindResult.
		/// </summary>
		public int Column {
			get {return column; }
		} 
	}
}
