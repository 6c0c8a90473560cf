using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;


namespace VALVINOR.OPC.Monitor.Auxiliaries
{
	///<summary>
	///A designer class for drawing a horizontal or vertical 3d bar
	///</summary>
	public class Line : Control
	{
		private const int DEFAULT_LENGTH = 50;
		private const int MIN_LENGTH     = 10;
		private const int HEIGHT         = 2;

		private E_DrawingDirection drawingDirection = E_DrawingDirection.Horizontal ;

		///<summary>
		///Default constructor
		///</summary>
		public Line()
		{
			// The setters below ignore the passed size and apply fixed limits from the current
			// direction, so passing zero only triggers that recalculation.
			MinimumSize = new Size(0, 0);
			MaximumSize = new Size(0, 0);
		}

		///<summary>
		///Gets or sets the drawing direction of the 3d bar
		///</summary>
		[Description("draw the 3d bar vertical or horizontal")]
			[DefaultValue(E_DrawingDirection.Horizontal)]
		public E_DrawingDirection DrawingDirection
		{
			get
			{
				return drawingDirection;
			}
			set
			{
				if (value != drawingDirection) 
				{
					drawingDirection = value;
					// The limits are reset before Size is set, so the new default size is not
					// clamped by the limits of the old direction.
					MinimumSize = new Size(0, 0);
					MaximumSize = new Size(0, 0);
					Size        = drawingDirection == E_DrawingDirection.Horizontal ? 
						new Size(DEFAULT_LENGTH, HEIGHT) : new Size(HEIGHT, DEFAULT_LENGTH); 
					Invalidate();
				}
			}
		}

		///<summary>
		///Defines the minimum size the control can be resized to
		///</summary>
		public override Size MinimumSize
		{
			get
			{
				return base.MinimumSize;
			}
			set
			{
				// The bar's thickness is fixed at HEIGHT, and its length may not shrink below
				// MIN_LENGTH; a horizontal bar gets a minimum of 10 by 2.
				value.Height = drawingDirection == E_DrawingDirection.Horizontal ? HEIGHT : MIN_LENGTH;
				value.Width  = drawingDirection == E_DrawingDirection.Horizontal ? MIN_LENGTH : HEIGHT;
				base.MinimumSize = value;
			}
		}

		///<summary>
		///Defines the maximum size the control can be resized to
		///</summary>
		public override Size MaximumSize
		{
			get
			{
				return base.MaximumSize;
			}
			set
			{
				// A zero maximum leaves the length unbounded while the thickness stays fixed at
				// HEIGHT.
				value.Height = drawingDirection == E_DrawingDirection.Horizontal ? HEIGHT : 0;
				value.Width  = drawingDirection == E_DrawingDirection.Horizontal ? 0 : HEIGHT;
				base.MaximumSize = value;
			}
		}

		///<summary>
		///Size of the control
		///</summary>
		protected override Size DefaultSize
		{
			get
			{
				if (drawingDirection == E_DrawingDirection.Horizontal)
				{
					return new Size(DEFAULT_LENGTH,HEIGHT);
				}
				else
				{
					return new Size(HEIGHT, DEFAULT_LENGTH);
				}
			}
		}

		///<summary>
		///Draws the control
		///</summary>
		///<param name="e">OnPaintEvents</summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (!this.IsDisposed)
			{
				// The bar is drawn into a full-size bitmap, and only the clip rectangle is copied
				// to the screen.
				Image      Bitmap = new Bitmap(Width, Height);
				Graphics   Draw   = Graphics.FromImage(Bitmap);
				SolidBrush Dark   = new SolidBrush(SystemColors.ControlDark);
				Pen        LinDrk = new Pen(Dark);
				SolidBrush Light  = new SolidBrush(SystemColors.ControlLightLight);
				Pen        LinLgt = new Pen(Light);

				if (drawingDirection == E_DrawingDirection.Horizontal)
				{
					// The dark line above the light one gives the bar a sunken 3D look; both lines
					// together fill the 2-pixel thickness.
					Draw.DrawLine(LinDrk, 0, 0, Width, 0);
					Draw.DrawLine(LinLgt, 0, 1, Width, 1);
				}
				else
				{
					Draw.DrawLine(LinDrk, 0, 0, 0, Height);
					Draw.DrawLine(LinLgt, 1, 0, 1, Height);
				}
				e.Graphics.DrawImage(Bitmap, e.ClipRectangle.X, e.ClipRectangle.Y, e.ClipRectangle, GraphicsUnit.Pixel);

				LinDrk.Dispose();
				Dark.Dispose();
				LinLgt.Dispose();
				Light.Dispose();
				Bitmap.Dispose();
				Draw.Dispose();
			}
			base.OnPaint(e);
		}

		/// <summary>
		/// Defines the possible drawing directions
		/// </summary>
		public enum E_DrawingDirection
		{
			/// <summary>
			/// The 3d line should be drawn across the x axis
			/// </summary>
			Horizontal,
			/// <summary>
			/// The 3d line should be drawn across the y axis
			/// </summary>
			Vertical
		};
	}
}
