/*
 * Declares the user32 calls that install a Windows hook, remove it and pass a hook event on to the
 * next hook. The handle that SetWindowsHookEx returns is the one UnhookWindowsHookEx and
 * CallNextHookEx take. When it is IntPtr.Zero, SetLastError lets the cause be read through
 * Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Tekla.Structural.Common
{
    /// <summary>
    /// Windows hook calls of user32.
    /// </summary>
    internal static class User32NativeMethods
    {
        private const string User32 = "user32.dll";

        /// <summary>
        /// Returns the hook's handle, or IntPtr.Zero on failure.
        /// </summary>
        [DllImport(User32, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr SetWindowsHookEx(HookType hookType, HookProcedure procedure, IntPtr instance, int threadId);

        /// <summary>
        /// Same entry point with another callback delegate type, so each kind of hook procedure is
        /// marshalled as its own signature.
        /// </summary>
        [DllImport(User32, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr SetWindowsHookEx(HookType hookType, MessageHookProcedure procedure, IntPtr instance, int threadId);

        [DllImport(User32, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr SetWindowsHookEx(HookType hookType, WindowHookProcedure procedure, IntPtr instance, int threadId);

        [DllImport(User32, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool UnhookWindowsHookEx(IntPtr hook);

        [DllImport(User32)]
        public static extern int CallNextHookEx(IntPtr hook, int code, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The ref overloads hand the next hook the caller's Message or CWPStruct by reference
        /// instead of a raw pointer.
        /// </summary>
        [DllImport(User32)]
        public static extern int CallNextHookEx(IntPtr hook, int code, IntPtr wParam, ref Message message);

        [DllImport(User32)]
        public static extern int CallNextHookEx(IntPtr hook, int code, IntPtr wParam, ref CWPStruct message);
    }
}
