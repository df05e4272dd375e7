/*
 * Connection states are unsigned values that share the high bit and are numbered upward from Idle.
 */
using System.Drawing.Imaging;
using System.Resources;
using Microsoft.WindowsCE.Forms;
using System.Windows.Forms;

namespace App.Status
{
    internal enum ConnectionState : uint
    {
        Idle = 0x80000000,
        Busy = 0x80000001,
        Ready = 0x80000002,
        Closed = 0x80000003
    }
}
