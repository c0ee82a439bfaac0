using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Security.Permissions;
using System.IO;
using Tekla.Structural.Common;

namespace Tekla.Structural.Common
{
    #region Disposable

    /// <summary>
    /// safe "using" support and more (if needed)
    /// </summary>
    [ComVisible(true)]
    public class Disposable : IDisposable
    {
        /// <summary>
        /// Stays null when a subclass uses the protected constructor, so Dispose(bool) then only
        /// marks the object disposed.
        /// </summary>
        private readonly System.Action<bool> _disposer;
        private bool _disposed;
        const string _msg = "ERROR! - base.Dispose(disposing) not called";

        /// <summary>
        /// protected ctor
        /// </summary>
        protected Disposable() { }

        /// <summary>
        /// use disposer param for easy dispo
        /// </summary>
        public Disposable(System.Action<bool> disposer)
        {
            _disposer = disposer;
        }

        /// <summary>
        /// finalizer is called by .NET garbage collector
        /// </summary>
        ~Disposable()
        {
            // only check _disposed member (don't check further members, since the may
            // be already destroyed/finalized by .NET garbage collector)
            if (!_disposed)
                // only call Dispose
                // (DO NOT put any more class finalize code or memeber checks here
                // they may already been disposed/destroyed by .NET garbage collector)
                Dispose(false);
        }

        /// <summary>
        /// virtual dispose method
        /// MUST be called by overriding classes at the end
        /// </summary>
        /// <param name="disposing">
        /// true: explicit / non-garbage collector Dispose() call - safe to clean managed resources 
        /// false: implicit / garbage collector call - clean unmanaged resources only (managed ones 
        /// may already be destroyed / finalized) 
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // cal user provided finalizer
            if (_disposer != null)
                _disposer(disposing);

            // Set only after the callback returns, so an exception from the disposer leaves the
            // object undisposed and the finalizer will invoke the callback again.
            _disposed = true;
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        public void Dispose()
        {
            // Repeated Dispose calls skip the callback, but SuppressFinalize below still runs
            // every time.
            if (!_disposed)
                Dispose(true); // Dispose(bool disposing) executes in response to explicit call from user

            GC.SuppressFinalize(this); // Object will be cleaned by the Dispose method, the call to
            // SuppressFinalize prevents finalizer to run for this object
            // (causes performance penalty)
        }
    }
    #endregion

    #region ActivationContext

    /// <summary>
    ///   Creates an activation context
    /// </summary>
    /// <remarks>
    ///   This class may not work with .NET 2.0 as it imposes an EXE manifest to have all the relevant CRTs
    ///   listed. This, of course, is something that a managed EXE cannot know in advance.
    /// </remarks>
    [SuppressUnmanagedCodeSecurity]
    public class ActivationContext : Disposable
    {
        #region Static Fields

        /// <summary>
        /// One native context handle per concrete subclass type, shared by all its instances and
        /// reused for the life of the process.
        /// </summary>
        static readonly Dictionary<Type, IntPtr> _contextHandles = new Dictionary<Type, IntPtr>();
        /// <summary>
        /// INVALID_HANDLE_VALUE, the failure result of the Win32 CreateActCtx call.
        /// </summary>
        static readonly IntPtr _invalidHandle = new IntPtr(-1);

        #endregion

        #region Fields

        readonly string _manifest;
        /// <summary>
        /// Zero means "not activated"; Dispose only deactivates a non-zero cookie.
        /// </summary>
        IntPtr _cookie = IntPtr.Zero;

        #endregion

        #region Constructors

        ///<summary>
        ///  Initializes a new instance of the <see cref = "ActivationContext" /> class.
        ///</summary>
        public ActivationContext(string manifest)
        {
            _manifest = manifest;

            IntPtr handle = ActivationContextHandle;
            if (handle == IntPtr.Zero || !Kernel32NativeMethods.ActivateActivationContext(handle, out _cookie))
                _cookie = IntPtr.Zero;
        }

        #endregion

        #region Disposable Overrides

