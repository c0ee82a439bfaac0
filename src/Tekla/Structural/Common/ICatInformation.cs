/*
 * Declares the COM component-category query interface, used to list categories, read their
 * descriptions and find which classes implement or require given categories. As an IUnknown-based
 * import, its methods map to native vtable slots in declaration order.
 */
using System;
using System.Runtime.InteropServices;

namespace Tekla.Structural.Common
{
    [Guid(ComNativeMethods.IID_ICatInformation), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    internal interface ICatInformation
    {
        IEnumCategoryInfo EnumCategories(int localeId);
        [return: MarshalAs(UnmanagedType.LPWStr)]
        string GetCategoryDesc(ref Guid categoryId, int localeId);

        /// <summary>
        /// Each count gives how many GUIDs its array holds; each array is passed to native code as
        /// a pointer to its first element.
        /// </summary>
        IEnumGuid EnumClassesOfCategories(
            int countImplemented,
            [MarshalAs(UnmanagedType.LPArray)] Guid[] implementedCategories,
            int countRequired,
            [MarshalAs(UnmanagedType.LPArray)] Guid[] requiredCategories
            );

        bool IsClassOfCategories(
            ref Guid     classId,
            int          countImplemented,
            [MarshalAs(UnmanagedType.LPArray)] Guid[] implementedCategories,
            int          countRequired,
            [MarshalAs(UnmanagedType.LPArray)] Guid[] requiredCategories
            );

        IEnumGuid EnumImplCategoriesOfClass(ref Guid classId);
        IEnumGuid EnumReqCategoriesOfClass(ref Guid classId);
    }
}
