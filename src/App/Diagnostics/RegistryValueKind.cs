namespace App.Diagnostics
{
    public enum Severity
    {
        None = 0,
        Minor = 1,
        Moderate = 2,
        Major = 3,
        Severe = 4,
        /// <summary>
        /// Fatal skips 5 and 6, so severities are not contiguous.
        /// </summary>
        Fatal = 7,
    }
}
