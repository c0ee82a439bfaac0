/*
 * Pins the brand colours and palettes of BrimetoColors to fixed opaque values and checks how the
 * spectrum palette is built from the others.
 */
using System.Drawing;
using Tekla.Structural.Common;
using Xunit;

namespace Tekla.Structural.Common.Tests
{
    public class BrimetoColorsTests
    {
        [Fact]
        public void BrandColoursAreOpaqueThirdShadesOfTheirPalettes()
        {
            Assert.Equal(Color.FromArgb(255, 0xFF, 0xBE, 0x00), BrimetoColors.Yellow);
            Assert.Equal(Color.FromArgb(255, 0x16, 0x35, 0x61), BrimetoColors.Blue);
            Assert.Equal(Color.FromArgb(255, 0x36, 0x35, 0x45), BrimetoColors.Steel);
            Assert.Equal(8, BrimetoColors.RedPalette.Length);
            Assert.Equal(Color.FromArgb(255, 0xFE, 0xDC, 0xDC), BrimetoColors.RedPalette[7]);
        }

        [Fact]
        public void SpectrumInterleavesTertiaryShadesWithTheFourthShadeOfEachPalette()
        {
            var t = BrimetoColors.TertiaryPalette;
            // The twelve spectrum entries take index 3 of the yellow, green, blue, purple and red
            // palettes, five in all, and fill the seven places around them with the tertiary
            // palette in order: yellow, t0, t1, green, t2, t3, blue, purple, t4, t5, red, t6.
            Assert.Equal(new[]
            {
                BrimetoColors.YellowPalette[3], t[0], t[1], BrimetoColors.GreenPalette[3], t[2], t[3],
                BrimetoColors.BluePalette[3], BrimetoColors.PurplePalette[3], t[4], t[5], BrimetoColors.RedPalette[3], t[6]
            }, BrimetoColors.SpectrumPalette);
            Assert.Equal(Color.FromArgb(255, 0xD5, 0x7C, 0x1C), BrimetoColors.SpectrumPalette[11]);
        }
    }
}
