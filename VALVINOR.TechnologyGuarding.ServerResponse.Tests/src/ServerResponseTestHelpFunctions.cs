/*
 * Checks that two license gateway servers give the same answer to the same ticket request.
 * GetTicketInformation_TicketX_Test sends one request to each URL in turn, times both with a
 * Stopwatch and writes them to Trace. It then hands the results to the Validate methods, which
 * assert equality field by field. The array validators descend the result tree: tickets, then
 * ticket licenses, then their activations, license entries and licensing systems, then activation
 * schemes. ValidateReadContextDataResult uses the same pattern for read-context data but stands
 * apart from the ticket chain.
 */
namespace VALVINOR.TechnologyGuarding.ServerResponse.Tests
{
    using System.Diagnostics;

    using MIVEZA.License.Gateways;
    using MIVEZA.License.Gateways.Data;
    using MIVEZA.License.Gateways.Parameters;
    using MIVEZA.License.Gateways.Results;

    using Microsoft.VisualStudio.TestTools.UnitTesting;

    /// <summary>
    /// Holds only static helpers and no state, so tests can call them in any order and share
    /// nothing between calls.
    /// </summary>
    class ServerResponseTestHelpFunctions
    {
        /// <summary>
        /// Runs both requests one after the other, the main server first, with identical ticket id
        /// and detail flags so that only the URL differs. A failed Assert throws, so the first
        /// mismatch ends the test and no later checks run.
        /// </summary>
        internal static void GetTicketInformation_TicketX_Test(string serverUrl, string compareServerUrl, string testTicketId, GetTicketInformationParameters.GetTicketInformationDetails getTicketInformationDetails)
        {
            Trace.WriteLine($"GetTicketInformation Test: {testTicketId} {getTicketInformationDetails}");
            Trace.WriteLine(string.Empty);
            // The stopwatch starts before the parameters are built, so the measured time covers
            // building the request as well as the gateway call.
            Stopwatch serverStopwatch = new Stopwatch();
            serverStopwatch.Start();
            GetTicketInformationParameters getTicketInformationParametersByServer = new GetTicketInformationParameters(serverUrl, testTicketId, getTicketInformationDetails);
            GetTicketInformationResult getTicketInformationResultByServer = Call.GetTicketInformation(getTicketInformationParametersByServer);
            serverStopwatch.Stop();

            // The two-argument Trace.WriteLine uses the second string as a category, giving output
            // like "Server 120 ms: <url>?<query>". This lets the two servers' timings be read side
            // by side.
            Trace.WriteLine($"{getTicketInformationParametersByServer.Url}?{getTicketInformationParametersByServer.Query}", $"Server {serverStopwatch.ElapsedMilliseconds} ms");
            Stopwatch compareServerStopwatch = new Stopwatch();
            compareServerStopwatch.Start();
            GetTicketInformationParameters getTicketInformationParametersByCompareServer = new GetTicketInformationParameters(compareServerUrl, testTicketId, getTicketInformationDetails);
            GetTicketInformationResult getTicketInformationResultByCompareServer = Call.GetTicketInformation(getTicketInformationParametersByCompareServer);
            compareServerStopwatch.Stop();

            Trace.WriteLine($"{getTicketInformationParametersByCompareServer.Url}?{getTicketInformationParametersByCompareServer.Query}", $"CompareServer {compareServerStopwatch.ElapsedMilliseconds} ms");

            // Checks run from the outside in: request status, then the gateway return message,
            // then the ticket data, then timing. A status mismatch is therefore reported before
            // any payload difference.
            ValidateBaseResults(getTicketInformationResultByServer.RequestResult, getTicketInformationResultByCompareServer.RequestResult);
            ValidateReturnResults(getTicketInformationResultByServer.ReturnMessage, getTicketInformationResultByCompareServer.ReturnMessage);
            ValidateGetTicketInformationResult(getTicketInformationResultByServer.Result, getTicketInformationResultByCompareServer.Result);
            ValidateTimeDifference(serverStopwatch, compareServerStopwatch);
        }

