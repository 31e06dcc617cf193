using System;
using System.ComponentModel;

namespace XFormDesigner.Framework.Common
{
    /// <summary>
    /// A file size limit written as a number with an optional unit, such as "500KB" or "10MB"; an
    /// empty string means no limit.
    /// </summary>
    [TypeConverter(typeof(XStringFormConverter))]
    public class XFileSize
    {
        private static readonly string[] Units = { "GB", "MB", "KB" };

        public long Size { get; private set; }

        public XFileSize()
        {
        }

        /// <summary>
        /// Throws a FormatException for a text that is not a whole number with KB, MB or GB.
        /// </summary>
        public XFileSize(string value)
        {
            value = (value ?? String.Empty).Trim().ToUpperInvariant();
            if (value.Length == 0)
                return;

            long scale = 1;
            for (int i = 0; i < Units.Length; i++)
            {
                if (value.EndsWith(Units[i]))
                {
                    scale = 1L << (10 * (Units.Length - i));
                    value = value.Substring(0, value.Length - Units[i].Length).Trim();
                    break;
                }
            }
            Size = long.Parse(value) * scale;
        }

        /// <summary>
        /// Uses the largest unit that divides the size, so "1024KB" reads back as "1MB".
        /// </summary>
        public override string ToString()
        {
            if (Size <= 0)
                return String.Empty;

            for (int i = 0; i < Units.Length; i++)
            {
                long scale = 1L << (10 * (Units.Length - i));
                if (Size % scale == 0)
                    return (Size / scale) + Units[i];
            }
            return Size.ToString();
        }
    }
}
