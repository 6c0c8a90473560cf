/*
 * A Windows Forms user control that pairs a borderless text box with a browse button docked to its
 * right. A click on the button, or the Down key in the text box (also Space when spaces are
 * disallowed), sends the message given to Init to the window given there through SendMessage.
 * Nothing is sent until Init has stored a non-zero handle and message. Text, colours and editing
 * commands go to the inner text box, and each interface member delegates to the matching public
 * member.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MIVEZA.Forms
{
	[Guid("AEE48423-A772-4aec-933B-D60E4A93FD99")]
	[ClassInterface(ClassInterfaceType.None)]
	public class BrowseTextBox : UserControl, IBrowseTextBox, ITreeViewCell
	{
			[DllImport("User32.dll")]
			public static extern uint SendMessage(uint hwnd, uint wMsg, uint wParam, uint lParam);
	
		#region Fields
			
		protected IntPtr windowHandle = IntPtr.Zero;									// call SendMessage on this window
		protected int message;															// the ID of the message to send
		/// <summary>
		/// Defaults to true, so Space types a normal character until AllowSpace is set to false.
		/// </summary>
		protected bool allowSpace = true;
		
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.TextBox textBox;
		#endregion Fields
		
		#region Construction
		public BrowseTextBox()
		{
			// Must run before the next line, because the button and its resource image are created
			// here; the cast assumes that image is a Bitmap.
			InitializeComponent();
			((Bitmap)browseButton.Image).MakeTransparent();
		}
		
		public BrowseTextBox( AutoCompleteSource autoCompleteSource, AutoCompleteMode autoCompleteMode, AutoCompleteStringCollection autoCompleteCustomSource )
		{
			InitializeComponent();
			((Bitmap)browseButton.Image).MakeTransparent();
			
			// init textbox:
			TextBox.AutoCompleteSource = autoCompleteSource;
			TextBox.AutoCompleteMode = autoCompleteMode;
			TextBox.AutoCompleteCustomSource = autoCompleteCustomSource;
		}
		
		/// <summary>
		/// Both values are checked again at click time, so a control whose Init was never called
		/// ignores button clicks.
		/// </summary>
		public void Init( IntPtr handle, int msg )
		{
			if (handle == IntPtr.Zero)
				throw new ArgumentNullException("handle");
			if (msg == 0)
				throw new ArgumentOutOfRangeException("msg");
			
			windowHandle = handle;
			message = msg;
		}
		#endregion Construction
		
		#region Event handlers
		private void OnTextKeyDown(object sender, KeyEventArgs e) 
		{
			// Raises this control's own KeyDown first, so a subscriber that sets Handled
			// suppresses the emulated click.
			OnKeyDown(e); 
			if (!e.Handled && browseButton.Enabled)
			{
				// Emulate button click because listbox inside textbox lost it's functionality. 
				if (((!AllowSpace) && (e.KeyData == Keys.Space)) || (e.KeyData == Keys.Down))
				{
					browseButton.PerformClick();
					e.Handled = true;
				}
			}
		}
		
		protected void OnTextBoxKeyPress( object sender, KeyPressEventArgs e )
		{
			// Dropping the character here keeps spaces out of the text whenever AllowSpace is
			// false, even while the button is disabled and OnTextKeyDown fires no click.
			if ((!AllowSpace) && (e.KeyChar == (char)Keys.Space))
			{
				e.Handled = true;
			}
		}
		#endregion Event Handlers
		
		
		#region Properties
		
		public Button BrowseButton
		{
			get { return this.browseButton; }
		}
		
		public TextBox TextBox
		{
			get { return this.textBox; }
		}
		
		/// <summary>
		/// The UserControl keeps no text of its own; both reads and writes go to the inner text
		/// box.
		/// </summary>
		public override string Text
		{
			get
			{
				return this.textBox.Text;
			}
			set
			{
				this.textBox.Text = value;
			}
		}
		
		string IBrowseTextBox.Text
		{
			get
			{
				return Text;
			}
			set
			{
				Text = value;
			}
		}
		
		string ITreeViewCell.Text
		{
			get
			{
				return Text;
			}
			set
			{
				Text = value;
			}
		}
		
		[System.ComponentModel.Description("True, if space characters are allowed. Else, pressing the space button performs a click on the browse button.")]
		public bool AllowSpace 
		{
			get 
			{ 
				return allowSpace; 
			} 
			set 
			{ 
				allowSpace = value; 
			} 
		}
		
		bool IBrowseTextBox.AllowSpace 
		{
			get 
			{ 
				return AllowSpace; 
			} 
			set 
			{ 
				AllowSpace = value; 
			} 
		}
		
		HorizontalAlignment ITreeViewCell.TextAlign
		{
			set
			{
				if(textBox != null) textBox.TextAlign = value;
			}
		}
		
		int ITreeViewCell.SelectionLength
		{
			get
			{
				if(textBox == null) return 0;
				return textBox.SelectionLength;
			}
		}
		
		#endregion Properties
		
		// Overrides'
		protected override void OnBackColorChanged( EventArgs e )
		{
			base.OnBackColorChanged( e );
			// Copies the colour to the borderless text box so it blends with the control; this is
			// also how ButtonEnabled's background change reaches the text.
			textBox.BackColor = BackColor;
		}
		
		protected override void OnForeColorChanged( EventArgs e )
		{
			base.OnForeColorChanged( e );
			textBox.ForeColor = ForeColor;
		}

		// Event handlers
		private void OnBrowseButtonClick(object sender, System.EventArgs e)
		{
			if ((windowHandle != IntPtr.Zero) && (message != 0))
				SendMessage( (uint)(int)windowHandle, (uint)message, 0, 0 );
		}

		/// <summary>
		/// Turns the button. This function is kept to be downwards compatible.
		/// </summary>
		public bool ButtonEnabled
		{
			get { return this.Enabled; }
			// Enables or disables the whole control, not only the button, and sets a matching
			// background that OnBackColorChanged passes on to the text box.
			set 
			{
				if(value)
				{
					// Colorize the background of this control to highlight it
					this.Enabled = true;
					this.BackColor = SystemColors.Window;
				}
				else
				{
					this.Enabled = false;
					this.BackColor = SystemColors.Control;
				}
			}
		}
		
		public void Copy()
		{
			if(textBox != null) textBox.Copy();
		}

		public void Cut()
		{
			if(textBox != null) textBox.Cut();
		}

		public void Paste()
		{
			if(textBox != null) textBox.Paste();
		}

		public ContextMenu GetContextMenu()
		{
			if(textBox == null) return null;
			// Creates and attaches an empty menu on the first call, so later calls return that
			// same instance.
			return textBox.ContextMenu ?? (textBox.ContextMenu = new System.Windows.Forms.ContextMenu());
		}

		public void SelectAll()
		{
			if (textBox != null)
				textBox.SelectAll();
		}

		public void Select( int start, int length )
		{
			if (textBox != null)
				textBox.Select(start,length);
		}
		
		/// <summary>
		/// Deletes the selection, or the character after the caret when nothing is selected. For
		/// example, "abcd" with the caret at 1 becomes "acd". With the caret at 4, 4+1 exceeds the
		/// length and nothing changes. Empty text with no selection matches the all-selected case
		/// and is cleared.
		/// </summary>
		public void DeleteSelection()
		{
			if(textBox == null) return;
			int length = textBox.SelectionLength;
			if(length == textBox.TextLength)
			{	// all is selected
				textBox.Clear();
				return;
			}

			int selStart = textBox.SelectionStart;
			String txt1 = textBox.Text.Substring(0, selStart);
			if(length == 0) length ++;	// nothing is selected, we need the character at the caret
			if(selStart+length > textBox.TextLength) return;	// no such character (?)
			String txt2 = textBox.Text.Substring(selStart+length);
			textBox.Text = txt1 + txt2;
			// Puts the caret back where the removed text began.
			textBox.SelectionStart = selStart;
		}
		
		#region Code auto generated by Windows Forms Designer
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowseTextBox));
			this.textBox = new System.Windows.Forms.TextBox();
			this.browseButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textBox
			// 
			this.textBox.BackColor = System.Drawing.SystemColors.Control;
			this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.textBox.Location = new System.Drawing.Point(0, 0);
			this.textBox.Name = "textBox";
			this.textBox.Size = new System.Drawing.Size(132, 13);
			this.textBox.TabIndex = 0;
			this.textBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnTextKeyDown);
			this.textBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTextBoxKeyPress);
			// 
			// browseButton
			// 
			this.browseButton.BackColor = System.Drawing.SystemColors.Control;
			this.browseButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.browseButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseButton.Image = ((System.Drawing.Image)(resources.GetObject("browseButton.Image")));
			this.browseButton.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.browseButton.Location = new System.Drawing.Point(132, 0);
			this.browseButton.Name = "browseButton";
			this.browseButton.Size = new System.Drawing.Size(20, 20);
			this.browseButton.TabIndex = 1;
			this.browseButton.UseVisualStyleBackColor = false;
			this.browseButton.Click += new System.EventHandler(this.OnBrowseButtonClick);
			// 
			// BrowseTextBox
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.textBox);
			this.Controls.Add(this.browseButton);
			this.Name = "BrowseTextBox";
			this.Size = new System.Drawing.Size(152, 20);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
