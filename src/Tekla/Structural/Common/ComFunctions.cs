/*
 * Wraps the COM component categories service. A static constructor creates the object named by
 * ClsInfoString and keeps it as ICatInformation, and each public query of
 * ComponentCategoriesManager forwards to that object. Results come back as IEnumGuid or
 * IEnumCategoryInfo, and Get drains them lazily in fixed-size batches. The Reset and Next calls
 * therefore run only when the caller enumerates, not when the query method returns.
 * ComNativeMethods supplies the ole32 ProgID lookup that GetTypesOfCategories uses to describe
 * each class.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structural.Common;

namespace Tekla.Structural.Common
{
    internal static class ComNativeMethods 
    {
        public const string IID_IEnumGuid = "0002E000-0000-0000-C000-000000000046";
        public const string IID_IEnumCategoryInfo = "0002E011-0000-0000-C000-000000000046";
        public const string IID_ICatInformation = "0002E013-0000-0000-C000-000000000046";

        private const string OleDll = "ole32.dll";

        /// <summary>
        /// Returns the HRESULT and hands the ProgID back through the out string;
        /// ProgIdFromClassId(Guid, bool) treats 0 as success.
        /// </summary>
        [DllImport(OleDll, EntryPoint = "ProgIDFromCLSID", CharSet = CharSet.Unicode)]
        static extern int ProgIdFromClassId(ref Guid classId, [MarshalAs(UnmanagedType.LPWStr)] out string progId);

        /// <summary>
        /// Same entry point with PreserveSig false, so the runtime turns a failing HRESULT into an
        /// exception and the out parameter becomes the return value.
        /// </summary>
        [DllImport(OleDll, EntryPoint = "ProgIDFromCLSID", CharSet = CharSet.Unicode, PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        static extern string ProgIdFromClassIdThrow(ref Guid classId);

        /// <summary>
        /// By default a failed lookup yields null; with throwIfNotRegistered true, the failure
        /// surfaces as an exception from the throwing import instead.
        /// </summary>
        public static string ProgIdFromClassId(Guid classId, bool throwIfNotRegistered = false)
        {
            if (throwIfNotRegistered)
                return ProgIdFromClassIdThrow(ref classId);
            
            string progId;
            return ProgIdFromClassId(ref classId, out progId) == 0 ? progId : null;
        }
    }

    public static class ComponentCategoriesManager
    {
        /// <summary>
        /// Set once by the static constructor and shared by every query below; nothing else assigns
        /// it.
        /// </summary>
        private static ICatInformation Information { get; set; }

        /// <summary>
        /// Runs before the first use of any member, so a failure to create the COM object shows up
        /// as a TypeInitializationException on that first call.
        /// </summary>
        static ComponentCategoriesManager()
        {
            var infoType = Type.GetTypeFromCLSID(new Guid(ClsInfoString));
            var info = Activator.CreateInstance(infoType);
            Information = info as ICatInformation;
        }

        #region ICatInformation

        /// <summary>
        /// Uses the locale of the calling thread's current culture.
        /// </summary>
        public static IEnumerable<CategoryInfo> GetCategories()
        {
            return GetCategories(System.Globalization.CultureInfo.CurrentCulture.LCID);
        }

        public static IEnumerable<CategoryInfo> GetCategories(int localeId)
        {
            return Information.EnumCategories(localeId).GetInfo();
        }

        public static string GetDescription(Guid categoryId)
        {
            return GetDescription(categoryId, System.Globalization.CultureInfo.CurrentCulture.LCID);
        }

        public static string GetDescription(Guid categoryId, int localeId)
        {
            return Information.GetCategoryDesc(ref categoryId, localeId);
        }

        public static IEnumerable<Guid> GetClassesOfCategories(params Guid[] implementedCategories)
        {
            return GetClassesOfCategories(implementedCategories, null);
        }

        /// <summary>
        /// A null array is sent with count 0.
        /// </summary>
        public static IEnumerable<Guid> GetClassesOfCategories(Guid[] implementedCategories, Guid[] requiredCategories)
        {
            return Information.EnumClassesOfCategories(implementedCategories == null ? 0 : implementedCategories.Length, implementedCategories,
                                                       requiredCategories == null ? 0 : requiredCategories.Length, requiredCategories).GetGuids();
        }

        public static IEnumerable<Tuple<Guid, string, Type>> GetTypesOfCategories(params Guid[] implementedCategories)
        {
            // The Select is deferred, so the ProgID and Type lookups for each class happen as the
            // caller enumerates.
            return GetClassesOfCategories(implementedCategories).Select(
                classId => GetClassIdInfo(classId));
        }

        /// <summary>
        /// Builds a tuple of the class id, its ProgID (null when the lookup fails) and the type.
        /// The third item is null whenever the type reports IsCOMObject.
        /// </summary>
        private static Tuple<Guid, string, Type> GetClassIdInfo(Guid classId)
        {
            var type = Type.GetTypeFromCLSID(classId);
            return Tuple.Create(classId, ComNativeMethods.ProgIdFromClassId(classId), type.IsCOMObject ? null : type);
        }

        public static bool IsClassOfCategories(Guid classId, params Guid[] implementedCategories)
        {
            return IsClassOfCategories(classId, implementedCategories, null);
        }

        /// <summary>
        /// Unlike GetClassesOfCategories, a null array here is sent with count -1 rather than 0.
        /// </summary>
        public static bool IsClassOfCategories(Guid classId, Guid[] implementedCategories, Guid[] requiredCategories)
        {
            return Information.IsClassOfCategories(ref classId,  
                                                    implementedCategories == null ? -1 : implementedCategories.Length, implementedCategories,
                                                    requiredCategories == null ? -1 : requiredCategories.Length, requiredCategories);
        }
 
        /// <summary>
        /// Uses type.GUID as the class id, so the answer concerns whatever CLSID that GUID is.
        /// </summary>
        public static bool IsClassOfCategories(Type type, params Guid[] implementedCategories)
        {
            return IsClassOfCategories(type.GUID, implementedCategories);
        }

        public static bool IsClassOfCategories(Type type, Guid[] implementedCategories, Guid[] requiredCategories)
        {
            return IsClassOfCategories(type.GUID, implementedCategories, requiredCategories);
        }

        public static IEnumerable<Guid> GetImplementedCategories(Guid classId)
        {
            return Information.EnumImplCategoriesOfClass(ref classId).GetGuids();
        }

        public static IEnumerable<Guid> GetImplementedCategories(Type type)
        {
            return GetImplementedCategories(type.GUID);
        }

        public static IEnumerable<Guid> GetRequiredCategories(Guid classId)
        {
            return Information.EnumReqCategoriesOfClass(ref classId).GetGuids();
        }

        public static IEnumerable<Guid> GetRequiredCategories(Type type)
        {
            return GetRequiredCategories(type.GUID);
        }

        #endregion


        #region IEnumGuid

        /// <summary>
        /// Drains the enumerator in batches of 10 GUIDs.
        /// </summary>
        static IEnumerable<Guid> GetGuids(this IEnumGuid enumerator)
        {
            return Get<Guid>(enumerator.Reset, enumerator.Next, 10);
        }

        #endregion

        #region IEnumCategoryInfo

        /// <summary>
        /// Drains the enumerator in batches of 50 entries per Next call.
        /// </summary>
        static IEnumerable<CategoryInfo> GetInfo(this IEnumCategoryInfo enumerator)
        {
            return Get<CategoryInfo>(enumerator.Reset, enumerator.Next, 50);
        }

        #endregion

        /// <summary>
        /// Restarts the enumerator with resetter, then repeatedly asks getter for up to size items
        /// in one reused buffer and yields as many as it reports. With size 10 and 23 items, the
        /// calls return 10, 10 and 3, and the third call ends the sequence. With exactly 20 items,
        /// a third call returning 0 is needed. As an iterator, nothing runs until the first
        /// MoveNext, and every new enumeration resets again.
        /// </summary>
        static IEnumerable<TType> Get<TType>(Action resetter, Func<int, TType[], int> getter, int size)
        {
            resetter();

            var infos = new TType[size];
            while (true)
            {
                var count = getter(infos.Length, infos);

                for (int i = 0; i < count; i++)
                {
                    yield return infos[i];
                }

                // A full buffer may mean more items remain, so only a short count stops the loop.
                if (count != infos.Length)
                {
                    yield break;
                }
            }
        }

        /// <summary>
        /// CLSID handed to Type.GetTypeFromCLSID in the static constructor to create the category
        /// information object.
        /// </summary>
        const string ClsInfoString = "0002E005-0000-0000-C000-000000000046";
    }
}
