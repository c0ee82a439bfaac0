/*
 * Formats a byte count as a readable size when passed as the provider to String.Format. GetFormat
 * hands itself back as the ICustomFormatter, and Format scales the number to the largest binary
 * unit it exceeds. The constructor is private, so one shared instance is exposed through Instance.
 */
using System;
using System.Globalization;

namespace Tekla.Structural.Common
{
    public sealed class FileSizeFormatter : ICustomFormatter, IFormatProvider
    {
        static readonly decimal OneKiloByte = 1024M;
        static readonly decimal OneMegaByte = OneKiloByte * 1024M;
        static readonly decimal OneGigaByte = OneMegaByte * 1024M;
        static readonly decimal OneTeraByte = OneGigaByte * 1024M;

        static FileSizeFormatter _instance = new FileSizeFormatter();

        private FileSizeFormatter()
        {
        }

        /// <summary>
        /// Returning this only for ICustomFormatter is what makes String.Format route each argument
        /// to Format; other requests get null.
        /// </summary>
        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
                return this;

            return null;
        }

        /// <summary>
        /// Values that cannot be converted to decimal fall back to DefaultFormat. Each threshold is
        /// strict, so 1024 stays in bytes while 1536 becomes 1.5, printed as "1.50 kB" with the
        /// default format.
        /// </summary>
        public string Format(String format, Object arg, IFormatProvider formatProvider)
        {
            decimal size;

            try
            {
                size = Convert.ToDecimal(arg, CultureInfo.CurrentCulture);
            }
            catch (InvalidCastException)
            {
                return DefaultFormat(format, arg, formatProvider);
            }
            catch (FormatException)
            {
                return DefaultFormat(format, arg, formatProvider);
            }

            String suffix;
            if (size > OneTeraByte)
            {
                size /= OneTeraByte;
                suffix = "TB";
            }
            else if (size > OneGigaByte)
            {
                size /= OneGigaByte;
                suffix = "GB";
            }
            else if (size > OneMegaByte)
            {
                size /= OneMegaByte;
                suffix = "MB";
            }
            else if (size > OneKiloByte)
            {
                size /= OneKiloByte;
                suffix = "kB";
            }
            else
            {
                // The leading space keeps this suffix two characters wide, like the others.
                suffix = " B";
            } 

            // The format item's format string is read as the number of decimal places for the N
            // pattern; an empty one means two.
            if(string.IsNullOrEmpty(format))
                format = "2";
 
            return String.Format(CultureInfo.CurrentCulture, "{0:N" + format + "} {1}", size, suffix);
        }

        /// <summary>
        /// Used when the argument is not a number: IFormattable values format themselves with the
        /// caller's format and provider, and anything else uses ToString.
        /// </summary>
        private static String DefaultFormat(String format, Object arg, IFormatProvider formatProvider)
        {
            var formattableArg = arg as IFormattable;
            return formattableArg != null 
                ? formattableArg.ToString(format, formatProvider) 
                : arg.ToString();
        }

        public static FileSizeFormatter Instance
        {
            get { return _instance; }
        }
    }
}
