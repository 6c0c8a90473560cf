/*
 * Gives tests access to the static, non-public methods of Convert. These take CodeMeter box
 * structures, container context data, gateway ticket records or a license container, and return
 * LicenseData, a list of it, a Result or a CmAccess2. Each method packs its arguments into
 * parallel type and value arrays and calls InvokeStatic on m_privateType, so no target instance is
 * involved. The type array selects the overload, and the cast restores the declared return type.
 * Arguments that don't match a target signature fail at run time rather than at build.
 */
namespace MIVEZA.License.Core.HelpClasses
{
    using MIVEZA.License.Core.Data;
    using MIVEZA.License.Core.Results;
    using MIVEZA.License.Gateways;
    using MIVEZA.License.Gateways.Data;
    using CodeMeter;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    
    
    [ShadowingAttribute("MIVEZA.License.Core.HelpClasses.Convert")]
    public class Convert_Accessor : BaseShadow {
        
        /// <summary>
        /// Resolved once by the static constructor. Every method in this class goes through it,
        /// because all shadowed members are static.
        /// </summary>
        protected static PrivateType m_privateType;
        
        static Convert_Accessor() {
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.HelpClasses.Convert");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification="This is a shadow class constructor.")]
        public Convert_Accessor(PrivateObject b) : 
                base(b) {
        }
        
        public static PrivateType ShadowedType {
            get {
                return m_privateType;
            }
        }
        
        /// <summary>
        /// None of the methods below read m_privateObject, so an accessor made here adds nothing to
        /// the static calls.
        /// </summary>
        public static Convert_Accessor AttachShadow(Object b) {
            return new Convert_Accessor(new PrivateObject(b, m_privateType));
        }
        
        /// <summary>
        /// The argument order here is boxInfo before productItem, the reverse of
        /// WibuBoxEntryToLicenseData. Each argTypes array must follow its own target's order.
        /// </summary>
        [ShadowingAttribute("AddAdditionalDataFromWibuBoxEntryToLicenseData@3")]
        public static Result AddAdditionalDataFromWibuBoxEntryToLicenseData(CmBoxInfo boxInfo, CmBoxEntry2 productItem, LicenseData licenseData) {
            Type[] argTypes = new Type[3];
            object[] argValues = new object[3];
            argTypes[0] = typeof(CmBoxInfo);
            argTypes[1] = typeof(CmBoxEntry2);
            argTypes[2] = typeof(LicenseData);
            argValues[0] = boxInfo;
            argValues[1] = productItem;
            argValues[2] = licenseData;
            return ((Result)(m_privateType.InvokeStatic("AddAdditionalDataFromWibuBoxEntryToLicenseData", argTypes, argValues)));
        }
        
        [ShadowingAttribute("ContainerContextDataToLicenseData@1")]
        public static LicenseData ContainerContextDataToLicenseData(ReadContextDataData data) {
            Type[] argTypes = new Type[1];
            object[] argValues = new object[1];
            argTypes[0] = typeof(ReadContextDataData);
            argValues[0] = data;
            return ((LicenseData)(m_privateType.InvokeStatic("ContainerContextDataToLicenseData", argTypes, argValues)));
        }
        
        /// <summary>
        /// The [Optional] marks let callers omit the last four arguments, which then arrive as
        /// false or null. All five values are still forwarded, so any default values declared on
        /// the target never apply through this accessor.
        /// </summary>
        [ShadowingAttribute("GatewayTicketInformationToLicenseData@5")]
        public static List<LicenseData> GatewayTicketInformationToLicenseData(TicketInformationData[] ticketInformationDataArray, [Optional] bool includeActivated, [Optional] bool includeLocked, [Optional] string containerSerialNumber, [Optional] bool includeSoftwareLicenses) {
            // Five slots match the @5 in the attribute. Passing fewer would bind to a different
            // overload or to none.
            Type[] argTypes = new Type[5];
            object[] argValues = new object[5];
            argTypes[0] = typeof(TicketInformationData[]);
            argTypes[1] = typeof(bool);
            argTypes[2] = typeof(bool);
            argTypes[3] = typeof(string);
            argTypes[4] = typeof(bool);
            argValues[0] = ticketInformationDataArray;
            argValues[1] = includeActivated;
            argValues[2] = includeLocked;
            argValues[3] = containerSerialNumber;
            argValues[4] = includeSoftwareLicenses;
            // The cast succeeds only if the target returns a List<LicenseData> or a subclass of
            // it. Any other sequence type throws InvalidCastException here.
            return ((List<LicenseData>)(m_privateType.InvokeStatic("GatewayTicketInformationToLicenseData", argTypes, argValues)));
        }
        
        [ShadowingAttribute("GatewayTicketLicenseToLicenseData@2")]
        public static LicenseData GatewayTicketLicenseToLicenseData(TicketLicenseData ticketLicense, TicketInformationData ticketInformation) {
            Type[] argTypes = new Type[2];
            object[] argValues = new object[2];
            argTypes[0] = typeof(TicketLicenseData);
            argTypes[1] = typeof(TicketInformationData);
            argValues[0] = ticketLicense;
            argValues[1] = ticketInformation;
            return ((LicenseData)(m_privateType.InvokeStatic("GatewayTicketLicenseToLicenseData", argTypes, argValues)));
        }
        
        [ShadowingAttribute("LicenseContainerToCmAccess2@1")]
        public static CmAccess2 LicenseContainerToCmAccess2(LicenseContainer container) {
            // Because argTypes names the parameter type explicitly, a null container still binds
            // to the right method; the type cannot be inferred from a null value.
            Type[] argTypes = new Type[1];
            object[] argValues = new object[1];
            argTypes[0] = typeof(LicenseContainer);
            argValues[0] = container;
            return ((CmAccess2)(m_privateType.InvokeStatic("LicenseContainerToCmAccess2", argTypes, argValues)));
        }
        
        [ShadowingAttribute("WibuBoxEntryToLicenseData@2")]
        public static LicenseData WibuBoxEntryToLicenseData(CmBoxEntry2 productItem, CmBoxInfo boxInfo) {
            Type[] argTypes = new Type[2];
            object[] argValues = new object[2];
            argTypes[0] = typeof(CmBoxEntry2);
            argTypes[1] = typeof(CmBoxInfo);
            argValues[0] = productItem;
            argValues[1] = boxInfo;
            return ((LicenseData)(m_privateType.InvokeStatic("WibuBoxEntryToLicenseData", argTypes, argValues)));
        }
    }
}
