using System;
using System.Runtime.InteropServices;

namespace Tekla.Structural.Common
{
    /// <summary>
    /// Represents the CATEGORYINFO structure: a component category and its description in one
    /// locale.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CategoryInfo
    {
        public Guid CategoryId;
        public int LocaleId;
        /// <summary>
        /// Held inline in the native structure, at most 128 UTF-16 characters with the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string Description;
    }
}
