/*
 * Checks that Disposable passes true to its disposer only once, and that a disposer which throws
 * is not counted as done.
 */
using System;
using System.Collections.Generic;
using Tekla.Structural.Common;
using Xunit;

namespace Tekla.Structural.Common.Tests
{
    public class DisposableTests
    {
        [Fact]
        public void DisposerRunsOnceWithTrue()
        {
            var calls = new List<bool>();
            using (var disposable = new Disposable(calls.Add))
            {
                // The explicit Dispose and the one at the end of using make two calls, yet the
                // list holds one entry.
                disposable.Dispose();
            }
            Assert.Equal(new[] { true }, calls);
        }

        [Fact]
        public void DisposerThatThrowsRunsAgainOnTheNextDispose()
        {
            int calls = 0;
            var disposable = new Disposable(disposing => { if (++calls == 1) throw new InvalidOperationException(); });

            Assert.Throws<InvalidOperationException>(() => disposable.Dispose());
            // The first call threw, so this one runs the disposer again and succeeds. The third
            // Dispose does nothing, which leaves calls at 2.
            disposable.Dispose();
            disposable.Dispose();

            Assert.Equal(2, calls);
        }
    }
}
