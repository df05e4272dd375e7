/*
 * Exposes the four predefined registry hives as shared RegistryKey objects that are already open,
 * so callers reach settings through OpenSubKey or CreateSubKey on them.
 */
using Registry;



namespace Configuration

{
    /// <summary>

    /// Predefined registry root keys.

    /// </summary>



    public sealed class RegistryRoots
    {
        /// <summary>
        /// No native open happens here; each root's hive value is passed directly to the native
        /// calls as the parent handle when subkeys are opened or created.
        /// </summary>
        public static readonly RegistryKey LocalMachine = new RegistryKey(0x80000002, "HKEY_LOCAL_MACHINE", true, true);
        public static readonly RegistryKey CurrentUser = new RegistryKey(0x80000001, "HKEY_CURRENT_USER", true, true);
        public static readonly RegistryKey ClassesRoot = new RegistryKey(0x80000000, "HKEY_CLASSES_ROOT", true, true);
        public static readonly RegistryKey Users = new RegistryKey(0x80000003, "HKEY_USERS", true, true);



        public RegistryRoots()
        {
        }
    }
}
