/*
 * Reaches the non-public members of LicenseFile in the MIVEZA.License.Core assembly for tests.
 * These include the static FromFile and FromDirectory factories, a static method that builds a
 * file from a list of license data, and instance methods that add licenses, save and write XML. It
 * also covers the private fields and the static extension settings. Static members go through a
 * PrivateType resolved once, and instance members go through the inherited PrivateObject. Results
 * of type GetLicenseFileResult come back wrapped in their own accessor.
 */
namespace MIVEZA.License.Core.Data
{
    using MIVEZA.License.Core.Results;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Xml;

    [Shadowing("MIVEZA.License.Core.Data.LicenseFile")]
    public class LicenseFile_Accessor : BaseShadow
    {
        protected static PrivateType m_privateType;

        static LicenseFile_Accessor()
        {
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Data.LicenseFile");
        }

        public LicenseFile_Accessor(PrivateObject b) : base(b)
        {
        }

        public static PrivateType ShadowedType
        {
            get
            {
                return m_privateType;
            }
        }

        public static LicenseFile_Accessor AttachShadow(object b)
        {
            return new LicenseFile_Accessor(new PrivateObject(b, m_privateType));
        }

        [Shadowing("Licenses")]
        public ReadOnlyCollection<LicenseData> Licenses
        {
            [Shadowing("get_Licenses@0")]
            get
            {
                Type[] paramTypes = new Type[0];
                object[] args = new object[0];
                return (ReadOnlyCollection<LicenseData>) this.m_privateObject.Invoke("get_Licenses", paramTypes, args);
            }
        }

        [Shadowing("CreateLicdFileFromLicenseDataList@2")]
        public static void CreateLicdFileFromLicenseDataList(FileInfo fileInfo, List<LicenseData> licenseDatas)
        {
            Type[] paramTypes = new Type[] { typeof(FileInfo), typeof(List<LicenseData>) };
            object[] args = new object[] { fileInfo, licenseDatas };
            // The target method is static, so it is called through the PrivateType and needs no
            // instance.
            m_privateType.InvokeStatic("CreateLicdFileFromLicenseDataList", paramTypes, args);
        }

        [Shadowing("FromDirectory@3")]
        public static GetLicenseFileResult_Accessor FromDirectory(DirectoryInfo directoryInfo, [Optional]SearchOption searchOption, [Optional]bool removeMultipleEntries)
        {
            // Omitted [Optional] arguments default to SearchOption.TopDirectoryOnly and false. For
            // example, FromDirectory(dir) forwards (dir, TopDirectoryOnly, false).
            Type[] paramTypes = new Type[] { typeof(DirectoryInfo), typeof(SearchOption), typeof(bool) };
            object[] args = new object[] { directoryInfo, searchOption, removeMultipleEntries };
            object obj1 = m_privateType.InvokeStatic("FromDirectory", paramTypes, args);
            // A null result is returned as null. Any other object is wrapped by
            // GetLicenseFileResult_Accessor.AttachShadow, so tests can reach its non-public
            // members too.
            return ((obj1 == null) ? ((GetLicenseFileResult_Accessor) obj1) : GetLicenseFileResult_Accessor.AttachShadow(obj1));
        }

        [Shadowing("FromFile@1")]
        public static GetLicenseFileResult_Accessor FromFile(FileInfo fileInfo)
        {
            Type[] paramTypes = new Type[] { typeof(FileInfo) };
            object[] args = new object[] { fileInfo };
            object obj1 = m_privateType.InvokeStatic("FromFile", paramTypes, args);
            // Same wrapping as FromDirectory: null stays null, and a result object gets its own
            // accessor.
            return ((obj1 == null) ? ((GetLicenseFileResult_Accessor) obj1) : GetLicenseFileResult_Accessor.AttachShadow(obj1));
        }

        [Shadowing("AddLicense@1")]
        public void AddLicense(LicenseData license)
        {
            Type[] paramTypes = new Type[] { typeof(LicenseData) };
            object[] args = new object[] { license };
            this.m_privateObject.Invoke("AddLicense", paramTypes, args);
        }

