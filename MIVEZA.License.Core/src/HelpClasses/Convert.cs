/*
 * Builds LicenseData objects from three sources: CodeMeter box entries, gateway ticket data and
 * container context data. For a box entry, WibuBoxEntryToLicenseData fills the basic fields and
 * then calls AddAdditionalDataFromWibuBoxEntryToLicenseData, which opens a CodeMeter handle to
 * read the description, order number and usage-period state into the same object. The box and
 * context paths both look in LicenseManager.Instance.FlatInstalledLicenses for a license with the
 * same license ident and, if one exists, return a new object built from it with only the count
 * taken from the new source. The ticket path filters tickets and maps each ticket license through
 * GatewayTicketLicenseToLicenseData.
 */
namespace MIVEZA.License.Core.HelpClasses
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using CodeMeter;

    using Core.Data;
    using Core.Extensions;
    using Core.Results;

    using Gateways.Data;

    using Interfaces = VALVINOR.TechnologyGuarding.Interfaces;

    internal static class Convert
    {
        /// <summary>
        /// Writes Description, OrderNumber and UsagePeriodEnded into the given licenseData in
        /// place; the returned Result carries only CodeMeter error texts.
        /// </summary>
        internal static Result AddAdditionalDataFromWibuBoxEntryToLicenseData(CmBoxInfo boxInfo, CmBoxEntry2 productItem, LicenseData licenseData)
        {
            var result = new Result();

            var cmApiInstance = new CodeMeter.Api();
            var cmAccess2 = new CmAccess2 { Ctrl = CmAccess.Option.ReadOnly, SerialNumber = boxInfo.SerialNumber, BoxMask = boxInfo.BoxMask, FirmCode = productItem.FirmCode, ProductCode = productItem.ProductCode };
            // Read-only access is tried on the local machine first and only then over the LAN.
            var cmHandle = cmApiInstance.CmAccess2(CmAccessOption.Local, cmAccess2) ?? cmApiInstance.CmAccess2(CmAccessOption.Lan, cmAccess2);

            if (cmHandle == null)
            {
                // The second attempt adds the Force option and is made only when both read-only
                // attempts returned no handle.
                cmAccess2 = new CmAccess2 { Ctrl = CmAccess.Option.ReadOnly | CmAccess.Option.Force, SerialNumber = boxInfo.SerialNumber, BoxMask = boxInfo.BoxMask, FirmCode = productItem.FirmCode, ProductCode = productItem.ProductCode };
                cmHandle = cmApiInstance.CmAccess2(CmAccessOption.Local, cmAccess2) ?? cmApiInstance.CmAccess2(CmAccessOption.Lan, cmAccess2);

                if (cmHandle == null)
                {
                    // With no handle the result has no status messages and licenseData keeps only
                    // the fields the caller set.
                    return result;
                }
            }

            // The "as" cast yields null for any other return type, and then no entry is read but
            // the handle is still released.
            var productItemInformation = cmApiInstance.CmGetInfo(cmHandle, CmGetInfoOption.EntryData) as CmEntryData[];

            if (productItemInformation != null)
            {
                foreach (var infomationDataEntry in productItemInformation)
                {
                    // Description

                    var globalEntryOption = CmConvert.ToGlobalEntryOption2(infomationDataEntry.Ctrl);

                    if (globalEntryOption == GlobalEntryOption2.ProductItemName)
                    {
                        // The name is UTF-16 and DataLen counts characters, so the byte count is
                        // twice DataLen; for example DataLen 6 decodes 12 bytes into 6 characters.
                        licenseData.Description = System.Text.Encoding.Unicode.GetString(infomationDataEntry.Data, 0, (int)infomationDataEntry.DataLen * 2);
                    }
                    
                    // Coli number
                    
                    if (infomationDataEntry.IsColiInformation())
                    {
                        // The whole buffer is decoded as ASCII and then cut to DataLen characters,
                        // so a DataLen larger than the buffer makes Substring throw.
                        var coli = System.Text.Encoding.ASCII.GetString(infomationDataEntry.Data).Substring(0, (int)infomationDataEntry.DataLen);
                        licenseData.OrderNumber = coli;
                    }

                    // Usage Period

                    if (globalEntryOption == GlobalEntryOption2.ProductItemInformation)
                    {
                        // Skipped when the start time is DateTime.MinValue, which
                        // WibuBoxEntryToLicenseData stores when the box reports a zero start time.
                        if (licenseData.UsagePeriodStartTime != DateTime.MinValue)
                        {
                            // Only whether the hash call succeeds is used; its input is a
                            // zero-filled buffer of DataLen bytes, and a failure is how an expired
                            // usage period is detected.
                            var calculateUsagePeriodEndTime = cmApiInstance.CmCrypt2(cmHandle, CmCryptOption.Hash, new CmCrypt2(), new byte[(int)infomationDataEntry.DataLen]);

                            if (calculateUsagePeriodEndTime == false)
                            {
                                var errorCode = cmApiInstance.CmGetLastErrorCode();

                                if (errorCode == ErrorCodes.UsagePeriodExpired)
                                {
                                    licenseData.UsagePeriodEnded = true;
                                }

                                // Every failure is reported as an error message, including the
                                // expired case that also sets UsagePeriodEnded.
                                result.StatusMessages.Add(new StatusMessage(cmApiInstance.CmGetLastErrorText(), Interfaces.Results.StatusMessageType.Error));
                            }
                        }
                    }
                }
            }

            cmApiInstance.CmRelease(cmHandle);

            return result;
        }

        /// <summary>
        /// Returns a new object based on the installed license when one with the same ident exists,
        /// otherwise one built only from the context data.
        /// </summary>
        internal static LicenseData ContainerContextDataToLicenseData(ReadContextDataData data)
        {
            // Check if we already have a license. If so we take all additional information from an already existing license and adjust the count.

            var licenseData = LicenseManager.Instance.FlatInstalledLicenses.FirstOrDefault(item => item.GetLicenseIdent() == data.GetLicenseIdent());

            if (licenseData != null)
            {
                // Only Count is replaced; every other value comes from the installed license.
                licenseData = new LicenseData(licenseData) { Count = data.LicenseQuantity };

                return licenseData;
            }

            // Add a new license item otherwise.

            var newLicenseData = new LicenseData
                                        {
                                            FirmCode = (uint)data.Firmcode, 
                                            ProductCode = data.ProductCode, 
                                            OrderNumber = data.Coli, 
                                            Count = data.LicenseQuantity, 
                                            Name = string.Empty, 
                                            Description = data.ProductItemText
                                        };

            return newLicenseData;
        }

        /// <summary>
        /// A null array yields an empty list; blocked tickets, licenses that cannot be activated,
        /// other containers and software licenses are dropped unless the flags keep them.
        /// </summary>
        internal static List<LicenseData> GatewayTicketInformationToLicenseData(TicketInformationData[] ticketInformationDataArray, bool includeActivated = false, bool includeLocked = false, string containerSerialNumber = null, bool includeSoftwareLicenses = false)
        {
            var result = new List<LicenseData>();

            if (ticketInformationDataArray == null) return result;

            foreach (var informationData in ticketInformationDataArray)
            {
                if (includeLocked == false && informationData.TempBlocked)
                {
                    continue;
                }

                // Without includeActivated only licenses that can still be activated are kept.
                var tickerLicenses = !includeActivated ? (from item in informationData.TicketLicense where item.CanBeActivatedAsBool select item) : informationData.TicketLicense;

                result.AddRange(tickerLicenses.Select(item => GatewayTicketLicenseToLicenseData(item, informationData)));

                // Filter for containers
                if (string.IsNullOrEmpty(containerSerialNumber) == false)
                    result.RemoveAll(item => string.IsNullOrEmpty(item.LicenseContainerSerialNumber) == false && item.LicenseContainerSerialNumber.Equals(containerSerialNumber) == false);

                // Both removals run over the whole list built so far, so they also cover licenses
                // added for earlier tickets.
                if (includeSoftwareLicenses == false) result.RemoveAll(item => item.IsSoftwareLicense);
            }

            return result;
        }

        /// <summary>
        /// Only the first licensing system, license entry and activation are used; a null
        /// LicenseEntry leaves ProductCode at its default.
        /// </summary>
        internal static LicenseData GatewayTicketLicenseToLicenseData(TicketLicenseData ticketLicense, TicketInformationData ticketInformation)
        {
            var licenseData = new LicenseData
            {
                Description = ticketLicense.Name,
                OrderNumber = ticketLicense.ItemIdentification,
                TicketLicenseIdent = ticketLicense.TicketLicenseId,
                TicketIdent = ticketInformation.TicketIdentification,
                IsActivated = ticketLicense.CanBeActivatedAsBool == false
            };

            var licensingSystem = ticketLicense.LicensingSystem.FirstOrDefault();
            if (licensingSystem != null)
                licenseData.FirmCode = licensingSystem.FirmCode;

            var entry = ticketLicense.LicenseEntry != null ? ticketLicense.LicenseEntry.FirstOrDefault() : null;
            if (entry != null)
                licenseData.ProductCode = entry.ProductCode;

            var activation = ticketLicense.Activation.FirstOrDefault();
            if (activation != null)
            {
                licenseData.LicenseContainerSerialNumber = activation.CmBoxSerial;
                // A pending operation means the first activation has status "Delivered", compared
                // without regard to case.
                licenseData.HasPendingOperation = activation.ActivationStatus.Equals("Delivered", StringComparison.OrdinalIgnoreCase);
            }

            return licenseData;
        }

        /// <summary>
        /// Local containers get Force and NoUserLimit, LAN containers only ReadOnly, and any other
        /// source keeps Force and NoUserLimit; only box mask and serial number are set, so firm and
        /// product code stay at their defaults.
        /// </summary>
        internal static CmAccess2 LicenseContainerToCmAccess2(this LicenseContainer container)
        {
            var flagSet = CmAccess.Option.Force | CmAccess.Option.NoUserLimit;

            switch (container.Source)
            {
                case LicenseContainerSource.Local:
                    break;
                case LicenseContainerSource.LocalAreaNetwork:
                    flagSet = CmAccess.Option.ReadOnly;
                    break;
            }

            var result = new CmAccess2() { Ctrl = flagSet, BoxMask = container.CmBoxInfo.BoxMask, SerialNumber = container.CmBoxInfo.SerialNumber };

            return result;
        }

        internal static LicenseData WibuBoxEntryToLicenseData(CmBoxEntry2 productItem, CmBoxInfo boxInfo)
        {
            // Returns null for an entry whose DependencyPC or ProductCode is zero.
            if (productItem.DependencyPC == 0 || productItem.ProductCode == 0)
                return null;

            // UsagePeriod is the lifetime in seconds divided by 86400 as whole days, for example
            // 2,592,000 seconds gives 30 and 100,000 gives 1.
            var licenseData = new LicenseData
            {
                FirmCode = productItem.FirmCode,
                ProductCode = productItem.ProductCode,
                OrderNumber = string.Empty, // See method below
                Count = (int)productItem.LicenseQuantity,
                Name = string.Empty,
                Description = string.Empty, // See method below
                UsagePeriod = productItem.UsagePeriodLifeTime / 86400u,
                UsagePeriodStartTime = productItem.UsagePeriodStartTime.GetDateTime() != new CmTime(0).GetDateTime() ? productItem.UsagePeriodStartTime.GetDateTime() : DateTime.MinValue
            };

            AddAdditionalDataFromWibuBoxEntryToLicenseData(boxInfo, productItem, licenseData);

            // When an installed license matches, the description and order number read from the
            // box are not returned; only the box count is taken over.
            var localLicenseData = LicenseManager.Instance.FlatInstalledLicenses.FirstOrDefault(item => item.GetLicenseIdent() == licenseData.GetLicenseIdent());

            if (localLicenseData != null)
            {
                localLicenseData = new LicenseData(localLicenseData) { Count = (int)productItem.LicenseQuantity };

                return localLicenseData;
            }

            return licenseData;
        }
    }
}
