using System;

namespace VALVINOR.OPC.Monitor.Auxiliaries
{
	///<summary>
	///Encapsulates the properties of a .NET data type
	///</summary>
	public class DataType
	{
		///<summary>
		///.NET name for SByte type
		///</summary>
		public const string NET_DATATYPE_SBYTE     = "System.SByte";

		///<summary>
		///.NET name for Byte type
		///</summary>
		public const string NET_DATATYPE_BYTE      = "System.Byte";

		///<summary>
		///.NET name for Int16 type
		///</summary>
		public const string NET_DATATYPE_INT16     = "System.Int16";

		///<summary>
		///.NET name for UInt16 type
		///</summary>
		public const string NET_DATATYPE_UINT16    = "System.UInt16";

		///<summary>
		///.NET name for Int32 type
		///</summary>
		public const string NET_DATATYPE_INT32     = "System.Int32";

		///<summary>
		///.NET name for UInt32 type
		///</summary>
		public const string NET_DATATYPE_UINT32    = "System.UInt32";
		
		///<summary>
		///.NET name for Int64 type
		///</summary>
		public const string NET_DATATYPE_INT64     = "System.Int64";

		///<summary>
		///.NET name for UInt64 type
		///</summary>
		public const string NET_DATATYPE_UINT64    = "System.UInt64";

		///<summary>
		///.NET name for Single type
		///</summary>
		public const string NET_DATATYPE_SINGLE    = "System.Single";

		///<summary>
		///.NET name for Double type
		///</summary>
		public const string NET_DATATYPE_DOUBLE    = "System.Double";

		///<summary>
		///.NET name for Boolean type
		///</summary>
		public const string NET_DATATYPE_BOOL      = "System.Boolean";

		///<summary>
		///.NET name for String type
		///</summary>
		public const string NET_DATATYPE_STRING    = "System.String";

		///<summary>
		///.NET name for DateTime type
		///</summary>
		public const string NET_DATATYPE_DATETIME  = "System.DateTime";


		/// <summary>
		/// All flags and the length are derived together from the base type in
		/// SetDataTypeProperties; none of them is set on its own.
		/// </summary>
		private Type    actualType;			
		private Type    baseType;			
		/// <summary>
		/// The provider name is never derived from the type and keeps whatever the caller last
		/// assigned, even after ActualType changes.
		/// </summary>
		private string  providerName = "";
		private string  dotNetName   = "";
		private bool    isArray;			
		private int     length;				
		private bool    isNumeric;			
		private bool    isSigned;
		private bool    isFloat;			
		private bool    isText;
		private bool    isDate;				
		private bool    isBool;

		///<summary>
		///Default constructor
		///</summary>
		public DataType()
		{
		}

		///<summary>
		///Constructor with specific type as initial value. The DataType will then have the same 
		///properties as the given type.
		///</summary>
		///<param name="SystemType">Type to set the DataType properties from</summary>
		public DataType(Type SystemType)
		{
			// Every field after actualType is computed from the base type, so an array of Int32
			// reports the same length and flags as a plain Int32, with IsArray set as well.
			SetDataTypeProperties(SystemType);
		}

		///<summary>
		///Get or sets the actual .NET type
		///</summary>
		public Type ActualType
		{
			get
			{
				return actualType;
			}
			set
			{
				// Assigning the same type again skips the recomputation; assigning null reaches
				// SetDataTypeProperties, which passes it to Common.GetBaseType.
				if (value != actualType)
				{
					SetDataTypeProperties(value);
				}
			}
		}
		
		///<summary>
		///Gets the base .NET type
		///</summary>
		public Type BaseType
		{
			get
			{
				return baseType;
			}
		}

		///<summary>
		///Gets or sets the type's provider name
		///</summary>
		public string ProviderName
		{
			get
			{
				return providerName;
			}
			set
			{
				providerName = value;
			}
		}

		///<summary>
		///Gets the type's .NET name
		///</summary>
		public string DotNetName
		{
			get
			{
				return dotNetName;
			}
		}

		///<summary>
		///Gets whether the type is an array
		///</summary>
		public bool IsArray
		{
			get
			{
				return isArray;
			}
		}
		
		///<summary>
		///Gets the number of bytes needed to store a value of this type
		///</summary>
		public int Length
		{
			get
			{
				return length;
			}
		}
		
		///<summary>
		///Gets whether the type is numeric
		///</summary>
		public bool IsNumeric
		{
			get
			{
				return isNumeric;
			}
		}
		
		///<summary>
		///Gets whether the type is signed (i.e. supports negative values)
		///</summary>
		public bool IsSigned
		{
			get
			{
				return isSigned;
			}
		}
		
