using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.IO;
using System.Runtime.InteropServices;

namespace MIVEZA.Files
{
	/// <summary>
	/// Stores the window and element states in an XML file.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("28BBFFD9-A82A-4845-9CA5-27F03988A4F7")]
    public class StateFile : IStateFile
	{
		private FormWindowState _state;
		private string _version;
		private int _top;
		private int _left;
		private int _height;
		private int _width;
		private string _path;
        private readonly StateCollection _states;

        /// <summary>
        /// Explicit implementation of <see cref="IStateFile.Size"/>
        /// </summary>
        Size IStateFile.Size
        {
            get { return Size; }
            set { Size = value; }
        }

        /// <summary>
        /// Explicit implementation of <see cref="IStateFile.Location"/>
        /// </summary>
        Point IStateFile.Location
        {
            get { return Location; }
            set { Location = value; }
        }

        /// <summary>
        /// Explicit implementation of <see cref="IStateFile.State"/>
        /// </summary>
        FormWindowState IStateFile.State
        {
            get { return this.State; }
            set { this.State = value; }
        }

        /// <summary>
        /// Explicit implementation of <see cref="IStateFile.StatesIf"/>
        /// </summary>
        IStateCollection IStateFile.StatesIf => States;

        /// <summary>
        /// Explicit implementation of <see cref="IStateFile.DefaultDirectory"/>
        /// </summary>
        string IStateFile.DefaultDirectory => DefaultDirectory;

        /// <summary>
        /// Constructor.
        /// </summary>
        public StateFile()
		{
			_states = new StateCollection();
			_path = null;
		} //constructor


        /// <summary>
        /// Constructor.
        /// </summary>
        public StateFile(string path, string schemasDirectory, string version)
		{
			_states = new StateCollection();
			Init(path, schemasDirectory, version);
		} //constructor

		
		/// <summary>
		/// Initialises the specified path.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="schemasDirectory">The schemas directory.</param>
		/// <param name="version">The version.</param>
		public void Init(string path, string schemasDirectory, string version)
		{
			if (String.IsNullOrEmpty(path))
				throw new ArgumentNullException("path");
			_path = path;
			_version = version;
		} //Init


        /// <summary>
        /// Gets or sets the Location 
        /// </summary>
        public Point Location
        {
            get
            {
                // A saved coordinate of zero on either axis is treated as "never saved", so a
                // window placed exactly at X=0 or Y=0 is not restored.
                if ((_top == 0) || (_left == 0))
                    return Point.Empty;

                Point location = new Point(_left, _top);

                // If the saved point is no longer inside the working area of the nearest screen,
                // for example after a monitor was removed, the window is placed one third into
                // that screen. For a 1920x1080 working area at the origin, that point is (640,
                // 360).
                Screen screen = Screen.FromPoint(location);
                if (screen != null)
                {
                    Rectangle bounds = screen.WorkingArea;
                    if (bounds.Contains(location) == false)
                        location = new Point(screen.WorkingArea.X + screen.WorkingArea.Width / 3, screen.WorkingArea.Y + screen.WorkingArea.Height / 3);
                }
                return location;
            }
            set
			{
				_left = Convert.ToInt32(value.X);
				_top = Convert.ToInt32(value.Y);
			} //set
		} //Location

        /// <summary>
        /// Gets or sets the Size 
        /// </summary>
        public Size Size
        {
            get
            {
                // Zero width or height means no saved size, and the caller receives Size.Empty.
                if ((_width == 0) || (_height == 0))
                    return Size.Empty;

                Size size = new Size(_width, _height);
                return (size);
            }
            set
			{
				// Formatting with the invariant culture and parsing back yields the same integer.
				_width = Convert.ToInt32(value.Width.ToString(CultureInfo.InvariantCulture));
                _height = Convert.ToInt32(value.Height);
			} //set
		} //Size

        /// <summary>
        /// Gets or sets the WindowState 
        /// </summary>
        public FormWindowState State
        {
            get
            {
                return _state;
            }
            set
			{
				_state = value;
			} //set
		} //State

        /// <summary>
        /// Gets the element states.
        /// </summary>
        public StateCollection States
        {
            get
            {
                return _states;
            }
        } //States

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        public string Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        } //Version

        /// <summary>
        /// Gets the Path 
        /// </summary>
        public string Path
        {
            get
            {
                return _path;
            }
        } //Path		


