using System.Resources;

using System.Globalization;



namespace Localization
{
    /// <summary>

    /// Access to localized string resources.

    /// </summary>

    internal class LocalStrings
    {
        // resource manager

        private static ResourceManager resourceMan;

        // locale

        private static CultureInfo resourceCulture;



        /// <summary>
        /// Only the static members are used.
        /// </summary>
        internal LocalStrings() { }

    }
}
