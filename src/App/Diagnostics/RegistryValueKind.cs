namespace App.Diagnostics
{
    public enum RegistryValueKind
    {
        None = 0,
        String = 1,
        ExpandString = 2,
        Binary = 3,
        DWord = 4,
        /// <summary>
        /// MultiString skips 5 and 6, so the kinds are not contiguous.
        /// </summary>
        MultiString = 7,
    }
}
