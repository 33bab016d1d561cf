using System.Collections.Generic;
using WordTown.Data;

public static class CommonMethod
{
    public static string GetText(string InFormat, params object[] InArgs)
    {
        return string.Format(InFormat, InArgs);
    }

    /// <summary>
    /// Pairs comma-separated prop ids with comma-separated counts by position, e.g. ("10010,10002",
    /// "500,2"); empty ids give an empty list.
    /// </summary>
    public static List<PropLocalData> ParsePropString(string InPropIds, string InPropCounts)
    {
        List<PropLocalData> props = new List<PropLocalData>();
        if (string.IsNullOrEmpty(InPropIds))
        {
            return props;
        }
        string[] ids = InPropIds.Split(',');
        string[] counts = InPropCounts.Split(',');
        for (int i = 0; i < ids.Length; i++)
        {
            props.Add(new PropLocalData(int.Parse(ids[i]), int.Parse(counts[i])));
        }
        return props;
    }
}
