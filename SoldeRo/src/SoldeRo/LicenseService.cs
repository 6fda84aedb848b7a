/*
 * Turns a Configuration plus a license identity into request DTOs, sends them through an
 * IWebApiClient, checks the signatures on what comes back and builds or updates LicenseData from
 * it. Activation, deactivation, floating registration, consumption sync and the online and local
 * checks all run through a few helpers: CreateLicenseRequest, CreateLicense and the two signature
 * verifiers. The _activationGuard field is state shared across calls. GetOfflineActivationData
 * sets it, ActivateLicenseOffline reads it, and CreateLicense clears it, so an offline activation
 * should follow its request on the same instance or carry the guard in OfflineActivationData.
 * CheckLicense pushes any pending local consumptions to the server before it asks for the license
 * check.
 */
using SoldeRo.Dto;
using SoldeRo.ErrorHandler;
using SoldeRo.Http;
using SoldeRo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SoldeRo
{
    internal class LicenseService
    {
        /// <summary>
        /// Every network call in this class goes through this client. Its Post, Get and
        /// ReadResponse methods decide how transport and server errors reach the callers.
        /// </summary>
        private IWebApiClient _webApiClient;
        /// <summary>
        /// Holds the guard between GetOfflineActivationData and ActivateLicenseOffline. It stays
        /// null unless ProtectOfflineActivation is on, and CreateLicense resets it after every
        /// license it builds.
        /// </summary>
        private OfflineActivationGuard _activationGuard;

        /// <summary>
        /// The default client is a WebApiClientNet3 wired to an HttpErrorHandlerController, so
        /// server errors become that controller's exceptions.
        /// </summary>
        public LicenseService(Configuration configuration)
        {
            Config = configuration;

            _webApiClient = new WebApiClientNet3(Config, new HttpErrorHandlerController());
        }

        /// <summary>
        /// Takes an IWebApiClient supplied by the caller in place of the default, with the same
        /// configuration handling.
        /// </summary>
        internal LicenseService(Configuration configuration, IWebApiClient webApiClient)
        {
            Config = configuration;

            _webApiClient = webApiClient;
        }

        /// <summary>
        /// Set only by the constructors. Every request DTO copies its shared fields from it via
        /// SetupFromConfiguration.
        /// </summary>
        public Configuration Config { get; private set; }


        public LicenseData Register(string id, LicenseID licenseId)
        {
            // The client id and license identity travel together, and the same DTO shape is reused
            // by Unregister and GetFloatingLicenseInfo.
            RegisterClientRequestDto requestObject = new RegisterClientRequestDto(id, licenseId);
            requestObject.SetupFromConfiguration(Config);

            RegisterClientResponseDto response;
            try
            {
                // A LicenseActivationException from this call alone is turned into
                // MaxFloatingReachedException, keeping the original message and inner exception.
                response = _webApiClient.Post<RegisterClientRequestDto, RegisterClientResponseDto>("floating/register", requestObject);
            }
            catch (LicenseActivationException e)
            {
                throw new MaxFloatingReachedException(e.Message, e);
            }
            try
            {
                // A null response gives null instead of a license, so callers must handle a
                // missing registration.
                if (response == null)
                {
                    return null;
                }
                LicenseData licenseData;
                // If LicenseResponse is empty, the legacy LicenseResponseOld payload is parsed,
                // and the key and user come from the outer response. Otherwise CreateLicense takes
                // them from the nested payload.
                if (string.IsNullOrEmpty(response.LicenseResponse))
                {
                    var responseData = Serializer.Deserialize<ActivateLicenseResponseDto>(response.LicenseResponseOld);
                    // The last argument true asks CreateLicense to check the V1 signature, unless
                    // the payload is marked IsOfflineFloating.
                    licenseData = CreateLicense(responseData, response.LicenseKey, response.LicenseUser, true);
                }
                else
                {
                    var responseData = Serializer.Deserialize<ActivateLicenseResponseDto>(response.LicenseResponse);
                    licenseData = CreateLicense(responseData, null, null, true);
                }

                // Stamps the returned license with the id this client registered under.
                licenseData.FloatingId = id;
                return licenseData;
            }
            catch (Exception e)
            {
                // Any failure after the post, including a SignatureMismatchException from
                // CreateLicense, is wrapped in a SoldeRoException that keeps the inner exception.
                throw new SoldeRoException("Could not register client, unable to read server response.", e);
            }
        }

        public bool Unregister(string id, LicenseID licenseId)
        {
            RegisterClientRequestDto requestObject = new RegisterClientRequestDto(id, licenseId);
            requestObject.SetupFromConfiguration(Config);

            var response = _webApiClient.Post<RegisterClientRequestDto>("floating/unregister", requestObject);
            // True only when the raw response text equals "user_unregistered", ignoring case. Any
            // other text gives false, not an exception.
            return string.Equals(response, "user_unregistered", StringComparison.InvariantCultureIgnoreCase);
        }

        public LicenseData GetFloatingLicenseInfo(LicenseID licenseId)
        {
            // No client id is needed here, because only the license itself is being queried.
            RegisterClientRequestDto requestObject = new RegisterClientRequestDto(null, licenseId);
            // The true flag is passed on every GET in this class, the same way
            // CreateLicenseRequest forwards isGetRequest.
            requestObject.SetupFromConfiguration(Config, true);

            var response = _webApiClient.Get<RegisterClientRequestDto, ActivateLicenseResponseDto>("floating/license", requestObject);
            if (response == null)
            {
                return null;
            }

            // Key and user come from the response, since the caller's LicenseID is only used to
            // find the license.
            LicenseData licenseData = CreateLicense(response, response.LicenseKey, response.User, true);

            return licenseData;
        }

        public FloatingServerInfo GetFloatingServerInfo()
        {
            BaseRequestDto requestObject = new BaseRequestDto();
            requestObject.SetupFromConfiguration(Config, true);

            var response = _webApiClient.Get<BaseRequestDto, FloatingServerSettingsDto>("floating/settings", requestObject);
            if (response == null)
            {
                return null;
            }
            // The server's FloatingTimeout becomes RegistrationExpiry, and the server list is
            // passed through unchanged.
            return new FloatingServerInfo()
            {
                RegistrationExpiry = response.FloatingTimeout,
                Servers = response.Servers
            };
        }

        public void PingFloatingServer()
        {
            BaseRequestDto requestObject = new BaseRequestDto();
            requestObject.SetupFromConfiguration(Config, true);

            // The response is thrown away. A failed health check shows up only as an exception
            // from the client.
            _webApiClient.Get<BaseRequestDto>("floating/health", requestObject);
        }

        public LicenseData ActivateLicense(LicenseID licenseID)
        {
            LicenseRequestDto requestObject = CreateLicenseRequest(licenseID);
            // Asks for the raw HttpWebResponse, not a DTO, so CreateLicenseFromResponse can read
            // the LicenseSignature header.
            var response = _webApiClient.PostHttpResponse("activate_license", requestObject);
            if (response == null)
            {
                return null;
            }

            // Passing the caller's key and user makes them win over the response values inside
            // CreateLicense.
            return CreateLicenseFromResponse(response, licenseID.Key, licenseID.User);
        }

        /// <param name="data">SSO code or token</param>
        public LicenseData ActivateLicense(string data, bool useToken = false)
        {
            LicenseSSORequestDto requestObject = new LicenseSSORequestDto();
            requestObject.SetupFromConfiguration(Config);

            // Only one of Token or Code is filled in. useToken picks which one the server sees.
            if (useToken)
            {
                requestObject.Token = data;
            }
            else
            {
                requestObject.Code = data;
            }

            // Set after SetupFromConfiguration, so the customer account is always the configured
            // one.
            requestObject.CustomerAccount = Config.CustomerAccount;

            var response = _webApiClient.PostHttpResponse("activate_license", requestObject);
            if (response == null)
            {
                return null;
            }

            // No key or user is passed, so CreateLicense takes both from the response, with
            // LicenseUser.Email as the user fallback.
            return CreateLicenseFromResponse(response);
        }

        public LicenseData ActivateLicenseOffline(OfflineActivationData data)
        {
            // data.Data is parsed here only to validate the guard. CreateLicenseFromFile parses
            // the same text again to build the license.
            var responseData = Serializer.Deserialize<ActivateLicenseOfflineResponseDto>(data.Data);
            if (responseData == null)
            {
                throw new ActivationFileException("Activation response file is not valid.");
            }

            if (Config.ExtendedOptions.ProtectOfflineActivation)
            {
                // The in-memory guard wins over the one carried in data. It exists only if
                // GetOfflineActivationData ran on this instance and no license has been created
                // since.
                OfflineActivationGuard guard = _activationGuard ?? data.Guard;
                string errorMessage = null;
                if (guard == null)
                {
                    errorMessage = "Offline activation guard file not found, please restart activation process.";
                }
                else if (guard.ID != responseData.RequestID)
                {
                    errorMessage = "Response file ID mismatch, please restart activation process.";
                }
                else if (guard.DeviceID != Config.HardwareID)
                {
                    errorMessage = "License does not belong to this device.";
                }
                else if (!guard.IsValid() && Config.IsLoggingEnabled)
                {
                    string debugInfo = "internal timestamp " + guard.DateCreated.ToLocalTime().ToString() + ", file timestamp " + guard.FileCreated.ToLocalTime().ToString();
                    Logger.LogMsg("Detected suspicious guard file", debugInfo);
                }
                // The chained checks set at most one message, so only the first failing check
                // (missing guard, ID mismatch, device mismatch) is reported.
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    throw new ActivationFileException(errorMessage);
                }
            }

            // Key and user are taken from the parsed response file, because no LicenseID is
            // available here.
            return CreateLicenseFromFile(data.Data, responseData.LicenseKey, responseData.User);
        }

        public LicenseData ActivateAirGapLicense(OfflineActivationData data, string licenseKey, uint policyId)
        {
            // The policy file is read as an AirGapDto. Any file that yields null is rejected with
            // the message below.
            var responseData = Serializer.Deserialize<AirGapDto>(data.Data);
            if (responseData == null)
            {
                throw new ActivationFileException("Policy file is not valid.");
            }

            // Replaces any signature from the file with one made locally from the current UTC
            // time, the license key, the hardware id and the configured API and shared keys. This
            // runs before the policy id check.
            responseData.Signature = SignatureProvider.CreateOfflineSignature(
                DateTimeHelper.GetCurrentUTCDateTime(),
                licenseKey,
                Config.HardwareID,
                Config.ApiKey,
                Config.SharedKey
            );

            // The file must match the policy id the caller expects. For example, a file with Id 7
            // against policyId 8 throws.
            if (responseData.Id != policyId)
            {
                throw new ActivationFileException("Policy file ID mismatch, please use another file.");
            }

            // This LicenseData overload takes the air-gap DTO directly and does not go through
            // CreateLicense, so _activationGuard is left unchanged.
            return new LicenseData(responseData, licenseKey, Config.ProductCode, Config.HardwareID);
        }

        public OfflineActivationData GetOfflineActivationData(LicenseID licenseID)
        {
            var data = new OfflineActivationData();
            data.IsActivation = true;

            // Each call creates a new RequestID, which is the value the guard and the server's
            // response file must later echo back.
            OfflineLicenseRequestDto requestObject = CreateOfflineLicenseRequest(licenseID, "activation");

            if (Config.ExtendedOptions.ProtectOfflineActivation)
            {
                // Every call replaces the guard, so only the most recent request file can be
                // activated against this instance.
                _activationGuard = new OfflineActivationGuard();
                _activationGuard.ID = requestObject.RequestID;
                _activationGuard.DeviceID = requestObject.HardwareId;
                _activationGuard.DateCreated = DateTime.UtcNow;
                // DateCreated and FileCreated start equal. IsValid, not shown here, is what
                // compares them later.
                _activationGuard.FileCreated = _activationGuard.DateCreated;

                data.Guard = _activationGuard;
            }

            // The serialized request is what the caller saves as the offline request file.
            data.Data = Serializer.Serialize(requestObject, true);

            return data;
        }

        public OfflineActivationData GetOfflineDeactivationData(LicenseData licenseData)
        {
            var data = new OfflineActivationData();
            data.IsActivation = false;

            // licenseData.Id() supplies the identity, so the signature in
            // CreateOfflineLicenseRequest covers the same key or user the license was activated
            // with.
            OfflineLicenseRequestDto requestObject = CreateOfflineLicenseRequest(licenseData.Id(), "deactivation");

            int localConsumption = licenseData.LocalConsumptions;
            // A zero local count leaves LocalConsumption unset, not sent as 0.
            if (localConsumption != 0)
            {
                requestObject.LocalConsumption = localConsumption;
            }

            List<FeatureConsumptionDto> featureConsumptions = new List<FeatureConsumptionDto>();
            // Only features with a nonzero local count are reported. For example, feature A with 3
            // and B with 0 produce Features holding just A with 3.
            foreach (var feature in licenseData.ProductFeatures)
            {
                if (feature.LocalConsumptions != 0)
                {
                    featureConsumptions.Add(new FeatureConsumptionDto(feature.Code, feature.LocalConsumptions));
                }
            }
            // When no feature has pending local consumption, Features stays unset instead of being
            // an empty array.
            if (featureConsumptions.Any())
            {
                requestObject.Features = featureConsumptions.ToArray();
            }
            data.Data = Serializer.Serialize(requestObject, true);

            return data;
        }

        public void CheckLicenseLocal(LicenseData licenseData)
        {
            // Checks run in a fixed order: product code, hardware id, license status, VM rule,
            // then clock. The first failure ends the check.
            Logger.LogMsg("Local check started", null);
            try
            {
                if (licenseData.ProductCode != Config.ProductCode)
                {
                    throw new ProductMismatchException("License product code does not correspond to configuration product code.");
                }

                Logger.LogMsg("License Hardware ID", licenseData.HardwareID);
                Logger.LogMsg("Current Hardware ID", Config.HardwareID);
                if (licenseData.HardwareID != Config.HardwareID)
                {
                    throw new DeviceNotLicensedException("Computer hardware configuration has been changed or license does not belong to this computer.");
                }

                CheckLicenseStatus(licenseData);

                // A VM is refused only when detection is enabled in the configuration, the license
                // forbids VMs, and the configuration reports a VM.
                if (Config.IsVMDetectionEnabled && licenseData.PreventVm && Config.IsVM)
                {
                    throw new VMIsNotAllowedException("Virtual machine not allowed.");
                }

                // A last usage time later than the current UTC time means the clock was set back.
                // For example, a last use at 12:00 UTC with now at 11:00 gives Compare greater
                // than 0, so it throws.
                if (DateTime.Compare(licenseData.LastUsageDate, DateTime.UtcNow) > 0)
                {
                    throw new DateTimeCheatingException("Detected cheating with local date time.");
                }
            }
            catch (Exception exception)
            {
                // Every failure is logged and then rethrown with a bare throw, so the exception
                // type and stack trace reach the caller unchanged.
                Logger.LogException(exception);
                throw;
            }
            Logger.LogMsg("Local check completed successfully", null);
        }

        public InstallationFile CheckLicense(ref LicenseData licenseData, IInstallationFileOptions options = null)
        {
            Logger.LogMsg("Online check started", null);
            // License-level consumption is synced first. Any exception from it stops the online
            // check right away.
            SyncConsumption(ref licenseData, null);

            SoldeRoException syncException = null;
            try
            {
                SyncFeatureConsumption(ref licenseData, null);
            }
            catch (SoldeRoException clientEx)
            {
                // These two feature errors are held so the server check still runs. Of the two,
                // only NotEnoughConsumptionException is rethrown further down.
                if (clientEx is InvalidLicenseFeatureException || clientEx is NotEnoughConsumptionException)
                {
                    syncException = clientEx;
                }
                else
                {
                    throw;
                }
            }

            // The request is built from licenseData after the sync calls, which may have replaced
            // its feature data.
            LicenseRequestDto requestObject = CreateLicenseRequest(licenseData.Id(), true);
            if (options != null)
            {
                requestObject.Channel = options.Channel;
                requestObject.Environment = options.Environment;
            }
            var response = _webApiClient.GetHttpResponse("check_license", requestObject);
            if (response == null)
            {
                return null;
            }

            var httpResponse = response;
            // The body is read once into a string, so the same exact text is used for logging,
            // parsing and V2 signature verification.
            string responseBody = new StreamReader(httpResponse.GetResponseStream()).ReadToEnd();
            Logger.LogResponse((int)httpResponse.StatusCode, responseBody);
            var responseData = _webApiClient.ReadResponse<LicenseCheckResponseDto>(responseBody);

            // Verify if provided license is valid for this device
            string signatureV2 = httpResponse.Headers.Get("LicenseSignature");
            // The V2 header signature is preferred and covers the whole body. Without it, the V1
            // field is checked against the key, the validity period and the user. With neither,
            // the response is rejected.
            if (!string.IsNullOrEmpty(signatureV2))
            {
                VerifySignatureV2(signatureV2, responseBody);
            }
            else if (!string.IsNullOrEmpty(responseData.LicenseSignature))
            {
                VerifySignature(responseData.LicenseSignature, licenseData.Key, responseData.ValidityPeriodStr, licenseData.User);
            }
            else
            {
                throw new SignatureMismatchException("License signature not found.");
            }

            // The held consumption error is raised only after the response signature has passed,
            // and before licenseData is updated.
            if (syncException is NotEnoughConsumptionException)
            {
                throw syncException;
            }

            // The server data is merged into the caller's licenseData first. A disabled or expired
            // status then throws, but the updated data is kept.
            licenseData.UpdateData(responseData);
            CheckLicenseStatus(licenseData);

            Logger.LogMsg("Online check completed successfully", null);

            // The online check also returns the update information from the same response.
            return new InstallationFile(
                responseData.InstallationFile,
                responseData.Md5Hash,
                responseData.Version,
                responseData.RequiredVersion,
                responseData.ReleassDate,
                responseData.EulaLink,
                responseData.ReleaseNotesLink,
                responseData.Channel,
                responseData.Size,
                responseData.Environment
            );
        }

        /// <return>Returns false if nothing to sync or True if consumptions were synchronized successfully.</return>
        public bool SyncConsumption(ref LicenseData licenseData, OverageRequest overageRequest)
        {
            // Only Consumption-type licenses with unsent local usage are synced. Anything else
            // returns false without a network call.
            if (licenseData.Type != LicenseType.Consumption || licenseData.LocalConsumptions == 0)
            {
                return false;
            }

            AddConsumptionRequestDto requestObject = new AddConsumptionRequestDto()
            {
                LicenseKey = licenseData.Key,
                LicenseUser = licenseData.User,
                Consumptions = licenseData.LocalConsumptions
            };

            // Overage settings are sent only when the caller supplies an OverageRequest. The same
            // object later receives the server's answer.
            if (overageRequest != null)
            {
                requestObject.MaxOverages = overageRequest.MaxConsumptionOverage;
                requestObject.AllowOverages = overageRequest.IsConsumptionOverageAllowed;
            }

            requestObject.SetupFromConfiguration(Config);

            var resData = _webApiClient.Post<AddConsumptionRequestDto, AddConsumptionResponseDto>("add_consumption", requestObject);
            if (resData == null)
            {
                return false;
            }

            // The local counter is reset only after a non-null server reply, so usage is not lost
            // when the post returns nothing. Totals and maximum are replaced by the server's
            // values.
            licenseData.LocalConsumptions = 0;
            licenseData.TotalConsumptions = resData.TotalConsumptions;
            licenseData.MaxConsumptions = resData.MaxConsumptions;
            if (overageRequest != null)
            {
                overageRequest.MaxConsumptionOverage = resData.MaxOverages;
                overageRequest.IsConsumptionOverageAllowed = resData.AllowOverages;
            }

            return true;
        }

        /// <param name="featureCode">If null or empty - all Consumption features will be synchronized</param>
        public bool SyncFeatureConsumption(ref LicenseData licenseData, string featureCode)
        {
            // A license without features has nothing to sync and returns false.
            if (licenseData.ProductFeatures.Length == 0)
            {
                return false;
            }

            Action<LicenseData, LicenseFeatureDto> Sync = (lData, feature) =>
            {
                // Only consumption-type features with positive local usage cause a request. Other
                // features pass through untouched.
                if (LicenseFeature.FeatureTypeFromString(feature.Type) == LicenseFeature.Type.Consumption && feature.LocalConsumptions > 0)
                {
                    var requestObject = new AddFeatureConsumptionRequestDto()
                    {
                        LicenseKey = lData.Key,
                        LicenseUser = lData.User,
                        FeatureCode = feature.Code,
                        Consumptions = feature.LocalConsumptions
                    };

                    requestObject.SetupFromConfiguration(Config);

                    var resData = _webApiClient.Post<AddFeatureConsumptionRequestDto, AddConsumptionResponseDto>("add_feature_consumption", requestObject);
                    feature.TotalConsumptions = resData.TotalConsumptions;
                    feature.LocalConsumptions = 0;
                    // A server maximum of 0 or less keeps the local MaxConsumptions instead of
                    // overwriting it.
                    if (resData.MaxConsumptions > 0)
                    {
                        feature.MaxConsumptions = resData.MaxConsumptions;
                    }
                    feature.AllowOverages = resData.AllowOverages;
                    feature.MaxOverages = resData.MaxOverages;
                    feature.ResetConsumption = resData.ResetConsumption;
                    feature.consumptionPeriod = resData.consumptionPeriod;
                    // The updated feature is written back into the license, so the caller's
                    // licenseData reflects the sync.
                    lData.ReplaceFeatureDto(feature);
                }
            };

            if (string.IsNullOrEmpty(featureCode))
            {
                SoldeRoException exception = null;
                // Every feature is tried, even after an InvalidLicenseFeatureException or
                // NotEnoughConsumptionException. Only the last such error is thrown at the end.
                // For example, if A fails with NotEnough, B syncs and C fails with
                // InvalidLicenseFeature, then B is saved and C's exception is thrown.
                for (int i = 0; i < licenseData.ProductFeatures.Length; i++)
                {
                    try
                    {
                        Sync(licenseData, licenseData.ProductFeatures[i]);
                    }
                    catch (SoldeRoException clientEx)
                    {
                        if (clientEx is InvalidLicenseFeatureException || clientEx is NotEnoughConsumptionException)
                        {
                            exception = clientEx;
                        }
                        else
                        {
                            // Any other SoldeRoException stops the loop at once, leaving later
                            // features unsynced.
                            throw;
                        }
                    }
                }

                if (exception != null)
                {
                    throw exception;
                }
            }
            else
            {
                // With a feature code, that single feature is synced and its exceptions propagate
                // directly.
                var featureData = licenseData.GetFeatureDto(featureCode);
                Sync(licenseData, featureData);
            }

            // Returns true whenever features exist, even if none had local usage to send.
            return true;
        }

        public bool DeactivateLicense(LicenseID licenseID)
        {
            LicenseRequestDto requestObject = CreateLicenseRequest(licenseID);
            var response = _webApiClient.Post("deactivate_license", requestObject);
            // True only for the exact text "license_deactivated", ignoring case.
            var result = String.Equals(response, "license_deactivated", StringComparison.InvariantCultureIgnoreCase);

            return result;
        }

        public string[] GetAllVersions(LicenseID licenseID)
        {
            LicenseRequestDto requestObject = CreateLicenseRequest(licenseID, true);
            var response = _webApiClient.Get<LicenseRequestDto, VersionDto[]>("versions", requestObject);
            if(response == null)
            {
                return null;
            }

            // Keeps only the Version string of each entry, in server order.
            return response.Cast<VersionDto>().Select(version => version.Version).ToArray();
        }

        public void SendDeviceData(LicenseID licenseID, CustomField[] data)
        {
            // An empty array sends nothing. A null array would throw here.
            if(data.Length == 0)
            {
                return;
            }

            // Builds a JSON fragment by hand: each name and value goes through Serializer, and a
            // null value becomes an empty string. The trailing comma is trimmed, giving
            // ,"variables":{N1:V1,N2:V2} for two fields.
            var customFields = ",\"variables\":{";
            foreach (var field in data)
            {
                customFields += Serializer.Serialize(field.Name) + ":" + Serializer.Serialize(field.Value ?? "") + ",";
            }
            customFields = customFields.TrimEnd(',');
            customFields += "}";            

            var licenseRequest = Serializer.Serialize(CreateLicenseRequest(licenseID), false);
            // The fragment goes in just before the last closing brace of the serialized request,
            // adding "variables" as one more top-level member.
            licenseRequest = licenseRequest.Insert(licenseRequest.LastIndexOf("}"), customFields);
            _webApiClient.Post("track_device_variables", licenseRequest);
        }

        public bool ChangePassword(LicenseID licenseID, string newPassword)
        {
            PasswordChangeRequestDto requestObject = new PasswordChangeRequestDto()
            {
                LicenseUser = licenseID.User,
                LicenseUserPwd = licenseID.Password,
                NewPassword = newPassword,
            };
            requestObject.SetupFromConfiguration(Config);

            var response = _webApiClient.Post("change_password", requestObject);
            // True only when the server replies "password_changed", ignoring case.
            var result = String.Equals(response, "password_changed", StringComparison.InvariantCultureIgnoreCase);

            return result;
        }

        public InstallationFile GetInstallationFile(LicenseID licenseID, IInstallationFileOptions options)
        {
            // options is read without a null check, so callers must always supply it here, unlike
            // CheckLicense.
            GetInstallationFileRequestDto requestObject = new GetInstallationFileRequestDto()
            {
                LicenseKey = licenseID.Key,
                LicenseUser = licenseID.User,
                Version = options.Version,
                Channel = options.Channel,
                Environment = options.Environment
            };
            
            requestObject.SetupFromConfiguration(Config, true);

            var response = _webApiClient.Get<GetInstallationFileRequestDto, GetInstallationFileResponseDto>("installation_file", requestObject);
            if (response == null)
            {
                return null;
            }

            return new InstallationFile(
                response.InstallationFile,
                response.Md5Hash,
                response.Version,
                response.RequiredVersion,
                response.ReleassDate,
                response.EulaLink,
                response.ReleaseNotesLink,
                response.Channel,
                response.Size,
                response.Environment
              );
        }

        public LicenseID GetTrialLicense(Customer user, string licensePolicy)
        {
            var requestObject = new GetTrialLicenseRequestDto();
            requestObject.SetupFromConfiguration(Config, true);
            // Initialize runs after SetupFromConfiguration, so the customer and policy fields are
            // applied on top of the configured ones.
            requestObject.Initialize(user, licensePolicy);

            var response = _webApiClient.Get<GetTrialLicenseRequestDto, GetTrialLicenseResponseDto>("trial_key", requestObject);

            // A trial with no user is key-based. Otherwise a user and password identity is
            // returned.
            if (string.IsNullOrEmpty(response.LicenseUser))
            {
                return LicenseID.FromKey(response.LicenseKey);
            }
            return LicenseID.FromUser(response.LicenseUser, response.UserPassword);
        }

        public LicenseUser[] GetCustomerLicenseUsers(Customer customer)
        {
            var requestObject = new GetCustomerLicenseUsersRequestDto();
            requestObject.SetupFromConfiguration(Config, true);
            // Only the customer's email is used to find their license users.
            requestObject.CustomerEmail = customer.Email;

            var response = _webApiClient.Get<GetCustomerLicenseUsersRequestDto, GetCustomerLicenseUsersResponceDto>("customer_license_users", requestObject);
            
            return response.Users;
        }

        public ProductDetailsResponseDto GetProductDetails()
        {
            var requestObject = new BaseRequestDto();
            requestObject.SetupFromConfiguration(Config, true);

            var response = _webApiClient.Get<BaseRequestDto, ProductDetailsResponseDto>("product_details", requestObject);

            return response;
        }

        public string GetSSOUrl(bool useToken = false)
        {
            var requestObject = new GetSSOUrlRequestDto();
            requestObject.SetupFromConfiguration(Config, true);
            requestObject.CustomerAccountCode = Config.CustomerAccount;
            if (!useToken)
            {
                // With useToken the ResponseType is left unset, and the server's default applies.
                requestObject.ResponseType = "code";
            }

            var response = _webApiClient.Get<GetSSOUrlRequestDto, GetSSOUrlResponseDto>("sso_url", requestObject);

            return response.URL;
        }

        public string GetAirGapActivationCode(string initializationCode, string licenseKey)
        {
            // The signed message is the hardware id immediately followed by the license key,
            // encoded as UTF-8.
            byte[] message = new UTF8Encoding().GetBytes(Config.HardwareID + licenseKey);
            byte[] privateKey = Convert.FromBase64String(initializationCode);

            ECDsa dsa = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            // Exporting a freshly generated P-256 key fills in every parameter. Only the private
            // scalar D is then replaced with the decoded initialization code.
            ECParameters parameters = dsa.ExportParameters(true);
            parameters.D = privateKey;
            dsa.ImportParameters(parameters);
            // The signature is made with SHA-1, and the base64 form of the signature bytes is the
            // activation code.
            byte[] result = dsa.SignData(message, HashAlgorithmName.SHA1);

            return Convert.ToBase64String(result);
        }

        public bool VerifyConfirmationCode(string code, string licenseKey, string policyId)
        {
            // The signed message is hardware id, license key and policy id joined with no
            // separator.
            byte[] message = new UTF8Encoding().GetBytes(Config.HardwareID + licenseKey + policyId);
            byte[] signature = Convert.FromBase64String(code);
            byte[] publicKey = Convert.FromBase64String(Config.AirGapPublicKey);

            ECDsa dsa = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            ECParameters parameters = dsa.ExportParameters(true);
            // The configured public key is split in half: the first half is X and the second half
            // is Y. For example, 64 bytes give 32 for X and 32 for Y.
            parameters.Q.X = publicKey.Take(publicKey.Length / 2).ToArray();
            parameters.Q.Y = publicKey.Skip(publicKey.Length / 2).ToArray();
            dsa.ImportParameters(parameters);
            // A bad signature returns false, not an exception.
            bool isVerified = dsa.VerifyData(message, signature, HashAlgorithmName.SHA256);

            return isVerified;
        }

        public void CheckLicenseStatus(LicenseData licenseData)
        {
            LicenseStatusInternal statusInternal = licenseData.Status;
            // Status checks run in a fixed order: deleted, then disabled, then expired, then
            // inactive. Only the first failure is reported.
            if (statusInternal.IsDeleted())
            {
                throw new LicenseDeletedException("The license is deleted.");
            }

            if (!statusInternal.IsEnabled())
            {
                throw new LicenseDisabledException("The License is not enabled.");
            }

            if (statusInternal.IsExpired())
            {
                // Expiry throws a different exception for trials, so callers can treat them apart.
                if (licenseData.IsTrial)
                {
                    throw new TrialLicenseExpiredException("Trial license is expired.");
                }
                else
                {
                    throw new LicenseExpiredException("License validity period has expired.");
                }
            }

            if (!statusInternal.IsActive())
            {
                throw new LicenseInactiveException("The License is not active.");
            }
        }

        public void CheckIsOnline()
        {
            _webApiClient.CheckIsOnline();
        }

        public void ReleaseFloatingLicense(LicenseID licenseID)
        {
            LicenseRequestDto requestObject = CreateLicenseRequest(licenseID);
            // The server reply is ignored. Only exceptions from the client signal failure.
            _webApiClient.Post("floating/release", requestObject);
        }

        private LicenseRequestDto CreateLicenseRequest(LicenseID licenseID, bool isGetRequest = false)
        {
            LicenseRequestDto requestObject = new LicenseRequestDto()
            {
                LicenseKey = licenseID.Key,
                LicenseUser = licenseID.User,
                LicenseUserPwd = licenseID.Password
            };
            // isGetRequest is passed straight to SetupFromConfiguration, the same way the GET
            // methods above pass true.
            requestObject.SetupFromConfiguration(Config, isGetRequest);

            return requestObject;
        }

        private OfflineLicenseRequestDto CreateOfflineLicenseRequest(LicenseID licenseID, string request)
        {
            OfflineLicenseRequestDto requestObject = new OfflineLicenseRequestDto();
            requestObject.SetupFromConfiguration(Config);
            requestObject.APIVersion = Config.SoldeRoAPIVersion;
            // The Request value is "activation" or "deactivation", set by the two callers.
            requestObject.Request = request;
            requestObject.RequestID = Guid.NewGuid().ToString("D"); // dashed format

            requestObject.LicenseKey = licenseID.Key;
            requestObject.LicenseUser = licenseID.User;
            requestObject.LicenseUserPwd = licenseID.Password;
            requestObject.APIKey = Config.ApiKey;
            // The same date string is stored in the request and used in the signature, so both
            // refer to one moment.
            string date = DateTimeHelper.GetCurrentUTCDateTime();
            requestObject.Date = date;
            // The signature covers the date, the license identity, the hardware id and the
            // configured API and shared keys, so changing any of them breaks it.
            requestObject.Signature = SignatureProvider.CreateOfflineSignature(date, licenseID.Id(), Config.HardwareID, Config.ApiKey, Config.SharedKey);

            return requestObject;
        }

        public void VerifySignature(string signature, string licenseKey, string validityPeriod, string user = null)
        {
            // isStaging is true whenever the service URL contains "staging" or "dev".
            // SignatureProvider uses this flag when checking the signature.
            bool isStaging = Config.ServiceURL.Contains("staging") || Config.ServiceURL.Contains("dev");
            // A user-based license is verified by user name, otherwise by license key.
            string licenseIdentifier = string.IsNullOrEmpty(user) ? licenseKey : user;

            if (!SignatureProvider.VerifySignature(signature, licenseIdentifier, Config.HardwareID, validityPeriod, isStaging))
            {
                throw new SignatureMismatchException("Signature is not valid.");
            }
        }

        public void VerifySignatureV2(string signature, string body)
        {
            bool isStaging = Config.ServiceURL.Contains("staging") || Config.ServiceURL.Contains("dev");

            // The V2 check is made against the exact body text, so any reformatting before this
            // call changes the result.
            if (!SignatureProvider.VerifySignatureV2(signature, body, isStaging))
            {
                throw new SignatureMismatchException("Signature is not valid.");
            }
        }

        private LicenseData CreateLicenseFromResponse(HttpWebResponse response, string licenseKey = null, string user = null)
        {
            string responseBody = new StreamReader(response.GetResponseStream()).ReadToEnd();
            Logger.LogResponse((int)response.StatusCode, responseBody);

            var responseData = _webApiClient.ReadResponse<ActivateLicenseResponseDto>(responseBody);
            string signature = response.Headers.Get("LicenseSignature"); // V2

            // Without the header, CreateLicense runs its V1 check. With it, the V2 check runs here
            // and the V1 check is skipped.
            if (string.IsNullOrEmpty(signature))
            {
                return CreateLicense(responseData, licenseKey, user);
            }

            VerifySignatureV2(signature, responseBody);
            return CreateLicense(responseData, licenseKey, user, false);
        }

        private LicenseData CreateLicenseFromFile(string body, string licenseKey = null, string user = null)
        {
            var responseData = _webApiClient.ReadResponse<ActivateLicenseOfflineResponseDto>(body);
            string signatureV2 = responseData.SignatureV2; // V2
            
            if (string.IsNullOrEmpty(signatureV2))
            {
                return CreateLicense(responseData, licenseKey, user);
            }
            
            // removing license_signature(v2) fields from response body to be able calc proper signature(v2) for the rest part of the response
            string data = body.Replace("\n", "").Replace("\t", "");
            data = data.Replace("\": ", "\":").Replace(": \"", ":\"");
            data = data.Replace("\", ", "\",").Replace(", \"", ",\"");
            // Both signature members are removed before verifying, because the V2 signature is
            // over the body without them.
            data = RemoveFromJson(data,"\"license_signature\"", responseData.LicenseSignature);
            data = RemoveFromJson(data,"\"license_signature_v2\"", signatureV2);

            VerifySignatureV2(signatureV2, data);
            return CreateLicense(responseData, licenseKey, user, false);
        }

        private string RemoveFromJson(string json, string field, string value)
        {
            if (string.IsNullOrEmpty(json))
            {
                return json;
            }
            string comma = ",";
            // A field preceded by a comma is removed along with that comma. Otherwise it is
            // removed along with its trailing comma. For example,
            // {"x":"1","license_signature":"S"} becomes {"x":"1"}. A field that is not found
            // leaves the text unchanged.
            if (json.Contains(comma + field))
            {
                json = json.Replace(comma + field + ":\"" + value + "\"", "");
            }

            else if (json.Contains(field))
            {
                json = json.Replace(field + ":\"" + value + "\"" + comma, "");
            }

            return json;
        }

        private LicenseData CreateLicense(ActivateLicenseResponseDto response, string licenseKey = null, string user = null, bool verify = true)
        {
            // An explicit key or user wins. Otherwise the response's values are used, and
            // LicenseUser.Email is the last fallback for the user.
            string lKey = string.IsNullOrEmpty(licenseKey) ? response.LicenseKey : licenseKey;
            string lUser = string.IsNullOrEmpty(user) ? response.User : user;
            if (string.IsNullOrEmpty(lUser) && response.LicenseUser != null)
            {
                lUser = response.LicenseUser.Email;
            }

            // Offline floating responses skip the V1 check, and so does any caller that passes
            // verify false after a V2 check.
            if (verify && !response.IsOfflineFloating)
            {
                VerifySignature(response.LicenseSignature, lKey, response.ValidityPeriodStr, lUser);
            }
            // The guard is cleared only after verification passes, so a failed signature leaves it
            // in place for a retry.
            _activationGuard = null;

            return new LicenseData(response, lKey, lUser, Config.ProductCode, Config.HardwareID);
        }
    }
}
