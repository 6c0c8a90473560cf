/*
 * Holds the settings of one communication device and turns them into a declaration string made of
 * /NAME=value pairs. The device type decides which parameters are written. Setting Type resets the
 * name and every parameter to per-type defaults. FillDeviceParameters lists the parameter names
 * that apply to the current type and line type, and GetObjectDescription reads each listed
 * property through reflection, then appends the free-form Others text. The SetDeviceXFromString
 * methods parse text, store the parameter's default when the text fails to parse or falls outside
 * its inclusive range, and return false in that case, while static helpers give the allowed device
 * types per line type and the value lists offered for baud rate, RS mode, parity, CNO and CMODE.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;

namespace VALVINOR.OPC.Declaration.Model.Mapping
{
    public class DeviceSettings
    {

        /// <summary>
        /// The enum names are what the Type setter copies into Name and what GetEnabledDeviceTypes
        /// returns. GetDeviceTypeByStringValue folds ARsim_TCPIP and AR000_TCPIP into Tcpip.
        /// </summary>
        public enum Types
        {
            COMx,
            CAN,
            Tcpip,
            Modem,
            ProfibusFDl,
            LS251,
            PC,
            Panel,
            MTC,
            ARCNET,
            DCAN,
            MBUSTCP,
            ARsim_TCPIP,
            AR000_TCPIP
        }
        /// <summary>
        /// Returned by GetDeviceTypeByStringValue for null text and for text that Enum.Parse
        /// rejects.
        /// </summary>
        public const Types DEVICE_TYPE_DEFAULT = Types.COMx;

		#region string konstanten f¸r serialisierung

        /// <summary>
        /// Each written parameter is the prefix, the property name, this separator and the value,
        /// e.g. /BD=57600.
        /// </summary>
        public const string ParameterPrefix = "/";
        public const string ParameterIs = "=";

        /// <summary>
        /// These names must match the public property names exactly, because GetObjectDescription
        /// looks each one up with Type.GetProperty, which is case-sensitive. A listed name with no
        /// matching property makes that lookup return null, and building the description then
        /// fails.
        /// </summary>
        public const string Type_propertyName = "Type";
        public const string Name_propertyName = "Name";
        public const string Others_propertyName = "Others";

        public const string IF_propertyName = "IF";
        public const string BD_propertyName = "BD";
        public const string RS_propertyName = "RS";
        public const string PA_propertyName = "PA";

        public const string CNO_propertyName = "CNO";
        public const string IT_propertyName = "IT";


        public const string BI_propertyName = "BI";
        public const string MDA_propertyName = "MDA";
        public const string SA_propertyName = "SA";
        public const string CMODE_propertyName = "CMODE";
        public const string CT_propertyName = "CT";
        public const string MC_propertyName = "MC";

        public const string LOPO_propertyName = "LOPO";

        public const string MO_propertyName = "MO";
        public const string TN_propertyName = "TN";
        public const string MR_propertyName = "MR";
        public const string RI_propertyName = "RI";

        public const string FF_propertyName = "FF";
        public const string FC_propertyName = "FC";
        public const string CB_propertyName = "CB";

        public const string RC_propertyName = "RC";
        public const string TE_propertyName = "TE";
        public const string TQ_propertyName = "TQ";
        public const string SR_propertyName = "SR";
        public const string RETRY_propertyName = "RETRY";

        public const string DA_propertyName = "DA";

        public const string TO_propertyName = "TO";

        public const string BA_propertyName = "BA";
        public const string TT_propertyName = "TT";
        public const string InterfaceNumber_propertyName = "InterfaceNumber";

        #endregion string konstanten f¸r serialisierung

		#region tryToParseValues beim Deserialisieren

		#region Default-Werte
        /// <summary>
        /// Interface names chosen per device type in SetParametersToDefault. The empty
        /// DEVICE_IF_DEFAULT goes to types with no case there, such as ARsim_TCPIP, and
        /// GetObjectDescription leaves out any parameter whose value prints as empty.
        /// </summary>
        public const string DEVICE_IF_DEFAULT = "";
        public const string DEVICE_IF_COM_DEFAULT = "COM1";
        public const string DEVICE_IF_INACAN_DEFAULT = "inacan1";
        public const string DEVICE_IF_DCAN_DEFAULT = "dcan1";
        public const string DEVICE_IF_TCPIP_DEFAULT = "tcpip";
        public const string DEVICE_IF_MODEM_DEFAULT = "modem1";
        public const string DEVICE_IF_PROFIBUS_DEFAULT = "pfbusfdl1";
        public const string DEVICE_IF_LS251_DEFAULT = "ls251_1";
        public const string DEVICE_IF_PC_DEFAULT = "PC";
        public const string DEVICE_IF_PANEL_DEFAULT = "PANEL";
        public const string DEVICE_IF_MTC_DEFAULT = "mtc";
        public const string DEVICE_IF_ARCNET_DEFAULT = "arcnet";
        public const string DEVICE_IF_MBUSTCP_DEFAULT = "MBUSTCP";
        /// <summary>
        /// CAN and DCAN take DEVICE_BD_CAN_DEFAULT instead; every other type starts with this rate.
        /// </summary>
        public const UInt32 DEVICE_BD_DEFAULT = 57600;
        public const UInt32 DEVICE_BD_CAN_DEFAULT = 10000;
        /// <summary>
        /// RS stores the numeric value of an RSStrings member, so this default is 232, and a
        /// default device writes /RS=232.
        /// </summary>
        public const int DEVICE_RS_DEFAULT = (int)RSStrings.RS232;
        /// <summary>
        /// PA stores the ordinal of a PAStrings member. 1 is ODDPARITY, which is also the fallback
        /// of GetDevicePAByStringValue and SetDevicePAFromUint.
        /// </summary>
        public const UInt32 DEVICE_PA_DEFAULT = 1;

        public const UInt32 DEVICE_CNO_DEFAULT = 0;
        public const UInt32 DEVICE_IT_DEFAULT = 40;


        public const UInt32 DEVICE_BI_DEFAULT = 1598;
        public const UInt32 DEVICE_MDA_DEFAULT = 32;
        public const UInt32 DEVICE_SA_DEFAULT = 1;
        public const UInt32 DEVICE_CMODE_DEFAULT = 11;
        public const UInt32 DEVICE_CT_DEFAULT = 20;
        public const UInt32 DEVICE_MC_DEFAULT = 15;

        public const UInt32 DEVICE_LOPO_DEFAULT = 11159;

        public const string DEVICE_MO_DEFAULT = "Modem description see Control Panel";
        public const string DEVICE_TN_DEFAULT = "+90909090909";
        /// <summary>
        /// MR holds either this word or a number in text form; SetDeviceMRFromString accepts
        /// nothing else.
        /// </summary>
        public const string DEVICE_MR_DEFAULT = "INFINITE";
        public const UInt32 DEVICE_RI_DEFAULT = 60;

        public const string DEVICE_FF_DEFAULT = "nw_load.bin";
        public const string DEVICE_FC_DEFAULT = "nw_pb_32.br";
        public const UInt32 DEVICE_CB_DEFAULT = 2;


        public const UInt32 DEVICE_RC_DEFAULT = 3;
        public const UInt32 DEVICE_TE_DEFAULT = 3000;
        public const UInt32 DEVICE_TQ_DEFAULT = 3000;
        public const UInt32 DEVICE_SR_DEFAULT = 0;
        public const UInt32 DEVICE_RETRY_DEFAULT = 3;

        public const UInt32 DEVICE_DA_DEFAULT = 2;

        public const UInt32 DEVICE_TO_DEFAULT = 100;

        public const UInt32 DEVICE_BA_DEFAULT = 851968;
        public const UInt32 DEVICE_TT_DEFAULT = 500;

        public const UInt32 DEVICE_INTERFACENUMBER_DEFAULT = 1;

        /// <summary>
        /// The Type setter uses this as the Name of a COMx device and the enum name for every other
        /// type. The InterfaceNumber setter also puts it before the number to build IF.
        /// </summary>
        public const string DEVICE_NAME_DEFAULT = "COM";
		#endregion Default-Werte

		#region min- und max-Werte
        /// <summary>
        /// Inclusive bounds checked by the matching SetDeviceXFromString methods; a value outside
        /// them is replaced by the default. MC has only a lower bound. The two CMODE constants are
        /// the only two values accepted, not the ends of a range.
        /// </summary>
        public const UInt32 DEVICE_IT_MIN = 0;
        public const UInt32 DEVICE_IT_MAX = 60000;
        public const UInt32 DEVICE_BI_MIN = 0;
        public const UInt32 DEVICE_BI_MAX = 2047;
        public const UInt32 DEVICE_MDA_MIN = 32;
        public const UInt32 DEVICE_MDA_MAX = 255;
        public const UInt32 DEVICE_SA_MIN = 1;
        public const UInt32 DEVICE_SA_MAX = 255;
        public const UInt32 DEVICE_CMODE_MIN = 11;
        public const UInt32 DEVICE_CMODE_MAX = 29;
        public const UInt32 DEVICE_MC_MIN = 1;
        public const UInt32 DEVICE_LOPO_MIN = 1024;
        public const UInt32 DEVICE_LOPO_MAX = 32767;

        public const UInt32 DEVICE_RI_MIN = 0;
        public const UInt32 DEVICE_RI_MAX = 3600;

        public const UInt32 DEVICE_CB_MIN = 1;
        public const UInt32 DEVICE_CB_MAX = 255;
        public const UInt32 DEVICE_RC_MIN = 0;
        public const UInt32 DEVICE_RC_MAX = 255;
        public const UInt32 DEVICE_TE_MIN = 100;
        public const UInt32 DEVICE_TE_MAX = 60000;
        public const UInt32 DEVICE_TQ_MIN = 100;
        public const UInt32 DEVICE_TQ_MAX = 60000;
        public const UInt32 DEVICE_SR_MIN = 0;
        public const UInt32 DEVICE_SR_MAX = 3;
        public const UInt32 DEVICE_RETRY_MIN = 1;
        public const UInt32 DEVICE_RETRY_MAX = 255;
        public const UInt32 DEVICE_DA_MIN = 0;
        public const UInt32 DEVICE_DA_MAX = 255;

        public const UInt32 DEVICE_TO_MIN = 100;
        public const UInt32 DEVICE_TO_MAX = 60000;

        public const UInt32 DEVICE_BA_MIN = 0;
        public const UInt32 DEVICE_BA_MAX = 1048575;
        public const UInt32 DEVICE_TT_MIN = 100;
        public const UInt32 DEVICE_TT_MAX = 60000;

        public const UInt32 DEVICE_INTERFACENUMBER_MIN = 1;
        public const UInt32 DEVICE_INTERFACENUMBER_MAX = 255;
		#endregion min- und max-Werte

		#endregion tryToParseValues beim Deserialisieren

		#region properties for enum-static-member 
        /// <summary>
        /// PA stores the ordinals of these members, 0 for NOPARITY through 4 for SPACEPARITY, which
        /// is why SetDevicePAFromUint accepts 0 to 4.
        /// </summary>
        public enum PAStrings
        {
            NOPARITY,
            ODDPARITY,
            EVENPARITY,
            MARKPARITY,
            SPACEPARITY
        }

        /// <summary>
        /// The explicit values are what RS stores and what the description prints, e.g. RS485 is
        /// written as /RS=485, Off as /RS=0 and Default as /RS=-1.
        /// </summary>
        public enum RSStrings
        {
            Default = -1,
            Off = 0,
            RS232 = 232,
            RS422 = 422,
            RS485 = 485
        }
        #endregion properties for enum-static-member 

        #region Daten
        /// <summary>
        /// Changing the type through the Type property resets all parameters.
        /// SetDeviceTypeFromString writes this field directly, so it resets nothing.
        /// </summary>
        private Types type;
        /// <summary>
        /// Names of the properties to write, in output order. FillDeviceParameters rebuilds the
        /// list from scratch on every call.
        /// </summary>
        private List<string> deviceParameters;

        private string name;
        /// <summary>
        /// Free text appended unchanged after all generated pairs. It is cleared whenever defaults
        /// are applied.
        /// </summary>
        private string others;
		#region Grafik
        /// <summary>
        /// Backing fields for the properties of the same names. Each one keeps a value whatever the
        /// device type, and only the ones FillDeviceParameters lists for the current type are
        /// written out.
        /// </summary>
        private string iF;
        private UInt32 bD;
        private int rS;
        private UInt32 pA;

        private UInt32 cNO;
        private UInt32 iT;

		#endregion Grafik
		#region FDL
        private UInt32 bI;
        private UInt32 mDA;
        private UInt32 sA;
        private UInt32 cMODE;
        private UInt32 cT;
        private UInt32 mC;
		#endregion FDL

        private UInt32 lOPO;

        private string mO;
        private string tN;
        private string mR;
        private UInt32 rI;

        private string fF;
        private string fC;
        private UInt32 cB;

          
        private UInt32 rC;
        private UInt32 tE;
        private UInt32 tQ;
        private UInt32 sR;
        private UInt32 rETRY;

        private UInt32 dA;

        private UInt32 tO;

        private UInt32 bA;
        private UInt32 tT;
        #endregion Daten

        /// <summary>
        /// Returns false only for LNMODBUS lines and true for every other line type; the device's
        /// own settings are not consulted.
        /// </summary>
        public Boolean Exist(LinieSettings.Types lineType)
        {
            Boolean retVal = true;
            if (lineType == LinieSettings.Types.LNMODBUS)
            {
                retVal = false;
            }
            
            return retVal;
        }





        /// <summary>
        /// The type field already starts at COMx, the first enum member, and the Type setter
        /// ignores an unchanged value. The constructor therefore sets the field and calls
        /// SetParametersToDefault itself rather than going through the setter.
        /// </summary>
        public DeviceSettings()
        {
            deviceParameters = new List<string>();

            this.type = Types.COMx;
            this.name = DEVICE_NAME_DEFAULT;
            this.SetParametersToDefault(this.type);
        }
        /// <summary>
        /// Overwrites every parameter with its default whatever the type, so any values set earlier
        /// are lost; only IF and BD depend on deviceType. Name and type are left as they are, and
        /// Others is cleared.
        /// </summary>
        private void SetParametersToDefault(DeviceSettings.Types deviceType)
        {
            // Each type with its own interface name gets it here. Any type without a case, such as
            // ARsim_TCPIP or AR000_TCPIP, gets the empty default.
            switch (deviceType)
			{
                case Types.COMx:
                    IF = DEVICE_IF_COM_DEFAULT;
                    break;
                case Types.CAN:
                    IF = DEVICE_IF_INACAN_DEFAULT;
                    break;
                case Types.Tcpip:
                    IF = DEVICE_IF_TCPIP_DEFAULT;
                    break;
                case Types.Modem:
                    IF = DEVICE_IF_MODEM_DEFAULT;
                    break;
                case Types.ProfibusFDl:
                    IF = DEVICE_IF_PROFIBUS_DEFAULT;
                    break;
                case Types.LS251:
                    IF = DEVICE_IF_LS251_DEFAULT;
                    break;
                case Types.PC:
                    IF = DEVICE_IF_PC_DEFAULT;
                    break;
                case Types.Panel:
                    IF = DEVICE_IF_PANEL_DEFAULT;
                    break;
                case Types.MTC:
                    IF = DEVICE_IF_MTC_DEFAULT;
                    break;
                case Types.ARCNET:
                    IF = DEVICE_IF_ARCNET_DEFAULT;
                    break;
                case Types.DCAN:
                    IF = DEVICE_IF_DCAN_DEFAULT;
                    break;
                case Types.MBUSTCP:
                    IF = DEVICE_IF_MBUSTCP_DEFAULT;
                    break;
                default:
                    IF = DEVICE_IF_DEFAULT;
                    break;
			}
            // Only the two CAN types use the lower rate, e.g. DCAN gets 10000 and COMx 57600. Both
            // rates are among the values GetAllBDValues offers for those types.
            switch (deviceType)
			{
                case Types.CAN:
                case Types.DCAN:
                    this.BD = DEVICE_BD_CAN_DEFAULT;
                    break;
                default:
                    this.BD = DEVICE_BD_DEFAULT;
                    break;
			}
            // From here on the defaults are the same for every device type.
            this.RS = DEVICE_RS_DEFAULT;
            this.PA = DEVICE_PA_DEFAULT;

            this.CNO = DEVICE_CNO_DEFAULT;
            this.IT = DEVICE_IT_DEFAULT;

            this.BI = DEVICE_BI_DEFAULT;
            this.MDA = DEVICE_MDA_DEFAULT;
            this.SA = DEVICE_SA_DEFAULT;
            this.CMODE = DEVICE_CMODE_DEFAULT;
            this.CT = DEVICE_CT_DEFAULT;
            this.MC = DEVICE_MC_DEFAULT;

            this.LOPO = DEVICE_LOPO_DEFAULT;

            this.MO = DEVICE_MO_DEFAULT;
            this.TN = DEVICE_TN_DEFAULT;
            this.MR = DEVICE_MR_DEFAULT;
            this.RI = DEVICE_RI_DEFAULT;

            this.FF = DEVICE_FF_DEFAULT;
            this.FC = DEVICE_FC_DEFAULT;
            this.CB = DEVICE_CB_DEFAULT;


            this.RC = DEVICE_RC_DEFAULT;
            this.TE = DEVICE_TE_DEFAULT;
            this.TQ = DEVICE_TQ_DEFAULT;
            this.SR = DEVICE_SR_DEFAULT;
            this.RETRY = DEVICE_RETRY_DEFAULT;

            this.DA = DEVICE_DA_DEFAULT;

            this.TO = DEVICE_TO_DEFAULT;
            
            this.BA = DEVICE_BA_DEFAULT;
            this.TT = DEVICE_TT_DEFAULT;

            // Cleared here as well, so switching the type through the setter also drops any extra
            // text.
            this.others = "";
        
        }

        /// <summary>
        /// ‹berpr¸ft, dass die bei linieType sinnvollen Ger‰te-Parameter ¸bernommen werden, und das alle enthalten sind.
        /// </summary>
        /// <param name="linieType"></param>
        public void FillDeviceParameters(LinieSettings.Types linieType)
        {
            // Clearing first keeps repeated calls from piling up duplicate names. Because the
            // DeviceParameters setter can replace the list, whatever list is held at this point is
            // the one emptied and refilled.
            this.deviceParameters.Clear();

            // The order of the Add calls is the order of the pairs in the output. PC, ARCNET,
            // ARsim_TCPIP and AR000_TCPIP have no case here and leave the list empty, so their
            // description consists of Others alone.
            switch (this.type)
            {
                case DeviceSettings.Types.COMx:
                    this.deviceParameters.Add(IF_propertyName);
                    this.deviceParameters.Add(BD_propertyName);
                    this.deviceParameters.Add(RS_propertyName);
                    this.deviceParameters.Add(PA_propertyName);
                    // COMx devices write IT only on an LNNET2 line; CAN and Modem devices write it
                    // on every line type.
                    if (linieType == LinieSettings.Types.LNNET2)
                    {
                        this.deviceParameters.Add(IT_propertyName);
                    }
                    break;

                // CAN writes the widest set: interface, CNO and IT, then BI, MDA and SA, then the
                // baud rate and the CMODE, CT and MC settings.
                case DeviceSettings.Types.CAN:
                    this.deviceParameters.Add(IF_propertyName);
                    this.deviceParameters.Add(CNO_propertyName);
                    this.deviceParameters.Add(IT_propertyName);

                    this.deviceParameters.Add(BI_propertyName);
                    this.deviceParameters.Add(MDA_propertyName);
                    this.deviceParameters.Add(SA_propertyName);
                    this.deviceParameters.Add(BD_propertyName);
                    this.deviceParameters.Add(CMODE_propertyName);
                    this.deviceParameters.Add(CT_propertyName);
                    this.deviceParameters.Add(MC_propertyName);
                    break;

                // Tcpip also covers text read as ARsim_TCPIP or AR000_TCPIP, since
                // GetDeviceTypeByStringValue maps both here.
                case DeviceSettings.Types.Tcpip:
                    this.deviceParameters.Add(IF_propertyName);
                    this.deviceParameters.Add(LOPO_propertyName);
                    this.deviceParameters.Add(SA_propertyName);
                    break;

                case DeviceSettings.Types.Modem:
                    this.deviceParameters.Add(IF_propertyName);
                    this.deviceParameters.Add(MO_propertyName);
                    this.deviceParameters.Add(TN_propertyName);
                    this.deviceParameters.Add(MR_propertyName);
                    this.deviceParameters.Add(RI_propertyName);
                    this.deviceParameters.Add(IT_propertyName);
                    break;

                // The FF and FC file names are written as they are, e.g. with the defaults as
                // /FF=nw_load.bin /FC=nw_pb_32.br.
                case DeviceSettings.Types.ProfibusFDl:
                    this.deviceParameters.Add(IF_propertyName);
                    this.deviceParameters.Add(BA_propertyName);
                    this.deviceParameters.Add(FF_propertyName);
                    this.deviceParameters.Add(FC_propertyName);
                    this.deviceParameters.Add(CB_propertyName);
                    this.deviceParameters.Add(SA_propertyName);
                    break;

                case DeviceSettings.Types.LS251:
                    this.deviceParameters.Add(IF_propertyName);
                    break;

                case DeviceSettings.Types.Panel:
                    this.deviceParameters.Add(DA_propertyName);
                    break;

                case DeviceSettings.Types.MTC:
                    this.deviceParameters.Add(TO_propertyName);
                    break;

                // DCAN writes a subset of the CAN parameters: it leaves out IT, BI, MDA and SA.
                case DeviceSettings.Types.DCAN:
                    this.deviceParameters.Add(IF_propertyName);
                    this.deviceParameters.Add(CNO_propertyName);
                    this.deviceParameters.Add(BD_propertyName);
                    this.deviceParameters.Add(CMODE_propertyName);
                    this.deviceParameters.Add(CT_propertyName);
                    this.deviceParameters.Add(MC_propertyName);
                    break;

                case DeviceSettings.Types.MBUSTCP:
                    this.deviceParameters.Add(IF_propertyName);
                    break;

            }
        }

        /// <summary>
        /// Gibt die Attribut-Deklarations-String fÅr diesen Device zurÅck.
        /// Z.B.: /Type=COMx /IF=COM2 /BD=57600 /RS=232 /PA=1
        /// </summary>
        /// <returns></returns>
        public String GetObjectDescription(LinieSettings.Types linieType)
        {
            // Rebuilds the list for the given line type first, so the output follows the current
            // Type and not an earlier call.
            this.FillDeviceParameters(linieType);

            StringBuilder builder = new StringBuilder();

            PropertyInfo propInfo;
            MethodInfo getterInfo;

            // Each name is resolved to the public property of the same name and its getter is
            // invoked on this instance. The value is formatted with ToString, so UInt32 and int
            // values print as decimal digits.
            foreach (string parameterName in this.deviceParameters)
            {
                propInfo = typeof(DeviceSettings).GetProperty(parameterName);
                getterInfo = propInfo.GetGetMethod();
                // A parameter whose value prints as an empty string is left out entirely rather
                // than written as /NAME=. The getter is invoked a second time below to get the
                // text that is appended.
                if (getterInfo.Invoke(this, null).ToString() != "")
                {
                    builder.Append(ParameterPrefix);
                    builder.Append(propInfo.Name);
                    builder.Append(ParameterIs);
                    builder.Append(getterInfo.Invoke(this, null).ToString());
                    // Every pair ends with a space, so with empty Others the result ends in a
                    // space. A default COMx device on an LNNET2 line gives /IF=COM1 /BD=57600
                    // /RS=232 /PA=1 /IT=40 followed by that space.
                    builder.Append(" ");
                }
            }
            // Others is appended as is, with no prefix or separator added, after the last pair's
            // space.
            builder.Append(this.others);
            
            return builder.ToString();
        }

        /// <summary>
        /// Stellt nach Ånderung des LinieType sicher, dass der Device erlaubt ist.
        /// 
        /// Request #158:
		/// LNNET2 DeviceTypen
		/// 	GetEnabledDeviceTypes liefert fÅr
        /// LNNET2 diese Devicetypen zurÅck:
		/// 	-COMx
		/// 	-Modem
        /// </summary>
        /// <param name="linieType"></param>
        public void SetDeviceTypeFromLinieType(LinieSettings.Types linieType)
        {
            // Compares by enum name, the same string form that GetEnabledDeviceTypes returns.
            String currentDevice = this.type.ToString();
            String[] allowedDevices = DeviceSettings.GetEnabledDeviceTypes(linieType);

            // Line types with no entry in GetEnabledDeviceTypes give null, and the current type is
            // then left alone.
            if (allowedDevices == null)
                return;

            foreach (String device in allowedDevices)
            {
                if (device == currentDevice)
                    return;
            }

            // The current type is not allowed, so the first allowed type is set through the Type
            // setter, which renames the device and resets every parameter. Example: a COMx device
            // on an LNMTC line becomes MTC, with Name MTC and IF mtc.
            this.Type = (DeviceSettings.Types)Enum.Parse(typeof(DeviceSettings.Types), allowedDevices[0]);
            
        }

        /// <summary>
        /// Lists the device type names allowed per line type. Element 0 matters because
        /// SetDeviceTypeFromLinieType falls back to it. Any line type not in the switch returns
        /// null.
        /// </summary>
        public static String[] GetEnabledDeviceTypes(LinieSettings.Types linieType)
        {
            String[] retvalTypes = null;
            switch (linieType)
            {
                // COMx comes first, so a device on an LNINA2 line whose type is not in this list
                // is switched to COMx.
                case LinieSettings.Types.LNINA2:
	            retvalTypes = new String[6];
	            retvalTypes[0] =DeviceSettings.Types.COMx.ToString();
	            retvalTypes[1] =DeviceSettings.Types.CAN.ToString();
	            retvalTypes[2] =DeviceSettings.Types.Tcpip.ToString();
	            retvalTypes[3] =DeviceSettings.Types.Modem.ToString();
	            retvalTypes[4] =DeviceSettings.Types.ProfibusFDl.ToString();
	            retvalTypes[5] =DeviceSettings.Types.LS251.ToString();
                    //Nicht mehr AR000_TCPIP bzw. ARsim_TCPIP bei INA2net erlaubt (Arcnet), ARSimTcpip wird separat betrachtet.
                    break;

                // LNNET2 allows a subset of the LNINA2 types: COMx, Modem and LS251.
                case LinieSettings.Types.LNNET2:
                    retvalTypes = new String[3];
                    retvalTypes[0] = DeviceSettings.Types.COMx.ToString();
                    retvalTypes[1] = DeviceSettings.Types.Modem.ToString();
                    retvalTypes[2] = DeviceSettings.Types.LS251.ToString();
                    //Nicht mehr AR000_TCPIP bzw. ARsim_TCPIP bei INA2net erlaubt (Arcnet), ARSimTcpip wird separat betrachtet.
                    break;

                case LinieSettings.Types.LNMINI:
                    retvalTypes = new String[1];
                    retvalTypes[0] = DeviceSettings.Types.COMx.ToString();
                    break;

                // Only LNADI allows PC and Panel. PC comes first, so it is the fallback on such a
                // line.
                case LinieSettings.Types.LNADI:
                    retvalTypes = new String[2];
                    retvalTypes[0] = DeviceSettings.Types.PC.ToString();
                    retvalTypes[1] = DeviceSettings.Types.Panel.ToString();
                    break;

                case LinieSettings.Types.LNMTC:
                    retvalTypes = new String[1];
                    retvalTypes[0] = DeviceSettings.Types.MTC.ToString();
                    break;

                // LNMODBUS allows only MBUSTCP, so any other type on such a line is switched to
                // MBUSTCP.
                case LinieSettings.Types.LNMODBUS :
                    retvalTypes = new String[1];
                    retvalTypes[0] = DeviceSettings.Types.MBUSTCP.ToString();
                    break;
            }

            return retvalTypes;
        }

        /// <summary>
        /// Parses case-insensitively, so comx and COMX both give COMx. Null input and text that
        /// Enum.Parse rejects both end in DEVICE_TYPE_DEFAULT, through the two return paths.
        /// </summary>
        public static Types GetDeviceTypeByStringValue(String strValue)
        {
            try
            {
                if (strValue != null)
                {
                    Types retType = (Types)Enum.Parse(typeof(Types), strValue, true);

                    // Both TCPIP variants become Tcpip, so a type read through this method is
                    // never ARsim_TCPIP or AR000_TCPIP.
                    if (retType == DeviceSettings.Types.ARsim_TCPIP || retType == DeviceSettings.Types.AR000_TCPIP)
                    {
                        retType = DeviceSettings.Types.Tcpip;
                    }

                    return retType;
                }

                return DEVICE_TYPE_DEFAULT;
	        }
	        catch (Exception)
	        {
                return DEVICE_TYPE_DEFAULT;
	        }
        }
        

        /// <summary>
        /// Writes the field directly and bypasses the Type setter, so Name and the parameters keep
        /// their current values instead of being reset for the new type. Returns true even when the
        /// text fell back to COMx.
        /// </summary>
        public bool SetDeviceTypeFromString(String strValue)
        {
            this.type = DeviceSettings.GetDeviceTypeByStringValue(strValue);
            return true;
        }

        /// <summary>
        /// Baud rates offered per device type, as decimal strings. Types other than COMx, CAN and
        /// DCAN get one empty entry, so every call returns an array with at least one element.
        /// </summary>
        public static String[] GetAllBDValues(Types deviceType)
        {
            String[] strArray = null;
            switch (deviceType)
			{
                case Types.COMx:
                    strArray = new String[5];
                    strArray[0] = ((UInt32)9600).ToString();
                    strArray[1] = ((UInt32)19200).ToString();
                    strArray[2] = ((UInt32)38400).ToString();
                    strArray[3] = ((UInt32)57600).ToString();
                    strArray[4] = ((UInt32)115200).ToString();
                    break;

                case Types.CAN:
                case Types.DCAN:
                    strArray = new String[10];
                    strArray[0] = ((UInt32)10000).ToString();
                    strArray[1] = ((UInt32)20000).ToString();
                    strArray[2] = ((UInt32)50000).ToString();
                    strArray[3] = ((UInt32)100000).ToString();
                    strArray[4] = ((UInt32)125000).ToString();
                    strArray[5] = ((UInt32)150000).ToString();
                    strArray[6] = ((UInt32)250000).ToString();
                    strArray[7] = ((UInt32)500000).ToString();
                    strArray[8] = ((UInt32)800000).ToString();
                    strArray[9] = ((UInt32)1000000).ToString();
                    break;

                default:
                    strArray = new String[1];
                    strArray[0] = "";
                    break;
			}
            return strArray;
        }

        /// <summary>
        /// All five RS member names in declaration order; GetDeviceRSByStringValue turns any of
        /// them back into its numeric value.
        /// </summary>
        public static String[] GetAllRSValues()
        {
            String[] strArray = null;
                strArray = new String[5];
                strArray[0] = RSStrings.Default.ToString();
                strArray[1] = RSStrings.Off.ToString();
                strArray[2] = RSStrings.RS232.ToString();
                strArray[3] = RSStrings.RS422.ToString();
                strArray[4] = RSStrings.RS485.ToString();
            return strArray;
        }

        /// <summary>
        /// Null gives RS232, i.e. 232. Other text goes to Enum.Parse without ignoreCase and no
        /// exception is caught here, so a name must match its exact case, and text that Enum.Parse
        /// rejects propagates to the caller. Example: RS422 gives 422 and Default gives -1.
        /// </summary>
        public static int GetDeviceRSByStringValue(String strValue)
        {
            RSStrings retVal = RSStrings.RS232;
            if (strValue != null)
            {
                retVal = ((RSStrings)Enum.Parse(typeof(RSStrings), strValue));
            }
            return ((int)retVal);
        }

        /// <summary>
        /// Returns true whenever it returns normally. Text that GetDeviceRSByStringValue cannot
        /// parse raises its exception before RS is assigned.
        /// </summary>
        public bool SetDeviceRSFromString(String strType)
        {
            this.RS = DeviceSettings.GetDeviceRSByStringValue(strType);
            return true;
        }

        /// <summary>
        /// Parity names in ordinal order, so a name's index in this array equals the PA value it
        /// stands for.
        /// </summary>
        public static String[] GetAllPAValues()
        {
            String[] strArray = null;
                strArray = new String[5];
                strArray[0] = PAStrings.NOPARITY.ToString();
                strArray[1] = PAStrings.ODDPARITY.ToString();
                strArray[2] = PAStrings.EVENPARITY.ToString();
                strArray[3] = PAStrings.MARKPARITY.ToString();
                strArray[4] = PAStrings.SPACEPARITY.ToString();
            return strArray;
        }

        /// <summary>
        /// Null, or a name that Enum.IsDefined does not find in a case-sensitive check, gives
        /// ODDPARITY. The result is the ordinal, e.g. EVENPARITY gives 2 and evenparity gives 1.
        /// </summary>
        public static UInt32 GetDevicePAByStringValue(String strValue)
        {
            PAStrings retVal = PAStrings.ODDPARITY;
            if (strValue != null)
            {
                if(Enum.IsDefined(typeof(PAStrings),strValue))
                {
                    retVal = ((PAStrings)Enum.Parse(typeof(PAStrings), strValue));
                }
                
            }
            return (UInt32)((int)retVal);
        }

        /// <summary>
        /// Accepts the ordinals 0 to 4, one per PAStrings member; anything larger stores
        /// DEVICE_PA_DEFAULT, e.g. 7 gives 1. Returns true in both cases.
        /// </summary>
        public bool SetDevicePAFromUint(UInt32 uiValue)
        {
            if (uiValue < 0 || uiValue > 4)
            {
                this.PA = DEVICE_PA_DEFAULT;
            }
            else
            {
                this.PA = uiValue;
            }
            return true;
        }

        
        /// <summary>
        /// CNO takes only 0 or 1, and both CNO parsers below enforce the same two values.
        /// </summary>
        public static String[] GetAllCNOValues()
        {
            String[] strArray = null;
            strArray = new String[2];
            strArray[0] = (0).ToString();
            strArray[1] = (1).ToString();
            return strArray;
        }

        /// <summary>
        /// Any failure maps to 0, the same value as DEVICE_CNO_DEFAULT. Convert.ToUInt32 turns null
        /// into 0 and throws on empty, non-numeric or negative text, so 1 gives 1, while 2 and -1
        /// both give 0.
        /// </summary>
        public static UInt32 GetDeviceCNOByStringValue(String strValue)
        {
            UInt32 retVal = 0;
            try
            {
                retVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                return 0;
            }

            if (retVal < 0 || retVal > 1)
            {
                return 0;
            }
            return retVal;
        }

        /// <summary>
        /// Applies the same rule as GetDeviceCNOByStringValue, but stores the value and returns
        /// false when the default was used.
        /// </summary>
        public bool SetDeviceCNOFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.CNO = DEVICE_CNO_DEFAULT;
                return false;
            }
            if (parseVal < 0 || parseVal > 1)
            {
                this.CNO = DEVICE_CNO_DEFAULT;
                return false;
            }

            this.CNO = parseVal;
            return true;
        }

        /// <summary>
        /// Every range setter below follows this pattern. It parses the text, checks it against the
        /// inclusive bounds, and on any failure stores the default rather than keeping the previous
        /// value, then returns false. Convert.ToUInt32 maps null to 0, so null is stored here as IT
        /// 0. Example: 60000 is stored, while 60001 stores 40 and returns false.
        /// </summary>
        public bool SetDeviceITFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.IT = DEVICE_IT_DEFAULT;
                return false;
            }

            if (parseVal < DEVICE_IT_MIN || parseVal > DEVICE_IT_MAX)
            {
                this.IT = DEVICE_IT_DEFAULT;
                return false;
            }

            this.IT = parseVal;
            return true;
        }

        /// <summary>
        /// BI accepts 0 to 2047; e.g. 2048 stores 1598 and returns false.
        /// </summary>
        public bool SetDeviceBIFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.BI = DEVICE_BI_DEFAULT;
                return false;
            }

            if (parseVal < DEVICE_BI_MIN || parseVal > DEVICE_BI_MAX)
            {
                this.BI = DEVICE_BI_DEFAULT;
                return false;
            }

            this.BI = parseVal;
            return true;
        }

        /// <summary>
        /// MDA accepts 32 to 255, and its default of 32 is the lower bound; e.g. 31 stores 32 and
        /// returns false.
        /// </summary>
        public bool SetDeviceMDAFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.MDA = DEVICE_MDA_DEFAULT;
                return false;
            }

            if (parseVal < DEVICE_MDA_MIN || parseVal > DEVICE_MDA_MAX)
            {
                this.MDA = DEVICE_MDA_DEFAULT;
                return false;
            }

            this.MDA = parseVal;
            return true;
        }

        /// <summary>
        /// SA accepts 1 to 255; 0 stores the default 1 and returns false.
        /// </summary>
        public bool SetDeviceSAFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.SA = DEVICE_SA_DEFAULT;
                return false;
            }

            if (parseVal < DEVICE_SA_MIN || parseVal > DEVICE_SA_MAX)
            {
                this.SA = DEVICE_SA_DEFAULT;
                return false;
            }

            this.SA = parseVal;
            return true;
        }

        /// <summary>
        /// Offers only the two accepted CMODE values, 11 and 29, taken from the bound constants.
        /// </summary>
        public static String[] GetAllCMODEValues()
        {
            String[] strArray = null;
            strArray = new String[2];
            strArray[0] = DEVICE_CMODE_MIN.ToString();
            strArray[1] = DEVICE_CMODE_MAX.ToString();
            return strArray;
        }

        /// <summary>
        /// Returns the parsed value only when it is exactly 11 or 29. Any other number, e.g. 20,
        /// and any text that fails to parse give DEVICE_CMODE_DEFAULT.
        /// </summary>
        public static UInt32 GetDeviceCMODEByStringValue(String strValue)
        {
            UInt32 retVal = 0;
            try
            {
                retVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                return DEVICE_CMODE_DEFAULT;
            }

            switch (retVal)
            {
                case DEVICE_CMODE_MIN:
                case DEVICE_CMODE_MAX:
                    break;

                default:
                    return DEVICE_CMODE_DEFAULT;
            }

            return retVal;
        }
        /// <summary>
        /// Applies the same two-value rule as GetDeviceCMODEByStringValue. Every branch of the
        /// switch stores a value and returns.
        /// </summary>
        public bool SetDeviceCMODEFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.CMODE = DEVICE_CMODE_DEFAULT;
                return false;
            }

            switch (parseVal)
            {
                case DEVICE_CMODE_MIN:
                case DEVICE_CMODE_MAX:
                    this.CMODE = parseVal;
                    return true;

                default:
                    this.CMODE = DEVICE_CMODE_DEFAULT;
                    return false;
            }

            
        }

        /// <summary>
        /// CT has no range check: any text that parses as a UInt32, from 0 up to 4294967295, is
        /// stored.
        /// </summary>
        public bool SetDeviceCTFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.CT = DEVICE_CT_DEFAULT;
                return false;
            }

            this.CT = parseVal;
            return true;
        }

        /// <summary>
        /// MC has only a lower bound of 1. 0 stores 15 and returns false, while any larger UInt32
        /// is accepted.
        /// </summary>
        public bool SetDeviceMCFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.MC = DEVICE_MC_DEFAULT;
                return false;
            }

            if (parseVal < DEVICE_MC_MIN)
            {
                this.MC = DEVICE_MC_DEFAULT;
                return false;
            }

            this.MC = parseVal;
            return true;
        }

        /// <summary>
        /// LOPO accepts 1024 to 32767; e.g. 80 stores 11159 and returns false.
        /// </summary>
        public bool SetDeviceLOPOFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.LOPO = DEVICE_LOPO_DEFAULT;
                return false;
            }

            if (parseVal < DEVICE_LOPO_MIN || parseVal > DEVICE_LOPO_MAX)
            {
                this.LOPO = DEVICE_LOPO_DEFAULT;
                return false;
            }

            this.LOPO = parseVal;
            return true;
        }




        /// <summary>
        /// Strips single quotes from both ends, so 'Modem 1' becomes Modem 1. Text that is empty
        /// after stripping, such as two quotes alone, stores the default description and returns
        /// false.
        /// </summary>
        public bool SetDeviceMOFromString(String strValue)
        {
            this.MO = strValue.Trim(new char[] { '\'' });
            if (MO == "")
            {
                this.MO = DEVICE_MO_DEFAULT;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Strips quotes the same way as MO, and quotes inside the text stay. An empty result falls
        /// back to DEVICE_TN_DEFAULT and returns false.
        /// </summary>
        public bool SetDeviceTNFromString(String strValue)
        {
            this.TN = strValue.Trim(new char[] { '\'' });
            if (TN == "")
            {
                this.TN = DEVICE_TN_DEFAULT;
                return false;
            }

            return true;
        }
        /// <summary>
        /// MR takes the word INFINITE or any text Convert.ToUInt32 accepts. The number is only
        /// checked, and the original text is what gets stored, so 10 is kept as the string 10. Text
        /// that fails, e.g. forever, stores INFINITE and returns false.
        /// </summary>
        public bool SetDeviceMRFromString(String strValue)
        {

            if (strValue != DEVICE_MR_DEFAULT)
            {
                try
                {
                    Convert.ToUInt32(strValue);
                }
                catch
                {
                    this.MR = DEVICE_MR_DEFAULT;
                    return false;
                }
            }


            this.MR = strValue;
            return true;
        }

        /// <summary>
        /// RI accepts 0 to 3600; e.g. 3601 stores 60 and returns false.
        /// </summary>
        public bool SetDeviceRIFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.RI = DEVICE_RI_DEFAULT;
                return false;
            }

            if (parseVal < DEVICE_RI_MIN || parseVal > DEVICE_RI_MAX)
            {
                this.RI = DEVICE_RI_DEFAULT;
                return false;
            }

            this.RI = parseVal;
            return true;
        }

        /// <summary>
        /// CB accepts 1 to 255; 0 stores the default 2 and returns false.
        /// </summary>
        public bool SetDeviceCBFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.CB = DEVICE_CB_DEFAULT;
                return false;
            }

            if (parseVal < DEVICE_CB_MIN || parseVal > DEVICE_CB_MAX)
            {
                this.CB = DEVICE_CB_DEFAULT;
                return false;
            }

            this.CB = parseVal;
            return true;
        }

        /// <summary>
        /// RC accepts 0 to 255; e.g. 256 stores 3 and returns false.
        /// </summary>
        public bool SetDeviceRCFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.RC = DEVICE_RC_DEFAULT;
                return false;
            }

            if (parseVal < DEVICE_RC_MIN || parseVal > DEVICE_RC_MAX)
            {
                this.RC = DEVICE_RC_DEFAULT;
                return false;
            }

            this.RC = parseVal;
            return true;
        }

        /// <summary>
        /// TE accepts 100 to 60000; e.g. 99 stores 3000 and returns false.
        /// </summary>
        public bool SetDeviceTEFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.TE = DEVICE_TE_DEFAULT;
                return false;
            }

            if (parseVal < DEVICE_TE_MIN || parseVal > DEVICE_TE_MAX)
            {
                this.TE = DEVICE_TE_DEFAULT;
                return false;
            }

            this.TE = parseVal;
            return true;
        }

        /// <summary>
        /// TQ has the same 100 to 60000 range and 3000 default as TE.
        /// </summary>
        public bool SetDeviceTQFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.TQ = DEVICE_TQ_DEFAULT;
                return false;
            }

            if (parseVal < DEVICE_TQ_MIN || parseVal > DEVICE_TQ_MAX)
            {
                this.TQ = DEVICE_TQ_DEFAULT;
                return false;
            }

            this.TQ = parseVal;
            return true;
        }

        /// <summary>
        /// SR accepts only 0 to 3; e.g. 4 stores 0, which is both the default and the lower bound.
        /// </summary>
        public bool SetDeviceSRFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.SR = DEVICE_SR_DEFAULT;
                return false;
            }

            if (parseVal < DEVICE_SR_MIN || parseVal > DEVICE_SR_MAX)
            {
                this.SR = DEVICE_SR_DEFAULT;
                return false;
            }

            this.SR = parseVal;
            return true;
        }

        /// <summary>
        /// RETRY accepts 1 to 255; 0 stores 3 and returns false.
        /// </summary>
        public bool SetDeviceRETRYFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.RETRY = DEVICE_RETRY_DEFAULT;
                return false;
            }

            if (parseVal < DEVICE_RETRY_MIN || parseVal > DEVICE_RETRY_MAX)
            {
                this.RETRY = DEVICE_RETRY_DEFAULT;
                return false;
            }

            this.RETRY = parseVal;
            return true;
        }

        /// <summary>
        /// DA is the only parameter written for Panel and accepts 0 to 255; e.g. 300 stores 2.
        /// </summary>
        public bool SetDeviceDAFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.DA = DEVICE_DA_DEFAULT;
                return false;
            }

            if (parseVal < DEVICE_DA_MIN || parseVal > DEVICE_DA_MAX)
            {
                this.DA = DEVICE_DA_DEFAULT;
                return false;
            }

            this.DA = parseVal;
            return true;
        }

        /// <summary>
        /// TO is the only parameter written for MTC and accepts 100 to 60000; e.g. 50 stores 100,
        /// which is both the default and the lower bound.
        /// </summary>
        public bool SetDeviceTOFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.TO = DEVICE_TO_DEFAULT;
                return false;
            }

            if (parseVal < DEVICE_TO_MIN || parseVal > DEVICE_TO_MAX)
            {
                this.TO = DEVICE_TO_DEFAULT;
                return false;
            }

            this.TO = parseVal;
            return true;
        }

        /// <summary>
        /// BA accepts 0 to 1048575; a larger value stores the default 851968 and returns false.
        /// </summary>
        public bool SetDeviceBAFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.BA = DEVICE_BA_DEFAULT;
                return false;
            }

            if (parseVal < DEVICE_BA_MIN || parseVal > DEVICE_BA_MAX)
            {
                this.BA = DEVICE_BA_DEFAULT;
                return false;
            }

            this.BA = parseVal;
            return true;
        }



        /// <summary>
        /// TT accepts 100 to 60000; e.g. 70000 stores 500 and returns false.
        /// </summary>
        public bool SetDeviceTTFromString(String strValue)
        {
            UInt32 parseVal;

            try
            {
                parseVal = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.TT = DEVICE_TT_DEFAULT;
                return false;
            }

            if (parseVal < DEVICE_TT_MIN || parseVal > DEVICE_TT_MAX)
            {
                this.TT = DEVICE_TT_DEFAULT;
                return false;
            }

            this.TT = parseVal;
            return true;
        }


        #region Properties

        public Types Type
        {
            get
            {
                return this.type;
            }
            // Setting the same type again does nothing, so existing parameter values survive. A
            // different type renames the device, to COM for COMx and to the enum name otherwise,
            // and then resets all parameters and Others to the new type's defaults.
            set
            {
                if (this.type != value)
                {
                    if (value == Types.COMx)
                    {
                        this.Name = DEVICE_NAME_DEFAULT;
                    }
                    else
                    {
                        this.Name = value.ToString();
                    }
                    this.type = value;
                    this.SetParametersToDefault(value);
                }
            }
        }

        /// <summary>
        /// Returns the held list itself, so a caller's reference sees it cleared and refilled by
        /// the next FillDeviceParameters or GetObjectDescription call.
        /// </summary>
        public List<string> DeviceParameters
        {
            get
            {
                return deviceParameters;
            }
            set
            {
                deviceParameters = value;
            }
        }

        
        public String Name
        {
            get
            {
                return this.name;
            }
            // Not validated, and the Type setter overwrites it whenever the type changes.
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Das "x" von "COMx"
        /// </summary>
        public UInt32 InterfaceNumber
        {
            // Reads the number after the first three characters of IF, e.g. COM12 gives 12. If IF
            // is null or shorter than three characters, or the rest is not a number from 0 to
            // 65535, the catch returns 1, so inacan1 and tcpip both read as 1.
            get
            {
                try
                {
                    return Convert.ToUInt16(IF.Substring(3, IF.Length - 3));
                }
                catch
                {
                    return DEVICE_INTERFACENUMBER_DEFAULT;
                }
            }
            // Rebuilds IF as COM followed by the number, e.g. 3 gives COM3, whatever the device
            // type.
            set
            {
                this.IF = DEVICE_NAME_DEFAULT +  value.ToString();
            }
        }

        public String Others
        {
            get
            {
                return this.others;
            }
            // SetParametersToDefault empties this, so it must be set after any change of Type or
            // it is lost.
            set
            {
                this.others = value;
            }
        }

        public String IF
        {
            get
            {
                return this.iF;
            }
            // Not validated. SetParametersToDefault sets it per type, and the InterfaceNumber
            // setter rewrites it.
            set
            {
                this.iF = value;
            }
        }

        public UInt32 BD
        {
            get
            {
                return this.bD;
            }
            // Stored without any check; GetAllBDValues only lists the offered rates and nothing
            // here enforces them.
            set
            {
                this.bD = value;
            }
        }

        public int RS
        {
            get
            {
                return this.rS;
            }
            // Holds an RSStrings value as a plain int, e.g. 485, or -1 for Default.
            set
            {
                this.rS = value;
            }
        }

        public UInt32 PA
        {
            get
            {
                return this.pA;
            }
            // Unchecked here; only SetDevicePAFromUint limits it to the ordinals 0 to 4.
            set
            {
                this.pA = value;
            }
        }

        public UInt32 CNO
        {
            get
            {
                return this.cNO;
            }
            // Assigning this or any other parameter property directly skips the range checks that
            // the string setters apply.
            set
            {
                this.cNO = value;
            }
        }

        public UInt32 IT
        {
            get
            {
                return this.iT;
            }
            set
            {
                this.iT = value;
            }
        }

        public UInt32 BI
        {
            get
            {
                return this.bI;
            }
            set
            {
                this.bI = value;
            }
        }
        public UInt32 MDA
        {
            get
            {
                return this.mDA;
            }
            set
            {
                this.mDA = value;
            }
        }
        public UInt32 SA
        {
            get
            {
                return this.sA;
            }
            set
            {
                this.sA = value;
            }
        }
      
        public UInt32 CMODE
        {
            get
            {
                return this.cMODE;
            }
            // Direct assignment accepts any number; only the string setters limit CMODE to 11 or
            // 29.
            set
            {
                this.cMODE = value;
            }
        }

        public UInt32 CT
        {
            get
            {
                return this.cT;
            }
            set
            {
                this.cT = value;
            }
        }

        public UInt32 MC
        {
            get
            {
                return this.mC;
            }
            set
            {
                this.mC = value;
            }
        }

        //von TCPIP
        public UInt32 LOPO
        {
            get
            {
                return this.lOPO;
            }
            set
            {
                this.lOPO = value;
            }
        }

        //von Modem
        public String MO
        {
            get
            {
                return this.mO;
            }
            set
            {
                this.mO = value;
            }
        }
        //von Modem
        public String TN
        {
            get
            {
                return this.tN;
            }
            set
            {
                this.tN = value;
            }
        }
        //von Modem
        public String MR
        {
            get
            {
                return this.mR;
            }
            // A string rather than a number so that it can also hold the word INFINITE.
            set
            {
                this.mR = value;
            }
        }
        //von Modem
        public UInt32 RI
        {
            get
            {
                return this.rI;
            }
            set
            {
                this.rI = value;
            }
        }

        //von FDL
        public String FF
        {
            get
            {
                return this.fF;
            }
            set
            {
                this.fF = value;
            }
        }
        //von FDL
        public String FC
        {
            get
            {
                return this.fC;
            }
            set
            {
                this.fC = value;
            }
        }
        //von FDL
        public UInt32 CB
        {
            get
            {
                return this.cB;
            }
            set
            {
                this.cB = value;
            }
        }

        public UInt32 RC
        {
            get
            {
                return this.rC;
            }
            set
            {
                this.rC = value;
            }
        }
        public UInt32 TE
        {
            get
            {
                return this.tE;
            }
            set
            {
                this.tE = value;
            }
        }
        public UInt32 TQ
        {
            get
            {
                return this.tQ;
            }
            set
            {
                this.tQ = value;
            }
        }
        public UInt32 SR
        {
            get
            {
                return this.sR;
            }
            set
            {
                this.sR = value;
            }
        }
        public UInt32 RETRY
        {
            get
            {
                return this.rETRY;
            }
            set
            {
                this.rETRY = value;
            }
        }


        public UInt32 DA
        {
            get
            {
                return this.dA;
            }
            set
            {
                this.dA = value;
            }
        }



        //von MTC
        public UInt32 TO
        {
            get
            {
                return this.tO;
            }
            set
            {
                this.tO = value;
            }
        }

        public UInt32 BA
        {
            get
            {
                return this.bA;
            }
            set
            {
                this.bA = value;
            }
        }

        public UInt32 TT
        {
            get
            {
                return this.tT;
            }
            set
            {
                this.tT = value;
            }
        }

        #endregion Properties

    }
}
