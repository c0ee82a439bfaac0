/*
 * Checks FileSizeFormatter as the format provider of String.Format. Numbers become sizes in B, kB,
 * MB, GB or TB with a factor of 1024 between units, the format string gives the decimal places,
 * and other values keep their own formatting.
 */
using System;
using System.Globalization;
using System.Threading;
using Tekla.Structural.Common;
using Xunit;

namespace Tekla.Structural.Common.Tests
{
    public class FileSizeFormatterTests
    {
        /// <summary>
        /// Runs under the invariant culture so separators are fixed, and restores the thread's
        /// culture in finally even when formatting throws.
        /// </summary>
        static string Format(string format, params object[] args)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                return String.Format(FileSizeFormatter.Instance, format, args);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FileNameAndSizeInOneFormatString()
        {
            Assert.Equal("report.ted: 1.50 kB", Format("{0}: {1}", "report.ted", 1536));
        }

        [Theory]
        [InlineData(1024L, "1,024.00  B")]
        [InlineData(1025L, "1.00 kB")]
        [InlineData(5L * 1024 * 1024 + 1, "5.00 MB")]
        [InlineData(3L * 1024 * 1024 * 1024 + 1, "3.00 GB")]
        [InlineData(2L * 1024 * 1024 * 1024 * 1024 + 1, "2.00 TB")]
        public void EachUnitStartsAboveTheOneBelow(long bytes, string expected)
        {
            Assert.Equal(expected, Format("{0}", bytes));
        }

        [Fact]
        public void FormatStringGivesTheDecimalPlaces()
        {
            // 1536 / 1024 = 1.5, so no decimals rounds to 2 kB and one decimal gives 1.5 kB.
            Assert.Equal("2 kB | 1.5 kB", Format("{0:0} | {0:1}", 1536));
        }

        [Fact]
        public void ValuesThatAreNoNumbersKeepTheirOwnFormatting()
        {
            // The DateTime keeps its yyyy format, and the string ignores the 2.
            Assert.Equal("2026 abc", Format("{0:yyyy} {1:2}", new DateTime(2026, 12, 13), "abc"));
        }
    }
}
