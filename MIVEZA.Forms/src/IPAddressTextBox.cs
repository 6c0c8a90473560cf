/*
 * A user control that edits a dotted four-part address in four borderless text boxes on a bordered
 * panel, with three labels between them. Shared key handlers accept only digits that keep a field
 * within 0–255, or "*" when masked fields are on. They also move the caret across fields for
 * arrows, Home, End, Delete and Backspace, and send a synthetic Tab through SendKeys to advance
 * after a period, a numpad decimal or a third digit. The Text property joins the fields with dots
 * after trimming leading zeros, and SetAddress splits a dotted string back into them.
 * Whole-address selection is stored in the fields' HideSelection flags, and sendTabMessage is
 * cleared around each synthetic Tab so that the Tab does not set off another one.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.Globalization;

namespace MIVEZA.Forms
{	
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IPAddressTextBox : UserControl, ITreeViewCell
    {
        #region Wincontrols
        /// <summary>
        /// Holds all seven child controls, and its border is the visible border of the control
        /// because the BorderStyle property forwards to it.
        /// </summary>
        private System.Windows.Forms.Panel Panel1;
        private System.Windows.Forms.Label Label1;
        private System.Windows.Forms.Label Label2;
        private System.Windows.Forms.Label Label3;
        private System.Windows.Forms.TextBox txtField0;
        private System.Windows.Forms.TextBox txtField1;
        private System.Windows.Forms.TextBox txtField2;
        private System.Windows.Forms.TextBox txtField3;
        /// <summary>
        /// Errors are set on the control itself, so the icon stands for the whole address and not
        /// for one field.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// When true, a field may hold a single "*"; SetAddress, IsFieldValid and TextBoxKeyPress
        /// all read this flag.
        /// </summary>
        private bool allowMaskedFields = false;
      /// <summary>
      /// Read only by ValidateAddress, which then requires the last field to be a zero written with
      /// one to three digits.
      /// </summary>
      private bool lastField0 = false;
        /// <summary>
        /// Set while TextBoxKeyUp re-sends Escape, so the KeyUp raised by that synthetic Escape
        /// does not send another one.
        /// </summary>
        private bool sendingEscape = false;

        /// <summary>
        /// Each of the four fields gets the same eight handlers, so every handler must work out
        /// from sender which field raised it; positions and sizes come from the resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IPAddressTextBox));
            this.Label3 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.txtField2 = new System.Windows.Forms.TextBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.Panel1 = new System.Windows.Forms.Panel();
            this.txtField3 = new System.Windows.Forms.TextBox();
            this.txtField0 = new System.Windows.Forms.TextBox();
            this.txtField1 = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Label3
            // 
            resources.ApplyResources(this.Label3, "Label3");
            this.Label3.BackColor = System.Drawing.SystemColors.Window;
            this.Label3.Name = "Label3";
            // 
            // Label2
            // 
            resources.ApplyResources(this.Label2, "Label2");
            this.Label2.BackColor = System.Drawing.SystemColors.Window;
            this.Label2.Name = "Label2";
            // 
            // Label1
            // 
            resources.ApplyResources(this.Label1, "Label1");
            this.Label1.BackColor = System.Drawing.SystemColors.Window;
            this.Label1.Name = "Label1";
            // 
            // txtField2
            // 
            resources.ApplyResources(this.txtField2, "txtField2");
            this.txtField2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtField2.Name = "txtField2";
            this.txtField2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseButtonDown);
            this.txtField2.Leave += new System.EventHandler(this.TextBoxLostFocus);
            this.txtField2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TextBoxKeyUp);
            this.txtField2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxKeyPress);
            this.txtField2.Validated += new System.EventHandler(this.TextBoxValidated);
            this.txtField2.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            this.txtField2.TextChanged += new System.EventHandler(this.TextBoxTextChanged);
            this.txtField2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxKeyDown);
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // Panel1
            // 
            this.Panel1.BackColor = System.Drawing.SystemColors.Window;
            this.Panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Panel1.Controls.Add(this.Label1);
            this.Panel1.Controls.Add(this.Label3);
            this.Panel1.Controls.Add(this.Label2);
            this.Panel1.Controls.Add(this.txtField3);
            this.Panel1.Controls.Add(this.txtField0);
            this.Panel1.Controls.Add(this.txtField1);
            this.Panel1.Controls.Add(this.txtField2);
            resources.ApplyResources(this.Panel1, "Panel1");
            this.Panel1.Name = "Panel1";
            this.Panel1.Click += new System.EventHandler(this.Panel1_Click);
            this.Panel1.SizeChanged += new System.EventHandler(this.Panel1_SizeChanged);
            // 
            // txtField3
            // 
            resources.ApplyResources(this.txtField3, "txtField3");
            this.txtField3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtField3.Name = "txtField3";
            this.txtField3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseButtonDown);
            this.txtField3.Leave += new System.EventHandler(this.TextBoxLostFocus);
            this.txtField3.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TextBoxKeyUp);
            this.txtField3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxKeyPress);
            this.txtField3.Validated += new System.EventHandler(this.TextBoxValidated);
            this.txtField3.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            this.txtField3.TextChanged += new System.EventHandler(this.TextBoxTextChanged);
            this.txtField3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxKeyDown);
            // 
            // txtField0
            // 
            resources.ApplyResources(this.txtField0, "txtField0");
            this.txtField0.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtField0.Name = "txtField0";
            this.txtField0.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseButtonDown);
            this.txtField0.Leave += new System.EventHandler(this.TextBoxLostFocus);
            this.txtField0.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TextBoxKeyUp);
            this.txtField0.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxKeyPress);
            this.txtField0.Validated += new System.EventHandler(this.TextBoxValidated);
            this.txtField0.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            this.txtField0.TextChanged += new System.EventHandler(this.TextBoxTextChanged);
            this.txtField0.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxKeyDown);
            // 
            // txtField1
            // 
            resources.ApplyResources(this.txtField1, "txtField1");
            this.txtField1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtField1.Name = "txtField1";
            this.txtField1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseButtonDown);
            this.txtField1.Leave += new System.EventHandler(this.TextBoxLostFocus);
            this.txtField1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TextBoxKeyUp);
            this.txtField1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxKeyPress);
            this.txtField1.Validated += new System.EventHandler(this.TextBoxValidated);
            this.txtField1.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            this.txtField1.TextChanged += new System.EventHandler(this.TextBoxTextChanged);
            this.txtField1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxKeyDown);
            // 
            // IPAddressTextBox
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.Panel1);
            this.Name = "IPAddressTextBox";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.Panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Builds the child controls first, because ClearAddress writes to them and each write
        /// raises TextChanged, which validates and lays out.
        /// </summary>
        public IPAddressTextBox()
        {
            this.InitializeComponent();

            if (!this.DesignMode)
            {
                this.ClearAddress();
            }
        }

        /// <summary>
        /// The components container owns the error provider; the child controls are disposed
        /// through the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose (disposing);
        }

        /// <summary>
        /// Each assignment raises TextChanged, so each field is revalidated and laid out again in
        /// turn.
        /// </summary>
        public void ClearAddress()
        {
            this.txtField0.Text = string.Empty;
            this.txtField1.Text = string.Empty;
            this.txtField2.Text = string.Empty;
            this.txtField3.Text = string.Empty;
        }

        public System.Net.IPAddress GetIPAddress()
        {
            if (this.IsComplete)
            {
                try
                {
                    return IPAddress.Parse(this.Text);
                }
                catch
                { }
            }
            return null;
        }

        /// <summary>
        /// Hands the address's text form to the string overload.
        /// </summary>
        public bool SetAddress(System.Net.IPAddress ipAddress)
        {
            return this.SetAddress(ipAddress.ToString());
        }

        /// <summary>
        /// Split is capped at four parts, so "1.2.3.4.5" gives "4.5" as the last part, which fails
        /// to parse and leaves the last field unchanged. Fields are not cleared first, so a
        /// rejected or missing part keeps its old text: "10.x" sets only field 0. The method
        /// returns true in every case.
        /// </summary>
        public bool SetAddress(string ipAddress)
        {
            string[] arr = ipAddress.Split(".".ToCharArray(),4);
            for(int i=0; i<=3; i++)
            {
                if (arr.Length > i) 
                {
                    // -1 marks a part that int.Parse rejected, and that value fails the range test
                    // below.
                    int field = -1;
                    try
                    { field = int.Parse(arr[i]); }
                    catch{}
                    // The raw part is stored rather than the parsed number, so "007" stays "007"
                    // in the field until Text trims it.
                    if ((field != -1 && field >= 0 && field <= 255) || (allowMaskedFields && (arr[i] == "*")))
                    {
                        switch (i)
                        {
                            case 0: 
                                this.txtField0.Text = arr[i];
                                break;
                            case 1:
                                this.txtField1.Text = arr[i];
                                break;
                            case 2:
                                this.txtField2.Text = arr[i];
                                break;
                            case 3:
                                this.txtField3.Text = arr[i];
                                break;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// These selections show only while HideSelection is false, which the AllSelected setter
        /// turns off after calling this.
        /// </summary>
        public void SelectAllTexts()
        {
            txtField0.Select(0, txtField0.Text.Length);
            txtField1.Select(0, txtField1.Text.Length);
            txtField2.Select(0, txtField2.Text.Length);
            txtField3.Select(0, txtField3.Text.Length);
        }

        [Localizable(false)]
        public bool ValidateAddress()
        {
          // An entirely empty address counts as valid.
          if ((this.txtField0.Text == String.Empty) && (this.txtField1.Text == String.Empty) && (this.txtField2.Text == String.Empty) && (this.txtField3.Text == String.Empty))
          {
            return true;
          }
          // In this mode the last field must be literally "0", "00" or "000", so "*" is not
          // accepted there even with masked fields allowed.
          if(lastField0) 
            return ((this.txtField3.Text == "0" || this.txtField3.Text == "00" || this.txtField3.Text == "000") && (IsFieldValid(this.txtField0) && IsFieldValid(this.txtField1) && IsFieldValid(this.txtField2)));
          return (IsFieldValid(this.txtField0) && IsFieldValid(this.txtField1) && IsFieldValid(this.txtField2) && IsFieldValid(this.txtField3));
        }

        /// <summary>
        /// An empty field, non-digits or an overflowing number make int.Parse throw, so the result
        /// is false; callers that allow blanks test for empty text first.
        /// </summary>
        [Localizable(false)]
        private bool IsFieldValid(TextBox tb)
        {
            try
            {
                if (this.allowMaskedFields && (tb.Text == "*"))
                {
                    return true;
                }
                int i = int.Parse(tb.Text);
                if (i < 0 || i > 255)
                { return false; }
                return true;
            }
            catch
            {
                return false;
            }      
        }

        #region Editing Commands
        /// <summary>
        /// With the whole address selected, the joined dotted text goes to the clipboard; otherwise
        /// only the focused field's selection is copied, and nothing happens if no field has focus.
        /// </summary>
        public void Copy()
        {
            if (AllSelected)
            {
                System.Windows.Forms.Clipboard.SetDataObject(this.Text);
                return;
            }
            if (this.ActiveField != null)
            {
                this.ActiveField.Copy();
            }
        }
        /// <summary>
        /// Follows Copy, but a whole-address cut also empties all four fields.
        /// </summary>
        public void Cut()
        {
            if (AllSelected)
            {
                System.Windows.Forms.Clipboard.SetDataObject(this.Text);
                this.ClearAddress();
                return;
            }
            if (this.ActiveField != null)
            {
                this.ActiveField.Cut();
            }
        }

        public void Paste()
        {
            System.Windows.Forms.IDataObject iData = Clipboard.GetDataObject();
            if (iData != null)
            {
                iData.GetData(typeof(string));
                object o = iData.GetData(typeof(string));
                if((o != null) && (o.ToString().Split(".".ToCharArray()).Length == 4))
                {
                    this.Text = o.ToString();
                    if (this.txtField3.Text.Length > 0)
                    {
                        this.txtField3.Select(this.txtField3.Text.Length, 0);
                    }
                    return;
                }
            }
            if (this.ActiveField != null)
            {
                this.ActiveField.Paste();
            }
        }

        /// <summary>
        /// Creates one menu lazily and gives it to all four fields; field 0's menu tells whether it
        /// already exists.
        /// </summary>
        public System.Windows.Forms.ContextMenu GetContextMenu()
        {
            System.Windows.Forms.ContextMenu menu = txtField0.ContextMenu;
            if (menu == null)
            {
                menu = txtField0.ContextMenu = txtField1.ContextMenu = txtField2.ContextMenu = txtField3.ContextMenu = new System.Windows.Forms.ContextMenu();
            }
            return menu;
        }

        /// <summary>
        /// Works like the Delete key in the focused field. When the selection covers the whole
        /// text, including the case of empty text with no selection, the field is cleared.
        /// Otherwise the selection is removed, or the single character after the caret if nothing
        /// is selected, and nothing happens at the end of the text. Example: "192" with the caret
        /// at 1 and no selection becomes "12", and the caret stays at 1.
        /// </summary>
        public void DeleteSelection()
        {
            if (this.ActiveField == null)
            {
                return;
            }
            int len = this.ActiveField.SelectionLength;
            if (len == this.ActiveField.TextLength)
            {
                this.ActiveField.Clear();
                return;
            }
            int start = this.ActiveField.SelectionStart;
            string beforeSel = this.ActiveField.Text.Substring(0, start);
            if (len == 0)
            {
                len++;
            }
            if (start+len > this.ActiveField.TextLength)
            {
                return;
            }
            string afterSel = this.ActiveField.Text.Substring(start + len);
            this.ActiveField.Text = beforeSel+afterSel;
            this.ActiveField.SelectionStart = start;
        }

        /// <summary>
        /// Does nothing when all fields are empty; otherwise the AllSelected setter focuses the
        /// last field and shows the selection in all four.
        /// </summary>
        public void SelectAll()
        {
            if (this.Text == String.Empty)
            {
                return;
            }
            this.AllSelected = true;
        }
        #endregion

        #region Events
        /// <summary>
        /// Shared by all four fields. Home and End jump to the start of field 0 or the end of field
        /// 3. Right and Left cross into the neighbouring field only when the caret sits at the
        /// field's edge. The event is then always passed on to the control's own KeyDown
        /// subscribers.
        /// </summary>
        private void TextBoxKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            TextBox curTxt = (TextBox)sender;
            if (e.KeyCode == Keys.End)
            {
                if (AllSelected) { AllSelected = false; }
                this.txtField3.Focus();
                this.txtField3.SelectionStart = this.txtField3.Text.Length;
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Right)
            {
                // Only a bare caret at the end of the text crosses over, so Right inside a field
                // moves as usual; the last field has no successor.
                if ((curTxt.SelectionLength == 0) && (curTxt.SelectionStart == curTxt.Text.Length))
                {
                    if (curTxt == this.txtField0)
                    {
                        this.txtField1.Focus();
                        this.txtField1.Select(0, 0);
                        e.Handled = true;
                    }
                    else if (curTxt == this.txtField1)
                    {
                        this.txtField2.Focus();
                        this.txtField2.Select(0, 0);
                        e.Handled = true;
                    }
                    else if (curTxt == this.txtField2)
                    {
                        this.txtField3.Focus();
                        this.txtField3.Select(0, 0);
                        e.Handled = true;
                    }
                }
            }
            else if (e.KeyCode == Keys.Home)
            {
                if (AllSelected) { AllSelected = false; }
                this.txtField0.Focus();
                this.txtField0.Select(0, 0);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Left)
            {
                if (AllSelected) { AllSelected = false; }
                if ((curTxt.SelectionLength == 0) && (curTxt.SelectionStart == 0))
                {
                    if (curTxt == this.txtField1)
                    {
                        this.txtField0.Focus();
                        this.txtField0.Select(this.txtField0.Text.Length, 0);
                        e.Handled = true;
                    }
                    else if (curTxt == this.txtField2)
                    {
                        this.txtField1.Focus();
                        this.txtField1.Select(this.txtField1.Text.Length, 0);
                        e.Handled = true;
                    }
                    else if (curTxt == this.txtField3)
                    {
                        this.txtField2.Focus();
                        this.txtField2.Select(this.txtField2.Text.Length, 0);
                        e.Handled = true;
                    }
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                // With the whole address selected, Delete empties all fields and puts focus back
                // in field 0.
                if (AllSelected) 
                { 
                    AllSelected = false;
                    this.txtField0.Text = String.Empty;
                    this.txtField1.Text = String.Empty;
                    this.txtField2.Text = String.Empty;
                    this.txtField3.Text = String.Empty;
                    this.txtField0.Focus();
                    e.Handled = true;
                }
                else if ((curTxt.SelectedText == String.Empty) &&  (curTxt.SelectionStart == curTxt.Text.Length))
                {
                    TextBox moveTo = curTxt;
                    while(moveTo != this.txtField3)
                    {
                        if (moveTo == this.txtField0)
                        {
                            moveTo = this.txtField1;
                        }
                        else if (moveTo == this.txtField1)
                        {
                            moveTo = this.txtField2;
                        }
                        else if (moveTo == this.txtField2)
                        {
                            moveTo = this.txtField3;
                        }
                        if (moveTo.Text != String.Empty)
                        {
                            moveTo.Text = moveTo.Text.Remove(0, 1);
                            moveTo.Select(0, 0);
                            moveTo.Focus();
                            e.Handled = true;
                            break;
                        }
                    }
                }
            }
            else if ((e.KeyCode == Keys.V) && (e.Control))
            {
                // Auto-tab is turned off so the paste's TextChanged does not jump ahead; the
                // matching KeyUp turns it back on. The suppressed key keeps the text box from
                // pasting a second time.
                this.sendTabMessage = false;
                curTxt.Paste();
                e.SuppressKeyPress = true;
            }
            else if ((e.KeyCode == Keys.Insert) && (e.Shift))
            {
                // Only turns auto-tab off before the text box does its own paste; it stays off
                // until another handler here sets it back to true.
                this.sendTabMessage = false;
            }
            else if (e.KeyCode == Keys.Back)
            {
                // At the start of a field, Backspace removes the last character of the nearest
                // non-empty field to the left and puts the caret at its end. Example: caret at the
                // start of field 2 with field 1 "168" gives "16".
                if ((curTxt.SelectedText == String.Empty) &&  (curTxt.SelectionStart == 0))
                {
                    TextBox moveTo = curTxt;
                    while(moveTo != this.txtField0)
                    {
                        if (moveTo == this.txtField1)
                        {
                            moveTo = this.txtField0;
                        }
                        else if (moveTo == this.txtField2)
                        {
                            moveTo = this.txtField1;
                        }
                        else if (moveTo == this.txtField3)
                        {
                            moveTo = this.txtField2;
                        }
                        if (moveTo.Text != String.Empty)
                        {
                            moveTo.Text = moveTo.Text.Substring(0, moveTo.Text.Length - 1);
                            moveTo.SelectionStart = moveTo.Text.Length;
                            moveTo.Focus();
                            e.Handled = true;
                            break;
                        }
                    }
                }
            }
            else if ((e.KeyCode == Keys.X) && (e.Control))
            {
                // Acts on the current field only, even while the whole address is selected.
                curTxt.Cut();
            }
            else if ((e.KeyCode == Keys.C) && (e.Control))
            {
                curTxt.Copy();
            }

            // Raised after the field-level handling, so subscribers see Handled already set for
            // the keys used here.
            this.OnKeyDown(e);
        }

        /// <summary>
        /// Control characters pass through, except a Tab while auto-tab is on, which is replaced by
        /// a synthetic Tab sent with the flag cleared. Other non-digits are rejected, except "*"
        /// with masked fields, which empties the field before the star is typed. A digit is
        /// accepted only if the text it would produce is within 0–255: "25" plus "6" at the end
        /// gives 256 and is rejected, "5" gives 255 and is kept.
        /// </summary>
        [Localizable(false)]
        private void TextBoxKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            try
            {
                if (char.IsControl(e.KeyChar))
                {
                    if ((e.KeyChar == '\t') && (this.sendTabMessage))
                    {
                        this.AllSelected = false;
                        this.sendTabMessage = false;
                        System.Windows.Forms.SendKeys.SendWait("{TAB}");
                        this.sendTabMessage = true;
                        e.Handled = true;
                    }
                }
                else if (!char.IsNumber(e.KeyChar))
                {
                    if (e.KeyChar == '*' && allowMaskedFields)
                    {
                        ((TextBox)sender).Text = String.Empty;
                    }
                    else
                    {
                        e.Handled = true;
                    }
                }
                else
                {
                    // A digit typed into a "*" field replaces the star rather than following it.
                    TextBox curTxt = (TextBox)sender;
                    if(curTxt.Text == "*" && allowMaskedFields)
                    {
                        curTxt.Text = String.Empty;
                    }
                    int field = -1;
                    try
                    {
                        // Builds the text as it would look with the selection replaced by the new
                        // digit; numeric characters that int.Parse cannot read leave field at -1,
                        // so they are rejected.
                        string textData = curTxt.Text;
                        textData = textData.Remove(curTxt.SelectionStart, curTxt.SelectionLength);
                        field = int.Parse(textData.Insert(curTxt.SelectionStart, e.KeyChar.ToString(CultureInfo.InvariantCulture)));
                    }
                    catch{}
                    if ((field < 0) || (field > 255))
                    {
                        e.Handled = true;
                    }
                }
            }
            finally
            {
                // Runs in finally so the control's KeyPress is raised even if the checks above
                // throw.
                this.OnKeyPress(e);
            }
        }

        /// <summary>
        /// A main-keyboard period in fields 0–2, or a numpad decimal in any field, moves on with a
        /// synthetic Tab; the period itself was already rejected in TextBoxKeyPress. The field is
        /// identified by the Name set in InitializeComponent.
        /// </summary>
        private void TextBoxKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                TextBox curTxt = (TextBox) sender;
                if ((e.KeyCode == Keys.OemPeriod) && (curTxt.Name != "txtField3"))
                {
                    this.sendTabMessage = false;
                    System.Windows.Forms.SendKeys.SendWait("{TAB}");
                    this.sendTabMessage = true;
                }
                else if (e.KeyCode == Keys.Decimal)
                {
                    this.sendTabMessage = false;
                    System.Windows.Forms.SendKeys.SendWait("{TAB}");
                    this.sendTabMessage = true;
                }
                else if ((e.KeyCode == Keys.V) && (e.Control))
                {
                    // Releasing Ctrl+V turns auto-tab back on after TextBoxKeyDown turned it off
                    // for the paste.
                    this.sendTabMessage = true;
                }
                else if ((e.KeyCode == Keys.Escape) && (!this.sendingEscape))
                {
                    // The flag is reset in finally so a failing SendWait cannot leave Escape
                    // permanently ignored.
                    this.sendingEscape = true;
                    try
                    {
                        System.Windows.Forms.SendKeys.SendWait("{ESC}");
                    }
                    finally
                    {
                        this.sendingEscape = false;
                    }
                }
            }
            finally
            {
                this.OnKeyUp(e);
            }
        }

        /// <summary>
        /// Empty text is allowed here. Invalid text sets the error on the control and cancels
        /// validation, which keeps focus in the field. TextBoxTextChanged calls this with null,
        /// hence the null check.
        /// </summary>
        private void TextBoxValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox curTxt = (TextBox)sender;
            if (curTxt.Text != "" && this.IsFieldValid(curTxt) == false)
            {
                this.errorProvider.SetError(this, @"Values have to be between 0 and 255");
                if (e != null)
                {
                    e.Cancel = true;
                }
            }           
        }

        private void TextBoxValidated(object sender, System.EventArgs e)
        {
            this.errorProvider.SetError(this, "");
        }

        /// <summary>
        /// Validates after every change, so the error icon appears as soon as a value goes out of
        /// range. When the third character of fields 0–2 is typed with no error, it tabs on: "192"
        /// in field 0 moves to field 1. This happens only while auto-tab is on and the control's
        /// left position is positive. The layout is then redone for dynamic width, and
        /// whole-address selection ends.
        /// </summary>
        private void TextBoxTextChanged(object sender, System.EventArgs e)
        {
            this.TextBoxValidating(sender, null);
            if (this.Location.X > 0)
            {
                if ((this.sendTabMessage) && (sender != this.txtField3) && (this.errorProvider.GetError(this) == "") && (((TextBox)sender).Text.Length == 3))
                {
                    this.sendTabMessage = false;
                    System.Windows.Forms.SendKeys.SendWait("{TAB}");
                    this.sendTabMessage = true;
                }
            }
            if (staticWidth == false)
            {
                this.Panel1_SizeChanged(sender, e);
            }
            this.AllSelected = false;
        }

        /// <summary>
        /// Selects the field's entire text as focus leaves it.
        /// </summary>
        private void TextBoxLostFocus(object sender, System.EventArgs e)
        {
            TextBox curTxt = sender as TextBox;
            if (curTxt != null)
            {
                curTxt.Select(0, curTxt.Text.Length);
            }
        }

        /// <summary>
        /// Returns early once field 0 is disposed, because reading its Handle would then fail.
        /// </summary>
        private void Panel1_SizeChanged(object sender, System.EventArgs e)
        {
            if (this.txtField0.IsDisposed)
            {
                return;
            }
            Graphics gfx = Graphics.FromHwnd(this.txtField0.Handle);
            // Fixed layout divides the panel into quarters and puts each label 4 pixels left of
            // the field it precedes: width 120 puts fields 1–3 at 30, 60 and 90 and labels at 26,
            // 56 and 86.
            if (staticWidth)
            {
                int pos = (int)(this.Panel1.Width / 4);
                this.txtField1.Left = pos;
                this.txtField2.Left = 2 * pos;
                this.txtField3.Left = 3 * pos;
                this.Label1.Left = this.txtField1.Left - 4;
                this.Label2.Left = this.txtField2.Left - 4;
                this.Label3.Left = this.txtField3.Left - 4;
            }
            else
            {
                this.Panel1.SuspendLayout();
                this.SuspendLayout();
                // Dynamic layout makes an empty field as wide as a space plus 8 pixels and a
                // filled field its measured text width plus 4. Each label sits 3 pixels inside the
                // previous field's right edge, and the next field starts at that label; measured
                // "192" at 20.4 gives width 24.
                SizeF size = gfx.MeasureString(" ", this.txtField0.Font);
                int xpos = (int)(size.Width) + 8;
                int newWidth = xpos;

                if (this.txtField0.Text != "")
                {
                    SizeF tsize = gfx.MeasureString(this.txtField0.Text, this.txtField0.Font);
                    newWidth = (int)tsize.Width + 4;
                }
                this.txtField0.Width = newWidth;
                this.Label1.Left = this.txtField0.Width - 3;                

                this.txtField1.Left = this.Label1.Left;
                newWidth = xpos;
                if (txtField1.Text != "")
                {
                    SizeF tsize = gfx.MeasureString(txtField1.Text, this.txtField1.Font);
                    newWidth = (int)tsize.Width + 4;
                }
                this.txtField1.Width = newWidth;
                this.Label2.Left = this.txtField1.Right - 3;

                this.txtField2.Left = this.Label2.Left;
                newWidth = xpos;
                if (txtField2.Text != "")
                {
                    SizeF tsize = gfx.MeasureString(this.txtField2.Text, this.txtField2.Font);
                    newWidth = (int)tsize.Width + 4;
                }
                this.txtField2.Width = newWidth;
                this.Label3.Left = this.txtField2.Right - 3;

                this.txtField3.Left = this.Label3.Left;
                newWidth = xpos;
                if (txtField3.Text != "")
                {
                    SizeF tsize = gfx.MeasureString(this.txtField3.Text, this.txtField3.Font);
                    newWidth = (int)tsize.Width + 4;
                }
                this.txtField3.Width = newWidth;

                this.Panel1.ResumeLayout(false);
                this.ResumeLayout(false);
            }       
        }
    
        /// <summary>
        /// A click on bare panel area puts the caret at the end of the last field.
        /// </summary>
        private void Panel1_Click(object sender, System.EventArgs e)
        {
            this.txtField3.Focus();
            this.txtField3.Select(txtField3.Text.Length, 0);
        }

        /// <summary>
        /// Any mouse press inside a field ends whole-address selection.
        /// </summary>
        private void MouseButtonDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.AllSelected = false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns empty when all fields are empty, otherwise the four fields joined with dots
        /// after dropping up to two leading zeros each: "007" becomes "7", "01" becomes "1", and
        /// "000" and "00" become "0". Empty fields leave empty segments, as in "10..1.". The setter
        /// goes through SetAddress, so parts it rejects keep their old field text.
        /// </summary>
        [Localizable(false)]
        public override string Text
        {
            get
            {
                if ((txtField0.Text == String.Empty) && (txtField1.Text == String.Empty) && (txtField2.Text == String.Empty) && (txtField3.Text == String.Empty))
                {
                    return String.Empty;
                }
                string tmp1 = this.txtField0.Text;
                if ((tmp1.Length >= 3) && (tmp1.StartsWith("00")))
                {
                    tmp1 = tmp1.Substring(2);
                }
                else if ((tmp1.Length >= 2) && (tmp1.StartsWith("0")))
                {
                    tmp1 = tmp1.Substring(1);
                }
                string tmp2 = this.txtField1.Text;
                if ((tmp2.Length >= 3) && (tmp2.StartsWith("00")))
                {
                    tmp2 = tmp2.Substring(2);
                }
                else if ((tmp2.Length >= 2) && (tmp2.StartsWith("0")))
                {
                    tmp2 = tmp2.Substring(1);
                }
                string tmp3 = this.txtField2.Text;
                if ((tmp3.Length >= 3) && (tmp3.StartsWith("00")))
                {
                    tmp3 = tmp3.Substring(2);
                }
                else if ((tmp3.Length >= 2) && (tmp3.StartsWith("0")))
                {
                    tmp3 = tmp3.Substring(1);
                }
                string tmp4 = this.txtField3.Text;
                if ((tmp4.Length >= 3) && (tmp4.StartsWith("00")))
                {
                    tmp4 = tmp4.Substring(2);
                }
                else if ((tmp4.Length >= 2) && (tmp4.StartsWith("0")))
                {
                    tmp4 = tmp4.Substring(1);
                }

                return String.Format("{0}.{1}.{2}.{3}", tmp1, tmp2, tmp3, tmp4);
            }
            set
            {
                this.SetAddress(value);
            }
        }

        /// <summary>
        /// Forwards to the public Text property, so the interface sees the same trimmed, dotted
        /// form.
        /// </summary>
        string ITreeViewCell.Text
        {
          get { return Text; }
          set { Text = value; }
        }

        /// <summary>
        /// Has no getter, and the value is discarded, so text alignment never changes.
        /// </summary>
        public HorizontalAlignment TextAlign
        {
          set { }
        }

        HorizontalAlignment ITreeViewCell.TextAlign
        {
          set { TextAlign = value; }
        }

        /// <summary>
        /// Counts positions over the four field texts joined without dots. A field is skipped when
        /// start lies past its end, or exactly at its end with a non-zero length, and the length is
        /// cut to what is left of the chosen field, so a selection never spans fields. With
        /// "192","168","1","1", Select(4, 2) selects "68" in field 1, and Select(3, 0) puts the
        /// caret at the end of field 0. A start beyond all text selects nothing.
        /// </summary>
        public void Select(int start, int length)
        {
            int curStart = 0;
            for (TextBox curTxt = txtField0; curTxt != null; )
            {
                if (start > (curStart + curTxt.Text.Length) || (length > 0 && start == (curStart + curTxt.Text.Length)))
                {
                    curStart += curTxt.TextLength;
                    if(curTxt == txtField0)                       
                        curTxt = txtField1;
                    else if (curTxt == txtField1)
                        curTxt = txtField2;
                    else if (curTxt == txtField2)
                        curTxt = txtField3;
                    else if (curTxt == txtField3)
                        curTxt = null;
                }
                else
                {
                    int remaining = curStart + curTxt.Text.Length - start;
                    length = length > remaining ? remaining : length;
                    int locStart = start - curStart;
                    curTxt.Select(locStart, length);
                    curTxt.Focus();
                    break;
                }
            }
        }

        /// <summary>
        /// Reports only the focused field's selection and is 0 when no field has focus.
        /// </summary>
        public int SelectionLength
        {
            get
            {
                if (this.ActiveField == null)
                {
                    return 0;
                }
                return ActiveField.SelectionLength;
            }
        }

        int ITreeViewCell.SelectionLength
        {
          get { return SelectionLength; }
        }

        /// <summary>
        /// Requires text in every field and no error recorded on any of the four field controls.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                if ((txtField0.Text != "") && (txtField1.Text != "") && (txtField2.Text != "") && (txtField3.Text != "")
                    && (this.errorProvider.GetError(txtField0) == "") && (this.errorProvider.GetError(txtField1) == "") && (this.errorProvider.GetError(txtField2) == "") && (this.errorProvider.GetError(txtField3) == ""))
                { return true; }
                return false;
            }
        }

        [Description("Indicates the border style for the control.")]
        [DefaultValue(BorderStyle.Fixed3D)]
        [Category("Appearance")]
        public new System.Windows.Forms.BorderStyle BorderStyle
        {
            get { return this.Panel1.BorderStyle; }
            set { this.Panel1.BorderStyle = value; }
        }

        /// <summary>
        /// The getter reads field 0; the setter changes the fields and labels but not the base
        /// control's font.
        /// </summary>
        public override Font Font
        {
            get
            {
                return txtField0.Font;
            }
            set
            {
                txtField0.Font = value;
                txtField1.Font = value;
                txtField2.Font = value;
                txtField3.Font = value;
                Label1.Font = value;
                Label2.Font = value;
                Label3.Font = value;
            }
        }

        /// <summary>
        /// Defaults to the fixed quarter layout.
        /// </summary>
        private bool staticWidth = true;
        [DefaultValue(BorderStyle.Fixed3D)]
        [Category("Behavior")]
        [Description("Gets or sets if the width changes with the count of displayed digits.")]
        public bool StaticWidth
        { 
            get{ return this.staticWidth; }
            // Layout is redone only when the value actually changes.
            set 
            {
                if (value != this.staticWidth)
                {
                    this.staticWidth = value;
                    this.Panel1_SizeChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Changing this does not revalidate text already in the fields.
        /// </summary>
        public bool AllowMaskedFields
        {
            get { return this.allowMaskedFields; }
            set { this.allowMaskedFields = value; }
        }

        public bool LastField0
        {
          get { return lastField0; }
          set { lastField0 = value; }
        }

        #endregion
        #region properties internal

        /// <summary>
        /// Returns the first focused field, checked from field 0 to field 3, or null when focus is
        /// elsewhere.
        /// </summary>
        private TextBox ActiveField
        {
            get
            {
                if (this.txtField0.Focused)
                {
                    return this.txtField0;
                }
                if (this.txtField1.Focused)
                {
                    return this.txtField1;
                }
                if (this.txtField2.Focused)
                {
                    return this.txtField2;
                }
                if (this.txtField3.Focused)
                {
                    return this.txtField3;
                }
                return null;
            }
        }

        /// <summary>
        /// The state lives in field 0's HideSelection. Setting true focuses the last field, selects
        /// every field's text and makes those selections visible. Setting false hides them again
        /// without changing them. An unchanged value returns early, so there is no refocusing.
        /// </summary>
        private bool AllSelected
        {
            get{return !txtField0.HideSelection;}
            set
            {
                if (value == this.AllSelected)
                    return;
                if (value)
                {
                    this.txtField3.Focus();
                    this.SelectAllTexts();
                    this.txtField0.HideSelection = false;
                    this.txtField1.HideSelection = false;
                    this.txtField2.HideSelection = false;
                    this.txtField3.HideSelection = false;
                }
                else
                {
                    this.txtField0.HideSelection = true;
                    this.txtField1.HideSelection = true;
                    this.txtField2.HideSelection = true;
                    this.txtField3.HideSelection = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// While true, a Tab keypress or a third typed digit advances with a synthetic Tab; it is
        /// cleared around each SendKeys call and during pastes.
        /// </summary>
        private bool sendTabMessage = true;
    }
}
