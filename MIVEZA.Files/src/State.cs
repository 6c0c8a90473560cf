/*
 * Abstract base for saved control states, holding the string ID shared by every subclass and
 * requiring each subclass to read itself from and write itself to XML.
 */
using System.Xml;
using System.Runtime.InteropServices;

namespace MIVEZA.Files
{
    [Guid("60FD0DED-2A91-49d2-92D9-63356E20CD08")]
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class State : IState
    {
        /// <summary>
        /// Protected so that subclass Read methods can assign it directly from the ID attribute.
        /// </summary>
        protected string _id;

        #region IState Members

        string IState.ID
        {
            get { return ID; }
            set { ID = value; }
        }


        #endregion

        public State()
        {
            // A parameterless construction starts with an empty ID rather than null.
            _id = "";
        }

        public State(string id)
        {
            _id = id;
        }

        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public abstract void Read(XmlReader reader);

        public abstract void Write(XmlWriter writer);
    }
}
