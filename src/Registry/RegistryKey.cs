/*
 * Wraps a Windows CE registry key handle behind a small key API: opening and creating subkeys,
 * listing subkey names, and reading and writing string and DWORD values. Each instance holds the
 * native handle, a display path built from its parent's path, and an open flag. Keys returned by
 * OpenSubKey and CreateSubKey own their handle and are released by Close or Dispose. Native
 * failures become null, a default value or the end of enumeration; SetValue and Close do not check
 * them.
 */
using System;

using System.Collections;

using System.Text;







using System.Runtime.InteropServices;



using App.Diagnostics;



namespace Registry

{
    /// <summary>

    /// Wraps a native Windows CE registry key handle.

    /// </summary>	



    public sealed partial class RegistryKey : MarshalByRefObject, IDisposable
    {
        const int ERROR_NO_MORE_ITEMS = 259;



        /// <summary>
        /// The native key handle; for the predefined roots this is the hive value itself.
        /// </summary>
        private uint key;

        /// <summary>
        /// The full path, used by ToString and as the prefix for child key names.
        /// </summary>
        private string name;

        private bool writable;

        /// <summary>
        /// Cleared by Close so that a second Close does not release the handle again.
        /// </summary>
        private bool isOpen;



        // P/Invokes

        [DllImport("coredll.dll", SetLastError = true)]  // RegistryKey implementation

        private static extern int RegOpenKeyEx(uint key, string subKey, int ulOptions, int samDesired, ref uint result);



        [DllImport("coredll.dll", SetLastError = true)]  // Low level implementation

        private static extern int RegCreateKeyEx(uint key, string subKey, int Reserved, string classString, RegKeyOptions options, int samDesired, IntPtr securityAttrs, ref uint result, ref RegKeyDisposition disposition);



        [DllImport("coredll.dll", SetLastError = true, CharSet = CharSet.Unicode)]  // Low level implementation

        private static extern int RegEnumKeyEx(uint key, int index, char[] name, ref int nameLen, int reserved1, byte[] className, int cbClassName, int reserved2);



        [DllImport("coredll.dll", SetLastError = true)]  // Low level implementation

        private static extern int RegEnumValue(uint key, int index, char[] nameBuffer, ref int nameLen, int reserved1, int valueType, byte[] dataBuffer, int cbData);



        [DllImport("coredll.dll", SetLastError = true)]  // Low level implementation

        private static extern int RegQueryInfoKey(uint key, char[] className, ref int cbClassName, int reserved1, out int subKeyCount, out int maxSubKeyLen, out int maxClassLen, out int valueCount, out int maxNameLen, out int maxValueLen, int securityDescriptor, int pftLastWriteTime);



        [DllImport("coredll.dll", SetLastError = true)]  // Low level implementation

        private static extern int RegQueryValueEx(uint key, string name, int reserved, ref RegistryValueKind type, byte[] data, ref int cbData);



        [DllImport("coredll.dll", EntryPoint = "RegSetValueExW", SetLastError = true)]  // Low level implementation

        private static extern int RegSetValueEx(uint key, string name, int reserved, RegistryValueKind type, byte[] data, int cbData);





        [DllImport("coredll.dll", SetLastError = true)]  // Low level implementation

        private static extern int RegCloseKey(uint key);



        [DllImport("coredll.dll", SetLastError = true)]  // Low level implementation

        private static extern int RegDeleteKey(uint key, string subKey);



        [DllImport("coredll.dll", SetLastError = true)]  // Low level implementation

        private static extern int RegDeleteValue(uint key, string valueName);



        [DllImport("coredll.dll", SetLastError = true)]  // Low level implementation

        private static extern int RegFlushKey(uint key);





        [Flags]

        private enum RegKeyOptions : int { NonVolatile = 0x0000, Volatile = 0x0001 };



        private enum RegKeyDisposition : int { Created = 0x00000001, Opened = 0x00000002 };



        /// <summary>
        /// Makes no native call: the caller passes either a handle it already owns or a hive value.
        /// </summary>
        internal RegistryKey(uint hiveKey, string hiveName, bool writable, bool isOpen)
        {
            key = hiveKey;

            name = hiveName;

            this.writable = writable;

            this.isOpen = isOpen;
        }


        /// <summary>

        /// Opens a subkey for reading; null when it does not exist.

        /// </summary>

