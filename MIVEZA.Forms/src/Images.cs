using System.Drawing;

namespace MIVEZA.Forms
{
	/// <summary>
	/// The pictures of the file replace dialog: the system's question, warning and information icons.
	/// </summary>
	internal static class Images
	{
		internal static Image Confirm
		{
			get { return SystemIcons.Question.ToBitmap(); }
		}

		internal static Image Replace
		{
			get { return SystemIcons.Warning.ToBitmap(); }
		}

		internal static Image Merge
		{
			get { return SystemIcons.Information.ToBitmap(); }
		}
	}
}