        /// <summary>
        /// Reads properties of both arguments with no null check, so a null ReturnMessage on either
        /// side throws NullReferenceException and the test fails.
        /// </summary>
        internal static void ValidateReturnResults(GatewayReturnMessageData result, GatewayReturnMessageData compareResult)
        {
            Assert.AreEqual(result.Application, compareResult.Application);
            Assert.AreEqual(result.ErrorText, compareResult.ErrorText);
            Assert.AreEqual(result.Function, compareResult.Function);
            Assert.AreEqual(result.ReturnCode, compareResult.ReturnCode);
            Assert.AreEqual(result.Version, compareResult.Version);
        }

        internal static void ValidateBaseResults(BaseResult result, BaseResult compareResult)
        {
            // Two null results count as equal. If only one is null, the next line dereferences it,
            // which throws and so fails the test.
            if (result == null && compareResult == null) return;

            Assert.AreEqual(result.ExceptionStatus, compareResult.ExceptionStatus);
            Assert.AreEqual(result.Message, compareResult.Message);
            Assert.AreEqual(result.Status, compareResult.Status);
        }

        internal static void ValidateGetTicketInformationResult(TicketInformationData[] result, TicketInformationData[] compareResult)
        {
            // Same null rule as ValidateBaseResults: both null passes, and exactly one null throws
            // on the Length access below.
            if (result == null && compareResult == null) return;

            // Asserting equal length first keeps compareResult[i] in range for every i of the
            // loop. For example, 2 tickets against 3 fails here rather than inside the loop.
            Assert.AreEqual(result.Length, compareResult.Length);
            // Elements are paired by index, so two servers returning the same tickets in a
            // different order fail the comparison.
            for (int i = 0; i < result.Length; i++)
            {
                TicketInformationData ticketInformationData = result[i];
                TicketInformationData compareTicketInformationData = compareResult[i];
                Assert.AreEqual(ticketInformationData.ClientIdentification, compareTicketInformationData.ClientIdentification);
                Assert.AreEqual(ticketInformationData.CreationDate, compareTicketInformationData.CreationDate);
                Assert.AreEqual(ticketInformationData.CustomerIdentification, compareTicketInformationData.CustomerIdentification);
                Assert.AreEqual(ticketInformationData.OrderId, compareTicketInformationData.OrderId);
                Assert.AreEqual(ticketInformationData.OrderIdentification, compareTicketInformationData.OrderIdentification);
                Assert.AreEqual(ticketInformationData.TempBlocked, compareTicketInformationData.TempBlocked);
                Assert.AreEqual(ticketInformationData.TicketIdentification, compareTicketInformationData.TicketIdentification);
                Assert.AreEqual(ticketInformationData.TicketLicenseCount, compareTicketInformationData.TicketLicenseCount);

                // Descends into each ticket's license array with the same null, length and
                // index-pairing rules.
                ValidateGetTicketInformationResultTicketLicense(ticketInformationData.TicketLicense, compareTicketInformationData.TicketLicense);
            }
        }

        internal static void ValidateGetTicketInformationResultTicketLicense(TicketLicenseData[] result, TicketLicenseData[] compareResult)
        {
            if (result == null && compareResult == null) return;

            Assert.AreEqual(result.Length, compareResult.Length);
            for (int i = 0; i < result.Length; i++)
            {
                TicketLicenseData ticketLicense = result[i];
                TicketLicenseData compareTicketLicense = compareResult[i];

                Assert.AreEqual(ticketLicense.ActivationCountCurrent, compareTicketLicense.ActivationCountCurrent);
                Assert.AreEqual(ticketLicense.ActivationType, compareTicketLicense.ActivationType);
                Assert.AreEqual(ticketLicense.CanBeActivated, compareTicketLicense.CanBeActivated);
                Assert.AreEqual(ticketLicense.ItemIdentification, compareTicketLicense.ItemIdentification);
                Assert.AreEqual(ticketLicense.LicensingSystemSwitchAllowed, compareTicketLicense.LicensingSystemSwitchAllowed);
                // Both the raw CanBeActivated value and its boolean form are compared, so a
                // difference in either one fails.
                Assert.AreEqual(ticketLicense.CanBeActivatedAsBool, compareTicketLicense.CanBeActivatedAsBool);
                Assert.AreEqual(ticketLicense.Name, compareTicketLicense.Name);
                Assert.AreEqual(ticketLicense.NextActivation, compareTicketLicense.NextActivation);
                Assert.AreEqual(ticketLicense.ReturnAllowed, compareTicketLicense.ReturnAllowed);
                Assert.AreEqual(ticketLicense.SplitAllowed, compareTicketLicense.SplitAllowed);
                Assert.AreEqual(ticketLicense.SplitLicenseQuantity, compareTicketLicense.SplitLicenseQuantity);
                Assert.AreEqual(ticketLicense.TicketLicenseId, compareTicketLicense.TicketLicenseId);

                // Each license has three child arrays, compared in the order activations, license
                // entries, licensing systems. The first mismatch among them stops the rest.
                ValidateGetTicketInformationResultTicketLicenseActivation(ticketLicense.Activation, compareTicketLicense.Activation);
                ValidateGetTicketInformationResultTicketLicenseLicenseEntry(ticketLicense.LicenseEntry, compareTicketLicense.LicenseEntry);
                ValidateGetTicketInformationResultTicketLicenseLicensingSystem(ticketLicense.LicensingSystem, compareTicketLicense.LicensingSystem);
            }
        }

