/*
 * Checks that EnumDescriptionConverter, attached through TypeConverter, turns enum values into
 * their Description text and back, and falls back to the member name.
 */
using System;
using System.ComponentModel;
using Tekla.Structural.Common;
using Xunit;

namespace Tekla.Structural.Common.Tests
{
    public class EnumDescriptionConverterTests
    {
        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum Units
        {
            [Description("Kilonewtons")]
            KN,
            [Description("Metres")]
            M,
            /// <summary>
            /// Without a Description this member shows as its name.
            /// </summary>
            Plain,
        }

        static readonly TypeConverter Converter = TypeDescriptor.GetConverter(typeof(Units));

        [Fact]
        public void ValueShownAsItsDescriptionAndBack()
        {
            Assert.IsType<EnumDescriptionConverter>(Converter);
            Assert.Equal("Metres", Converter.ConvertToString(Units.M));
            Assert.Equal(Units.KN, Converter.ConvertFromString("Kilonewtons"));
        }

        [Fact]
        public void NamesStandInWhereNoDescriptionMatches()
        {
            Assert.Equal("Plain", Converter.ConvertToString(Units.Plain));
            Assert.Equal(Units.Plain, Converter.ConvertFromString("Plain"));
            // A member name is accepted even when the member has a description.
            Assert.Equal(Units.M, Converter.ConvertFromString("M"));
            // Text that is neither a description nor a name raises FormatException.
            Assert.Throws<FormatException>(() => Converter.ConvertFromString("Feet"));
        }
    }
}
