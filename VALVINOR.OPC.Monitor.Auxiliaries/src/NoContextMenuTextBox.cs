using System.Windows.Forms;

namespace VALVINOR.OPC.Monitor.Auxiliaries
{
	///<summary>
	///Defines an own textbox class without a default context menu (necessary because we get a lot of dull flimmering
	///on Windows XP with the default context menu)
	///</summary>
	public class NoContextMenuTextBox : TextBox
	{
		/// <summary>
		/// The context menu message is handled here and never reaches the base TextBox, so the
		/// standard menu does not open.
		/// </summary>
		private const int WM_CONTEXTMENU = 0x007b;

		///<summary>
		///Announces that the user right-clicked the textbox
		///</summary>
		public event MouseEventHandler RightClick;

		///<summary>
		///Creates the eventargs for the RightClick event and notifies the subscribing event handlers
		///</summary>
		///<param name="X">X coordinate</param>
		///<param name="Y">Y coordinate</param>
		private void RaiseRightClick(int X, int Y)
		{
			if (RightClick != null)
			{
				MouseEventArgs e;
				e = new MouseEventArgs(MouseButtons.Right, 1, X, Y, 0);
				RightClick(this, e);
			}
		}

		///<summary>
		///Gets the events the textbox can handle
		///</summary>
		///<param name="m">Windows event</summary>
		protected override void WndProc (ref Message m)
		{
			switch(m.Msg)
			{
				case WM_CONTEXTMENU:
				{
					// The low word holds X and the high word holds Y, both in screen coordinates.
					int Coordinate    = m.LParam.ToInt32();
					int XCoordinate   = Coordinate & 0xFFFF;
					// The sign-extending shift turns a high word of 0xFFFF into -1, the value sent
					// when the menu key is used instead of the mouse.
					int YCoordinate   = (Coordinate & unchecked((int)0xFFFF0000)) >> 16;
					RaiseRightClick(XCoordinate, YCoordinate);
					break;
				}
				default:
				{
					base.WndProc (ref m);
					break;
				}
			}
		}
	}
}