        [Shadowing("AddLicenseFile@1")]
        public void AddLicenseFile(LicenseFile_Accessor licenseFile)
        {
            // The type list names the real LicenseFile, not the accessor, so the argument has to
            // be unwrapped to fit that parameter type before the reflective call.
            Type[] paramTypes = new Type[] { typeof(LicenseFile) };
            object[] args = new object[1];
            int index = 0;
            object obj1 = licenseFile;
            // An accessor is replaced by its Target. Null is forwarded as null, and a plain object
            // is forwarded as it is.
            if ((licenseFile != null) && (obj1 is BaseShadow))
            {
                obj1 = ((BaseShadow) obj1).Target;
            }
            args[index] = obj1;
            this.m_privateObject.Invoke("AddLicenseFile", paramTypes, args);
        }

        [Shadowing("Save@1")]
        public void Save(FileInfo fileInfo)
        {
            Type[] paramTypes = new Type[] { typeof(FileInfo) };
            object[] args = new object[] { fileInfo };
            this.m_privateObject.Invoke("Save", paramTypes, args);
        }

        [Shadowing("WriteLicenseFile@1")]
        public void WriteLicenseFile(FileInfo fileInfo)
        {
            Type[] paramTypes = new Type[] { typeof(FileInfo) };
            object[] args = new object[] { fileInfo };
            this.m_privateObject.Invoke("WriteLicenseFile", paramTypes, args);
        }

        [Shadowing("WriteLicenses@2")]
        public void WriteLicenses(XmlWriter xmlWriter, [Optional]bool withTypeStructure)
        {
            // Omitting withTypeStructure passes false.
            Type[] paramTypes = new Type[] { typeof(XmlWriter), typeof(bool) };
            object[] args = new object[] { xmlWriter, withTypeStructure };
            this.m_privateObject.Invoke("WriteLicenses", paramTypes, args);
        }

        [Shadowing("_isLicenseDeclarationFile")]
        public bool _isLicenseDeclarationFile
        {
            get
            {
                // Read-only view of the private flag. There is no setter, so tests cannot change
                // it through this accessor.
                return (bool) this.m_privateObject.GetField("_isLicenseDeclarationFile");
            }
        }

        [Shadowing("_licenseCollection")]
        public List<LicenseData> _licenseCollection
        {
            get
            {
                // The field value is wrapped with AttachShadow only when the declared type derives
                // from BaseShadow. List<LicenseData> is a framework type, so the list object read
                // from the field is returned, and changes to it reach the target's list.
                object obj1 = this.m_privateObject.GetField("_licenseCollection");
                Type NSC = typeof(List<LicenseData>);
                if (NSC.IsSubclassOf(typeof(BaseShadow)))
                {
                    object[] shadowArray1 = new object[] { obj1 };
                    obj1 = NSC.GetMethod("AttachShadow").Invoke(null, shadowArray1);
                }
                return (List<LicenseData>) obj1;
            }
            set
            {
                // Replaces the target's list reference itself, not its contents.
                this.m_privateObject.SetField("_licenseCollection", value);
            }
        }

        [Shadowing("_list")]
        public ConcurrentDictionary<string, LicenseData> _list
        {
            get
            {
                // Same check as for _licenseCollection: the dictionary is returned as read from
                // the field. There is no setter for this field.
                object obj1 = this.m_privateObject.GetField("_list");
                Type NSC = typeof(ConcurrentDictionary<string, LicenseData>);
                if (NSC.IsSubclassOf(typeof(BaseShadow)))
                {
                    object[] shadowArray1 = new object[] { obj1 };
                    obj1 = NSC.GetMethod("AttachShadow").Invoke(null, shadowArray1);
                }
                return (ConcurrentDictionary<string, LicenseData>) obj1;
            }
        }

        [Shadowing("LicenseDefinitionFileExtension")]
        public static string LicenseDefinitionFileExtension
        {
            get
            {
                // Static fields are read and written through the PrivateType. A value set here
                // applies to every LicenseFile in the process and persists across tests until it
                // is set back.
                return (string) m_privateType.GetStaticField("LicenseDefinitionFileExtension");
            }
            set
            {
                m_privateType.SetStaticField("LicenseDefinitionFileExtension", value);
            }
        }

        [Shadowing("LicenseFileExtension")]
        public static string LicenseFileExtension
        {
            get
            {
                return (string) m_privateType.GetStaticField("LicenseFileExtension");
            }
            set
            {
                // Same as LicenseDefinitionFileExtension: the new value is process-wide and stays
                // in place for later tests.
                m_privateType.SetStaticField("LicenseFileExtension", value);
            }
        }

        [Shadowing("SynchronizationObject")]
        public static object SynchronizationObject { get; }
    }
}
