/*
 * Builds a text label for an item's data type from OPC variant type names. The static constructor
 * fills a lookup table from CLR full type names to those names once, before the first call.
 * GetOpcType then checks the item's DataType, adds an array marker when IsArray is set, and
 * appends the name for BaseType, or a fallback label when the table has no entry for it.
 */
using System;
using System.Collections;

namespace VALVINOR.OPC.MonitorData
{
    internal static class OpcDataType
    {
#region data types 
        public static readonly string OPC_DATATYPE_DEFAULT = "N/A";

        public static readonly string OPC_DATATYPE_ARRAY = "VT_ARRAY";

        public static readonly string OPC_DATATYPE_SBYTE    = "VT_I1";

        public static readonly string OPC_DATATYPE_BYTE     = "VT_UI1";
      
        public static readonly string OPC_DATATYPE_INT16    = "VT_I2";

        public static readonly string OPC_DATATYPE_UINT16   = "VT_UI2";

        public static readonly string OPC_DATATYPE_INT32    = "VT_I4";

        public static readonly string OPC_DATATYPE_UINT32   = "VT_UI4";

        public static readonly string OPC_DATATYPE_INT64    = "VT_I8";

        public static readonly string OPC_DATATYPE_UINT64   = "VT_UI8";

        public static readonly string OPC_DATATYPE_SINGLE   = "VT_R4";

        public static readonly string OPC_DATATYPE_DOUBLE   = "VT_R8";

        public static readonly string OPC_DATATYPE_BOOL     = "VT_BOOL";

        public static readonly string OPC_DATATYPE_STRING   = "VT_BSTR";

        public static readonly string OPC_DATATYPE_DATETIME = "VT_DATE";
#endregion

        /// <summary>
        /// Keys are CLR full type names such as "System.Int32", and values are the constants above;
        /// the table is only read, never changed, after the static constructor.
        /// </summary>
        private static Hashtable hashtable = new Hashtable();

        // construction
        static OpcDataType()
        {
            hashtable.Add("System.SByte"    , OPC_DATATYPE_SBYTE);
            hashtable.Add("System.Byte"     , OPC_DATATYPE_BYTE);
            hashtable.Add("System.Int16"    , OPC_DATATYPE_INT16);
            hashtable.Add("System.UInt16"   , OPC_DATATYPE_UINT16);
            hashtable.Add("System.Int32"    , OPC_DATATYPE_INT32);
            hashtable.Add("System.UInt32"   , OPC_DATATYPE_UINT32);
            hashtable.Add("System.Int64"    , OPC_DATATYPE_INT64);
            hashtable.Add("System.UInt64"   , OPC_DATATYPE_UINT64);
            hashtable.Add("System.Single"   , OPC_DATATYPE_SINGLE);
            hashtable.Add("System.Double"   , OPC_DATATYPE_DOUBLE);
            hashtable.Add("System.Boolean"  , OPC_DATATYPE_BOOL);
            hashtable.Add("System.String"   , OPC_DATATYPE_STRING);
            hashtable.Add("System.DateTime" , OPC_DATATYPE_DATETIME);
        }

        public static string GetOpcType(Item item)
        {
            // A null item, DataType or ActualType gives an empty string, while the fallback label
            // means a type that the table does not list.
            if((item == null) || (item.DataType == null) || (item.DataType.ActualType == null))
            {
                return "";
            }

            string res_as_string = "";

            if(item.DataType.IsArray)
            {
                res_as_string += OPC_DATATYPE_ARRAY + " | ";
            }

            // The label comes from BaseType, not ActualType, which is only null-checked above. For
            // example, an array with BaseType System.Int32 gives "VT_ARRAY | VT_I4", and a
            // non-array System.Decimal gives "N/A".
            if(hashtable.Contains(item.DataType.BaseType.FullName))
            {
                res_as_string += hashtable[item.DataType.BaseType.FullName].ToString();
            }
            else
            {
                res_as_string += OPC_DATATYPE_DEFAULT;
            }
            return res_as_string;
        }

    }
}
