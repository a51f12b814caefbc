/*
 * Works out the weekly maintenance window for a given moment: Sunday 21:00 to 23:30 in the
 * "Central Standard Time" zone, on the same Sunday or the next one. The constructor does all the
 * work once: it converts the user time into that zone, places the window, and converts the window
 * into local time and UTC. IsInPatchWindow compares in the Central zone, and the formatting
 * methods build text from the stored values. If any step throws, IsInitialized stays false,
 * IsInPatchWindow is false, the per-zone text methods return null, and GetPatchWindowInformation
 * returns an empty string.
 */
using System;
using System.Text;

namespace UtilityCommon
{
    public class PatchTimeResolver
    {
        /// <summary>
        /// The window start, in hours after midnight.
        /// </summary>
        private const double OFFSET_09_PM = 21.0D;
        /// <summary>
        /// The window length in minutes: 2.5 × 60 = 150, so a 21:00 start ends at 23:30.
        /// </summary>
        private const double OFFSET_02_30 = 2.5D * 60.0D;

        /// <summary>
        /// A Windows time-zone id. The zone it names observes daylight time, so the window stays at
        /// 21:00 on that zone's wall clock all year. If the machine lacks the id,
        /// FindSystemTimeZoneById throws and initialization fails.
        /// </summary>
        private static readonly string SERVER_TIMEZONE = "Central Standard Time";
        private const string TAB_DEFAULT = "   ";

        private TimeZoneInfo TIME_ZONE_USR = null;
        private TimeZoneInfo TIME_ZONE_UTC = null;
        private TimeZoneInfo TIME_ZONE_CST = null;

        public DateTime UserTime_USR { get; private set; }
        public DateTime UserTime_UTC { get; private set; }
        public DateTime UserTime_CST { get; private set; }

        public DateTime PatchTimeStart_USR { get; private set; }
        public DateTime PatchTimeFinish_USR { get; private set; }

        public DateTime PatchTimeStart_UTC { get; private set; }
        public DateTime PatchTimeFinish_UTC { get; private set; }

        public DateTime PatchTimeStart_CST { get; private set; }
        public DateTime PatchTimeFinish_CST { get; private set; }

        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Both bounds are inclusive. Example: a Sunday at 23:30 Central counts as inside. At
        /// 23:45, the window found is that same Sunday's, already past, so the result is false.
        /// </summary>
        public bool IsInPatchWindow
        {
            get
            {
                try
                {
                    if (IsInitialized)
                    {
                        if (UserTime_CST.CompareTo(PatchTimeStart_CST) >= 0)
                        {
                            if (UserTime_CST.CompareTo(PatchTimeFinish_CST) <= 0)
                            {
                                return true;
                            }
                        }
                    }
                }
                catch
                {

                }
                return false;
            }
        }

