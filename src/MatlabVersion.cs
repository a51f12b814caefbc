using System;

namespace UtilityCommon
{
    /// <summary>
    /// A MATLAB version as named by its registry key (such as "9.4") for one target.
    /// </summary>
    public class MatlabVersion
    {
        public string KeyName { get; private set; }
        public Version Value { get; private set; }
        public eTarget TargetSize { get; private set; }

        public bool IsValid { get { return Value != null; } }

        /// <summary>
        /// The sorted-list key: zero-padded so that text order is version order ("009.010_x64").
        /// </summary>
        public string ListName
        {
            get
            {
                if (!IsValid)
                {
                    return "";
                }
                return string.Format("{0:D3}.{1:D3}_{2}", Value.Major, Value.Minor, TargetSize.ToEnumName());
            }
        }

        /// <summary>
        /// Never null; a key name that is not a version gives an invalid one.
        /// </summary>
        public static MatlabVersion FromReg(string subKeyName, eTarget target)
        {
            MatlabVersion version = new MatlabVersion();
            version.KeyName = subKeyName;
            version.TargetSize = target;
            Version value;
            if (!string.IsNullOrEmpty(subKeyName) && Version.TryParse(subKeyName.Trim(), out value))
            {
                version.Value = value;
            }
            return version;
        }
    }
}
