/*
 * Lists the supported UI cultures and maps a requested culture name onto one of them, with en-US
 * as the default.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.Localization
{
    public class LanguageService : ILanguageService
    {
        static readonly CultureInfo DefaultLanguage = new CultureInfo("en-US");

        public IEnumerable<CultureInfo> Languages => new[]
        {
            DefaultLanguage,
            new CultureInfo("de-DE"),
            new CultureInfo("es-ES"),
            new CultureInfo("da-DK"),
            new CultureInfo("fr-FR")
        };

        public string GetValidLanguageOrDefault(string language)
        {
            // The match is ordinal and case-sensitive: "de-DE" returns itself, while "de-de", null
            // or an unknown name returns "en-US".
            return Languages.FirstOrDefault(n => n.Name.Equals(language))?.Name ?? DefaultLanguage.Name;
        }
    }
}
