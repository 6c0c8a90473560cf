/*
 * Models a license as a sorted name-to-object property bag, with a tree of sub-licenses linked
 * back through ParentLicense. Typed accessors read values stored either as typed objects or as
 * strings from XML attributes, parsing the strings on demand. FromXmlElement builds the tree from
 * nested License elements. WriteLicense writes it back with each property as an attribute.
 * Equality and hashing go to LicenseDataComparer, and the copy constructor gives
 * LicenseContainer.SetLicenses copies whose Count can be changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using MIVEZA.License.Core.Properties;
using VALVINOR.TechnologyGuarding.Interfaces;
using VALVINOR.TechnologyGuarding.Utility.Extensions;
using MIVEZA.License.Core.HelpClasses;
using Version = MIVEZA.License.Core.HelpClasses.Version;

namespace MIVEZA.License.Core.Data
{
    /// <summary>
    /// One instance serves as its own IEqualityComparer and as an IEquatable. Both forms delegate
    /// to LicenseDataComparer.
    /// </summary>
    public class LicenseData : IEqualityComparer<LicenseData>, IEquatable<LicenseData>, ILicenseData
    {
        // Member
        private static readonly object SynchronizationObject = new object();

        // Constructor
        internal LicenseData()
        {
            // The defaults seed every key that GetIntValueFor, GetUIntValueFor and GetBoolValueFor
            // index directly, since those helpers would throw on a missing key. Note that
            // "UsagePeriod" and "ChannelCount" hold boxed ints, and "FirmCode" and "ProductCode"
            // start at uint.MaxValue.
            this.Properties = new SortedDictionary<string, object>
                              {
                                  {
                                      "ChannelCount", 0
                                  }
                                  , {
                                      "AxisCount", 0
                                  }
                                  , {
                                      "FirmCode", uint.MaxValue
                                  }
                                  , {
                                      "Url", string.Empty
                                  }
                                  , {
                                      "ProductCode", uint.MaxValue
                                  }
                                  , {
                                      "Count", 1
                                  }
                                  , {
                                      "Category", string.Empty
                                  }
                                  , {
                                      "Type", string.Empty
                                  }
                                  , {
                                      "Version", string.Empty
                                  }
                                  , {
                                      "OrderNumber", string.Empty
                                  }
                                  , {
                                      "Description", string.Empty
                                  }
                                  , {
                                      "Name", string.Empty
                                  }
                                  , {
                                      "UsagePeriod", 0
                                  }
                                  , {
                                      "UsagePeriodStartTime", DateTime.MinValue
                                  }
                                  , {
                                      "UsagePeriodEnded", false
                                  }
                              };
            // A new license starts with an empty, non-null SubLicenses list.
            this.SubLicenses = new List<LicenseData>();
        }
        /// <summary>
        /// This copies every property entry, the ticket fields and FileInfo into a new dictionary.
        /// It does not copy sub-licenses, ParentLicense, IsActivated, LicenseContainerSerialNumber
        /// or HasPendingOperation. Changing Count on the copy leaves the source's dictionary
        /// untouched.
        /// </summary>
        internal LicenseData(LicenseData license)
        {
            this.Properties = new SortedDictionary<string, object>();
            foreach (var keyValuePair in license.Properties)
            {
                this.Properties.UpdateValue(keyValuePair.Key, keyValuePair.Value);
            }
            this.TicketIdent    = license.TicketIdent;
            this.TicketLicenseIdent = license.TicketLicenseIdent;
            this.FileInfo       = license.FileInfo;
            this.SubLicenses    = new List<LicenseData>();
        }

        // Properties
        public string Category
        {
            // The category text depends only on IsSoftwareLicense, that is on FirmCode. It does
            // not use the "Category" property entry.
            get { return this.IsSoftwareLicense ? Resources.SoftwareLicenseCategoryText : Resources.LicenseCategoryText; }
        }
        public int Count
        {
            // The value is stored as an int or as an attribute string such as "3", and both read
            // as 3. A string that fails to parse reads as 0.
            get { return this.GetIntValueFor("Count"); }
            internal set { this.Properties.UpdateValue("Count", value); }
        }
        public string Description
        {
            get
            {
                // If the stored value is not a string, the "as" cast makes the result null.
                var myDescription = this.Properties.ContainsKey("Description") ? this.Properties["Description"] as string : string.Empty;
                return myDescription;
            }
            internal set { this.Properties.UpdateValue("Description", value); }
        }
        public UInt32 FirmCode
        {
            get { return this.GetUIntValueFor("FirmCode"); }
            internal set { this.Properties.UpdateValue("FirmCode", value); }
        }
        public Version FromVersion
        {
            get
            {
                // FromVersion has no default entry, so a license without the attribute returns
                // Version.Empty.
                var version = this.Properties.ContainsKey("FromVersion") ? this.Properties["FromVersion"] : null;
                if (version == null) return Version.Empty;
                var myVersion = version as Version;
                // A string value is parsed, and a parse failure gives Version.Empty. A stored
                // Version object is returned as is.
                if (version is string && !Version.TryParse(version as string, out myVersion)) return Version.Empty;
                return myVersion;
            }
            internal set { this.Properties.UpdateValue("FromVersion", value); }
        }
        public bool IsSoftwareLicense
        {
            // A license counts as a software license when its FirmCode equals
            // Constants.SoftwareLicenseFirmItemCode. With the default uint.MaxValue it is one only
            // if that constant has the same value.
            get { return this.FirmCode == Constants.SoftwareLicenseFirmItemCode; }
        }
        public string Name
        {
            get { return this.Properties.ContainsKey("Name") ? this.Properties["Name"] as string : string.Empty; }
            internal set { this.Properties.UpdateValue("Name", value); }
        }
        public string OrderNumber
        {
            get { return this.Properties.ContainsKey("OrderNumber") ? this.Properties["OrderNumber"] as string : string.Empty; }
            internal set { this.Properties.UpdateValue("OrderNumber", value); }
        }
        public Version ToVersion
        {
            get
            {
                // This uses the same rules as FromVersion: a missing entry or an unparsable string
                // gives Version.Empty.
                var version = this.Properties.ContainsKey("ToVersion") ? this.Properties["ToVersion"] : null;
                if (version == null) return Version.Empty;
                var myVersion = version as Version;
                if (version is string && !Version.TryParse(version as string, out myVersion)) return Version.Empty;
                return myVersion;
            }
            internal set { this.Properties.UpdateValue("ToVersion", value); }
        }
        public string Type
        {
            get { return this.Properties.ContainsKey("Type") ? this.Properties["Type"] as string : string.Empty; }
            internal set { this.Properties.UpdateValue("Type", value); }
        }
        public UInt32 UsagePeriod
        {
            // The default entry is a boxed int 0, which is not a uint and not a string, so it
            // reads as 0 through the fallback. A parsed attribute such as "30" reads as 30.
            get { return this.GetUIntValueFor("UsagePeriod"); }
            set { this.Properties.UpdateValue("UsagePeriod", value); }
        }

        // Internal Properties
        internal int AxisCount
        {
            get { return this.GetIntValueFor("AxisCount"); }
            set { this.Properties.UpdateValue("AxisCount", value); }
        }
        internal int ChannelCount
        {
            get { return this.GetIntValueFor("ChannelCount"); }
            set { this.Properties.UpdateValue("ChannelCount", value); }
        }
        internal FileInfo FileInfo { get; set; }
        /// <summary>
        /// The path is built by walking ParentLicense to the root and prepending each name with a
        /// dot. For root "A", child "B" and grandchild "C", the grandchild gives "A.B.C".
        /// </summary>
        internal string   IdentString
        {
            get
            {
                var result    = new StringBuilder(this.Name);
                for (var parentLicense = ParentLicense; parentLicense != null; parentLicense = parentLicense.ParentLicense)
                {
                    result.Insert(0, '.');
                    result.Insert(0, parentLicense.Name);
                }

                return result.ToString();
            }
        }
        internal bool IsActivated  { get; set; }
        internal string LicenseContainerSerialNumber { get; set; }
        internal LicenseData          ParentLicense { get; set; }
        public UInt32 ProductCode { get { return this.GetUIntValueFor("ProductCode");  } set { this.Properties.UpdateValue("ProductCode", value); } }
        internal SortedDictionary<string, object> Properties                          { get; set; }
        internal List<LicenseData>               SubLicenses                         { get; set; }
        internal string                           TicketIdent                         { get; set; }
        internal int                              TicketLicenseIdent                  { get; set; }

        internal string Url
        {
            // Unlike the other string getters, this returns null rather than an empty string when
            // the key is absent.
            get { return this.Properties.ContainsKey("Url") ? this.Properties["Url"] as string : null; }
            set { this.Properties.UpdateValue("Url", value); }
        }

        public DateTime UsagePeriodStartTime
        {
            // The direct cast needs a DateTime to be stored. The key exists by default, so a
            // missing entry gives MinValue.
            get { return this.Properties.ContainsKey("UsagePeriodStartTime") ? (DateTime) this.Properties["UsagePeriodStartTime"] : DateTime.MinValue; }
            set { this.Properties.UpdateValue("UsagePeriodStartTime", value); }
        }
        public DateTime UsagePeriodEndTime
        {
            get
            {
                // The end is the start plus UsagePeriod days, for example start plus 30 days for
                // UsagePeriod 30. With no period or no start time the end is DateTime.MaxValue.
                if (this.UsagePeriod > 0 && this.UsagePeriodStartTime != DateTime.MinValue)
                {
                    return this.UsagePeriodStartTime.AddDays(this.UsagePeriod);
                }

                return DateTime.MaxValue;
            }
        }
        public bool UsagePeriodEnded
        {
            get { return this.GetBoolValueFor("UsagePeriodEnded"); }
            set { this.Properties.UpdateValue("UsagePeriodEnded", value); }
        }
        public bool IsValid
        {
            get
            {
                // With UsagePeriod set, the license is valid only once a start time exists and the
                // period is not marked ended. UsagePeriodEndTime is not checked here.
                if (this.UsagePeriod != 0) //count period only if period is set: usage period on compare
                {
                    if (this.UsagePeriodStartTime == DateTime.MinValue || this.UsagePeriodEnded) return false;
                }
                return true;
            }
        }

        public bool HasPendingOperation { get; internal set; }

        // Overwritten Methods
        public bool Equals(LicenseData x, LicenseData y)
        {
            // Equality and hashing both use LicenseDataComparer, so Equals and GetHashCode stay
            // consistent for dictionaries, sets and Distinct.
            return LicenseDataComparer.Compare(x, y);
        }
        public bool Equals(LicenseData other)
        {
            return LicenseDataComparer.Compare(this, other);
        }
        public int GetHashCode(LicenseData obj)
        {
            return LicenseDataComparer.GetHashCodeForCompare(obj);
        }
        public override int GetHashCode()
        {
            // The instance hash comes from the same comparer hash used by the IEqualityComparer
            // form.
            return this.GetHashCode(this);
        }
        public override string ToString()
        {
            // This shows, for example, "Description (3)", with Count as parsed by its getter.
            return string.Format("{0} ({1})", Description, Count);
        }

        // Internally used static methods
        internal static LicenseData FromXmlElement(XmlElement xmlElement, FileInfo fileInfo)
        {
            //Not compatible to licenses, to be ignored (like tickets)
            if (xmlElement.NodeType != XmlNodeType.Element || !xmlElement.Name.Equals("License")) return null;

            // Each XML attribute is stored as its string value and overrides the seeded default.
            // Typed getters parse these strings when read.
            var license = new LicenseData { FileInfo = fileInfo };
            foreach (XmlAttribute attribute in xmlElement.Attributes)
            {
                license.Properties.UpdateValue(attribute.Name, attribute.Value); //"old" attributes are stored via instance 
            }

            var subElements = xmlElement.ChildNodes;
            // A single "Licenses" wrapper child is unwrapped, so sub-licenses may sit either
            // directly under License or inside one Licenses element.
            if (subElements.Count == 1 && subElements[0].Name.Equals("Licenses"))
            {
                subElements = subElements[0].ChildNodes;
            }

            foreach (XmlElement subElement in subElements)
            {
                // The method recurses for each child. Children that are not License elements
                // return null and are skipped, and the rest get this license as parent.
                var subLicense = FromXmlElement(subElement, fileInfo);
                if (subLicense == null) continue;
                subLicense.ParentLicense = license;
                license.SubLicenses.Add(subLicense);
            }
            return license;
        }

        // Internally used methods
        internal IEnumerable<LicenseData> EnumerateLicenses(bool includeSelf = true)
        {
            // includeSelf affects only the top call, because the recursive calls include each
            // sub-license. For A with child B, and B with child C, the order is A, B, C, or B, C
            // when includeSelf is false.
            if (includeSelf) yield return this;
            if (!this.SubLicenses.IsNullOrEmpty())
            {
                foreach (var subLicense in this.SubLicenses)
                {
                    foreach (var enumerateLicense in subLicense.EnumerateLicenses())
                    {
                        yield return enumerateLicense;
                    }
                }
            }
        }
        /// <summary>
        /// This writes nested License elements directly, without a Licenses wrapper. FromXmlElement
        /// reads that form as well.
        /// </summary>
        internal virtual void WriteLicense(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("License");
            this.WriteLicenseData(xmlWriter);
            foreach (var subLicense in this.SubLicenses)
            {
                subLicense.WriteLicense(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }
        internal virtual void WriteLicenseData(XmlWriter xmlWriter)
        {
            foreach (var keyValuePair in this.Properties)
            {
                // Attributes come out in the sorted key order of Properties. Each value is written
                // through ToString, so typed values become their default string form.
                xmlWriter.WriteAttributeString(keyValuePair.Key, keyValuePair.Value.ToString());
            }
        }

        // Private help Methods
        private bool GetBoolValueFor(string ident)
        {
            var result = false;
            // A stored bool is returned directly, and a string such as "True" is parsed. Any other
            // type, or a failed parse, gives false.
            if (this.Properties[ident] is bool) result = (bool)this.Properties[ident];
            else
            {
                bool myVal;
                if (bool.TryParse(this.Properties[ident] as string, out myVal)) result = myVal;
            }
            return result;
        }
        private int GetIntValueFor(string ident)
        {
            var result = 0;
            // Only an exact boxed int or a parsable string gives a value, and anything else gives
            // 0. The indexer throws if the key is absent.
            if (this.Properties[ident] is int) result = (int)this.Properties[ident];
            else
            {
                int myVal;
                if (int.TryParse(this.Properties[ident] as string, out myVal)) result = myVal;
            }
            return result;
        }
        private uint GetUIntValueFor(string ident)
        {
            var result = (uint)0;
            // Only an exact boxed uint or a parsable string gives a value. A boxed int, such as
            // the default UsagePeriod, falls through to 0.
            if (this.Properties[ident] is uint) result = (uint)this.Properties[ident];
            else
            {
                uint myVal;
                if (uint.TryParse(this.Properties[ident] as string, out myVal)) result = myVal;
            }
            return result;
        }
    }
}
