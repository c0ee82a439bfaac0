/*
 * Holds the native constants, hook callback signatures and message layout used when installing
 * Windows hooks and activation contexts.
 */
using System;
using System.Windows.Forms;

namespace Tekla.Structural.Common
{
    /// <summary>
    /// Values are the Windows hook identifiers passed to SetWindowsHookEx, so they must keep these
    /// numbers.
    /// </summary>
    internal enum HookType
    {
        JOURNAL_RECORD = 0,
        JOURNAL_PLAYBACK = 1,
        KEYBOARD = 2,
        GET_MESSAGE = 3,
        CALL_WINDOW_PROC = 4,
        CBT = 5,
        SYSTEM_MESSAGE_FILTER = 6,
        MOUSE = 7,
        HARDWARE = 8,
        DEBUG = 9,
        SHELL = 10,
        FOREGROUND_IDLE = 11,
        CALL_WINDOW_PROCRET = 12,
        KEYBOARD_LOW_LEVEL = 13,
        MOUSE_LOW_LEVEL = 14,
    }

    public enum KeyState
    {
        Down,
        Press,
        Up
    }

    /// <summary>
    /// Each signature matches a native hook callback; the ref variants let the native message
    /// record be read and rewritten in place.
    /// </summary>
    internal delegate int HookProcedure(int nCode, IntPtr wParam, IntPtr lParam);
    internal delegate int MessageHookProcedure(int nCode, IntPtr wParam, ref Message message);
    internal delegate int WindowHookProcedure(int nCode, IntPtr wParam, ref CWPStruct message);

    [Flags]
    internal enum ActivationContextFlags
    {
        ProcessorArchitectureValid = 0x01,
        LanguageIdValid = 0x02,
        AssemblyDirectoryValid = 0x04,
        ResourceNameValid = 0x08,
        SetProcessDefault = 0x10,
        ApplicationNameValid = 0x20,
        HmoduleValid = 0x80,
    }

    /// <summary>
    /// Fields follow the native CWPSTRUCT order, since the struct is laid out sequentially;
    /// reordering them would misread window-procedure hook messages.
    /// </summary>
    internal struct CWPStruct
    {
        public IntPtr lParam;
        public IntPtr wParam;
        public int Message;
        public IntPtr hWnd;
    }
}
