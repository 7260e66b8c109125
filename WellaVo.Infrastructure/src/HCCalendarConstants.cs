/*
 * String constants for iCalendar property and parameter keywords, plus a format for UTC
 * timestamps.
 */
namespace WellaVo.Infrastructure
{
    public static class HCCalendarConstants
    {
        public const string Sequence = "SEQUENCE";
        public const string Organizer = "ORGANIZER";
        public const string CommonName = "CN";
        public const string Location = "LOCATION";
        public const string MailScheme = "MAILTO";
        public const string Method = "METHOD";
        /// <summary>
        /// PUBLISH is the value paired with the METHOD keyword.
        /// </summary>
        public const string MethodValue = "PUBLISH";
        public const string UseCompanyApproach = "UseCompanyApproach";
        public const string Status = "STATUS";
        public const string UniqueId = "UID";
        public const string Name = "NAME";
        public const string Timestamp = "DTSTAMP";
        /// <summary>
        /// The escaped T and Z are written literally, giving eight date digits, T, six time digits
        /// and Z; the format does not convert, so the time must already be UTC.
        /// </summary>
        public const string UtcFormat = "yyyyMMdd\\THHmmss\\Z";
    }
}
