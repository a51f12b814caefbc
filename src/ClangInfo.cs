using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;

namespace UtilityCommon
{
    public class ClangInfo : CompilerInfo
    {
        static public SortedList DetectedVersions { get; private set; } = new SortedList(30);

        /// <summary>
        /// Empties the shared cache only. Unlike CompilerInfo's protected Clear, it resets no
        /// instance fields, and inside this class the name refers to this static method.
        /// </summary>
        static public void Clear()
        {
            DetectedVersions.Clear();
        }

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
                ClangInfo item = (ClangInfo)DetectedVersions.GetByIndex(index);
                item.IncrementCount();
            }
        }


        /// <summary>
        /// Reads the count from the cached object with this OID, so every object sharing the OID
        /// gets the same answer; -1 means the OID was never cached.
        /// </summary>
        public int GetnOccurances()
        {
            int index = DetectedVersions.IndexOfKey(OID);
            if (index >= 0)
            {
                ClangInfo item = (ClangInfo)DetectedVersions.GetByIndex(index);
                return item.nOccurances;
            }
            return -1;

        }


        string _FamilyOID = "";
        public eTarget CompilerTarget { get; } = eTarget.x64;

        public int Score1 { get; } = 13;

        public int Score2 { get; } = 13;

        public bool Supported { get; } = true;

        public ClangInfo(string _FileName)
        {
            FileName = _FileName;
        }

        /// <summary>
        /// Copies the fields declared on CompilerInfo; InstallDir and the cached family ID start
        /// unset in the copy.
        /// </summary>
        public ClangInfo(ClangInfo other)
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
                    InstallDir = file.DirectoryName;
                    if (FileVersion > new Version(0, 0, 0, 0))
                    {
                        OID = string.Format("clang_{0}", FileVersion);
                        DisplayName = string.Format("clang {0}", FileVersion);
                        IsValid = true;
                    }
                }
            }
        }

        public override void Display()
        {
        }

        public string FamilyOID
        {
            get
            {
                // Computed from FileVersion and CompilerTarget on the first read and kept; an
                // empty result is computed again on the next read.
                if (string.IsNullOrEmpty(_FamilyOID))
                {
                    _FamilyOID = ClangReleases.GetClangFamilyOID(this.FileVersion, this.CompilerTarget);
                }
                return _FamilyOID;
            }
        }

        /// <summary>
        /// A unique ID for this compiler, including target size, release type, etc.
        /// </summary>
        public string CompilerOID
        {
            get
            {
                return string.Format("Clang_{0}_x64", FileVersion);
            }
        }

        /// <summary>
        /// A human readable name for this compiler, i.e. "Clang 17.0.3".
        /// </summary>
        public string CompilerName
        {
            get
            {
                return string.Format("Clang {0}", FileVersion);
            }
        }

        /// <summary>
        /// Clang, gfortran, or (+future) ifx/ifort
        /// </summary>
        public string CompilerFamily
        {
            get
            {
                return "Clang";
            }
        }

        /// <summary>
        /// Same as FileVersion for clang. Someday it may not be.
        /// </summary>
        public Version CompilerVersion
        {
            get
            {
                return FileVersion;
            }
        }

        public string InstallDir { get; private set; }

        public string SelectionName
        {
            get
            {
                return string.Format("clang {0}", FileVersion);
            }
        }

        public string CompilerVersionNumber
        {
            get
            {
                return this.CompilerVersion.ToString();
            }
        }

        /// <summary>
        /// Examples: Gf42, Gfx64
        /// </summary>
        public string EmtdcFolder
        {
            get
            {
                return "ifx18";
            }
        }

        /// <summary>
        /// The pattern designator that indicates where our integration code will be placed into the Windows environment.
        /// </summary>
        public string IntegrationSnippet
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// The batch file that typically represents this compiler.
        /// </summary>
        public string AbsBatchFile
        {
            get
            {
                return "";
            }
        }

    }
}
