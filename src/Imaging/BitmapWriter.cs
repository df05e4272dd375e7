using System;

using System.IO;

using System.Drawing;
using System.Drawing.Imaging;

using System.Runtime.InteropServices;



namespace Imaging

{
    /// <summary>

    /// Screen capture helpers: GDI imports and the bitmap file headers

    /// used to write a captured screen as a bitmap on Windows CE.

    /// </summary>

    public class BitmapWriter
    {
        // GDI constants

        const int BI_RGB = 0; // no compression, the format is uncompressed

        const int SRCCOPY = 0x00CC0020;  // bit-block transfers the source rectangle directly to the destination rectangle.

        const int DIB_PAL_COLORS = 1; //  but we'll use RGB instead



        const int BI_BITFIELDS = 3; //  pixels are coded with color masks

        const int BI_RLE8 = 1; //  coding the pixels as run-length encoded



        const int DT_TOP = 0x00000000;

        const int DT_VCENTER = 0x00000004;

        const int DT_WORDBREAK = 0x00000010;

        const int DT_CALCRECT = 0x00000400;



        const int HORZRES = 8;  // device width in pixels

        const int VERTRES = 10; // device height in pixels



        struct NativeRect // native rectangle used for text output

        {

            public int Left;

            public int Top;

            public int Right;

            public int Bottom;

        }



        [DllImport("coredll.dll")]    // returns device context of parent window

        private static extern IntPtr GetDC(IntPtr hwnd);



        [DllImport("coredll.dll")]    // returns device context compatible with specified DC

        private static extern IntPtr CreateCompatibleDC(IntPtr hdc);



        /// <summary>
        /// pbmi points at a packed BITMAPINFO. On success, ppvBits receives a pointer to the
        /// section's pixel memory. That memory is owned by the returned bitmap handle and is freed
        /// with DeleteObject.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]   // sets up a device independant bitmap

        private static extern unsafe IntPtr CreateDIBSection(IntPtr hdc, byte* pbmi, uint iUsage,

                                                                 byte** ppvBits, IntPtr hSection, uint dwOffset);



        [DllImport("coredll.dll")]    // returns handle of object to be replaced by specified object

        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);



        [DllImport("coredll.dll")]    // copies screen to bitmap

        private static extern bool BitBlt(IntPtr destDevice, int xDestLocation, int yDestLocation,

              int xDestWidth, int yDestHeight, IntPtr sourceDevice, int xSourceOrigin, int ySourceOrigin, uint sourceCopyOpCode);



        [DllImport("coredll.dll")]    // sets the text color

        private static extern int SetTextColor(IntPtr hdc, uint color);



        [DllImport("coredll.dll")]    // writes text to screen

        private static extern int DrawText(IntPtr hdc, string text, int charsLength,

                                       ref NativeRect lprc, uint pFormatflags);



        [DllImport("coredll.dll")]    // copies memory

        private static extern unsafe void memcpy(byte* dst, byte* src, int count);



        [DllImport("coredll.dll")]    // deletes specified object

        private static extern bool DeleteObject(IntPtr hObject);



        /// <summary>
        /// This is for DCs from CreateCompatibleDC. The bitmap selected into such a DC should be
        /// selected out before the DC or the bitmap is deleted.
        /// </summary>
        [DllImport("coredll.dll")]    // deletes device context

        private static extern bool DeleteDC(IntPtr hdc);



