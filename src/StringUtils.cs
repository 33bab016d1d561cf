public static class StringUtils
{
    /// <summary>
    /// A short error type from an error log: its first non-empty line, trimmed.
    /// </summary>
    public static string GetErrorTypeStr(string InErrorLog)
    {
        if (string.IsNullOrEmpty(InErrorLog))
        {
            return string.Empty;
        }
        foreach (string line in InErrorLog.Split('\n'))
        {
            string trimmed = line.Trim();
            if (trimmed.Length > 0)
            {
                return trimmed;
            }
        }
        return string.Empty;
    }
}
