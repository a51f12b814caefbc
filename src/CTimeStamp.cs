using System;
using System.Globalization;

namespace UtilityCommon
{
    /// <summary>
    /// A time stamp that is fixed by Update and read, in its format, by Get.
    /// </summary>
    public class CTimeStamp
    {
        public const string TSLEGACYLOGFORMAT = "yyyy-MM-dd HH:mm:ss";

        private readonly string Format;
        private DateTime Time;

        public CTimeStamp(string format)
        {
            Format = format;
            Time = DateTime.Now;
        }

        public void Update()
        {
            Time = DateTime.Now;
        }

        public string Get()
        {
            return Time.ToString(Format, CultureInfo.InvariantCulture);
        }
    }
}
