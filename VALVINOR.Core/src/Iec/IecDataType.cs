using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Remoting;

namespace VALVINOR.Core.Iec
{
  /// <summary>
  /// Holds a table of all available IEC datratypes with the specified <see cref="IecTypeCode"/> as reference as defined in Internal Standard IEC 61131-3 Ed. 3.0.
  /// Allows the dynamic instantiation of IEC datatypes if a permamently reference to the class type is not available.  
  /// </summary>
  [ImmutableObject(true)]
  public class IecDataType
  {
    #region Private Static Fields

    private static IecDataType instance;

    #endregion

    #region Construction

    /// <summary>
    /// Builds the type-code-to-class table once by scanning IecTypeCode. A code whose class is not
    /// found in this assembly stays out of the table, and every lookup below then returns null for
    /// it.
    /// </summary>
    private IecDataType()
    {
      Assembly assembly = Assembly.GetExecutingAssembly();
      Array typeCodes = Enum.GetValues(typeof(IecTypeCode));
      foreach (IecTypeCode typeCode in typeCodes)
      {
        // OCTET never gets a class here, and a code already in the table is not overwritten.
        if (!typeCode.Equals(IecTypeCode.OCTET) && !this.dataTypeTable.ContainsKey(typeCode))
        {
          string typeName;
          // DT and TOD are short forms and map to the classes named DATE_AND_TIME and TIME_OF_DAY,
          // so both codes of each pair resolve to the same class.
          if (typeCode.Equals(IecTypeCode.DT))
            typeName = IecTypeCode.DATE_AND_TIME.ToString();
          
          else if (typeCode.Equals(IecTypeCode.TOD))
            typeName = IecTypeCode.TIME_OF_DAY.ToString();
         
          else
            typeName = typeCode.ToString();
          
          if (!string.IsNullOrEmpty(typeName))
          {
            // Class names must match the enum member names exactly and live in VALVINOR.Core.Iec,
            // or the code drops out of the table without an error.
            Type type = assembly.GetType(string.Format("VALVINOR.Core.Iec.{0}", typeName));
            if (type != null && type.IsClass)
            {
              // Runs the static constructor now so the static name, range and flag fields of the
              // class are set before any instance is made.
              type.TypeInitializer.Invoke(null, null);
              this.dataTypeTable[typeCode] = type;
            }
          }
        }
      }
    }

    #endregion

    #region Public Static Properties

    /// <summary>
    /// Gets the singleton instance of the referenced <see cref="IecDataType"/> for access to generic methods .
    /// </summary>
    public static IecDataType Instance { get { return instance ?? (instance = new IecDataType()); } }

    #endregion

    #region Virtual Properties

    /// <summary>
    /// Private table with the datatypes and the associated <see cref="IecTypeCode"/> as reference.
    /// </summary>
    private readonly Hashtable dataTypeTable = new Hashtable();

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns an instance of the IEC datatype with the specified IEC TypeCode as defined in IEC 61131-3.
    /// </summary>
    /// <param name="typeCode">IEC TypeCode as defined in IEC 61131-3.</param>
    /// <returns></returns>
    public ObjectHandle GetInstance(string typeCode)
    {
      // The string "0" is the default value, handed to the class's string constructor.
      return GetInstance(Types.GetTypeCode(typeCode), "0");
    }

    public ObjectHandle GetInstance(string typeCode, object value)
    {
      return GetInstance(Types.GetTypeCode(typeCode), value);
    }

    public ObjectHandle GetInstance(IecTypeCode typeCode)
    {
      return GetInstance(typeCode, "0");
    }

    public ObjectHandle GetInstance(IecTypeCode typeCode, object value)
    {
      ObjectHandle result = null;
      if (this.dataTypeTable.ContainsKey(typeCode))
      {
        Type type = (Type)this.dataTypeTable[typeCode];
        type.TypeInitializer.Invoke(null, null);
        // Loads the class from this assembly's file and picks its constructor by the runtime type
        // of value, so a string goes to the parsing constructor; the caller must Unwrap the handle
        // to get the object.
        result = Activator.CreateInstanceFrom(
          Assembly.GetExecutingAssembly().CodeBase,
          type.FullName,
          false,
          BindingFlags.Default,
          null,
          new object[] { value },
          null,
          new object[] { });
      }
      return result;
    }

    public Type GetType(string typeCode)
    {
      return GetType(Types.GetTypeCode(typeCode));
    }

    public Type GetType(IecTypeCode typeCode)
    {
      if (this.dataTypeTable.ContainsKey(typeCode))
        return (Type)this.dataTypeTable[typeCode];
      return null;
    }

    /// <summary>
    /// Given the IEC TypeCode of an derived IEC datatype this method returns the underlaying base datatype.
    /// </summary>
    /// <param name="typeCode">IEC TypeCode of an derived datatype</param>
    /// <returns>Returns the type object for the underlaying base datatype. Make sure that the prodived <see cref="IecTypeCode"/>
    /// is representing a derived datatype or a calss that is derived from <see cref="IecDataType"/>.</returns>
    public Type GetGenericTypeDefinition(string typeCode)
    {
      return this.GetGenericTypeDefinition(Types.GetTypeCode(typeCode));
    }

    /// <summary>
    /// Given the IEC TypeCode of an derived IEC datatype this method returns the underlaying base datatype.
    /// </summary>
    /// <param name="typeCode">IEC TypeCode of an derived datatype</param>
    /// <returns>Returns the type object for the underlaying base datatype. Make sure that the prodived <see cref="IecTypeCode"/>
    /// is representing a derived datatype or a calss that is derived from <see cref="IecDataType"/>.</returns>
    public Type GetGenericTypeDefinition(IecTypeCode typeCode)
    {
      if (this.dataTypeTable.ContainsKey(typeCode))
      {
        Type type = (Type)this.dataTypeTable[typeCode];
        type.TypeInitializer.Invoke(null, null);
        Type[] types = null;
        // INT is not generic, so its base type IecDataType<INT, short> is inspected and the second
        // argument, Int16, is returned.
        if (type.IsGenericType)
          types = type.GetGenericArguments();
        else if (type.BaseType != null)
          types = type.BaseType.GetGenericArguments();
        // Only the two-argument form of datatype and value type is understood; anything else
        // yields null.
        if (types == null || types.Length != 2)
        {
          return null;
        }
        return types[1];
      }
      return null;
    }
    #endregion
  }
}
