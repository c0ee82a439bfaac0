/*
 * Mirrors Win32 extended window styles, ancestor flags and special z-order handles, plus the enums
 * that configure a task dialog's buttons, icon, progress bar, details area and placement and track
 * its show state.
 */
using System;

namespace Tekla.Structural.Common
{
    [Flags]
    public enum ExtendedWindowStyles
    {
        None = 0x00000000,
        DialogModalFrame = 0x00000001,
        NoParentModify = 0x00000004,
        Topmost = 0x00000008,
        AcceptFile = 0x00000010,
        Transparent = 0x00000020,
        MdiChild = 0x00000040,
        ToolWindow = 0x00000080,
        WindowEdge = 0x00000100,
        /// <summary>
        /// Composite style: WindowEdge 0x100 | ToolWindow 0x80 | Topmost 0x08 gives 0x188.
        /// </summary>
        PaletteWindow = WindowEdge | ToolWindow | Topmost,

        ClientEdge = 0x00000200,
        /// <summary>
        /// WindowEdge 0x100 | ClientEdge 0x200 gives 0x300.
        /// </summary>
        OverlappedWindow = WindowEdge | ClientEdge,

        ContextHelp = 0x00000400,
        Right = 0x00001000,
        RightToLeft = 0x00002000,
        LeftScrollBar = 0x00004000,
        ControlParent = 0x00010000,
        StaticEdge = 0x00020000,
        AppWindow = 0x00040000,

        Layered = 0x00080000,
        NoInheritLayout = 0x00100000,
        LayoutRightToLeft = 0x00400000,
        Composite = 0x02000000,
        NoActivate = 0x08000000,
    }

    /// <summary>
    /// RootOwner is its own value 3, not a combination to be built from Parent | Root.
    /// </summary>
    public enum AncestorFlags
    {
        Parent = 0x0001,
        Root = 0x0002,
        RootOwner = 0x0003,
    }

    /// <summary>
    /// Values match the special insert-after handles that Win32 z-order calls accept, which is why
    /// two are negative.
    /// </summary>
    public enum DefaultWindowHandle
    {
        NoTopmost = -2,
        Topmost = -1,
        Top = 0,
        Bottom = 1,
    }
}

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    /// <summary>
    /// Stages run in numeric order, from before showing to closed.
    /// </summary>
    public enum DialogShowState
    {
        PreShow = 0,
        Showing = 1,
        Closing = 2,
        Closed = 3,
    }

    public enum TaskDialogExpandedDetailsLocation
    {
        Hide = 0,
        ExpandContent = 1,
        ExpandFooter = 2,
    }

    public enum TaskDialogProgressBarState
    {
        None = 0,
        Normal = 1,
        Error = 2,
        Paused = 3,
        Marquee = 4,
    }

    [Flags]
    public enum TaskDialogStandardButtons
    {
        None = 0x0000,
        Ok = 0x0001,
        Yes = 0x0002,
        No = 0x0004,
        Cancel = 0x0008,
        Retry = 0x0010,
        Close = 0x0020,
    }

    public enum TaskDialogStandardIcon
    {
        None = 0,
        Warning = 65535,
        Error = 65534,
        Information = 65533,
        Shield = 65532,
    }

    public enum TaskDialogStartupLocation
    {
        CenterScreen = 0,
        CenterOwner = 1,
    }
}
