/*
 * Interop layout for four margin integers, plus a window rendering policy enum numbered from zero.
 */
using System.Runtime.InteropServices;
using System.Windows;

namespace SydaTia {
    /// <summary>
    /// Sequential layout keeps Left, Right, Top, Bottom in this order when marshaled to native
    /// code.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Margins {
        public int Left;
        public int Right;
        public int Top;
        public int Bottom;
    }

    enum DWMNCRENDERINGPOLICY {
        DWMNCRP_USEWINDOWSTYLE,
        DWMNCRP_DISABLED,
        DWMNCRP_ENABLED,
        DWMNCRP_LAST
    }
}
