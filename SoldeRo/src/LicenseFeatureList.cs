/*
 * Keeps a license's features as a list of DTOs identified by their Code, compared
 * case-sensitively, and wraps them as LicenseFeature objects for callers. A lookup for a missing
 * code throws InvalidLicenseFeatureException in FindDtoByCode and the methods built on it, but
 * GetLocalConsumptions returns zero instead. Consuming and borrowing change the stored DTOs in
 * place. AddOrUpdate and MergeFeatures bring in new DTOs and can carry over locally tracked
 * consumption and floating state.
 */
using SoldeRo;
using SoldeRo.Dto;
using System.Collections.Generic;
using System.Linq;

class LicenseFeatureList
{
    private List<LicenseFeatureDto> _features;
    public LicenseFeatureList(LicenseFeatureDto[] features)
    {
        _features = new List<LicenseFeatureDto>(features);
    }

    public LicenseFeatureDto[] ToDtoArray()
    {
        return _features.ToArray();
    }

    public LicenseFeature GetFeature(string featureCode)
    {
        return new LicenseFeature(FindDtoByCode(featureCode));
    }

    public LicenseFeature[] GetFeatures()
    {
        var features = new List<LicenseFeature>();
        foreach (var feature in _features)
        {
            features.Add(new LicenseFeature(feature));
        }
        return features.ToArray();
    }

    public bool IsEmpty()
    {
        return _features.Count == 0;
    }

    public int Count()
    {
        return _features.Count;
    }

    /// <summary>
    /// Returns the stored DTO itself, so any caller that changes it changes this list's entry.
    /// </summary>
    public LicenseFeatureDto FindDtoByCode(string code)
    {
        foreach (var feature in _features)
        {
            if (feature.Code == code)
            {
                return feature;
            }
        }
        throw new InvalidLicenseFeatureException("Feature with code '" + code + "' was not " + "found in license.");
    }

    /// <summary>
    /// Unlike FindDtoByCode, an unknown code is not an error here and reads as zero local
    /// consumptions.
    /// </summary>
    public long GetLocalConsumptions(string featureCode)
    {
        foreach (var feature in _features)
        {
            if (feature.Code == featureCode)
            {
                return feature.LocalConsumptions;
            }
        }
        return 0;
    }

    /// <summary>
    /// Turns the list's out-of-range exception, raised for a negative index or one at or past
    /// Count, into the license exception type.
    /// </summary>
    public LicenseFeatureDto GetDtoAt(int index)
    {
        try
        {
            return _features[index];
        }
        catch (System.ArgumentOutOfRangeException)
        {
            throw new InvalidLicenseFeatureException("Feature with index " + index + "' was not found in license.");
        }
    }

    /// <summary>
    /// Replaces the first feature with the same code at its own position, so list order is kept.
    /// With keepLocalConsumptions set, the old LocalConsumptions is written into newFeature before
    /// the swap, and unknown codes are appended.
    /// </summary>
    public void AddOrUpdate(LicenseFeatureDto newFeature, bool keepLocalConsumptions = false)
    {
        for (int i = 0; i < Count(); i++)
        {
            if (_features[i].Code == newFeature.Code)
            {
                if (keepLocalConsumptions)
                {
                    newFeature.LocalConsumptions = _features[i].LocalConsumptions; //Copy value from old license.
                }
                _features[i] = newFeature;
                return;
            }
        }

        // If feature with code doesn't exist
        _features.Add(newFeature);
    }

    /// <summary>
    /// The incoming DTOs are modified: each one whose code already exists takes the old
    /// LocalConsumptions and floating fields. The whole list is then replaced by the incoming
    /// array, so features missing from it are dropped.
    /// </summary>
    public void MergeFeatures(LicenseFeatureDto[] features)
    {
        foreach (var feature in features)
        {
            var oldFeature = _features.FirstOrDefault(f => f.Code == feature.Code);
            if (oldFeature != null)
            {
                feature.LocalConsumptions = oldFeature.LocalConsumptions;
                feature.FloatingStartDate = oldFeature.FloatingStartDate;
                feature.FloatingPeriod = oldFeature.FloatingPeriod;
                feature.FloatingInUseCount = oldFeature.FloatingInUseCount;
            }
        }
        _features.Clear();
        _features.AddRange(features);
    }

    public void ConsumeFeature(string featureCode, long count)
    {
        LicenseFeatureDto feature = FindDtoByCode(featureCode);

        // Only consumption-type features pass this check; any other type throws before a counter
        // changes.
        if (LicenseFeature.FeatureTypeFromString(feature.Type) != LicenseFeature.Type.Consumption)
            throw new InvalidLicenseFeatureException("Only features of type consumption can be consumed.");

        var localConsumptions = Guard.FeatureValueSum(feature.LocalConsumptions, count);
        if (feature.AllowUnlimitedConsumptions)
        {
            feature.LocalConsumptions = localConsumptions;
        }
        else
        {
            // Taking FeatureValueSum as addition: with TotalConsumptions 5, LocalConsumptions 2
            // and count 3, the local total is 5 and the overall total is 10. MaxConsumptions 8
            // plus allowed MaxOverages 2 gives a limit of 10, and since 10 is not above 10 the
            // consumption is recorded.
            var currentTotalConsumption = Guard.FeatureValueSum(feature.TotalConsumptions, localConsumptions);
            var maxConsumptionsCanConsume = feature.MaxConsumptions;

            if (feature.AllowOverages)
            {
                maxConsumptionsCanConsume = Guard.FeatureValueSum(maxConsumptionsCanConsume, feature.MaxOverages);
            }

            if (currentTotalConsumption > maxConsumptionsCanConsume)
            {
                throw new NotEnoughConsumptionException("Not enough consumption left. You cannot consume stated value");
            }
            else
            {
                feature.LocalConsumptions = localConsumptions;
            }
        }

        // feature is the stored instance already changed above, so this writes it back into its
        // own slot.
        AddOrUpdate(feature);
    }

    internal void BorrowFeature(string featureCode, string floatingPeriodUtc)
    {
        var feature = FindDtoByCode(featureCode);
        feature.IsBorrowed = true;
        // Records the current UTC time as the borrow start, while the given period string is
        // parsed, converted to UTC and stored in FloatingPeriod.
        feature.FloatingStartDate = System.DateTime.UtcNow;
        feature.FloatingPeriod = DateUtils.ParseDate(floatingPeriodUtc).ToUniversalTime();
        return;
    }
}
