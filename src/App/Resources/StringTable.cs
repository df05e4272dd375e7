/*
 * Supplies the registry key paths, value names and defaults that the program and its tests share.
 * Each key path is built on the one ProgramKey root, so the settings and the formats sit in the
 * same subtree.
 */
using System.IO;



namespace App.Resources
{
    /// <summary>

    /// The program's own strings: registry key paths, value names and defaults.

    /// </summary>

    public static class StringTable
    {
        /// <summary>
        /// Root of every key path here. The trailing separator lets a subkey name be appended
        /// directly. Backslash is the registry's separator, whatever the file system uses.
        /// </summary>
        private const string ProgramKey = "Software\\Screenshots\\";

        public static string DefaultCaptureName() { return "Capture"; }

        public static string FormatsKeyPath() { return ProgramKey + "Formats"; }

        /// <summary>
        /// A format's subkey name is appended to this; the tests append "missing" to reach a format
        /// key that does not exist.
        /// </summary>
        public static string FormatKeyPrefix() { return ProgramKey + "Formats\\"; }

        public static string FormatNameValue() { return "Name"; }

        /// <summary>
        /// The settings key is this prefix plus a capture name; the tests append
        /// DefaultCaptureName() to reach the settings the form reads.
        /// </summary>
        public static string SettingsKeyPrefix() { return ProgramKey; }

        public static string FormatIndexValue() { return "FormatIndex"; }

        public static string LeftTextValue() { return "LeftText"; }

        public static string DefaultLeftText() { return ""; }

        public static string LeftClipboardValue() { return "LeftClipboard"; }

        public static string BackStringValue() { return "BackString"; }

        public static string DefaultBackString() { return ""; }

        public static string LeftAstLibValue() { return "LeftAstLib"; }

        public static string DefaultLeftAstLib() { return ""; }

        public static string ClipboardModeValue() { return "ClipboardMode"; }

        public static string CaptureDelayValue() { return "CaptureDelay"; }

        public static string RelativePathEnabledValue() { return "RelativePathEnabled"; }

        public static string RelativePathValue() { return "RelativePath"; }

        /// <summary>
        /// A folder name, not a path: the start-up test expects the directory label to show it
        /// joined to the Personal folder.
        /// </summary>
        public static string DefaultRelativePath() { return "Screenshots"; }

        public static string CloseAfterValue() { return "CloseAfter"; }

        public static string AfterDelayValue() { return "AfterDelay"; }

        public static string LeftOptionValue() { return "LeftOption"; }

        public static string LastCaptureValue() { return "LastCapture"; }

        public static string NoneMarker() { return "None"; }

        // the separator of the explorer's tree paths
        public static string PathSeparator() { return Path.DirectorySeparatorChar.ToString(); }
    }
}