        /// <summary>
        /// Deactivates before calling the base class, as the base contract requires the base call
        /// last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The cookie is cleared only when deactivation succeeds, so a failed deactivation
            // keeps it for a later Dispose call. The finalizer (disposing false) runs on another
            // thread than the one that activated, so it does not deactivate.
            if (disposing && _cookie != IntPtr.Zero && Kernel32NativeMethods.DeactivateActivationContext(0, _cookie))
                _cookie = IntPtr.Zero;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Subclasses override this to supply or suppress the configuration; null means no context
        /// is created for that type.
        /// </summary>
        internal virtual ActivationContextConfig? CreateContext()
        {
            return ActivationContextConfig.Create(_manifest);
        }

        #endregion

        #region Private Members

        private IntPtr ActivationContextHandle
        {
            get
            {
                // The lock is on the base type, so handle creation is serialized across every
                // subclass, not per subclass.
                lock (typeof (ActivationContext))
                {
                    IntPtr handle = _invalidHandle;
                    // On a miss TryGetValue resets handle to IntPtr.Zero, so a null config returns
                    // Zero. A failed creation is not cached, so the next instance tries again.
                    if (!_contextHandles.TryGetValue(GetType(), out handle))
                    {
                        ActivationContextConfig? config = CreateContext();
                        if (config.HasValue)
                        {
                            ActivationContextConfig config2 = config.Value;
                            handle = Kernel32NativeMethods.CreateActivationContext(ref config2);
                            if (handle == _invalidHandle)
                                handle = IntPtr.Zero;
                            else
                                _contextHandles[GetType()] = handle;
                        }
                    }
                    return handle;
                }
            }
        }

        #endregion
    }

    /// <summary>
    ///   Activation context class to enable XP theming.
    /// </summary>
    public class ThemingActivationContext : ActivationContext
    {
        public ThemingActivationContext()
            : base("XPThemes.manifest")
        {
        }

        /// <summary>
        /// Returning null means no context is created and the constructor leaves the cookie at
        /// zero.
        /// </summary>
        internal override ActivationContextConfig? CreateContext()
        {
            // Avoid using the theming activation context
            // when Windows Theming is no present (e.g.: Windows 95)
            if (!OSFeature.Feature.IsPresent(OSFeature.Themes))
                return null;

            return base.CreateContext();
        }
    }

    #region ActivationContextConfig

    /// <summary>
    /// Represents the ACTCTX structure
    /// </summary>
    internal struct ActivationContextConfig
    {
        /// <summary>
        /// Directory of the assembly defining System.Object, so manifests are looked up in the
        /// runtime's install directory.
        /// </summary>
        private static readonly string _installDir;

        // ReSharper disable MemberCanBePrivate.Local
        public int Size;
        public ActivationContextFlags Flags;
        public String Source;
        public ushort ProcessorArchitecture;
        public ushort LanguageId;
        public String AssemblyDirectory;
        public String ResourceName;
        public String ApplicationName;
        // ReSharper restore MemberCanBePrivate.Local

        static ActivationContextConfig()
        {
            var demand = new FileIOPermission(PermissionState.None)
                         { AllFiles = FileIOPermissionAccess.PathDiscovery };
            // Asserts path discovery only for the Location read. RevertAssert in the finally block
            // drops it even if the read throws.
            demand.Assert();
            try
            {
                _installDir = Path.GetDirectoryName(typeof(object).Assembly.Location);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        public static ActivationContextConfig? Create(string manifestName)
        {
            // No directory means no configuration, so no activation context is created.
            if (_installDir == null)
                return null;
 
            return new ActivationContextConfig(manifestName);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref = "ActivationContextConfig" /> class.
        /// </summary>
        private ActivationContextConfig(string manifestName) : this()
        {
            // Win32 requires cbSize to hold the marshaled size of ACTCTX.
            Size = Marshal.SizeOf(typeof(ActivationContextConfig));
            // For example "XPThemes.manifest" resolves to that file inside the install directory.
            Source = Path.Combine(_installDir, manifestName);
            AssemblyDirectory = _installDir;
            // Tells Windows that AssemblyDirectory is filled in and should be used to resolve
            // dependent assemblies.
            Flags = ActivationContextFlags.AssemblyDirectoryValid;
        }
    }

    #endregion
    #endregion
}