		/// <summary>
		/// Loads the state file.
		/// </summary>
		/// <returns><see langword="true"/> if the file was loaded; otherwise <see langword="false"/>.</returns>
		public bool Load()
		{
			if (File.Exists(_path) == false)
				return false;
			XmlReader reader = null;
			try
			{				
				// Element states are cleared before reading, so a failed load leaves the
				// collection empty or only partly filled.
				_states.Clear();
				XmlTextReader textReader = null;
				// The read is tried up to 15 times with no delay between tries. Other IO errors,
				// such as a sharing violation, fall through to the next try.
				for (int i = 0; i < 15; i++)
				{
					//the file may be in use by another process; retry unless the file or its directory is missing
					try
					{
					Stream stream = File.Open(_path, FileMode.Open, FileAccess.Read, FileShare.Read);
					// The whole file is copied into memory and the handle closed at once, so the
					// file stays locked only briefly while the XML is parsed.
					byte[] buffer = new byte[stream.Length];
					stream.Read(buffer, 0, buffer.Length);
					stream.Close();

					MemoryStream ms = new MemoryStream(buffer, false);
					// A null XmlResolver stops external entities and DTDs from being fetched while
					// parsing.
					textReader = new XmlTextReader(ms) { XmlResolver = null };
					break;
					}
					catch (Exception e)
					{
						// A missing file or directory will not appear on retry, so the loop stops
						// at once.
						if (e is DirectoryNotFoundException || e is FileNotFoundException)
							break;
					}
				}

				if (textReader == null)
					return false;
				reader = textReader;

				// Parsing is flat: each known element name creates a state whatever its depth;
				// unknown names are ignored. TextEditState.Read consumes its own child elements.
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						switch (reader.Name)
						{
							case "State":
								if (reader.HasAttributes) {
									for (int i=0; i<reader.AttributeCount; i++) {
										reader.MoveToAttribute(i);
										string an = reader.Name;
										string av = reader.Value;
										switch (an) {
											case "Top":
												_top = Convert.ToInt32(av);
												break;
											case "Left":
												_left = Convert.ToInt32(av);
												break;
											case "Width":
												_width = Convert.ToInt32(av);
												break;
											case "Height":
												_height = Convert.ToInt32(av);
												break;
											case "WindowState":
												Type t = typeof(FormWindowState);
												// Case-insensitive parse; an unknown name throws,
												// and Load then returns false.
												_state = (FormWindowState)Enum.Parse(t, av, true);
												break;
										} // switch
									} // for
									reader.MoveToElement();
								}
								break;
							case "CheckBox":
								CheckBoxState checkBoxState = new CheckBoxState();
								checkBoxState.Read(reader);
								_states.Add(checkBoxState);
								break;
							case "ComboBox":
								ComboBoxState comboBoxState = new ComboBoxState();
								comboBoxState.Read(reader);
								_states.Add(comboBoxState);
								break;
							case "TreeView":
								TreeViewState treeViewState = new TreeViewState();
								treeViewState.Read(reader);
								_states.Add(treeViewState);
								break;
							case "TextEdit":
								TextEditState textEditState = new TextEditState();
								textEditState.Read(reader);
								_states.Add(textEditState);
								break;
							case "TextBox":
								TextBoxState textBoxState = new TextBoxState();
								textBoxState.Read(reader);
								_states.Add(textBoxState);
								break;
                            case "RadioButtonGroup":
                                RadioButtonGroupState radioButtonState = new RadioButtonGroupState();
                                radioButtonState.Read(reader);
                                _states.Add(radioButtonState);
                                break;
							case "Versatile":
								VersatileState versatileState = new VersatileState();
								versatileState.Read(reader);
								_states.Add(versatileState);
								break;
						} //switch
					} // if
				} // while
			}
			catch (Exception)
			{
				return (false);
			} // try
			finally
			{
				reader?.Close();
			}
			return true;
		} //Load


        /// <summary>
        /// Saves the state file.
        /// </summary>
        public void Save()
        {
            XmlTextWriter writer = null;
            try
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(_path)));
                writer = new XmlTextWriter(_path, Encoding.UTF8) { Formatting = Formatting.Indented };
                writer.WriteStartDocument();
                if (String.IsNullOrEmpty(_version) == false)
                    writer.WriteProcessingInstruction("AutomationStudio", "Version=" + _version);
                // Save writes the root in this namespace, while Load only matches the local name
                // "State" and ignores the namespace.
                writer.WriteStartElement("State", "http://vendor.example/AS/State");
                writer.WriteAttributeString("Top", _top.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Left", _left.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Width", _width.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Height", _height.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("WindowState", _state.ToString());
                foreach (State s in _states)
                {
                    s.Write(writer);
                }
            }
            catch (Exception)
            {
            }
            finally
			{
                if (writer != null)
                {
                    // Closes the State root opened in the try; if the failure came before that
                    // element was written, this call can throw out of Save.
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();
                }
            } // try
        } //Save


        /// <summary>
        /// Finds the state.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The state found; otherwise <see langword="null"/>.</returns>
        public State FindState(string id)
        {
            // Same ordinal, first-match lookup as StateCollection.Find.
            for (int i = 0; i < _states.Count; i++)
            {
                if (String.CompareOrdinal(_states[i].ID, id) == 0)
                {
                    return _states[i];
                }
            }
            return null;
        } //FindState

        /// <summary>
        /// Finds the state as <see cref="IState"/>.
        /// </summary>
        public IState FindStateIf(string id)
        {
            return this.FindState(id);
        }


        /// <summary>
        /// Gets the default directory.
        /// </summary>
        /// <value>The default directory.</value>
        public string DefaultDirectory
        {
            get {
				// Ends in a backslash, so a file name can be appended directly.
				return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\";
			}
        } //DefaultDirectory


		/// <summary>
		/// Returns a <see cref="String"/> that represents the current object.
		/// </summary>
		/// <returns>A <see cref="String"/> that represents the current object.</returns>
		public override string ToString()
		{
			return _path;
		} //ToString
    }
}
