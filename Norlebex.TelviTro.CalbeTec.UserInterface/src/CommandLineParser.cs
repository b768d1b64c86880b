using System.Linq;
using Norlebex.General.Core.Collections;

namespace Norlebex.TelviTro.CalbeTec.UserInterface
{
    public class CommandLineParser
    {
        /// <summary>
        /// A null or empty array yields the Norlebex theme and an empty language. Several entries
        /// are searched as they are; a single entry is split on spaces first, so "-l de -t Dark"
        /// passed as one string still parses.
        /// </summary>
        public CommandLineResult Parse(string[] rawParameterArray)
        {
            Theme theme;
            string language;

            if (rawParameterArray.IsNullOrEmpty())
            {
                theme = Theme.Norlebex;
                language = string.Empty;
            }
            else
        if (rawParameterArray.Length > 1)
            {
                language = GetParameter(rawParameterArray, "-l");
                // When "-t" is absent or its value does not parse, TryParse leaves the theme at
                // the enum's default value.
                System.Enum.TryParse(GetParameter(rawParameterArray, "-t"), true, out theme);
            }
            else
            {
                var aggregatedParameters = rawParameterArray[0].Split(' ');

                language = GetParameter(aggregatedParameters, "-l");
                System.Enum.TryParse(GetParameter(aggregatedParameters, "-t"), true, out theme);
            }
                return new CommandLineResult(theme,language);
        }

        /// <summary>
        /// Returns the entry after the flag, matched case-insensitively; empty if the flag is
        /// absent, last, or followed by another flag, so "-l -t Dark" gives no language.
        /// </summary>
        private string GetParameter(string[] parameters, string parameterSign)
        {
            if (!parameters.Contains(parameterSign, System.StringComparer.CurrentCultureIgnoreCase))
            {
                return string.Empty;
            }

            var parameterValueIndex = parameters.FindIndex(n => n.Equals(parameterSign, System.StringComparison.CurrentCultureIgnoreCase)) + 1;

            var parameterValue = parameterValueIndex < parameters.Length ? parameters[parameterValueIndex] : string.Empty;

            return parameterValue.StartsWith("-") ? string.Empty : parameterValue;
        }
    }

    public class CommandLineResult
    {
        public CommandLineResult(Theme theme, string language)
        {
            Theme = theme;
            Language = language;
        }

        public Theme Theme { get; }
        public string Language { get; }
    }
}
