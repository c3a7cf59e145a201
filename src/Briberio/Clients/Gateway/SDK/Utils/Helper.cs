using System;
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Recorder;

namespace Briberio.Clients.Gateway.SDK.Utils
{
    /// <summary>
    /// Maps the gateway's status strings to the enums and converts times. A status string is the
    /// name of the enum member (case ignored); any other string gives Unknown. Times on the wire
    /// are milliseconds since 1970-01-01 UTC.
    /// </summary>
    public static class Helper
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static RecorderEventType ToRecorderEventType(string aValue)
        {
            return ToEnum(aValue, RecorderEventType.Unknown);
        }

        public static DeviceStatus ToDeviceStatus(string aValue)
        {
            return ToEnum(aValue, DeviceStatus.Unknown);
        }

        public static ProfileEventType ToProfileEventType(string aValue)
        {
            return ToEnum(aValue, ProfileEventType.Unknown);
        }

        public static DeviceChannelStatus ToDeviceChannelStatus(string aValue)
        {
            return ToEnum(aValue, DeviceChannelStatus.Unknown);
        }

        public static StreamingGroupStatus ToStreamingGroupStatus(string aValue)
        {
            return ToEnum(aValue, StreamingGroupStatus.Unknown);
        }

        public static AuthenticationStatus ToAuthenticationStatus(string aValue)
        {
            return ToEnum(aValue, AuthenticationStatus.Unknown);
        }

        public static ActivitySearchStatus ToActivitySearchStatus(string aValue)
        {
            return ToEnum(aValue, ActivitySearchStatus.Unknown);
        }

        public static PtzStatus ToPtzStatus(this string aValue)
        {
            return ToEnum(aValue, PtzStatus.Unknown);
        }

        public static UserSettingsStatus ToUserSettingsStatus(this string aValue)
        {
            return ToEnum(aValue, UserSettingsStatus.Unknown);
        }

        /// <summary>
        /// A time of kind Local or Unspecified is taken as local time.
        /// </summary>
        public static long ToEpochTimeMillis(this DateTime aTime)
        {
            return (long)(aTime.ToUniversalTime() - Epoch).TotalMilliseconds;
        }

        public static long CurrentTimeMillis()
        {
            return ToEpochTimeMillis(DateTime.UtcNow);
        }

        public static DateTime ToLocalDateTime(long aMillis)
        {
            return Epoch.AddMilliseconds(aMillis).ToLocalTime();
        }

        private static T ToEnum<T>(string aValue, T aDefault) where T : struct
        {
            T lResult;
            // Only names are accepted; a number would parse to any value.
            if (!String.IsNullOrEmpty(aValue) && !Char.IsDigit(aValue[0]) && aValue[0] != '-'
                && Enum.TryParse(aValue.Trim(), true, out lResult) && Enum.IsDefined(typeof(T), lResult))
            {
                return lResult;
            }
            return aDefault;
        }
    }
}
