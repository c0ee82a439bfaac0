using System;
using System.Runtime.InteropServices;

namespace Tekla.Structural.Common
{
    /// <summary>
    /// Activation context calls of kernel32.
    /// </summary>
    internal static class Kernel32NativeMethods
    {
        private const string Kernel32 = "kernel32.dll";

        /// <summary>
        /// ActivationContextConfig's strings marshal as ANSI, so the ANSI entry point is bound.
        /// Returns INVALID_HANDLE_VALUE on failure.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "CreateActCtxA", SetLastError = true)]
        public static extern IntPtr CreateActivationContext(ref ActivationContextConfig config);

        [DllImport(Kernel32, EntryPoint = "ActivateActCtx", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ActivateActivationContext(IntPtr handle, out IntPtr cookie);

        [DllImport(Kernel32, EntryPoint = "DeactivateActCtx", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeactivateActivationContext(int flags, IntPtr cookie);
    }
}
