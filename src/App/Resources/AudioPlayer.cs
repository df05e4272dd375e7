using System;

using System.IO;


using System.Runtime.InteropServices;





namespace App.Resources

{
    /// <summary>

    /// Plays a sound from a file or from a stream.

    /// </summary>

    /// 



    public class AudioPlayer
    {
        /// <summary>
        /// Only one of data and filename is set, depending on which constructor was used.
        /// </summary>
        private byte[] data;

        private string filename;



        // P/Invoke to play sounds

        [DllImport("coredll.dll", SetLastError = true)]

        private static extern int PlaySound(string sfilename, IntPtr hmod, int fuSound);



        [DllImport("coredll.dll", SetLastError = true)]

        private static extern int PlaySound(byte[] sfilename, IntPtr hmod, int fuSound);



        [DllImport("coredll.dll")] public static extern void MessageBeep(uint beepType);



        public AudioPlayer(string file)
        {
            filename = file;
        }



        /// <summary>
        /// The whole stream is buffered for memory playback. This requires a seekable stream with a
        /// known Length under 2 GB.
        /// </summary>
        public AudioPlayer(Stream sound)
        {
            data = new byte[sound.Length];

            // A single Read may return fewer bytes than requested. The return value is not
            // checked.
            sound.Read(data, 0, (int)sound.Length);
        }



        /// <summary>
        /// Plays the sound without waiting for its end; false when it cannot be played.
        /// </summary>
        public bool Play()
        {
            if (data != null)

                return PlaySound(data, IntPtr.Zero, (int)(SoundFlags.Async | SoundFlags.Memory)) != 0;

            return PlaySound(filename, IntPtr.Zero, (int)(SoundFlags.Async | SoundFlags.FileName)) != 0;
        }



        // Types of sounds

        private enum SoundFlags : int
        {
            Sync = 0x00000000,

            Async = 0x00000001,

            NoDefault = 0x00000002,

            Memory = 0x00000004,

            Loop = 0x00000008,

            NoStop = 0x00000010,

            NoWait = 0x00002000,

            Alias = 0x00010000,

            /// <summary>
            /// AliasId includes the Alias bit.
            /// </summary>
            AliasId = 0x00110000,

            FileName = 0x00020000,

            /// <summary>
            /// Resource includes the Memory bit.
            /// </summary>
            Resource = 0x00040004,
        }

    }

}
