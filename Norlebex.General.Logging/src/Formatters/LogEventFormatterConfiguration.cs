namespace Norlebex.General.Logging.Formatters
{
    /// <summary>
    /// Options of the classic formatter.
    /// </summary>
    public class LogEventFormatterConfiguration
    {
        /// <summary>
        /// The format has millisecond precision. The classic formatter also uses it when no format
        /// is given.
        /// </summary>
        public const string DefaultTimeStampFormat = "yyyy-MM-dd HH:mm:ss.fff";

        public LogEventFormatterConfiguration()
        {
            TimeStampFormat = DefaultTimeStampFormat;
        }

        public string TimeStampFormat { get; set; }
    }
}