        internal static void ValidateGetTicketInformationResultTicketLicenseLicensingSystem(LicensingSystemData[] result, LicensingSystemData[] compareResult)
        {
            // Same null, length and index-pairing pattern as the other array validators.
            if (result == null && compareResult == null) return;

            Assert.AreEqual(result.Length, compareResult.Length);
            for (int i = 0; i < result.Length; i++)
            {
                LicensingSystemData licenseEntry = result[i];
                LicensingSystemData compareLicenseEntry = compareResult[i];

                Assert.AreEqual(licenseEntry.ActivationCountCurrent, compareLicenseEntry.ActivationCountCurrent);
                Assert.AreEqual(licenseEntry.ActivationCountMax, compareLicenseEntry.ActivationCountMax);
                Assert.AreEqual(licenseEntry.CanBeActivated, compareLicenseEntry.CanBeActivated);
                Assert.AreEqual(licenseEntry.FirmCode, compareLicenseEntry.FirmCode);
                Assert.AreEqual(licenseEntry.Id, compareLicenseEntry.Id);
                Assert.AreEqual(licenseEntry.Name, compareLicenseEntry.Name);
                Assert.AreEqual(licenseEntry.TelephoneId, compareLicenseEntry.TelephoneId);

                // Goes one level deeper into each licensing system's activation scheme array. This
                // is the deepest level reached from a ticket.
                ValidateGetTicketInformationResultTicketLicenseLicensingSystemActivationSchemeData(licenseEntry.ActivationSchemeData, compareLicenseEntry.ActivationSchemeData);
            }
        }

        internal static void ValidateGetTicketInformationResultTicketLicenseLicensingSystemActivationSchemeData(LicenseActivationSchemeData[] result, LicenseActivationSchemeData[] compareResult)
        {
            if (result == null && compareResult == null) return;

            Assert.AreEqual(result.Length, compareResult.Length);
            for (int i = 0; i < result.Length; i++)
            {
                LicenseActivationSchemeData licenseLicenseActivationSchemeData = result[i];
                LicenseActivationSchemeData compareLicenseLicenseActivationSchemeData = compareResult[i];

                Assert.AreEqual(licenseLicenseActivationSchemeData.ActivationMethod, compareLicenseLicenseActivationSchemeData.ActivationMethod);
                Assert.AreEqual(licenseLicenseActivationSchemeData.CmActId, compareLicenseLicenseActivationSchemeData.CmActId);
                Assert.AreEqual(licenseLicenseActivationSchemeData.Name, compareLicenseLicenseActivationSchemeData.Name);
                Assert.AreEqual(licenseLicenseActivationSchemeData.OperatingSystem, compareLicenseLicenseActivationSchemeData.OperatingSystem);
            }
        }

        internal static void ValidateGetTicketInformationResultTicketLicenseLicenseEntry(LicenseEntryData[] result, LicenseEntryData[] compareResult)
        {
            // Same both-null-passes and equal-length rules as the other validators.
            if (result == null && compareResult == null) return;

            Assert.AreEqual(result.Length, compareResult.Length);
            for (int i = 0; i < result.Length; i++)
            {
                LicenseEntryData licenseEntry = result[i];
                LicenseEntryData compareLicenseEntry = compareResult[i];

                // ProductCode is the only field compared for a license entry.
                Assert.AreEqual(licenseEntry.ProductCode, compareLicenseEntry.ProductCode);
            }
        }

