using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace MIVEZA.License.UI
{
    /// <summary>
    ///     Represents a state.
    /// </summary>
    public abstract class State
    {
        #region Fields

        /// <summary>
        ///     The identifier.
        /// </summary>
        protected string _id;

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="State" /> class.
        /// </summary>
        public State()
        {
            _id = string.Empty;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="State" /> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public State(string id)
        {
            _id = id;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the ID.
        /// </summary>
        public string ID
        {
            get => _id;
            set => _id = value;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public abstract void Read(XmlReader reader);

        /// <summary>
        ///     Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public abstract void Write(XmlWriter writer);

        #endregion
    }

    /// <summary>
    ///     This class represents a collection of states.
    /// </summary>
    public class StateCollection : System.Collections.ICollection
    {
        #region Fields

        /// <summary>
        ///     The <see cref="System.Collections.ArrayList" />
        /// </summary>
        private readonly System.Collections.ArrayList _items;

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="StateCollection" /> class.
        /// </summary>
        public StateCollection()
        {
            _items = new System.Collections.ArrayList();
        }

        #endregion

        #region Indexers

        /// <summary>
        ///     Gets the <see cref="State" /> at the specified index.
        /// </summary>
        public virtual State this[int index]
        {
            get => (State) _items[index];
            set => _items[index] = value;
        }

        #endregion

        #region ICollection Members

        /// <summary>
        ///     Clears this instance.
        /// </summary>
        public void Clear()
        {
            _items?.Clear();
        }

        /// <summary>
        ///     Removes at.
        /// </summary>
        /// <param name="index">The index.</param>
        public void RemoveAt(int index)
        {
            _items?.RemoveAt(index);
        }

        /// <summary>
        ///     Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Remove(State item)
        {
            _items?.Remove(item);
        }

        /// <summary>
        ///     Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(State item)
        {
            _items?.Add(item);
        }

        /// <summary>
        ///     Determines whether the specified item is contained in this collection.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        ///     <c>true</c> if the specified item is contained; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(State item)
        {
            return _items?.Contains(item) ?? false;
        }

        /// <summary>
        ///     Indexes the of.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public int IndexOf(State item)
        {
            return _items.IndexOf(item);
        }

        /// <summary>
        ///     Indexes the of.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public int IndexOf(string id)
        {
            foreach (State item in _items)
            {
                if (item.ID == id)
                {
                    return IndexOf(item);
                }
            }

            return -1;
        }

        /// <summary>
        ///     Gets the enumerator.
        /// </summary>
        /// <returns></returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return _items?.GetEnumerator();
        }

        /// <summary>
        ///     Gets the sync root.
        /// </summary>
        public object SyncRoot => null;

        /// <summary>
        ///     Gets a value indicating whether this instance is synchronized.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is synchronized; otherwise, <c>false</c>.
        /// </value>
        public bool IsSynchronized => false;

        /// <summary>
        ///     Copies to.
        /// </summary>
        /// <param name="dest">The dest.</param>
        /// <param name="index">The index.</param>
        public void CopyTo(Array dest, int index)
        {
            _items?.CopyTo(dest, index);
        }

        /// <summary>
        ///     Gets the count.
        /// </summary>
        public int Count => _items?.Count ?? 0;

        #endregion

        /// <summary>
        ///     Finds the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public State Find(string id)
        {
            for (var i = 0; i < _items.Count; i++)
            {
                if (string.CompareOrdinal(this[i].ID, id) == 0)
                {
                    return this[i];
                }
            }

            return null;
        }
    }

    /// <summary>
    ///     State file management.
    /// </summary>
    public class StateFile
    {
        #region Fields

        /// <summary>
        ///     The schemas directory
        /// </summary>
        private string _schemasDirectory;

        /// <summary>
        ///     The windows state
        /// </summary>
        private System.Windows.Forms.FormWindowState _state;

        /// <summary>
        ///     The version of the host
        /// </summary>
        private string _version;

        #region Position

        /// <summary>
        ///     The top
        /// </summary>
        private int _top, _left, _height, _width;

        #endregion

        /// <summary>
        ///     The path
        /// </summary>
        private string _path;
        #endregion

        /// <summary>
        ///     Official states
        /// </summary>
        private readonly StateCollection _states = new StateCollection();

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="StateFile" /> class.
        /// </summary>
        public StateFile()
        {
            _path = null;
            _schemasDirectory = null;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="StateFile" /> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="schemasDirectory">The schemas directory.</param>
        /// <param name="version">The version.</param>
        public StateFile(string path, string schemasDirectory, string version)
        {
            Init(path, schemasDirectory, version);
        }

        /// <summary>
        ///     Inits the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="schemasDirectory">The schemas directory.</param>
        /// <param name="version">The version.</param>
        /// <exception cref="ArgumentNullException">The argument <c>path</c> is <c>null</c> or empty.</exception>
        public void Init(string path, string schemasDirectory, string version)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            _path = path;
            _schemasDirectory = schemasDirectory;
            _version = version;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the location of the form.
        /// </summary>
        /// <value>The location of the form.</value>
        public System.Drawing.Point Location
        {
            get
            {
                // A zero in either coordinate is treated as "never saved" and yields Point.Empty,
                // so a window saved exactly at X = 0 or Y = 0 is not restored to that spot.
                if (_top == 0 || _left == 0)
                {
                    return System.Drawing.Point.Empty;
                }

                var point = new System.Drawing.Point(_left, _top);
                var screen = System.Windows.Forms.Screen.FromPoint(point);

                // Screen.FromPoint returns the nearest screen when the point lies on none, so a
                // position left on a disconnected monitor is moved rather than lost.
                if (screen.WorkingArea.Contains(point))
                {
                    return point;
                }

                // Falls back to one third into the working area, e.g. a 1920x1040 area at (0,0)
                // gives (640, 346); only the top-left corner is checked, so a window can still
                // extend past the edge.
                point = new System.Drawing.Point(screen.WorkingArea.X + screen.WorkingArea.Width / 3,
                    screen.WorkingArea.Y + screen.WorkingArea.Height / 3);

                return point;
            }
            set
            {
                _left = Convert.ToInt32(value.X);
                _top = Convert.ToInt32(value.Y);
            }
        }

        /// <summary>
        ///     Gets or sets the size(width, height) of the form
        /// </summary>
        /// <value>The size of the form.</value>
        public System.Drawing.Size Size
        {
            get
            {
                // A zero width or height means no size was saved, and the caller gets Size.Empty
                // instead of a collapsed window.
                if (_width == 0 || _height == 0)
                {
                    return System.Drawing.Size.Empty;
                }

                return new System.Drawing.Size(_width, _height);
            }
            set
            {
                // Formatting with the invariant culture and parsing back keeps the same integer;
                // it has the same effect as the plain conversion used for the height.
                _width = Convert.ToInt32(value.Width.ToString(CultureInfo.InvariantCulture));
                _height = Convert.ToInt32(value.Height);
            }
        }

        /// <summary>
        ///     Gets or sets the state (minimized, maximized, etc).
        /// </summary>
        /// <value>The windows state of a form.</value>
        public System.Windows.Forms.FormWindowState State
        {
            get => _state;
            set => _state = value;
        }

        /// <summary>
        ///     Gets the states.
        /// </summary>
        public StateCollection States => _states;

        /// <summary>
        ///     Gets or sets the version.
        /// </summary>
        public string Version
        {
            get => _version;
            set => _version = value;
        }

        /// <summary>
        ///     Gets the path to the file.
        /// </summary>
        /// <value>The path.</value>
        public string Path => _path;

        #endregion

        #region Methods

        #region Loading

        /// <summary>
        ///     Loads the file.
        /// </summary>
        /// <returns></returns>
        public bool Load()
        {
            // A missing file returns false before the states are cleared, so states already held
            // stay in place.
            if (!File.Exists(_path))
            {
                return false;
            }

            XmlReader reader = null;
            try
            {
                //Clear prior states
                _states.Clear();

                XmlTextReader txtReader = null;
                // Up to 15 attempts in a row with no delay; the whole file is copied into memory
                // so the handle is released at once and the file is not held while it is parsed.
                for (var retry = 0; retry < 15; retry++)
                {
                    try
                    {
                        var fs = File.Open(_path, FileMode.Open, FileAccess.Read, FileShare.Read);
                        var buf = new byte[fs.Length];
                        fs.Read(buf, 0, buf.Length);
                        fs.Close();
                        // XmlResolver is set to null so the document cannot pull in external
                        // entities or DTDs during parsing.
                        txtReader = new XmlTextReader(new MemoryStream(buf, false)) {XmlResolver = null};
                        break;
                    }
                    catch (Exception ex)
                    {
                        // A missing directory or file will not appear between attempts, so
                        // retrying stops; other errors such as a sharing violation go on to the
                        // next attempt.
                        if (ex is DirectoryNotFoundException || ex is FileNotFoundException)
                        {
                            break;
                        }
                    }
                }

                // Every attempt failed, so the load is reported as failed with no states read.
                if (txtReader == null)
                {
                    return false;
                }

                // Schema validation is applied only when a schemas directory was given; otherwise
                // the XML is read without validation.
                if (_schemasDirectory == null)
                {
                    reader = txtReader;
                }
                else
                {
                    reader = new XmlValidatingReader(txtReader);

                    // A trailing backslash is added so the schema file name can be appended
                    // directly; this changes the stored field for later loads.
                    if (!_schemasDirectory.EndsWith("\\"))
                    {
                        _schemasDirectory += "\\";
                    }

                    ((XmlValidatingReader) reader).Schemas.Add("http://vendor.example/AS/State",
                        _schemasDirectory + "State.xsd");
                }

                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        string name = reader.Name;
                        // Only the root State element carries the window geometry; any other
                        // element name apart from Versatile is skipped.
                        if (name == "State")
                        {
                            if (reader.HasAttributes)
                            {
                                for (var i = 0; i < reader.AttributeCount; i++)
                                {
                                    reader.MoveToAttribute(i);
                                    name = reader.Name;
                                    string value = reader.Value;

                                    if (name == "Top")
                                    {
                                        // Convert.ToInt32 uses the current culture and throws on
                                        // non-numeric text; the outer catch then makes the whole
                                        // load return false.
                                        _top = Convert.ToInt32(value);
                                    }
                                    else if (name == "Left")
                                    {
                                        _left = Convert.ToInt32(value);
                                    }
                                    else if (name == "Width")
                                    {
                                        _width = Convert.ToInt32(value);
                                    }
                                    else if (name == "Height")
                                    {
                                        _height = Convert.ToInt32(value);
                                    }
                                    else if (name == "WindowState")
                                    {
                                        Type type = typeof(System.Windows.Forms.FormWindowState);
                                        // Matching ignores case, and an unknown name throws, which
                                        // also ends the load with false.
                                        _state =
                                            (System.Windows.Forms.FormWindowState) Enum.Parse(type, value, true);
                                    }
                                }

                                // The reader is moved back to the element so the next Read
                                // continues from the element and not from its last attribute.
                                reader.MoveToElement();
                            }
                        }
                        else if (name == "Versatile")
                        {
                            var state = new VersatileState();
                            // VersatileState.Read consumes the whole element up to its end tag, so
                            // its Property children are never seen by this loop.
                            state.Read(reader);

                            _states.Add(state);
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Closing the outer reader also closes the XmlTextReader it wraps.
                reader?.Close();
            }

            return true;
        }

        #endregion

        #region Saving

        /// <summary>
        ///     Saves this instance.
        /// </summary>
        public void Save()
        {
            XmlTextWriter writer = null;

            try
            {
                // The path must contain a backslash; without one, Substring gets -1 and throws,
                // the error is swallowed, and nothing is written.
                Directory.CreateDirectory(_path.Substring(0, _path.LastIndexOf("\\", StringComparison.Ordinal)));
                // Creating the XmlTextWriter truncates any existing file, so a failure after this
                // point leaves a partial document on disk.
                writer = new XmlTextWriter(_path, Encoding.UTF8) {Formatting = Formatting.Indented};

                writer.WriteStartDocument();

                if (!string.IsNullOrEmpty(_version))
                {
                    // The host version is written as a processing instruction ahead of the root;
                    // it is skipped when null or empty.
                    writer.WriteProcessingInstruction("AutomationStudio", "Version=" + _version);
                }

                // The root carries the same namespace that Load registers for State.xsd.
                writer.WriteStartElement("State", "http://vendor.example/AS/State");

                // Written with the invariant culture; Load parses with the current culture, which
                // gives the same result for plain integers.
                writer.WriteAttributeString("Top", _top.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Left", _left.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Width", _width.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Height", _height.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("WindowState", _state.ToString());

                //Write states
                foreach (State state in _states)
                {
                    state.Write(writer);
                }
            }
            catch (Exception)
            {
                // ignored
            }
            finally
            {
                // The root element and document are closed even after an error, so a partial file
                // can still be well formed.
                if (writer != null)
                {
                    writer.WriteEndElement();
                    writer.WriteEndDocument();

                    writer.Flush();
                    writer.Close();
                }
            }
        }

        #endregion

        /// <summary>
        ///     Finds the specified id.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <returns></returns>
        public State FindState(string id)
        {
            // Ordinal comparison is case-sensitive, and the first match wins when IDs are
            // duplicated.
            for (var i = 0; i < _states.Count; i++)
            {
                if (string.CompareOrdinal(_states[i].ID, id) == 0)
                {
                    return _states[i];
                }
            }

            return null;
        }

        /// <summary>
        ///     Default state information directory
        /// </summary>
        public string DefaultDirectory =>
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\";

        /// <summary>
        ///     Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        ///     A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return _path;
        }

        #endregion
    }
}
