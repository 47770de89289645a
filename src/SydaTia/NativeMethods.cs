/*
 * Declares the Win32 OutputDebugStringW import, which sends text to an attached debugger.
 */
using System;
using System.Runtime.InteropServices;

namespace SydaTia
{
    internal static class NativeMethods
    {
        /// <summary>
        /// ExactSpelling binds the W entry point name as written; Unicode marshals the string as
        /// UTF-16.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern void OutputDebugStringW(String lpOutputString);
    }
}
