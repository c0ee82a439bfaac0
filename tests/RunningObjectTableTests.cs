/*
 * Checks ActiveObject and RunningObjectTable by counting the COM references held on the object. A
 * strong registration holds one, a weak one holds none, and each release drops the count.
 */
using System.Runtime.InteropServices;
using Tekla.Structural.Common;
using Xunit;

namespace Tekla.Structural.Common.Tests
{
    [ComVisible(true), Guid("6f1d2a84-3c57-4b0e-9a26-5d8e7c1b4f30")]
    public class RegisteredDocument : ActiveObject
    {
        public RegisteredDocument(bool strong) : base(strong) { }
    }

    public class RunningObjectTableTests
    {
        /// <summary>
        /// The references that native code holds on the object: a strong registration holds one.
        /// </summary>
        static int References(object instance)
        {
            // GetIUnknownForObject adds a reference and Release removes it again, returning what
            // remains, so the result counts the other references.
            return Marshal.Release(Marshal.GetIUnknownForObject(instance));
        }

        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 0)]
        public void ActiveObjectIsRegisteredUntilDisposed(bool strong, int references)
        {
            var document = new RegisteredDocument(strong);
            Assert.Equal(references, References(document));

            document.Dispose();
            Assert.Equal(0, References(document));
        }

        [Fact]
        public void EachRegistrationHasItsOwnHandle()
        {
            var document = new RegisteredDocument(false);
            // Two registrations of one object get distinct handles and hold one reference each.
            int first = RunningObjectTable.Register(document, true);
            int second = RunningObjectTable.Register(document, typeof(RegisteredDocument), true);
            Assert.NotEqual(first, second);
            Assert.Equal(2, References(document));

            RunningObjectTable.Release(first);
            Assert.Equal(1, References(document));
            // Releasing a handle a second time changes nothing.
            RunningObjectTable.Release(first);
            Assert.Equal(1, References(document));
            RunningObjectTable.Release(second);
            Assert.Equal(0, References(document));
            // Dispose is still called, even though both registrations were already released.
            document.Dispose();
        }
    }
}
