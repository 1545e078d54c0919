using System;
using System.Globalization;

public static class GetCountryID
{
    /// <summary>
    /// Answers the two-letter code of the machine's region, or "US" when the machine names no
    /// country (an invariant culture has the pseudo-region "IV").
    /// </summary>
    public static void getCountryID(Action<string> onResult)
    {
        string id = CultureInfo.CurrentCulture.Name.Length == 0 ? string.Empty : RegionInfo.CurrentRegion.TwoLetterISORegionName;
        if (id.Length != 2)
        {
            id = "US";
        }
        onResult(id);
    }
}
