/*
 * Shows logger messages in a read-only text box. Messages arriving through Logger.MessageAdded are
 * only buffered in outputCollection. A 100 ms UI timer then drains the buffer, stamps each row
 * with the time it is displayed and appends it to the box. Both paths take outputMutex before
 * touching the buffer, so adding and draining never interleave. A right-click opens a popup with
 * Copy, Clear and Select All, whose descriptions are raised as TooltipChanged while an item is
 * highlighted.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using MIVEZA.Docking.Menus;
using VALVINOR.OPC.Monitor.Auxiliaries;
using VALVINOR.OPC.Monitor.Controls.Properties;

namespace VALVINOR.OPC.Monitor.Controls
{
  public class OutputControl : System.Windows.Forms.UserControl
  {
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Filled only by tmrUpdate_Tick and emptied only by the Clear command.
    /// </summary>
    private VALVINOR.OPC.Monitor.Auxiliaries.NoContextMenuTextBox tbOutput;

    // Output context menu
    private PopupMenu menu;
    private MenuCommand mnuCopy;
    private MenuCommand mnuClear;
    private MenuCommand mnuSeparator;
    private MenuCommand mnuSelectAll;


    #region TooltipChanged event

    public event MessageAddedEventHandler TooltipChanged;

    private void RaiseTooltipChanged(string newText)
    {
      if (TooltipChanged != null)
      {
        MessageAddedEventArgs e = new MessageAddedEventArgs(newText);
        TooltipChanged(this, e);
      }
    }

    #endregion


    #region Construction and Destruction

    public OutputControl()
    {
      InitializeComponent();

      // Create a non designable resource manager
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VALVINOR.OPC.Monitor.Controls.Properties.Resources));

      // Create output menu
      menu = new PopupMenu();
      menu.Selected += new CommandHandler(menu_Selected);
      menu.Deselected += new CommandHandler(menu_Deselected);

      // Add Copy Menu item to the menu
      mnuCopy = new MenuCommand(Properties.Resources.OutputCopy);
      mnuCopy.Description = Properties.Resources.OutputCopy_Tooltip;
      mnuCopy.Click += new System.EventHandler(mnuCopy_Click);
      menu.MenuCommands.Add(mnuCopy);

      // Add Clear Menu item to the menu
      mnuClear = new MenuCommand(Properties.Resources.OutputClear);
      mnuClear.Description = Properties.Resources.OutputClear_Tooltip;
      mnuClear.Click += new System.EventHandler(mnuClear_Click);
      menu.MenuCommands.Add(mnuClear);

      // Add separator Menu item to the menu
      mnuSeparator = new MenuCommand("-"); 
      menu.MenuCommands.Add(mnuSeparator);

      // Add SelectAll Menu item to the menu
      mnuSelectAll = new MenuCommand(Properties.Resources.OutputSelectAll);
      mnuSelectAll.Description = Properties.Resources.OutputSelectAll_Tooltip;
      mnuSelectAll.Click += new System.EventHandler(mnuSelectAll_Click);
      menu.MenuCommands.Add(mnuSelectAll);

      // Assign the Output menu
      tbOutput.RightClick += new MouseEventHandler(tbOutput_RightClick);

      // Add our timer
      tmrUpdate = new System.Windows.Forms.Timer();
      // Display lags logging by up to one interval, and messages logged between ticks appear
      // together.
      tmrUpdate.Interval = 100;
      tmrUpdate.Tick += new System.EventHandler(tmrUpdate_Tick);
      tmrUpdate.Enabled = true;

      // Hook logger
      Logger.MessageAdded += new MessageAddedEventHandler(LoggerMessageAdded);
    }

    #endregion


    #region Window delegates

    // Buffer for output items
    private StringCollection outputCollection = new StringCollection();
    /// <summary>
    /// Guards outputCollection between LoggerMessageAdded and tmrUpdate_Tick; each waits at most
    /// 1000 ms for it and gives up with an error message on timeout.
    /// </summary>
    private System.Threading.Mutex outputMutex = new System.Threading.Mutex();
    private delegate void LoggerMessageAddedDelegate(object sender, MessageAddedEventArgs e);
    private System.Windows.Forms.Timer tmrUpdate;

    #endregion


    #region Actions
    /// <summary>
    /// If the mutex is not obtained, the buffer is left as it is for the next tick. Each row gets
    /// the tick's current time, not the time it was logged, so rows drained in one batch carry
    /// nearly the same stamp.
    /// </summary>
    private void tmrUpdate_Tick(object sender, System.EventArgs e)
    {
      bool mutexAcquired = false;
      try
      {
        // Lock object
        mutexAcquired = outputMutex.WaitOne(1000, false);
        if (!mutexAcquired)
        {
          Logger.AddMessage(this, "mutex timeout at OutputControl/tmrUpdate_Tick", VALVINOR.OPC.Monitor.Auxiliaries.Enums.LogLevel.Error);
          return;
        }

        // Append rows
        foreach (string row in outputCollection)
        {
          // A newline goes before every row except when the box is empty, so the text never starts
          // or ends with a blank line.
          if (tbOutput.Text.Length > 0)
          {
            // Add new line to the end
            tbOutput.AppendText(Environment.NewLine);
          }

          // Append text
          string text = row.Replace(Environment.NewLine, " ");
          // Line breaks inside a message become spaces, so each message takes exactly one line,
          // for example "a\r\nb" shows as "12:00:00.000 a b".
          tbOutput.AppendText(DateTime.Now.ToString("HH:mm:ss.fff") + " " + text);
        }

        // Empty buffer
        outputCollection.Clear();
      }
      catch (Exception ex)
      {
        Logger.AddMessage(this, "OutputControl/tmrUpdate_Tick, exception: " + ex.Message, VALVINOR.OPC.Monitor.Auxiliaries.Enums.LogLevel.Error);
      }
      finally
      {
        // Don't forget to release mutex
        if (mutexAcquired) outputMutex.ReleaseMutex();
      }

    }

    /// <summary>
    /// Menu items are enabled from the current state each time: Copy needs a selection, while Clear
    /// and Select All need some text. The popup opens at the cursor's screen position.
    /// </summary>
    private void tbOutput_RightClick(object sender, MouseEventArgs e)
    {
      mnuCopy.Enabled = (tbOutput.SelectionLength > 0);
      mnuClear.Enabled = (tbOutput.Text.Length > 0);
      mnuSelectAll.Enabled = (tbOutput.Text.Length > 0);

      // Show context menu
      menu.TrackPopup(new Point(Cursor.Position.X, Cursor.Position.Y));
    }

    /// <summary>
    /// Reached only with a non-empty selection, because tbOutput_RightClick disables Copy
    /// otherwise.
    /// </summary>
    private void mnuCopy_Click(object sender, System.EventArgs e)
    {
      Clipboard.SetText(tbOutput.SelectedText);
    }

    private void mnuClear_Click(object sender, System.EventArgs e)
    {
      tbOutput.Text = "";
    }

    private void mnuSelectAll_Click(object sender, System.EventArgs e)
    {
      // Select all text in textbox
      tbOutput.SelectAll();
    }

    /// <summary>
    /// Only enqueues the message; the text box is touched later on the timer's tick. If the mutex
    /// is not obtained within 1000 ms, this message is not buffered and an error message is logged
    /// instead.
    /// </summary>
    private void LoggerMessageAdded(object sender, MessageAddedEventArgs e)
    {
      bool mutexAcquired = false;
      try
      {
        // Lock object
        mutexAcquired = outputMutex.WaitOne(1000, false);
        if (!mutexAcquired)
        {
          Logger.AddMessage(this, "mutex timeout at OutputControl/LoggerMessageAdded", VALVINOR.OPC.Monitor.Auxiliaries.Enums.LogLevel.Error);
          return;
        }

        // Add message
        outputCollection.Add(e.Message);
      }
      catch (Exception ex)
      {
        Logger.AddMessage(this, "OutputControl/LoggerMessageAdded, exception: " + ex.Message, VALVINOR.OPC.Monitor.Auxiliaries.Enums.LogLevel.Error);
      }
      finally
      {
        // Don't forget to release mutex
        if (mutexAcquired) outputMutex.ReleaseMutex();
      }
    }
    #endregion


    #region Context menu functions

    /// <summary>
    /// A highlighted item with a non-empty Description has that text raised as the tooltip. A null
    /// item, or an item with an empty description, raises an empty string, which clears the tip.
    /// </summary>
    protected void menu_Selected(MenuCommand item)
    {
      if (item != null)
      {
        if (item.Description.Length > 0)
        {
          RaiseTooltipChanged(item.Description);
          return;
        }
      }
      RaiseTooltipChanged("");
    }

    /// <summary>
    /// Any deselection clears the tooltip text.
    /// </summary>
    protected void menu_Deselected(MenuCommand item)
    {
      RaiseTooltipChanged("");
    }

    #endregion


    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {

      if (disposing)
      {
        // Removing a newly built delegate still detaches the handler, because delegate equality
        // compares target and method. Without this, the static logger event would keep referencing
        // this control and calling into it.
        Logger.MessageAdded -= new MessageAddedEventHandler(LoggerMessageAdded);
        if (tmrUpdate != null)
        {
          // The timer is stopped and its handler detached before it is disposed, so no further
          // tick reaches the disposed text box.
          tmrUpdate.Stop();
          tmrUpdate.Tick -= new System.EventHandler(tmrUpdate_Tick);
          tmrUpdate.Dispose();
        }
        if (outputMutex != null)
        {
          outputMutex.Close();
        }
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.tbOutput = new VALVINOR.OPC.Monitor.Auxiliaries.NoContextMenuTextBox();
      this.SuspendLayout();
      // 
      // tbOutput
      // 
      this.tbOutput.BackColor = System.Drawing.SystemColors.Window;
      this.tbOutput.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tbOutput.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.tbOutput.HideSelection = false;
      this.tbOutput.Location = new System.Drawing.Point(0, 0);
      this.tbOutput.Multiline = true;
      this.tbOutput.Name = "tbOutput";
      this.tbOutput.ReadOnly = true;
      this.tbOutput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.tbOutput.Size = new System.Drawing.Size(349, 198);
      this.tbOutput.TabIndex = 0;
      this.tbOutput.WordWrap = false;
      // 
      // OutputControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tbOutput);
      this.Name = "OutputControl";
      this.Size = new System.Drawing.Size(349, 198);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
