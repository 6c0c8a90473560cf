using System;
using System.Text;
using System.Xml.Serialization;

namespace VALVINOR.OPC.Declaration.Model.Tags
{
    /// <summary>
    /// Class for protected, read and write access. 
    /// </summary>
    [global::System.Serializable, XmlType("Access")]
    public class OpcTagAccessData : OpcObject, ICloneable
    {
        /// <summary>
        /// Name of the read access property.
        /// </summary>
        public const string ReadAccess_propertyName = "ReadAccess";
        /// <summary>
        /// Name of the write Access property.
        /// </summary>
        public const string WriteAccess_propertyName = "WriteAccess";
        /// <summary>
        /// Name of the protecdted property.
        /// </summary>
        public const string Protected_propertyName = "IsProtected";
        #region Statics
        /// <summary>
        /// Default values for read access.
        /// </summary>
        public static readonly bool? READ_ACCESS_DEFAULT;
        /// <summary>
        /// Default values for write access.
        /// </summary>
        public static readonly bool? WRITE_ACCESS_DEFAULT;
        /// <summary>
        /// Default values for protected.
        /// </summary>
        public static readonly bool? PROTECTED_DEFAULT;
        #endregion

        #region Member
        private bool? readAccess;
        private bool? writeAccess;
        private bool? isProtected;
        #endregion

        #region StaticConstructor
        /// <summary>
        /// Static class constructor.
        /// </summary>
        static OpcTagAccessData()
        {
            // All defaults grant full access: readable, writable and not protected.
            READ_ACCESS_DEFAULT = true;
            WRITE_ACCESS_DEFAULT = true;
            PROTECTED_DEFAULT = false;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Base constructor.
        /// </summary>
        public OpcTagAccessData()
            : base(OpcTypes.TAG_ACCESS_DATA)
        {
            this.SetDataDefault();
        }
        #endregion
        #region Methods

        /// <summary>
        /// Sets the default values of this instance.
        /// </summary>
        public void SetDataDefault()
        {

            // Written to the fields directly; there is no setter logic that would be skipped, so
            // this is the same as assigning the properties.
            readAccess = READ_ACCESS_DEFAULT;
            writeAccess = WRITE_ACCESS_DEFAULT;
            isProtected = PROTECTED_DEFAULT;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="aProtected">is it protected?</param>
        /// <param name="aReadAccess">has read access?</param>
        /// <param name="aWriteAccess">has write access?</param>
        public void Init(bool? aProtected, bool? aReadAccess, bool? aWriteAccess)
        {
            // The parameter order here is protected, read, write, which differs from the order of
            // the fields. Clone passes the values in this same order.
            this.isProtected = aProtected;
            this.readAccess = aReadAccess;
            this.writeAccess = aWriteAccess;

            // Setting values from the given
            this.OpcType = OpcTypes.TAG_ACCESS_DATA;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns or sets if this tag has read access
        /// </summary>
        public bool? ReadAccess
        {
            get { return readAccess; }
            set { this.readAccess = value; }
        }

        /// <summary>
        /// Returns or sets if this tag has write access
        /// </summary>
        public bool? WriteAccess
        {
            get { return writeAccess; }
            set { this.writeAccess = value; }
        }

        /// <summary>
        /// Returns or sets if this tag is protected
        /// </summary>
        public bool? IsProtected
        {
            get { return isProtected; }
            set { this.isProtected = value; }
        }

        #endregion
        #region Overrides

        /// <summary>
        /// Returns a string representation of this instance.
        /// </summary>
        /// <returns>representation string</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("; is proteced: ");
            sb.Append(this.IsProtected);

            // The read access label has no leading separator, so it runs straight on from the
            // protected value, for example "; is proteced: Falseread access: True".
            sb.Append("read access: ");
            sb.Append(this.ReadAccess);

            sb.Append("; write access: ");
            sb.Append(this.WriteAccess);

            return sb.ToString();
        }

        /// <summary>
        /// Equals method.
        /// </summary>
        /// <param name="obj">object to compare</param>
        /// <returns>true if it is the same object.</returns>
        public override bool Equals(object obj)
        {
            if (obj is OpcTagAccessData)
            {
                OpcTagAccessData other = obj as OpcTagAccessData;
                // Two nulls compare equal and null never equals true or false, so an unset flag
                // only matches another unset flag.
                return (this.IsProtected == other.IsProtected
                && this.ReadAccess == other.ReadAccess
                && this.WriteAccess == other.WriteAccess);
            }
            return false;
        }

        /// <summary>
        /// GetHashCode method.
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            // A null flag hashes as 0, the same as false, so the two collide. Equals still tells
            // them apart.
            return this.IsProtected.GetHashCode()
                ^ this.ReadAccess.GetHashCode()
                ^ this.WriteAccess.GetHashCode();
        }

        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <returns>copy of this instance</returns>
        public override object Clone()
        {
            OpcTagAccessData copy = new OpcTagAccessData();

            copy.Init(this.IsProtected, this.ReadAccess, this.WriteAccess);

            return copy;
        }

        #endregion

    }

}
