/*
 * Translates in both directions between the in-memory LicenseData and the per-product
 * CachedLicense records held in a LicenseCache. MergeLicense builds a fresh CachedLicense from
 * LicenseData through the Convert*ToDto helpers and the date, period and metadata formatters. When
 * an entry for the same product code already exists, it copies the old entries'
 * AdditionalProperties onto the new objects, then replaces the entry. GetCachedLicense looks up a
 * product code and runs the reverse converters, turning strings back into dates, enums and
 * metadata text. Zero and empty values are written as null and read back as zero, false,
 * DateTime.MinValue or empty arrays, so each writer step has a matching reader default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SoldeRo;
using SoldeRo.Dto;
using SoldeRo.Dto.ProductDetails;

/// <summary>
/// Handles conversion between the cached license JSON and LicenseData.
/// </summary>
internal static class LicenseCacheMapper
{
    /// <summary>
    /// DateParseHandling.None keeps date-looking JSON strings as plain strings, including those
    /// inside JToken metadata, so the date fields reach DateParser exactly as ToFormattedDateString
    /// wrote them.
    /// </summary>
    private static readonly JsonSerializerSettings SdkSettings = new JsonSerializerSettings
    {
        DateParseHandling = DateParseHandling.None
    };

    /// <summary>
    /// Deserialize cached license JSON to LicenseCache.
    /// </summary>
    public static LicenseCache FromJson(string json)
    {
        // The result is returned as Json.NET produces it with no further checks, so the JSON text
        // null yields a null cache.
        return JsonConvert.DeserializeObject<LicenseCache>(json, SdkSettings);
    }

    /// <summary>
    /// Convert LicenseData to LicenseCache for persistence.
    /// </summary>
    public static LicenseCache MergeLicense(LicenseData licenseData, LicenseCache existing = null)
    {
        // licenseData is required, and its ProductCode is used as the dictionary key for both the
        // lookup and the store below.
        if (licenseData == null)
            throw new ArgumentNullException(nameof(licenseData));

        LicenseCache config;
        // With an existing cache, that same object is updated in place and returned, so any holder
        // of the reference sees the new entry. A missing dictionary is created first so that the
        // lookup below has something to search.
        if (existing != null)
        {
            // Update existing config
            config = existing;
            if (config.configDataByProductCode == null)
            {
                config.configDataByProductCode = new Dictionary<string, CachedLicense>();
            }
        }
        else
        {
            // Create new config
            config = new LicenseCache();
        }

        // Get existing CachedLicense if it exists
        var newProductConfig = CreateProductConfigWithLicense(licenseData);
        // The entry is always rebuilt from licenseData. An earlier entry for the same product
        // contributes only its AdditionalProperties, which MergeConfigData copies across, and is
        // then overwritten. Example: if the old companyDto carried extra JSON members, the new
        // companyDto takes them, while every known field comes from licenseData.
        if (config.configDataByProductCode.TryGetValue(licenseData.ProductCode, out var existingProductConfig))
        {
            MergeConfigData(newProductConfig, existingProductConfig);
        }

        // Update or add this product's config
        config.configDataByProductCode[licenseData.ProductCode] = newProductConfig;

        // This is the object passed as existing when one was given, otherwise the newly created
        // cache.
        return config;
    }

    /// <summary>
    /// Copies unknown-member data from an old cached entry onto its replacement, level by level. It
    /// covers the license itself, its company, customer, license user and product details, and the
    /// product's company, then array items matched by key. A null on either side skips the whole
    /// merge.
    /// </summary>
    private static void MergeConfigData(CachedLicense newData, CachedLicense existingData)
    {
        if (newData == null || existingData == null)
        {
            return;
        }

        MergeExistingProperties(newData, existingData);
        MergeExistingProperties(newData.companyDto, existingData.companyDto);
        MergeExistingProperties(newData.licensedToDto, existingData.licensedToDto);
        MergeExistingProperties(newData.licenseUserDto, existingData.licenseUserDto);
        MergeExistingProperties(newData.productDetailsDto, existingData.productDetailsDto);

        // The product's company is only reachable through productDetailsDto, so both sides need
        // product details before it can be merged.
        if (newData.productDetailsDto != null && existingData.productDetailsDto != null)
        {
            MergeExistingProperties(newData.productDetailsDto.Company, existingData.productDetailsDto.Company);
        }

        // The freshly built array is passed first and the old array second, so items of the new
        // array receive data from old items. Features are matched on Code, and custom fields and
        // device variables on Name.
        MergeDtoCollections(newData.LicenseFeatureDtoArray, existingData.LicenseFeatureDtoArray, x => x.Code);
        MergeDtoCollections(newData.CustomFieldsDtoArray, existingData.CustomFieldsDtoArray, x => x.Name);
        MergeDtoCollections(newData.DeviceVariableDtoArray, existingData.DeviceVariableDtoArray, x => x.Name);
    }

    /// <summary>
    /// If the old object has no additional properties, the new object keeps its own. Otherwise the
    /// old object's AdditionalProperties replace whatever the new one held, and no other member is
    /// touched.
    /// </summary>
    private static void MergeExistingProperties(CachedItem newObject, CachedItem existingObject)
    {
        if (newObject == null || existingObject == null)
        {
            return;
        }

        if (existingObject.AdditionalProperties == null || existingObject.AdditionalProperties.Count == 0)
        {
            return;
        }

        newObject.AdditionalProperties = existingObject.AdditionalProperties;
    }
    /// <summary>
    /// For each item of the first array, finds the first item in the second array with the same key
    /// and merges from it. Null items and items whose key is null or empty are skipped, and a null
    /// array on either side makes the call do nothing. Example: new features with codes A and B
    /// against old features B and C give only B the old data. The work grows with the product of
    /// both lengths.
    /// </summary>
    private static void MergeDtoCollections<T>(T[] existing, T[] incoming, Func<T, string> keySelector)
        where T : CachedItem
    {
        if (existing == null || incoming == null)
        {
            return;
        }

        foreach (var item in existing)
        {
            if (item is null)
            {
                continue;
            }

            var key = keySelector(item);
            if (string.IsNullOrEmpty(key))
            {
                continue;
            }

            foreach (var other in incoming)
            {
                if (other is null)
                {
                    continue;
                }

                if (key == keySelector(other))
                {
                    MergeExistingProperties(item, other);
                    // Only the first match is used, so later items in the second array with the
                    // same key are ignored.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Convert LicenseCache to LicenseData for use in application.
    /// </summary>
    public static LicenseData GetCachedLicense(LicenseCache configData, string productCode)
    {
        // Both arguments are required. A cache with no dictionary, or one without this product
        // code, raises KeyNotFoundException rather than returning null.
        if (configData == null)
            throw new ArgumentNullException(nameof(configData));

        // The parameter name reported by this exception comes from StringResolver.
        if (productCode == null)
            throw new ArgumentNullException(StringResolver.GetString(15582));

        if (configData.configDataByProductCode == null || !configData.configDataByProductCode.ContainsKey(productCode))
            throw new KeyNotFoundException($"Product configuration not found for product code: {productCode}");

        var productData = configData.configDataByProductCode[productCode];
        return ConvertToLicenseData(productData, productCode);
    }

    /// <summary>
    /// Flattens LicenseData into the cached form. Several cached flags are derived rather than
    /// copied: IsUnlimitedActivations is true only when MaxActivations equals uint.MaxValue,
    /// IsSubscription when SubscriptionGracePeriod is not zero, and IsBorrowingAllowed when
    /// MaxBorrowingPeriod is not zero. Example: MaxActivations 4294967295 stores
    /// IsUnlimitedActivations as true.
    /// </summary>
    private static CachedLicense CreateProductConfigWithLicense(LicenseData licenseData)
    {
        // A missing status is read as a default LicenseStatusInternal, so the three status
        // booleans come from its default state instead of failing on null.
        var status = licenseData.Status ?? new LicenseStatusInternal();

        // TrialPeriod is kept only when ProductDetails exists and its TrialPeriod is above zero,
        // so 14 stays 14 and 0 becomes null. PolicyId 0 and zero floating counts become null.
        // BorrowedUntil repeats FloatingPeriod only while IsBorrowed is set. An empty User is
        // stored as null.
        var productConfig = new CachedLicense
        {
            ServerId = licenseData.ServerId,
            Key = licenseData.Key,
            User = string.IsNullOrEmpty(licenseData.User) ? null : licenseData.User,
            Type = LicenseTypeExtensions.ToApiName(licenseData.Type),
            OrderStoreId = licenseData.OrderStoreId,
            HardwareId = licenseData.HardwareID,

            // Status
            IsActive = status.IsActive(),
            IsEnabled = status.IsEnabled(),
            IsExpired = status.IsExpired(),

            // Flags
            IsTrial = licenseData.IsTrial,

            // Trial period
            TrialPeriod = licenseData.ProductDetails != null && licenseData.ProductDetails.TrialPeriod > 0 ? (uint?)licenseData.ProductDetails.TrialPeriod : null,

            IsAirGapped = licenseData.IsAirGapped,
            PreventVm = licenseData.PreventVm,
            IsHardwareKeyAuth = licenseData.IsHardwareKeyAuth,
            IsTpmAuth = licenseData.IsTpmAuth,
            TpmSigningPublicKey = licenseData.TpmSigningPublicKey,
            IsOfflineActivated = licenseData.IsOfflineActivated,
            IsBundleActivated = licenseData.IsBundleActivated,
            IsAlternativeId = licenseData.IsAlternativeId,
            PolicyId = licenseData.PolicyId != 0 ? (uint?)licenseData.PolicyId : null,

            // Date fields
            ValidityPeriod = ToFormattedDateString(licenseData.ValidityPeriod),
            StartDate = ToFormattedDateString(licenseData.StartDate),
            MaintenancePeriod = ToFormattedDateString(licenseData.MaintenancePeriod),
            ActivationDate = ToFormattedDateString(licenseData.ActivationDate),
            LastCheckDate = ToFormattedDateString(licenseData.LastCheckDate),
            LastUsage = ToFormattedDateString(DateParser.ToDateTime(licenseData.LastUsageDate)),
            GracePeriodStartDate = ToFormattedDateString(licenseData.GracePeriodStartDate),

            TimesActivated = licenseData.TimesActivated,
            MaxActivations = licenseData.MaxActivations,
            IsUnlimitedActivations = licenseData.MaxActivations == uint.MaxValue,
            TransferCount = licenseData.TransferCount,
            TransferLimit = licenseData.TransferLimit,

            MaxConsumptions = licenseData.MaxConsumptions,
            TotalConsumptions = licenseData.TotalConsumptions,
            LocalConsumptions = licenseData.LocalConsumptions,
            AllowUnlimitedConsumptions = licenseData.AllowUnlimitedConsumptions,
            AllowNegativeConsumptions = licenseData.AllowNegativeConsumptions,
            AllowOverages = licenseData.AllowOverages,
            MaxOverages = licenseData.MaxOverages,
            ResetConsumption = licenseData.ResetConsumption,
            ConsumptionPeriod = ToConsumptionPeriodString(licenseData.ConsumptionPeriod),

            SubscriptionGracePeriod = licenseData.SubscriptionGracePeriod,
            IsSubscription = licenseData.SubscriptionGracePeriod != 0,

            IsFloating = licenseData.IsFloating,
            IsOfflineFloating = licenseData.IsOfflineFloating,
            FloatingTimeout = licenseData.FloatingTimeout != 0 ? licenseData.FloatingTimeout : null,
            FloatingUsers = licenseData.FloatingUsers != 0 ? licenseData.FloatingUsers : null,
            FloatingInUse = licenseData.FloatingInUseCount != 0 ? licenseData.FloatingInUseCount : null,
            IsBorrowed = licenseData.IsBorrowed,
            MaxBorrowPeriod = licenseData.MaxBorrowingPeriod != 0 ? licenseData.MaxBorrowingPeriod : null,
            IsBorrowingAllowed = licenseData.MaxBorrowingPeriod != 0,
            FloatingId = licenseData.FloatingId,
            FloatingPeriod = ToFormattedDateString(licenseData.FloatingPeriod),
            BorrowedUntil = licenseData.IsBorrowed ? ToFormattedDateString(licenseData.FloatingPeriod) : null,
        };

        // Company
        if (licenseData.Company != null)
        {
            // Only the company id is cached, and ConvertToLicenseData restores only that id.
            productConfig.companyDto = new CachedCompany
            {
                CompanyId = licenseData.Company.Id
            };
        }

        // Customer and LicenseUser
        productConfig.licensedToDto = ConvertCustomerToLicensedToDto(licenseData.LicensedTo);
        productConfig.licenseUserDto = ConvertLicenseUserToLicenseUserDto(licenseData.LicenseUser);

        // ProductDetailsDto
        productConfig.productDetailsDto = ConvertProductDetailsToDto(licenseData.ProductDetails);

        // ProductFeaturesDto
        productConfig.LicenseFeatureDtoArray = ConvertProductFeaturesToDto(licenseData.ProductFeatures);

        // CustomFieldsJson
        productConfig.CustomFieldsDtoArray = ConvertCustomFieldsToDto(licenseData.CustomFields);

        // DeviceVariablesJson
        productConfig.DeviceVariableDtoArray = ConvertDeviceVariablesToDto(licenseData.DeviceVariables);

        // Metadata
        productConfig.Metadata = SerializeMetadataToJToken(licenseData.Metadata);

        return productConfig;
    }

    /// <summary>
    /// Copies the customer fields one for one. Only Metadata changes form: its text is parsed into
    /// a JToken by SerializeMetadataToJToken.
    /// </summary>
    private static CachedCustomer? ConvertCustomerToLicensedToDto(Customer? customer)
    {
        if (customer == null)
            return null;

        return new CachedCustomer
        {
            email = customer.Email,
            firstName = customer.FirstName,
            lastName = customer.LastName,
            company = customer.Company,
            phone = customer.Phone,
            address = customer.Address,
            city = customer.City,
            state = customer.State,
            country = customer.Country,
            postcode = customer.Postcode,
            reference = customer.Reference,
            Metadata = SerializeMetadataToJToken(customer.Metadata),
        };
    }

    /// <summary>
    /// Copies the license user fields one for one, without any conversion; a null user gives a null
    /// entry.
    /// </summary>
    private static CachedLicenseUser? ConvertLicenseUserToLicenseUserDto(LicenseUser? licenseUser)
    {
        if (licenseUser == null)
            return null;

        return new CachedLicenseUser
        {
            id = licenseUser.Id,
            email = licenseUser.Email,
            firstName = licenseUser.FirstName,
            lastName = licenseUser.LastName,
            phone = licenseUser.Phone,
            isActive = licenseUser.IsActive,
            isInitialPassword = licenseUser.IsInitialPassword,
            initialPassword = licenseUser.InitialPassword,
            licenseId = licenseUser.LicenseId,
            orderStoreId = licenseUser.OrderStoreId,
            orderId = licenseUser.OrderId
        };
    }

    /// <summary>
    /// Maps ProductCode to ShortCode and IsTrialAllowed to AllowTrial, and reduces the company to
    /// its id. LatestVersion and CustomFields are stored as generic JTokens, which
    /// ConvertProductDetailsDtoToProductDetails turns back into typed objects.
    /// </summary>
    private static CachedProduct? ConvertProductDetailsToDto(ProductDetailsResponseDto? productDetails)
    {
        if (productDetails == null)
            return null;

        var productInfo = new CachedProduct
        {
            ProductName = productDetails.ProductName,
            ShortCode = productDetails.ProductCode,
            AuthorizationMethod = productDetails.AuthorizationMethod,
            AllowTrial = productDetails.IsTrialAllowed,
            TrialDays = productDetails.TrialPeriod,
            Metadata = SerializeMetadataToJToken(productDetails.Metadata),
        };

        if (productDetails.Company != null)
        {
            productInfo.Company = new CachedCompany
            {
                CompanyId = productDetails.Company.Id
            };
        }

        if (productDetails.LatestVersion != null)
        {
            // JToken.FromObject uses Json.NET's default serializer, so the token holds whatever
            // JSON shape that serializer gives the object.
            productInfo.LatestVersion = JToken.FromObject(productDetails.LatestVersion);
        }

        if (productDetails.CustomFields != null)
        {
            productInfo.CustomFields = JToken.FromObject(productDetails.CustomFields);
        }

        return productInfo;
    }

    /// <summary>
    /// Builds one CachedFeature per input at the same index. Null or empty input gives an empty
    /// array rather than null. Zero floating user counts, in-use counts and borrowing periods
    /// become null, IsBorrowingAllowed is true when MaxBorrowingPeriod is not zero, and optional
    /// dates are formatted only when present.
    /// </summary>
    private static CachedFeature[] ConvertProductFeaturesToDto(LicenseFeatureDto[] features)
    {
        if (features == null || features.Length == 0)
            return Array.Empty<CachedFeature>();

        var dtoArray = new CachedFeature[features.Length];
        for (int i = 0; i < features.Length; i++)
        {
            var feature = features[i];
            var dto = new CachedFeature
            {
                Code = feature.Code,
                Name = feature.Name,
                Type = feature.Type,
                ExpiryDateStr = feature.ExpiryDateStr,
                Metadata = SerializeMetadataToJToken(feature.Metadata),
                IsFloating = feature.IsFloating,
                IsOfflineFloating = feature.IsOfflineFloating,
                FloatingUsers = feature.FloatingUsers != 0 ? feature.FloatingUsers : null,
                FloatingTimeout = feature.FloatingTimeout,
                FloatingInUseCount = feature.FloatingInUseCount != 0 ? feature.FloatingInUseCount : null,
                FloatingStartDate = feature.FloatingStartDate.HasValue ? ToFormattedDateString(feature.FloatingStartDate.Value) : null,
                FloatingPeriod = feature.FloatingPeriod.HasValue ? ToFormattedDateString(feature.FloatingPeriod.Value) : null,
                IsBorrowingAllowed = feature.MaxBorrowingPeriod != 0,
                IsBorrowed = feature.IsBorrowed,
                MaxBorrowingPeriod = feature.MaxBorrowingPeriod != 0 ? feature.MaxBorrowingPeriod : null,
                MaxConsumptions = feature.MaxConsumptions,
                TotalConsumptions = feature.TotalConsumptions,
                AllowUnlimitedConsumptions = feature.AllowUnlimitedConsumptions,
                AllowOverages = feature.AllowOverages,
                MaxOverages = feature.MaxOverages,
                AllowNegativeConsumptions = feature.AllowNegativeConsumptions,
                ResetConsumption = feature.ResetConsumption,
                ConsumptionPeriod = ToConsumptionPeriodString(feature.ParsedConsumptionPeriod),
                LocalConsumptions = feature.LocalConsumptions,
            };

            dtoArray[i] = dto;
        }

        return dtoArray;
    }

    /// <summary>
    /// Copies custom fields straight across, storing ValueType as DataType. Null or empty input
    /// gives an empty array.
    /// </summary>
    private static NamedValue[] ConvertCustomFieldsToDto(CustomFieldDto[] customFields)
    {
        if (customFields == null || customFields.Length == 0)
            return Array.Empty<NamedValue>();

        var dtoArray = new NamedValue[customFields.Length];
        for (int i = 0; i < customFields.Length; i++)
        {
            dtoArray[i] = new NamedValue
            {
                Name = customFields[i].Name,
                DataType = customFields[i].ValueType,
                Value = customFields[i].Value
            };
        }

        return dtoArray;
    }

    /// <summary>
    /// Builds one cached device variable per input at the same index. An Id of 0 is stored as null,
    /// and null or empty input gives an empty array.
    /// </summary>
    private static CachedDeviceVariable[] ConvertDeviceVariablesToDto(DeviceVariableDto[] deviceVariables)
    {
        if (deviceVariables == null || deviceVariables.Length == 0)
            return Array.Empty<CachedDeviceVariable>();

        var dtoArray = new CachedDeviceVariable[deviceVariables.Length];
        for (int i = 0; i < deviceVariables.Length; i++)
        {
            var dv = deviceVariables[i];
            // A null value becomes an explicit JSON null token, so the cached Value is a token in
            // every case; the reverse converter turns that token back into null.
            JToken valueToken = dv.Value != null
                ? new JValue(dv.Value)
                : JValue.CreateNull();

            dtoArray[i] = new CachedDeviceVariable
            {
                Id = dv.Id != 0 ? dv.Id : null,
                Name = dv.Name,
                Value = valueToken,
                DateTimeUpdated = dv.DateTimeUpdated,
                NeedUpdate = dv.NeedUpdate
            };
        }

        return dtoArray;
    }

    /// <summary>
    /// Rebuilds LicenseData from a cached entry, using the product code passed in rather than any
    /// value stored inside the entry. Nullable cached numbers and flags fall back to 0 or false.
    /// </summary>
    private static LicenseData ConvertToLicenseData(CachedLicense productData, string productCode)
    {
        // The three status booleans are packed back into bits: IsActive sets 1, IsEnabled 2 and
        // IsExpired 4. Example: an active, enabled, unexpired license gives 1 | 2 = 3. No other
        // bits are set here.
        ulong statusFlags = 0;
        if (productData.IsActive)
        {
            statusFlags |= 1;
        }
        if (productData.IsEnabled)
        {
            statusFlags |= 2;
        }
        if (productData.IsExpired)
        {
            statusFlags |= 4;
        }

        // When IsUnlimitedActivations is true, MaxActivations is restored to uint.MaxValue;
        // otherwise the stored count is used. An empty GracePeriodStartDate becomes
        // DateTime.MinValue without calling the parser, while the other date strings go straight
        // to DateParser.ParseDateString.
        var licenseData = new LicenseData
        {
            ProductCode = productCode,
            ServerId = productData.ServerId,
            Key = productData.Key!,
            OrderStoreId = productData.OrderStoreId,
            HardwareID = productData.HardwareId,
            Type = LicenseTypeExtensions.FromString(productData.Type),

            Status = new LicenseStatusInternal(statusFlags),

            // Flags
            IsTrial = productData.IsTrial,
            IsAirGapped = productData.IsAirGapped,
            PreventVm = productData.PreventVm,
            IsHardwareKeyAuth = productData.IsHardwareKeyAuth.GetValueOrDefault(),
            IsTpmAuth = productData.IsTpmAuth.GetValueOrDefault(),
            TpmSigningPublicKey = productData.TpmSigningPublicKey,
            IsOfflineActivated = productData.IsOfflineActivated,
            IsBundleActivated = productData.IsBundleActivated.GetValueOrDefault(),
            IsAlternativeId = productData.IsAlternativeId,
            PolicyId = productData.PolicyId ?? 0,

            // Date/time fields
            ValidityPeriod = DateParser.ParseDateString(productData.ValidityPeriod),
            StartDate = DateParser.ParseDateString(productData.StartDate),
            MaintenancePeriod = DateParser.ParseDateString(productData.MaintenancePeriod),
            ActivationDate = DateParser.ParseDateString(productData.ActivationDate),
            LastCheckDate = DateParser.ParseDateString(productData.LastCheckDate),
            LastUsageDate = DateParser.ParseDateString(productData.LastUsage),
            GracePeriodStartDate = string.IsNullOrEmpty(productData.GracePeriodStartDate) ? DateTime.MinValue : DateParser.ParseDateString(productData.GracePeriodStartDate!),

            // Numeric fields
            TimesActivated = productData.TimesActivated,
            MaxActivations = (productData.IsUnlimitedActivations ?? false) ? uint.MaxValue : productData.MaxActivations,
            TransferCount = productData.TransferCount,
            TransferLimit = productData.TransferLimit,
            MaxConsumptions = productData.MaxConsumptions ?? 0,
            TotalConsumptions = productData.TotalConsumptions ?? 0,
            LocalConsumptions = productData.LocalConsumptions ?? 0,
            AllowUnlimitedConsumptions = productData.AllowUnlimitedConsumptions ?? false,
            AllowNegativeConsumptions = productData.AllowNegativeConsumptions ?? false,
            AllowOverages = productData.AllowOverages ?? false,
            MaxOverages = productData.MaxOverages ?? 0,
            ResetConsumption = productData.ResetConsumption ?? false,
            ConsumptionPeriod = ConsumptionPeriodExtensions.FromString(productData.ConsumptionPeriod),
            SubscriptionGracePeriod = productData.SubscriptionGracePeriod,
            IsFloating = productData.IsFloating,
            IsOfflineFloating = productData.IsOfflineFloating,
            FloatingTimeout = productData.FloatingTimeout ?? 0,
            FloatingUsers = productData.FloatingUsers ?? 0,
            FloatingInUseCount = productData.FloatingInUse ?? 0,
            IsBorrowed = productData.IsBorrowed ?? false,
            MaxBorrowingPeriod = productData.MaxBorrowPeriod ?? 0,
            FloatingId = productData.FloatingId,
            FloatingPeriod = DateParser.ParseDateString(productData.FloatingPeriod),
        };

        // For a borrowed license with a BorrowedUntil value, that value replaces the
        // FloatingPeriod set in the initializer. Since the writer fills both from the same
        // FloatingPeriod, they normally agree.
        if (productData.IsBorrowed == true && !string.IsNullOrEmpty(productData.BorrowedUntil))
        {
            licenseData.FloatingPeriod = DateParser.ParseDateString(productData.BorrowedUntil);
        }

        // Company
        if (productData.companyDto != null)
        {
            // Only the id is restored, because that is all CreateProductConfigWithLicense stores.
            licenseData.Company = new Company
            {
                Id = productData.companyDto.CompanyId
            };
        }

        // LicensedTo and LicenseUser
        licenseData.LicensedTo = ConvertLicensedToDtoToCustomer(productData.licensedToDto);
        licenseData.LicenseUser = ConvertLicenseUserDtoToLicenseUser(productData.licenseUserDto);

        // User: prefer LicenseData.User, fallback to LicenseUser.Email
        if (!string.IsNullOrEmpty(productData.User))
        {
            // CreateProductConfigWithLicense stores an empty User as null, which is what makes the
            // email fallback below apply.
            licenseData.User = productData.User;
        }
        else if (productData.licenseUserDto != null && !string.IsNullOrEmpty(productData.licenseUserDto.email))
        {
            licenseData.User = productData.licenseUserDto.email;
        }

        // ProductDetails
        licenseData.ProductDetails = ConvertProductDetailsDtoToProductDetails(productData.productDetailsDto);

        // ProductFeatures
        licenseData.ProductFeatures = ConvertProductFeaturesDtoToProductFeatures(productData.LicenseFeatureDtoArray);

        // CustomFields
        licenseData.CustomFields = ConvertCustomFieldsDtoToCustomFields(productData.CustomFieldsDtoArray);

        // DeviceVariables
        licenseData.DeviceVariables = ConvertDeviceVariablesDtoToDeviceVariables(productData.DeviceVariableDtoArray);

        // Metadata
        licenseData.Metadata = SerializeMetadataToNullableString(productData.Metadata);

        return licenseData;
    }

    /// <summary>
    /// Reverses ConvertCustomerToLicensedToDto field for field. The metadata token becomes text
    /// again through SerializeMetadataToNullableString.
    /// </summary>
    private static Customer? ConvertLicensedToDtoToCustomer(CachedCustomer? dto)
    {
        if (dto == null)
            return null;

        return new Customer
        {
            Email = dto.email,
            FirstName = dto.firstName,
            LastName = dto.lastName,
            Company = dto.company,
            Phone = dto.phone,
            Address = dto.address,
            City = dto.city,
            State = dto.state,
            Country = dto.country,
            Postcode = dto.postcode,
            Reference = dto.reference,
            Metadata = SerializeMetadataToNullableString(dto.Metadata)
        };
    }

    /// <summary>
    /// Reverses the license user mapping field for field; a null entry gives a null user.
    /// </summary>
    private static LicenseUser? ConvertLicenseUserDtoToLicenseUser(CachedLicenseUser? dto)
    {
        if (dto == null)
            return null;

        return new LicenseUser
        {
            Id = dto.id,
            Email = dto.email,
            FirstName = dto.firstName,
            LastName = dto.lastName,
            Phone = dto.phone,
            IsActive = dto.isActive,
            IsInitialPassword = dto.isInitialPassword,
            InitialPassword = dto.initialPassword,
            LicenseId = dto.licenseId,
            OrderStoreId = dto.orderStoreId,
            OrderId = dto.orderId
        };
    }

    /// <summary>
    /// Reverses the product mapping: ShortCode goes back to ProductCode and the company id back
    /// into a Company. JSON null tokens are skipped, so those typed fields stay null.
    /// </summary>
    private static ProductDetailsResponseDto? ConvertProductDetailsDtoToProductDetails(CachedProduct? dto)
    {
        if (dto == null)
            return null;

        var productDetails = new ProductDetailsResponseDto
        {
            ProductName = dto.ProductName,
            ProductCode = dto.ShortCode,
            AuthorizationMethod = dto.AuthorizationMethod,
            IsTrialAllowed = dto.AllowTrial,
            TrialPeriod = dto.TrialDays,
            Metadata = SerializeMetadataToNullableString(dto.Metadata),
        };

        if (dto.Company != null)
        {
            productDetails.Company = new Company
            {
                Id = dto.Company.CompanyId
            };
        }

        // Deserialize LatestVersion from JToken to ProductVersionDto
        if (dto.LatestVersion != null && dto.LatestVersion.Type != JTokenType.Null)
        {
            try
            {
                productDetails.LatestVersion = dto.LatestVersion.ToObject<ProductVersionDto>();
            }
            catch
            {
                // Leave null if deserialization fails
            }
        }

        // Deserialize CustomFields from JToken to List<ProductCustomFieldDto>
        if (dto.CustomFields != null && dto.CustomFields.Type != JTokenType.Null)
        {
            try
            {
                productDetails.CustomFields = dto.CustomFields.ToObject<List<ProductCustomFieldDto>>();
            }
            catch
            {
                // Leave null if deserialization fails
            }
        }

        return productDetails;
    }

    /// <summary>
    /// Reverses the feature mapping. Missing optional counts and borrowing periods become 0, and
    /// empty date strings become null instead of being parsed. The cached ConsumptionPeriod string
    /// is copied into consumptionPeriod as it is.
    /// </summary>
    private static LicenseFeatureDto[] ConvertProductFeaturesDtoToProductFeatures(CachedFeature[] features)
    {
        if (features == null || features.Length == 0)
            return Array.Empty<LicenseFeatureDto>();

        var featureArray = new LicenseFeatureDto[features.Length];
        for (int i = 0; i < features.Length; i++)
        {
            var feature = features[i];
            featureArray[i] = new LicenseFeatureDto
            {
                Code = feature.Code,
                Name = feature.Name,
                Type = feature.Type,
                ExpiryDateStr = feature.ExpiryDateStr,
                Metadata = SerializeMetadataToNullableString(feature.Metadata),
                IsFloating = feature.IsFloating,
                IsOfflineFloating = feature.IsOfflineFloating,
                FloatingTimeout = feature.FloatingTimeout,
                FloatingUsers = feature.FloatingUsers.GetValueOrDefault(),
                FloatingInUseCount = feature.FloatingInUseCount.GetValueOrDefault(),
                FloatingStartDate = string.IsNullOrEmpty(feature.FloatingStartDate) ? (DateTime?)null : DateParser.ParseDateString(feature.FloatingStartDate),
                FloatingPeriod = string.IsNullOrEmpty(feature.FloatingPeriod) ? (DateTime?)null : DateParser.ParseDateString(feature.FloatingPeriod),
                IsBorrowed = feature.IsBorrowed,
                MaxBorrowingPeriod = feature.MaxBorrowingPeriod.GetValueOrDefault(),
                MaxConsumptions = feature.MaxConsumptions.GetValueOrDefault(),
                TotalConsumptions = feature.TotalConsumptions,
                AllowUnlimitedConsumptions = feature.AllowUnlimitedConsumptions,
                AllowOverages = feature.AllowOverages,
                MaxOverages = feature.MaxOverages,
                AllowNegativeConsumptions = feature.AllowNegativeConsumptions,
                ResetConsumption = feature.ResetConsumption,
                consumptionPeriod = feature.ConsumptionPeriod,
                LocalConsumptions = feature.LocalConsumptions,
            };
        }

        return featureArray;
    }

    /// <summary>
    /// Reverses the custom field mapping, putting DataType back into ValueType. Null or empty input
    /// gives an empty array.
    /// </summary>
    private static CustomFieldDto[] ConvertCustomFieldsDtoToCustomFields(NamedValue[] customFields)
    {
        if (customFields == null || customFields.Length == 0)
            return Array.Empty<CustomFieldDto>();

        var fieldArray = new CustomFieldDto[customFields.Length];
        for (int i = 0; i < customFields.Length; i++)
        {
            fieldArray[i] = new CustomFieldDto
            {
                Name = customFields[i].Name,
                ValueType = customFields[i].DataType,
                Value = customFields[i].Value
            };
        }

        return fieldArray;
    }

    /// <summary>
    /// Reverses the device variable mapping. A null Id becomes 0.
    /// </summary>
    private static DeviceVariableDto[] ConvertDeviceVariablesDtoToDeviceVariables(CachedDeviceVariable[] deviceVariables)
    {
        if (deviceVariables == null || deviceVariables.Length == 0)
            return Array.Empty<DeviceVariableDto>();

        var variableArray = new DeviceVariableDto[deviceVariables.Length];
        for (int i = 0; i < deviceVariables.Length; i++)
        {
            var dv = deviceVariables[i];
            // Value is read back with JToken.ToString, so a string value loses any quoting it had
            // when stored. A JSON null token reads back as null.
            string value = dv.Value != null && dv.Value.Type != JTokenType.Null ? dv.Value.ToString() : null;

            variableArray[i] = new DeviceVariableDto
            {
                Id = dv.Id.GetValueOrDefault(),
                Name = dv.Name,
                Value = value,
                DateTimeUpdated = dv.DateTimeUpdated,
                NeedUpdate = dv.NeedUpdate
            };
        }

        return variableArray;
    }

    /// <summary>
    /// Stores no date as null. DateTime.MinValue and any value that DateParser reports as
    /// zero-valued both return null; other values are converted to UTC and formatted with a pattern
    /// from StringResolver.
    /// </summary>
    private static string? ToFormattedDateString(DateTime dateTime)
    {
        if (dateTime == DateTime.MinValue)
        {
            return null;
        }

        if (DateParser.IsZeroValuedDateTime(dateTime))
        {
            return null;
        }

        // ToUniversalTime treats a Local or Unspecified value as local time and shifts it by the
        // local offset, while a Utc value is left unchanged.
        return dateTime.ToUniversalTime().ToString(StringResolver.GetString(16257));
    }

    /// <summary>
    /// Maps the four known periods to upper-case names. Any other value, including the enum's
    /// default if it is not one of these four, gives null. ConsumptionPeriodExtensions.FromString
    /// does the reverse on read.
    /// </summary>
    private static string? ToConsumptionPeriodString(ConsumptionPeriod consumptionPeriod)
    {
        switch (consumptionPeriod)
        {
            case ConsumptionPeriod.Daily:
                return "DAILY";
            case ConsumptionPeriod.Weekly:
                return "WEEKLY";
            case ConsumptionPeriod.Monthly:
                return "MONTHLY";
            case ConsumptionPeriod.Annually:
                return "ANNUALLY";
            default:
                return null;
        }
    }

    /// <summary>
    /// Stores metadata text as structured JSON when it holds exactly one JSON value; otherwise the
    /// raw text is kept inside a string JValue. Null or empty text gives null. Example:
    /// {"tier":"gold"} becomes a JObject, while text that fails to parse is kept verbatim as a
    /// string.
    /// </summary>
    private static JToken? SerializeMetadataToJToken(string? metadata)
    {
        if (string.IsNullOrEmpty(metadata))
        {
            return null;
        }

        try
        {
            using (var stringReader = new StringReader(metadata))
            using (var jsonReader = new JsonTextReader(stringReader) { DateParseHandling = DateParseHandling.None })
            {
                // DateParseHandling.None on the reader keeps date-looking strings inside the
                // metadata as they were written.
                var token = JToken.ReadFrom(jsonReader);
                // Anything read after the first value means the text is not one single JSON value.
                // In that case, as with a parse exception, the whole original text is stored as a
                // string. Trailing whitespace does not count as extra content.
                if (jsonReader.Read())
                {
                    return new JValue(metadata);
                }

                return token;
            }
        }
        catch
        {
            return new JValue(metadata);
        }
    }

    /// <summary>
    /// Reverses SerializeMetadataToJToken. A null token or JSON null gives null, and a string token
    /// returns its text, which restores metadata stored through the fallback. Any other token
    /// becomes compact JSON, so { "a": 1 } comes back as {"a":1}.
    /// </summary>
    private static string? SerializeMetadataToNullableString(JToken? metadata)
    {
        if (metadata == null || metadata.Type == JTokenType.Null)
        {
            return null;
        }

        // A string token is returned without JSON quotes, which gives back the original text for
        // metadata that did not parse as JSON.
        if (metadata.Type == JTokenType.String)
        {
            return metadata.Value<string>();
        }

        return metadata.ToString(Formatting.None);
    }
}
