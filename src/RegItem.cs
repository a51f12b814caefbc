using System;

namespace UtilityCommon
{
    /// <summary>
    /// One registry value: the key path, the value name and the value as text.
    /// </summary>
    public class RegItem
    {
        public string Path;
        public string Name;
        public string Value;

        public static string RegValueToString(object value)
        {
            if (value is string[] lines)
            {
                return string.Join(";", lines);
            }
            if (value is byte[] bytes)
            {
                return BitConverter.ToString(bytes);
            }
            return Convert.ToString(value);
        }
    }
}
