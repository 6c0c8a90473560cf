/*
 * Holds one named value together with the text used to display it, and keeps TextValue in step
 * with Value. The first constructor and the Value setter both run FormatValue, which gives an
 * empty string for null, language text for enums and ToString for anything else. Handlers are
 * recorded in a side list so that RemoveAllEvents and Dispose can detach all of them. Dispose also
 * disposes a value that is IDisposable. Clone builds its copy through the first constructor, so
 * the copy starts with no handlers and works out its text and type again from the value.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;

namespace VALVINOR.OPC.Monitor.Auxiliaries
{
    [Serializable]
    public class ViewProperty : ICloneable, IDisposable
    {
        #region Property Changed Event Stuff

        event PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// Keeps every handler added through PropertyChanged so that all of them can be detached
        /// later, and a handler added twice is listed twice.
        /// </summary>
        private ArrayList delegates = new ArrayList();

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { propertyChanged += value; delegates.Add(value); }
            remove { propertyChanged -= value; delegates.Remove(value); }
        }

        public void RemoveAllEvents()
        {
            // Each recorded handler is subtracted once before the list is emptied, which leaves
            // the event with no subscriber added through PropertyChanged.
            foreach (PropertyChangedEventHandler del in delegates)
            {
                propertyChanged -= del;
            }

            delegates.Clear();
        }

        #endregion

        #region Members

        bool isEditable = true;
        bool isInternal;
        string name = "";
        object propertyValue = "";
        string textName = "";
        string textValue = "";

        /// <summary>
        /// Set from the value's runtime type by the first constructor, or null when the value is
        /// null, and set to null by the second constructor.
        /// </summary>
        Type _type;

        bool valueIsEnum;

        bool storeToXml;

        #endregion

        #region Constructors

        /// <summary>
        /// A null Value leaves the type unset.
        /// </summary>
        public ViewProperty(bool IsEditable, bool IsInternal, string Name, object Value, string TextName, bool ValueIsEnum, bool StoreToXml)
        {
            this.isEditable = IsEditable;
            this.isInternal = IsInternal;
            this.name = Name;
            this.propertyValue = Value;
            this.textValue = FormatValue(this.propertyValue);
            this.textName = TextName;
            this.valueIsEnum = ValueIsEnum;
            this.storeToXml = StoreToXml;

            this._type = Value == null ? null : Value.GetType();
        }

        /// <summary>
        /// Takes the display text as given instead of deriving it, and makes a property that is
        /// read-only, not an enum, not stored and without a type. Setting Value later replaces that
        /// text with FormatValue's result.
        /// </summary>
        public ViewProperty(bool IsInternal, string Name, string TextName, string TextValue, object Value)
        {
            this.isEditable = false;
            this.isInternal = IsInternal;
            this.name = Name;
            this.propertyValue = Value;
            this.textValue = TextValue;
            this.textName = TextName;
            this.valueIsEnum = false;
            this.storeToXml = false;

            this._type = null;
        }

        ~ViewProperty()
        {
        }

        #endregion

        #region Properties

        public bool IsEditable
        {
            get { return isEditable; }
            set { isEditable = value; }
        }

        public bool IsInternal
        {
            get { return isInternal; }
            set { isInternal = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Type Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public object Value
        {
            get { return propertyValue; }
            set
            {
                propertyValue = value;
                // Keeps TextValue derived from the value: setting 5 makes it "5", and setting null
                // makes it empty.
                this.textValue = FormatValue(this.propertyValue);
            }
        }

        public string TextName
        {
            get { return textName; }
            set { textName = value; }
        }

        public string TextValue
        {
            get { return textValue; }
        }

        public bool ValueIsEnum
        {
            get { return valueIsEnum; }
        }

        public bool StoreToXml
        {
            get { return storeToXml; }
            set { storeToXml = value; }
        }

        #endregion

        #region Private Methods

        string FormatValue(object Value)
        {
            if (Value == null)
            {
                return "";
            }

            // Enum values take their text from Enums.GetLanguageText. Other values use ToString on
            // the stored field, which both callers assign before calling this.
            if (Value is Enum)
            {
                return Enums.GetLanguageText(Value);
            }

            return propertyValue.ToString();
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// The copy shares the same value object and has no handlers. Its Type and TextValue are
        /// worked out again, so text passed to the second constructor, or a Type set later, is not
        /// carried over.
        /// </summary>
        public object Clone()
        {
            ViewProperty prop = new ViewProperty(this.isEditable, this.isInternal, this.name,
                this.propertyValue, this.textName, this.valueIsEnum, this.storeToXml);

            return prop;
        }

        #endregion

        #region IDisposable Members

        bool isDisposed;

        public void Dispose()
        {
            // The flag turns every call after the first into a no-op, so the value is disposed at
            // most once.
            if (!isDisposed)
            {
                isDisposed = true;

                RemoveAllEvents();

                // The value is disposed even while other holders, such as clones, still reference
                // it.
                if (this.propertyValue is IDisposable)
                {
                    IDisposable obj = this.propertyValue as IDisposable;
                    obj.Dispose();
                }

                this.propertyValue = null;
            }
        }

        #endregion
    }
}