        public RegistryKey OpenSubKey(string subKey)
        {
            uint result = 0;

            // Options and access mask are both passed as 0. Any nonzero status, such as a missing
            // subkey, yields null rather than an exception.
            if (RegOpenKeyEx(key, subKey, 0, 0, ref result) != 0)

                return null;

            // The child is marked read-only and open; its name is the parent's path, a backslash,
            // then subKey.
            return new RegistryKey(result, name + "\\" + subKey, false, true);
        }



        /// <summary>

        /// Opens a subkey for writing, creating it when it does not exist.

        /// </summary>

        public RegistryKey CreateSubKey(string subKey)
        {
            uint result = 0;

            RegKeyDisposition disposition = 0;

            // The key is non-volatile, so it persists. The class string, access mask and security
            // attributes are left empty. An existing key is opened rather than treated as a
            // failure.
            if (RegCreateKeyEx(key, subKey, 0, null, RegKeyOptions.NonVolatile, 0, IntPtr.Zero, ref result, ref disposition) != 0)

                return null;

            return new RegistryKey(result, name + "\\" + subKey, true, true);
        }



        public string[] GetSubKeyNames()
        {
            ArrayList names = new ArrayList();

            char[] buffer = new char[256];

            for (int index = 0; ; index++)
            {
                // The length is reset on every pass because RegEnumKeyEx overwrites it with the
                // length of the name it returns.
                int length = buffer.Length;

                // Indexes run 0, 1, 2 and so on until the call returns nonzero, normally after the
                // last subkey; any other error status also ends the list there.
                if (RegEnumKeyEx(key, index, buffer, ref length, 0, null, 0, 0) != 0)

                    break;

                // The returned length excludes the terminator, so the string is exactly the name.
                names.Add(new string(buffer, 0, length));
            }

            return (string[])names.ToArray(typeof(string));
        }



        /// <summary>

        /// Reads a string or DWORD value; defaultValue when it does not exist.

        /// </summary>

        public object GetValue(string valueName, object defaultValue)
        {
            RegistryValueKind type = RegistryValueKind.None;

            int size = 0;

            // The first call passes no buffer and learns the type and the byte size. A nonzero
            // status, such as a missing value, returns defaultValue unchanged.
            if (RegQueryValueEx(key, valueName, 0, ref type, null, ref size) != 0)

                return defaultValue;

            byte[] data = new byte[size];

            // The second call fills a buffer of exactly the reported size.
            RegQueryValueEx(key, valueName, 0, ref type, data, ref size);

            // DWORD data comes back as a boxed int, so callers can cast the result straight to
            // int; every other type is decoded as UTF-16 text.
            if (type == RegistryValueKind.DWord)

                return BitConverter.ToInt32(data, 0);

            // Trailing NULs are trimmed: the 8 bytes stored for "abc" decode to "abc" plus a NUL,
            // and "abc" is returned.
            return Encoding.Unicode.GetString(data, 0, size).TrimEnd('\0');
        }



        /// <summary>

        /// Writes an int as a DWORD, anything else as a string.

        /// </summary>

        public void SetValue(string valueName, object value)
        {
            if (value is int)
            {
                // Stored as the 4 bytes from BitConverter; booleans arrive here as 0 or 1 from
                // Convert.ToInt32.
                RegSetValueEx(key, valueName, 0, RegistryValueKind.DWord, BitConverter.GetBytes((int)value), 4);

                return;
            }

            // Any other value is converted by string concatenation with a terminator, so "abc" is
            // written as 8 bytes, and a null value becomes a lone terminator of 2 bytes.
            byte[] data = Encoding.Unicode.GetBytes(value + "\0");

            RegSetValueEx(key, valueName, 0, RegistryValueKind.String, data, data.Length);
        }



        public void Close()
        {
            // Only an open key releases its handle; for a root this passes the hive value.
            if (isOpen)

                RegCloseKey(key);

            // Cleared in every case, so IsValid returns false from here on.
            isOpen = false;
        }



        public bool IsValid()
        {
            return isOpen;
        }



        #region IDisposable Members



        public override string ToString()
        {
            // An open key prints as its path, a backslash, the handle in eight hex digits, then
            // the word Open; a closed key throws ObjectDisposedException instead.
            if (IsValid())

                return name + "\\" + key.ToString("X8") + "Open";

            else

                throw new ObjectDisposedException("");
        }



        /// <summary>

        /// Dispose all resources including closing an open registry object when done

        /// </summary>

        public void Dispose()
        {
            // Same as Close, so a second Dispose does nothing.
            Close();
        }



        #endregion

    }

}