        /// <summary>
        /// Every DC obtained from GetDC must be released with ReleaseDC rather than DeleteDC.
        /// </summary>
        [DllImport("coredll.dll")]    // releases parent window DC

        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);



        [DllImport("coredll.dll")]    // returns requested device attribute

        private static extern int GetDeviceCaps(IntPtr hdc, int index);



        /// <summary>
        /// Copies the screen into a new 24-bit GDI bitmap and returns its handle, which the caller
        /// owns.
        /// </summary>
        public static unsafe IntPtr CaptureScreen()
        {
            IntPtr screen = GetDC(IntPtr.Zero);

            IntPtr memory = CreateCompatibleDC(screen);

            int width = GetDeviceCaps(screen, HORZRES);

            int height = GetDeviceCaps(screen, VERTRES);

            BitmapInfoHeader info = new BitmapInfoHeader(24, width, height);

            MemoryStream packed = new MemoryStream();

            BinaryWriter writer = new BinaryWriter(packed);

            writer.Write(info.HeaderSize);
            writer.Write(info.Width);
            writer.Write(info.Height);
            writer.Write(info.Planes);
            writer.Write(info.BitCount);
            writer.Write(info.Compression);
            writer.Write(info.ImageSize);
            writer.Write(info.XPelsPerMeter);
            writer.Write(info.YPelsPerMeter);
            writer.Write(info.ColorsUsed);
            writer.Write(info.ColorsImportant);

            byte* bits;

            IntPtr bitmap;

            fixed (byte* header = packed.ToArray())

                bitmap = CreateDIBSection(memory, header, 0, &bits, IntPtr.Zero, 0);   // DIB_RGB_COLORS

            IntPtr previous = SelectObject(memory, bitmap);

            BitBlt(memory, 0, 0, width, height, screen, 0, 0, SRCCOPY);

            SelectObject(memory, previous);

            DeleteDC(memory);

            ReleaseDC(IntPtr.Zero, screen);

            return bitmap;
        }



        protected class BitmapFileHeader

        {
            protected const ushort Signature = 0x4D42; // file type

            /// <summary>
            /// This is the 14-byte file header plus the 40-byte info header.
            /// </summary>
            protected const uint HeaderLength = 54;// file header plus info header size

            public uint ImageDataSize;   // size of the bitmap data

            public ushort FileType;      // Type of bitmap file; 2 bytes long.

            public uint FileSize;        // Size of the entire bitmap file

            public short Reserved1;      // Reserved value; 2 bytes long.

            public short Reserved2;      // Reserved value; 2 bytes long.

            public uint DataOffset;      // Offset from start of file to bitmap bits; 4 bytes long.



            /// <summary>
            /// The sizes are derived from the info header, so that header must already hold the
            /// final width, height and bit count.
            /// </summary>
            public BitmapFileHeader(BitmapInfoHeader dibh)

            {
                FileType = Signature;

                // Pixel data follows the headers directly because no colour table is written.
                DataOffset = HeaderLength;  // Offset = file struct + bitmap struct



                Reserved1 = 0;

                Reserved2 = 0;



                // BitCount is bits per pixel, so shifting right by 3 gives bytes per pixel (16
                // becomes 2, 24 becomes 3). Values below 8 give zero.
                uint bytesPerPixel = (uint)(dibh.BitCount >> 3);

                // This holds the padding bytes that bring the row's byte width to a multiple of 4.
                // For example, 240 pixels at 2 bytes is 480 bytes, which needs 0; 3 pixels need 2.
                uint rowPadding = (4 - bytesPerPixel * (uint)dibh.Width % 4) % 4;

                // This is bytes per row, padding included. For example, 2 * 240 + 0 = 480.
                uint rowSize = bytesPerPixel * (uint)dibh.Width + rowPadding;

                // This is total pixel bytes. For example, 320 rows * 480 = 153600.
                this.ImageDataSize = (uint)dibh.Height * rowSize;

                // This is headers plus pixels. For example, 54 + 153600 = 153654.
                this.FileSize = DataOffset + ImageDataSize;



            }

        }



        protected class BitmapInfoHeader

        {
            private const uint SIZE_OF_HEADER = 40;     // 40 bytes



            public uint HeaderSize;      // size of header in bytes = 40 bytes

            public int Width;            // number of pixels in x direction = 4 bytes

            public int Height;           // number of pixels in Y direction = 4 bytes

            public short Planes;         // number of planes required by the device

            public short BitCount;       // must be 1,4,8,16,24,or 32

            public uint Compression;     // compression code of the bitmap = 4 bytes

            public uint ImageSize;       // number of bytes in the bitmap = 4 bytes

            public int XPelsPerMeter;    // horizontal resolution in pixel/meter = 4 bytes

            public int YPelsPerMeter;    // vertical resolution in pixel/meter = 4 bytes

            public uint ColorsUsed;      // number of device entries in color table = 4 bytes

            public uint ColorsImportant; // number of important color device entries = 4 bytes





            /// <summary>
            /// The other fields are zero, so readers fall back to their defaults. That means no
            /// colour table size, no resolution, and an image size that is implied for uncompressed
            /// data.
            /// </summary>
            public BitmapInfoHeader(short bits, int w, int h)
            {
                HeaderSize = SIZE_OF_HEADER;

                Width = w;

                Height = h;

                // The bitmap format requires a plane count of 1.
                Planes = 1;

                BitCount = bits;

                // BI_RGB is uncompressed, which is what the size calculation in BitmapFileHeader
                // assumes.
                Compression = BI_RGB;

                ImageSize = 0;

                XPelsPerMeter = 0;

                YPelsPerMeter = 0;

                ColorsUsed = 0;

                ColorsImportant = 0;

            }

        }

    }

}