        internal static void ValidateGetTicketInformationResultTicketLicenseActivation(LicenseActivationData[] result, LicenseActivationData[] compareResult)
        {
            // Same null, length and index-pairing pattern as the other array validators.
            if (result == null && compareResult == null) return;

            Assert.AreEqual(result.Length, compareResult.Length);
            for (int i = 0; i < result.Length; i++)
            {
                LicenseActivationData licenseActivation = result[i];
                LicenseActivationData compareLicenseActivation = compareResult[i];

                Assert.AreEqual(licenseActivation.ActivationDate, compareLicenseActivation.ActivationDate);
                Assert.AreEqual(licenseActivation.ActivationId, compareLicenseActivation.ActivationId);
                Assert.AreEqual(licenseActivation.CmBoxSerial, compareLicenseActivation.CmBoxSerial);
                Assert.AreEqual(licenseActivation.Comment, compareLicenseActivation.Comment);
                Assert.AreEqual(licenseActivation.FirmCode, compareLicenseActivation.FirmCode);
                Assert.AreEqual(licenseActivation.Kind, compareLicenseActivation.Kind);
            }
        }
        
        internal static void ValidateTimeDifference(Stopwatch serverStopwatch, Stopwatch compareServerStopwatch)
        {
            // Takes the ratio of the main server's time to the compare server's time; for example,
            // 120 ms against 60 ms gives 2.0. The division is done in double, so a 0 ms compare
            // time yields Infinity, or NaN when both are 0, rather than an exception.
            double timeDifference = ((double)serverStopwatch.ElapsedMilliseconds) / (double)compareServerStopwatch.ElapsedMilliseconds;
            // Takes the absolute value of the ratio.
            timeDifference = timeDifference < 0 ? timeDifference * -1 : timeDifference;
        }

        /// <summary>
        /// Compares read-context results with the same rules as the ticket validators: both null
        /// passes, the lengths must match, and elements are compared pairwise by index.
        /// </summary>
        internal static void ValidateReadContextDataResult(ReadContextDataData[] result, ReadContextDataData[] compareResult)
        {
            if (result == null && compareResult == null) return;

            Assert.AreEqual(result.Length, compareResult.Length);
            for (int i = 0; i < result.Length; i++)
            {
                ReadContextDataData readContextData = result[i];
                ReadContextDataData compareReadContextData = compareResult[i];

                // Every listed field must match for each element pair. The first unequal field
                // fails the test and stops the rest.
                Assert.AreEqual(readContextData.ExtendedProtectedData, compareReadContextData.ExtendedProtectedData);
                Assert.AreEqual(readContextData.FeatureMap, compareReadContextData.FeatureMap);
                Assert.AreEqual(readContextData.FirmAccessCounter, compareReadContextData.FirmAccessCounter);
                Assert.AreEqual(readContextData.FirmItemText, compareReadContextData.FirmItemText);
                Assert.AreEqual(readContextData.Firmcode, compareReadContextData.Firmcode);
                Assert.AreEqual(readContextData.HiddenData, compareReadContextData.HiddenData);
                Assert.AreEqual(readContextData.HiddenDataSize, compareReadContextData.HiddenDataSize);
                Assert.AreEqual(readContextData.LicenseQuantity, compareReadContextData.LicenseQuantity);
                Assert.AreEqual(readContextData.ActivationTime, compareReadContextData.ActivationTime);
                Assert.AreEqual(readContextData.CmBoxSerial, compareReadContextData.CmBoxSerial);
                Assert.AreEqual(readContextData.ProductCode, compareReadContextData.ProductCode);
                Assert.AreEqual(readContextData.ProductItemText, compareReadContextData.ProductItemText);
                Assert.AreEqual(readContextData.Coli, compareReadContextData.Coli);
                Assert.AreEqual(readContextData.ProtectedData, compareReadContextData.ProtectedData);
                Assert.AreEqual(readContextData.SecretData, compareReadContextData.SecretData);
                Assert.AreEqual(readContextData.SecretDataSize, compareReadContextData.SecretDataSize);
                Assert.AreEqual(readContextData.ExpirationTime, compareReadContextData.ExpirationTime);
                Assert.AreEqual(readContextData.UsagePeriod, compareReadContextData.UsagePeriod);
                Assert.AreEqual(readContextData.UnitCounter, compareReadContextData.UnitCounter);
                Assert.AreEqual(readContextData.UserData, compareReadContextData.UserData);
            }
        }
    }
}
