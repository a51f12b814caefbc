using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UtilityCommon
{
    public class IfxInfo : CompilerInfo
    {
        static public SortedList DetectedVersions { get; private set; } = new SortedList(30);

        static public void Clear()
        {
            DetectedVersions.Clear();
        }

        /// <summary>
        /// Requires a set OID. The first object cached for an OID is kept, and every later call
        /// with that OID raises its count.
        /// </summary>
        public void Cache()
        {
            // First time encounter
            if (!DetectedVersions.Contains(OID))
            {
                DetectedVersions.Add(OID, this);
            }
            int index = DetectedVersions.IndexOfKey(OID);
            if (index >= 0)
            {
                IfxInfo item = (IfxInfo)DetectedVersions.GetByIndex(index);
                item.IncrementCount();
            }
        }
        /// <summary>
        /// Returns the stored object's count, or -1 when the OID has not been cached.
        /// </summary>
        public int GetnOccurances()
        {
            int index = DetectedVersions.IndexOfKey(OID);
            if (index >= 0)
            {
                IfxInfo item = (IfxInfo)DetectedVersions.GetByIndex(index);
                return item.nOccurances;
            }
            return -1;

        }



        public IfxInfo(string _FileName)
        {
            FileName = _FileName;
        }

        public IfxInfo(IfxInfo other)
        {
            FileName = other.FileName;
            bExists = other.bExists;
            FileSize = other.FileSize;
            FileVersion = other.FileVersion;
            OID = other.OID;
            DisplayName = other.DisplayName;
            IsValid = other.IsValid;
            nOccurances = other.nOccurances;
        }

        /// <summary>
        /// Unlike the clang record, it keeps no install folder.
        /// </summary>
        public override void Detect()
        {
            if (!string.IsNullOrEmpty(FileName))
            {
                FileInfo file = new FileInfo(FileName);
                if (file != null && file.Exists)
                {
                    bExists = true;
                    FileSize = file.Length;
                    FileVersion = FileProperties.Version4(FileName);
                    if (FileVersion > new Version(0, 0, 0, 0))
                    {
                        OID = string.Format("ifx_{0}", FileVersion);
                        DisplayName = string.Format("Ifx.exe {0}", FileVersion);
                        IsValid = true;
                    }
                }
            }
        }

        /// <summary>
        /// Prints nothing.
        /// </summary>
        public override void Display()
        {
        }


    }
}
