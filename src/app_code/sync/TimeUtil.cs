using System;
using System.Globalization;

namespace Market_Customers.app_code.sync
{
    public static class TimeUtil
    {
        /// <summary>
        /// Parses a variety of timestamp formats into a DateTimeOffset in the local time zone.
        /// Accepted inputs include:
        /// - Epoch seconds (10 digits) or epoch milliseconds (13 digits)
        /// - ISO 8601 / RFC 3339 (e.g. 2025-09-26T09:33:42.093Z, with optional offset)
        /// - Custom formats (yyyy-MM-dd HH:mm[:ss], MM/dd/yyyy, etc.)
        /// If an input has no time zone, it is treated as local time.
        /// </summary>
        public static DateTimeOffset? ToLocalDto(string ts)
        {
            if (string.IsNullOrWhiteSpace(ts))
                return null;

            // 1) Epoch numbers (sec or ms)
            if (long.TryParse(ts, out var low))
            {
                try
                {
                    // Length picks the unit: 13 or more characters means milliseconds, e.g.
                    // "1700000000000", while "1700000000" is seconds. A leading minus sign counts
                    // toward the length.
                    var dto = ts.Length >= 13
                        ? DateTimeOffset.FromUnixTimeMilliseconds(low)
                        : DateTimeOffset.FromUnixTimeSeconds(low);
                    return dto.ToLocalTime();
                }
                catch { /* fallthrough */ }
            }

            // 2) String with explicit offset (RFC 3339 / ISO 8601)
            string[] isoFormats = new[]
            {
                "yyyy-MM-dd HH:mm:ss.FFFFFFFzz",        // e.g. 2025-09-26 09:33:42.093+03
                "yyyy-MM-dd HH:mm:ss.FFFFFFFzzz",       // e.g. 2025-09-26 09:33:42.093+03:00
                "yyyy-MM-dd HH:mm:sszz",                // without fraction
                "yyyy-MM-dd HH:mm:sszzz",
                "yyyy-MM-dd'T'HH:mm:ss.FFFFFFFzz",      // 'T' variants
                "yyyy-MM-dd'T'HH:mm:ss.FFFFFFFzzz",
                "yyyy-MM-dd'T'HH:mm:sszz",
                "yyyy-MM-dd'T'HH:mm:sszzz"
            };
            // The zz and zzz formats require an offset, so values without one are left to the
            // later steps.
            if (DateTimeOffset.TryParseExact(ts, isoFormats, CultureInfo.InvariantCulture,
                DateTimeStyles.None, out var dtOffset))
            {
                return dtOffset.ToLocalTime();
            }

            // 3) 'Z' zulu variants (UTC)
            string[] zuluFormats = new[]
            {
                "yyyy-MM-dd'T'HH:mm:ss.fff'Z'",
                "yyyy-MM-dd'T'HH:mm:ss'Z'",
                "yyyy-MM-dd'T'HH:mm:ss.fff",
                "yyyy-MM-dd'T'HH:mm:ss",
                "yyyy-MM-dd'T'HH:mm"
            };
            // AssumeUniversal treats values without a zone as UTC here, so "2025-09-26T09:33" is
            // read as UTC, not local time.
            if (DateTimeOffset.TryParseExact(ts, zuluFormats, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out dtOffset))
            {
                return dtOffset.ToLocalTime();
            }

            // 4) Common general formats (no explicit zone => local wall-clock)
            string[] localFormats = new[]
            {
                "yyyy-MM-dd HH:mm:ss",
                "yyyy-MM-dd HH:mm",
                "MM/dd/yyyy HH:mm:ss",
                "M/d/yyyy H:m:s",
                "dd/MM/yyyy HH:mm:ss",
                "d/M/yyyy H:m:s",
                "yyyy-MM-dd"
            };

            if (DateTime.TryParseExact(ts, localFormats, CultureInfo.InvariantCulture,
                DateTimeStyles.None, out var dtLocal))
            {
                // Uses the local offset at that wall-clock time, so daylight-saving changes apply
                // per value.
                return new DateTimeOffset(dtLocal, TimeZoneInfo.Local.GetUtcOffset(dtLocal));
            }

            // 5) Last resort: Parse* (local) – handles many “looser” strings
            if (DateTime.TryParse(ts, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeLocal, out var dtParsed))
            {
                return new DateTimeOffset(dtParsed, TimeZoneInfo.Local.GetUtcOffset(dtParsed));
            }

            return null; // unparsed
        }

        /// <summary>
        /// Formats the local time as yyyy-MM-dd HH:mm:ss (no offset/zone).
        /// </summary>
        public static string ToLocalString(string ts)
        {
            var dto = ToLocalDto(ts);
            // Unparseable or empty input gives "" rather than throwing.
            return dto is null ? "" : dto.Value.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Formats local time as yyyy-MM-dd HH:mm:ss zzz (offset, e.g., +03:00).
        /// </summary>
        public static string ToLocalStringWithOffset(string ts)
        {
            var dto = ToLocalDto(ts);
            return dto is null ? "" : dto.Value.ToString("yyyy-MM-dd HH:mm:ss zzz");
        }

        /// <summary>
        /// Formats local time as: yyyy-MM-dd HH:mm:ss zzz (StandardName)
        /// </summary>
        public static string ToLocalStringWithZone(string ts)
        {
            var dto = ToLocalDto(ts);
            if (dto is null) return "";
            var tz = TimeZoneInfo.Local;
            // StandardName is shown even when the value falls in daylight time.
            return $"{dto.Value:yyyy-MM-dd HH:mm:ss zzz} ({tz.StandardName})";
        }
    }
}
