namespace Tekla.Structural.Common
{
    using System.Linq;
    using System.Drawing;

    /// <summary>
    /// Colors used in new Tekla Product UI.
    /// </summary>
    public static class BrimetoColors
    {
        /// <summary>
        /// Each palette runs darkest to lightest. The static constructor reads indexes 2 and 3, so
        /// reordering or shortening these lists changes the brand and spectrum colours.
        /// </summary>
        private static readonly Color[] _yellowPalette = CreatePalette(
               0xFA9500,
               0xFAA500,
               0xFFBE00,
               0xFFD135,
               0xFFD85C,
               0xFFE780,
               0xFFEE8F,
               0xFFF8AD);

        private static readonly Color[] _bluePalette = CreatePalette(
               0x0D1D37,
               0x112A4C,
               0x163561,
               0x24518F,
               0x2E74D7,
               0x5EA0FF,
               0xAACDFF,
               0xD3E5FF);

        private static readonly Color[] _steelPalette = CreatePalette(
               0x141319,
               0x25242F,
               0x363545,
               0x474656,
               0x767494,
               0xAFAEC1,
               0xDBDBE3,
               0xECECF0);

        private static readonly Color[] _redPalette = CreatePalette(
               0x5C1013,
               0x831418,
               0xA61F24,
               0xD0262E,
               0xEB2726,
               0xF76666,
               0xF8A1A0,
               0xFEDCDC);

        private static readonly Color[] _greenPalette = CreatePalette(
               0x253519,
               0x364D25,
               0x4C6E33,
               0x649540,
               0x69AB38,
               0x8BD356,
               0xB4E58F,
               0xD5E8C8);

        private static readonly Color[] _purplePalette = CreatePalette(
               0x2B254D,
               0x3F3775,
               0x534899,
               0x6254B2,
               0x8373E8,
               0x9F92F3,
               0xC1B8FC,
               0xDCD8F9);

        /// <summary>
        /// The spectrum reads these seven entries strictly in order, so inserting or moving one
        /// shifts every tertiary slot in the spectrum.
        /// </summary>
        private static readonly Color[] _tertiaryPalette = CreatePalette(
               0xBC921B,
               0x9CC620,
               0x21CA9C,
               0x23A4D0,
               0xA74EC6,
               0xC0298D,
               0xD57C1C);

        /// <summary>
        /// It is declared after the palettes and set only in the static constructor, once they
        /// exist.
        /// </summary>
        private static readonly Color[] _spectrumPalette;

        //-------------------------------------------------------------

        /// <summary>
        /// Gets the yellow.
        /// </summary>
        /// <remarks>
        /// Yellow color should be used to signify change.
        /// </remarks>
        /// <value>The yellow.</value>
        public static Color Yellow { get; private set; }

        /// <summary>
        /// Gets the blue.
        /// </summary>
        /// <remarks>
        /// Blue color should be used on interactive things (like buttons, links, etc).
        /// </remarks>
        /// <value>The blue.</value>
        public static Color Blue { get; private set; }

        /// <summary>
        /// Gets the steel.
        /// </summary>
        /// <remarks>
        /// Steel color should be used on non-interactive things like text.
        /// </remarks>
        /// <value>The steel.</value>
        public static Color Steel { get; private set; }

        //-------------------------------------------------------------

        /// <summary>
        /// Gets the yellow palette.
        /// </summary>
        /// <value>The yellow palette.</value>
        public static Color[] YellowPalette
        {
            // The stored array itself is returned, so writing an element changes the palette for
            // every other caller.
            get
            {
                return _yellowPalette;
            }
        }

        /// <summary>
        /// Gets the blue palette.
        /// </summary>
        /// <value>The blue palette.</value>
        public static Color[] BluePalette
        {
            get
            {
                return _bluePalette;
            }
        }

        /// <summary>
        /// Gets the steel palette.
        /// </summary>
        /// <value>The steel palette.</value>
        public static Color[] SteelPalette
        {
            get
            {
                return _steelPalette;
            }
        }

        /// <summary>
        /// Gets the red palette.
        /// </summary>
        /// <value>The red palette.</value>
        public static Color[] RedPalette
        {
            get
            {
                return _redPalette;
            }
        }

        /// <summary>
        /// Gets the green palette.
        /// </summary>
        /// <value>The green palette.</value>
        public static Color[] GreenPalette
        {
            get
            {
                return _greenPalette;
            }
        }

        /// <summary>
        /// Gets the purple palette.
        /// </summary>
        /// <value>The purple palette.</value>
        public static Color[] PurplePalette
        {
            get
            {
                return _purplePalette;
            }
        }

        /// <summary>
        /// Gets the tertiary palette.
        /// </summary>
        /// <value>The tertiary palette.</value>
        public static Color[] TertiaryPalette
        {
            get
            {
                return _tertiaryPalette;
            }
        }

        /// <summary>
        /// Gets the spectrum palette.
        /// </summary>
        /// <value>The spectrum palette.</value>
        public static Color[] SpectrumPalette
        {
            get
            {
                return _spectrumPalette;
            }
        }

        //-------------------------------------------------------------

        /// <summary>
        /// Creates the palette.
        /// </summary>
        /// <param name="rgbs">
        /// The integer representations of each shade of a palette color,
        /// in order from darkest to lightest.
        /// </param>
        private static Color[] CreatePalette(params int[] rgbs)
        {
            // Color.FromArgb(int) takes alpha from the top byte, which is zero in these 24-bit
            // literals, and the outer call forces it to 255. Example: 0xFFBE00 gives A=255, R=255,
            // G=190, B=0.
            return (from rgb in rgbs select Color.FromArgb(255, Color.FromArgb(rgb))).ToArray();
        }

        /// <summary>
        /// Static field initializers run before this body, so the palettes are already built when
        /// it reads them.
        /// </summary>
        static BrimetoColors()
        {
            // Brand Colors
            Yellow = YellowPalette[2];  // #FFBE00 - Warning and Alerts.
            // Index 2 is the third-darkest shade of each palette.
            Blue = BluePalette[2];      // #163561 - Success and Brand.
            Steel = SteelPalette[2];    // #363545 - Wires and Text.

            // Brimeto Spectrum (primary) - for icons
            int i = 0;
            // i walks TertiaryPalette from 0 to 6 in initializer order, so its entries land in
            // slots 1, 2, 4, 5, 8, 9 and 11 of the twelve. The other slots take index 3 of a named
            // palette.
            _spectrumPalette = new[]
        {
           YellowPalette[3],          // Spectrum Yellow.
           TertiaryPalette[i++],      // Spectrum Orange.
           TertiaryPalette[i++],      // Spectrum Gold.
           GreenPalette[3],           // Spectrum Green.
           TertiaryPalette[i++],      // Spectrum Teal.
           TertiaryPalette[i++],      // Spectrum Periwinkle.
           BluePalette[3],            // Spectrum Blue.
           PurplePalette[3],          // Spectrum Purple.
           TertiaryPalette[i++],      // Spectrum Magenta.
           TertiaryPalette[i++],      // Spectrum Rose.
           RedPalette[3],             // Spectrum Red.
           TertiaryPalette[i++]       // Spectrum Maroon.
        };
        }
    }
}
