using System;
using System.Collections.Generic;
using VALVINOR.OPC.Declaration.Model.Tags;

namespace VALVINOR.OPC.Declaration.Model.Mapping
{
    /// <summary>
    /// One OPC server item: its name and scope, and the PVI (Windows) or PV (SG4) object that it maps to.
    /// </summary>
    public class OpcTagObject
    {
        public enum AccessRights
        {
            OPC_NO_ACCESS,
            OPC_READABLE,
            OPC_WRITEABLE,
            OPC_READABLE_WRITABLE
        }

        /// <summary>
        /// The OPC (COM VARIANT) types; VT_ARRAY is combined with an element type.
        /// </summary>
        [Flags]
        public enum Types
        {
            VT_UNKNOWN = 0,
            VT_I2 = 2,
            VT_I4 = 3,
            VT_R4 = 4,
            VT_R8 = 5,
            VT_DATE = 7,
            VT_BSTR = 8,
            VT_BOOL = 11,
            VT_I1 = 16,
            VT_UI1 = 17,
            VT_UI2 = 18,
            VT_UI4 = 19,
            VT_ARRAY = 0x2000
        }

        /// <summary>
        /// PVI and AR both map a tag to a PVI object; SG4 maps it to a PV.
        /// </summary>
        public enum ConfigTypes
        {
            PVI,
            SG4,
            AR = PVI
        }

        public string Name { get; set; } = "";

        public string Scope { get; set; } = "";

        public ConfigTypes ConfigType { get; set; } = ConfigTypes.PVI;

        public PviProcessObject Pvi { get; set; } = new PviProcessObject();

        public PvObject Pv { get; set; } = new PvObject();

        public bool IsMonitored { get; set; }

        public bool IsMonitoredTag { get; set; }

        public Dictionary<string, OpcTagObject> monitoredChildTagObjects = new Dictionary<string, OpcTagObject>();

        public static Types CalculateTagObjectType(OpcTag tag)
        {
            switch (tag.DataType)
            {
                case OpcTag.OpcTagDataTypes.BOOLEAN: return Types.VT_BOOL;
                case OpcTag.OpcTagDataTypes.INT8: return Types.VT_I1;
                case OpcTag.OpcTagDataTypes.INT16: return Types.VT_I2;
                case OpcTag.OpcTagDataTypes.INT32: return Types.VT_I4;
                case OpcTag.OpcTagDataTypes.UINT8: return Types.VT_UI1;
                case OpcTag.OpcTagDataTypes.UINT16: return Types.VT_UI2;
                case OpcTag.OpcTagDataTypes.UINT32:
                case OpcTag.OpcTagDataTypes.DATE: return Types.VT_UI4;
                case OpcTag.OpcTagDataTypes.FLOAT32: return Types.VT_R4;
                case OpcTag.OpcTagDataTypes.FLOAT64: return Types.VT_R8;
                case OpcTag.OpcTagDataTypes.STRING: return Types.VT_BSTR;
                case OpcTag.OpcTagDataTypes.DATA:
                case OpcTag.OpcTagDataTypes.STRUCT: return Types.VT_ARRAY | Types.VT_UI1;
                default: return Types.VT_UNKNOWN;
            }
        }

        /// <summary>
        /// "VT_I4", or "VT_ARRAY | VT_UI1" for an array.
        /// </summary>
        public static string GetOpcServerTypeAsString(Types type)
        {
            string element = (type & ~Types.VT_ARRAY).ToString();
            return (type & Types.VT_ARRAY) == Types.VT_ARRAY ? Types.VT_ARRAY + " | " + element : element;
        }

        public static string CalculateVtTagTypeAsString(OpcTag tag)
        {
            return GetOpcServerTypeAsString(CalculateTagObjectType(tag));
        }

        /// <summary>
        /// The access rights as the OPC server configuration writes them: "read/write", "read", "write" or "No access".
        /// </summary>
        public static string GetAccessRightAsString(OpcTag tag)
        {
            bool read = tag.TagAccessData.ReadAccess == true;
            bool write = tag.TagAccessData.WriteAccess == true;
            return read ? (write ? "read/write" : "read") : (write ? "write" : "No access");
        }
    }
}
