using System.Runtime.InteropServices;

namespace Tekla.Structural.Common
{
    /// <summary>
    /// The COM enumerator of category descriptions. Declaration order must match the native vtable
    /// order (Next, Skip, Reset), because COM calls go by slot position.
    /// </summary>
    [Guid(ComNativeMethods.IID_IEnumCategoryInfo), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    internal interface IEnumCategoryInfo
    {
        /// <summary>
        /// Fills infos with up to count items and returns how many it fetched; fewer than count
        /// means the end was reached.
        /// </summary>
        int Next(int count, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] CategoryInfo[] infos);

        void Skip(int count);

        void Reset();
    }
}