		///<summary>
		///Gets whether the type is a floating point value
		///</summary>	
		public bool IsFloat
		{
			get
			{
				return isFloat;
			}
		}
		
		///<summary>
		///Gets whether the type is a string
		///</summary>
		public bool IsText
		{
			get
			{
				return isText;
			}
		}

		///<summary>
		///Gets whether the type is a DateTime
		///</summary>
		public bool IsDate
		{
			get
			{
				return isDate;
			}
		}
		
		///<summary>
		///Gets whether the type is a Boolean
		///</summary>
		public bool IsBool
		{
			get
			{
				return isBool;
			}
		}

		///<summary>
		///Extracts the type properties of a given .NET type
		///</summary>
		///<param name="TypeToExplore">The type to retrieve the value from</summary>
		private void SetDataTypeProperties(Type TypeToExplore)
		{
			actualType   = TypeToExplore;
			// The switch below keys on the base type rather than the actual type, so element types
			// of arrays are classified like their scalar counterparts.
			baseType     = Common.GetBaseType(actualType);
			// DotNetName holds the base type's full name, for example "System.Int32" for both
			// Int32 and Int32[].
			dotNetName   = baseType.ToString();
			isArray      = actualType.IsArray;
			// Each case assigns every flag, so a type change never leaves a flag from the previous
			// type behind.
			switch (baseType.ToString())
			{
				case NET_DATATYPE_BYTE:
					length     = 1;
					isNumeric  = true;
					isSigned   = false;
					isFloat    = false;
					isText     = false;
					isDate     = false;
					isBool     = false;
					break;

				case NET_DATATYPE_SBYTE:
					length     = 1;
					isNumeric  = true;
					isSigned   = true;
					isFloat    = false;
					isText     = false;
					isDate     = false;
					isBool     = false;
					break;

				case NET_DATATYPE_UINT16:
					length     = 2;
					isNumeric  = true;
					isSigned   = false;
					isFloat    = false;
					isText     = false;
					isDate     = false;
					isBool     = false;
					break;

				case NET_DATATYPE_INT16:
					length     = 2;
					isNumeric  = true;
					isSigned   = true;
					isFloat    = false;
					isText     = false;
					isDate     = false;
					isBool     = false;
					break;

				case NET_DATATYPE_UINT32:
					length     = 4;
					isNumeric  = true;
					isSigned   = false;
					isFloat    = false;
					isText     = false;
					isDate     = false;
					isBool     = false;
					break;

				case NET_DATATYPE_INT32:
					length     = 4;
					isNumeric  = true;
					isSigned   = true;
					isFloat    = false;
					isText     = false;
					isDate     = false;
					isBool     = false;
					break;

				case NET_DATATYPE_UINT64:
					length     = 8;
					isNumeric  = true;
					isSigned   = false;
					isFloat    = false;
					isText     = false;
					isDate     = false;
					isBool     = false;
					break;

				case NET_DATATYPE_INT64:
					length     = 8;
					isNumeric  = true;
					isSigned   = true;
					isFloat    = false;
					isText     = false;
					isDate     = false;
					isBool     = false;
					break;

				// Single and Double report IsNumeric false; callers that want any number have to
				// check IsNumeric or IsFloat.
				case NET_DATATYPE_SINGLE:
					length     = 4;
					isNumeric  = false;
					isSigned   = false;
					isFloat    = true;
					isText     = false;
					isDate     = false;
					isBool     = false;
					break;

				case NET_DATATYPE_DOUBLE:
					length     = 8;
					isNumeric  = false;
					isSigned   = false;
					isFloat    = true;
					isText     = false;
					isDate     = false;
					isBool     = false;
					break;

				case NET_DATATYPE_BOOL:
					length     = 1;
					isNumeric  = false;
					isSigned   = false;
					isFloat    = false;
					isText     = false;
					isDate     = false;
					isBool     = true;
					break;

				case NET_DATATYPE_STRING:
					// A length of 0 marks types without a fixed byte size here: String, DateTime
					// and every unlisted type.
					length     = 0;
					isNumeric  = false;
					isSigned   = false;
					isFloat    = false;
					isText     = true;
					isDate     = false;
					isBool     = false;
					break;

				case NET_DATATYPE_DATETIME:
					length     = 0;
					isNumeric  = false;
					isSigned   = false;
					isFloat    = false;
					isText     = false;
					isDate     = true;
					isBool     = false;
					break;

				// Unlisted types, such as Decimal or Char, end up with every flag false and a
				// length of 0.
				default:
					length     = 0;
					isNumeric  = false;
					isSigned   = false;
					isFloat    = false;
					isText     = false;
					isDate     = false;
					isBool     = false;
					break;
			}
		}
	}
}
