/*
 * Tests ActivationContext by reading its private _cookie and _contextHandles fields through
 * reflection, so renaming or retyping those fields breaks these tests. A non-zero cookie stands
 * for an active context. The static dictionary caches one handle for each subclass type and is
 * shared by every test in the process. Each test writes its manifest to a uniquely named temporary
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Tekla.Structural.Common;
using Xunit;

namespace Tekla.Structural.Common.Tests
{
    public class ActivationContextTests
    {
        // Handles are made once for each type, so the tests that look at them have types of their own.
        class ScopeContext : ActivationContext { public ScopeContext(string manifest) : base(manifest) { } }
        class ReusedContext : ActivationContext { public ReusedContext(string manifest) : base(manifest) { } }
        class LateContext : ActivationContext { public LateContext(string manifest) : base(manifest) { } }

        /// <summary>
        /// Returns the context's activation cookie, which the tests expect to be non-zero while
        /// active and zero once deactivated.
        /// </summary>
        static IntPtr Cookie(ActivationContext context)
        {
            return (IntPtr)typeof(ActivationContext).GetField("_cookie", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context);
        }

        /// <summary>
        /// Gives IntPtr.Zero when no handle is cached for the type, so a test can tell a failed
        /// creation from a cached one.
        /// </summary>
        static IntPtr Handle(Type type)
        {
            var handles = (Dictionary<Type, IntPtr>)typeof(ActivationContext).GetField("_contextHandles", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            IntPtr handle;
            return handles.TryGetValue(type, out handle) ? handle : IntPtr.Zero;
        }

        /// <summary>
        /// With write false only a fresh path is returned and no file exists there, which lets a
        /// test create the manifest later.
        /// </summary>
        static string Manifest(bool write = true)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".manifest");
            if (write)
                File.WriteAllText(path, "<assembly xmlns=\"urn:schemas-microsoft-com:asm.v1\" manifestVersion=\"1.0\"/>");
            return path;
        }

        [Fact]
        public void ContextIsActiveForTheScopeOfUsing()
        {
            var context = new ScopeContext(Manifest());
            using (context)
            {
                Assert.NotEqual(IntPtr.Zero, Cookie(context));
            }
            Assert.Equal(IntPtr.Zero, Cookie(context));
        }

        [Fact]
        public void SecondContextOfTheSameTypeReusesTheHandle()
        {
            using (new ReusedContext(Manifest()))
            {
            }
            var first = Handle(typeof(ReusedContext));
            using (new ReusedContext(Manifest()))
            {
            }

            Assert.NotEqual(IntPtr.Zero, first);
            // The second ReusedContext got a different manifest path yet shares the first handle,
            // because the cache is keyed by type.
            Assert.Equal(first, Handle(typeof(ReusedContext)));
        }

        [Fact]
        public void NestedContextsDisposeInnermostFirst()
        {
            var outer = new ScopeContext(Manifest());
            var inner = new ScopeContext(Manifest());
            Assert.NotEqual(IntPtr.Zero, Cookie(inner));

            // Disposing in the reverse order of creation clears both cookies.
            inner.Dispose();
            outer.Dispose();

            Assert.Equal(IntPtr.Zero, Cookie(inner));
            Assert.Equal(IntPtr.Zero, Cookie(outer));
        }

        [Fact]
        public void OuterContextStaysActiveWhileAnInnerOneIs()
        {
            var outer = new ScopeContext(Manifest());
            using (new ScopeContext(Manifest()))
            {
                // Disposing the outer context while the inner one is still active leaves the outer
                // cookie in place.
                outer.Dispose();
                Assert.NotEqual(IntPtr.Zero, Cookie(outer));
            }
        }

        [Fact]
        public void MissingManifestIsTriedAgainByTheNextContext()
        {
            var manifest = Manifest(false);
            using (new LateContext(manifest))
            {
            }
            // Creation from a missing file caches nothing, so the next context of this type tries
            // again and, once the file exists, caches a handle.
            Assert.Equal(IntPtr.Zero, Handle(typeof(LateContext)));

            File.WriteAllText(manifest, "<assembly/>");
            using (new LateContext(manifest))
            {
            }
            Assert.NotEqual(IntPtr.Zero, Handle(typeof(LateContext)));
        }
    }
}
