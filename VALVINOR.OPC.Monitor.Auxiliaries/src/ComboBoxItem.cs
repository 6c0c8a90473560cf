using System;

namespace VALVINOR.OPC.Monitor.Auxiliaries
{
  #region ComboBoxItem
  /// <summary>
  /// This is an auxiliary item for windows forms combo boxes. And contains a name and a value.
  /// </summary>
  public class ComboBoxItem
  {
    /// <summary>
    /// Holds an arbitrary value paired with the text shown for it in a combo box. The name starts
    /// as an empty string, but the constructor overwrites it, so it can still end up null.
    /// </summary>
    private object _value;
    private String name = "";

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="Name">The displayed name.</param>
    /// <param name="Value">The associated value.</param>
    public ComboBoxItem(string Name, object Value)
    {
      this.name = Name;
      this._value = Value;
    }

    /// <summary>
    /// Returns or sets the name.
    /// </summary>
    public string Name
    {
      get { return name; }
      set { name = value; }
    }

    /// <summary>
    /// Returns or sets the value.
    /// </summary>
    public object Value
    {
      get { return _value; }
      set { _value = value; }
    }
  }
  #endregion
}
