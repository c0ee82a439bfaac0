using System.Drawing;
using Tekla.Structural.Common;
using Xunit;

namespace Tekla.Structural.Common.Tests
{
    public class BrimetoColorsTests
    {
        [Fact]
        public void BrandColoursAreTheThirdShadeOfTheirPalettes()
        {
            Assert.Equal(Color.FromArgb(255, 0xFF, 0xBE, 0x00), BrimetoColors.Yellow);
            Assert.Equal(Color.FromArgb(255, 0x16, 0x35, 0x61), BrimetoColors.Blue);
            Assert.Equal(Color.FromArgb(255, 0x36, 0x35, 0x45), BrimetoColors.Steel);
        }
    }
}