        /// <summary>
        /// The line holds the tab, the start, "to", the finish and a zone name, with dates in the
        /// current culture's default format. A null Tab becomes three spaces, while "" gives no
        /// indent.
        /// </summary>
        public string GetPatchWindowInfo_Local(string Tab)
        {
            try
            {
                if (IsInitialized)
                {
                    if (Tab == null)
                    {
                        Tab = TAB_DEFAULT;
                    }
                    StringBuilder info = new StringBuilder();
                    info.AppendFormat("{0}{1}   to   {2}   {3}", Tab, PatchTimeStart_USR, PatchTimeFinish_USR, GetTimeZoneName(TIME_ZONE_USR, PatchTimeStart_USR));
                    return info.ToString();
                }
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Same shape as the local line, built from the UTC values.
        /// </summary>
        public string GetPatchWindowInfo_UTC(string Tab)
        {
            try
            {
                if (IsInitialized)
                {
                    if (Tab == null)
                    {
                        Tab = TAB_DEFAULT;
                    }
                    StringBuilder info = new StringBuilder();
                    info.AppendFormat("{0}{1}   to   {2}   {3}", Tab, PatchTimeStart_UTC, PatchTimeFinish_UTC, GetTimeZoneName(TIME_ZONE_UTC, PatchTimeStart_UTC));
                    return info.ToString();
                }
            }
            catch
            {

            }
            return null;
        }

        public string GetPatchWindowInfo_CST(string Tab)
        {
            try
            {
                if (IsInitialized)
                {
                    if (Tab == null)
                    {
                        Tab = TAB_DEFAULT;
                    }
                    StringBuilder info = new StringBuilder();
                    info.AppendFormat("{0}{1}   to   {2}   {3}", Tab, PatchTimeStart_CST, PatchTimeFinish_CST, GetTimeZoneName(TIME_ZONE_CST, PatchTimeStart_CST));
                    return info.ToString();
                }
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// The daylight or standard name is chosen from the start time alone. A null zone or any
        /// error gives "".
        /// </summary>
        private string GetTimeZoneName(TimeZoneInfo tzi, DateTime time)
        {
            try
            {
                if (tzi != null)
                {
                    if (tzi.IsDaylightSavingTime(time))
                    {
                        return tzi.DaylightName;
                    }
                    return tzi.StandardName;
                }
            }
            catch
            {

            }
            return "";
        }

        /// <summary>
        /// Uses the current local time.
        /// </summary>
        public PatchTimeResolver()
        {
            DateTime UserTime = DateTime.Now;
            Initialize(UserTime);
        }

        /// <summary>
        /// UserTime is treated as local time. A Utc-kind value makes the local-to-Central
        /// conversion throw when the local zone is not UTC, which leaves IsInitialized false.
        /// </summary>
        public PatchTimeResolver(DateTime UserTime)
        {
            Initialize(UserTime);
        }

        private void Initialize(DateTime UserTime)
        {
            // Initialize
            IsInitialized = false;

            try
            {
                // Get time zone information objects
                TIME_ZONE_USR = TimeZoneInfo.Local;
                TIME_ZONE_UTC = TimeZoneInfo.Utc;
                TIME_ZONE_CST = TimeZoneInfo.FindSystemTimeZoneById(SERVER_TIMEZONE);

                // Compute date/time relative to CST time zone...

                // Convert user time to UTC Time
                UserTime_USR = UserTime;
                // ToUniversalTime treats an Unspecified kind as local.
                UserTime_UTC = UserTime_USR.ToUniversalTime();

                // Convert user time to Server CST Time
                UserTime_CST = TimeZoneInfo.ConvertTime(UserTime_USR, TIME_ZONE_USR, TIME_ZONE_CST);

                // Get Sunday Patch Window
                SetSundayPatchWindow_CST();

                // Convert sunday patch window to UTC
                PatchTimeStart_UTC = TimeZoneInfo.ConvertTime(PatchTimeStart_CST, TIME_ZONE_CST, TIME_ZONE_UTC);
                PatchTimeFinish_UTC = TimeZoneInfo.ConvertTime(PatchTimeFinish_CST, TIME_ZONE_CST, TIME_ZONE_UTC);

                // Convert sunday patch window to User Time
                PatchTimeStart_USR = TimeZoneInfo.ConvertTime(PatchTimeStart_CST, TIME_ZONE_CST, TIME_ZONE_USR);
                PatchTimeFinish_USR = TimeZoneInfo.ConvertTime(PatchTimeFinish_CST, TIME_ZONE_CST, TIME_ZONE_USR);

                // Exit
                IsInitialized = true;
            }
            catch
            {
                // Failure to initialize
            }
        }

        /// <summary>
        /// Counts days forward to the next Sunday on the Central calendar, with 0 on Sunday itself.
        /// Example: a Wednesday at 10:00 Central gives offset 4, so the window is the coming
        /// Sunday, 21:00 to 23:30.
        /// </summary>
        private void SetSundayPatchWindow_CST()
        {
            int nOffset = 0;
            switch (UserTime_CST.DayOfWeek)
            {
                case DayOfWeek.Sunday:      // Already the same date
                    nOffset = 0;
                    break;
                case DayOfWeek.Saturday:
                    nOffset = 1;
                    break;
                case DayOfWeek.Friday:
                    nOffset = 2;
                    break;
                case DayOfWeek.Thursday:
                    nOffset = 3;
                    break;
                case DayOfWeek.Wednesday:
                    nOffset = 4;
                    break;
                case DayOfWeek.Tuesday:
                    nOffset = 5;
                    break;
                case DayOfWeek.Monday:
                    nOffset = 6;
                    break;
                default:
                    nOffset = -1;
                    break;
            }

            DateTime thisDateCST = UserTime_CST.Date; // Remove the hour, minute, seconds (make them zero)
            // Only positive offsets move the date, so the default -1 leaves it on the current day.
            if (nOffset > 0)
            {
                thisDateCST = thisDateCST.AddDays(nOffset);
            }

            // Start and finish are clock times on that date with no zone attached; the conversions
            // in Initialize give them their zone.
            PatchTimeStart_CST = thisDateCST.AddHours(OFFSET_09_PM);
            PatchTimeFinish_CST = PatchTimeStart_CST.AddMinutes(OFFSET_02_30);
        }

        /// <summary>
        /// Returns "" outside the window. Inside it, the text is a fixed sentence, a blank line,
        /// the local line, the UTC line and a closing blank line; the Central line is not included.
        /// </summary>
        public string GetPatchWindowInformation()
        {
            string s = "";
            try
            {
                if (IsInPatchWindow)
                {
                    string Tab = TAB_DEFAULT;
                    StringBuilder info = new StringBuilder();

                    info.AppendLine("The server that this application attempted to access is currently within the weekly maintenance window shown below:");
                    info.AppendLine();
                    info.AppendLine(GetPatchWindowInfo_Local(Tab));
                    info.AppendLine(GetPatchWindowInfo_UTC(Tab));
                    info.AppendLine();

                    s = info.ToString();
                }
            }
            catch
            {

            }
            return s;
        }
    }
}
