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
        /// The key in the list of its target: zero-padded so that text order is version order
        /// ("009.010"); a third part is kept, so 8.5.1 is not taken for 8.5 ("008.005.001").
        /// </summary>
        public string ListName
        {
            get
            {
                if (!IsValid)
                {
                    return "";
                }
                string name = string.Format("{0:D3}.{1:D3}", Value.Major, Value.Minor);
                return Value.Build < 0 ? name : string.Format("{0}.{1:D3}", name, Value.Build);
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
