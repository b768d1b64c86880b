namespace Norlebex.General.Logging
{
    /// <summary>
    /// Turns a log entry into text, and gives the texts that frame the entries of one logging episode.
    /// </summary>
    public interface ILogEventArgsFormatter
    {
        string LoggingEntryDelimiter { get; }

        string LoggingEpisodeBeginTag { get; }

        string LoggingEpisodeEndTag { get; }

        string ToLogString(LogEventArgs logEventArgs);
    }
}
