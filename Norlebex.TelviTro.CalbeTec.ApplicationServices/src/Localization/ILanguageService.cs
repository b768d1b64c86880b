using System.Collections.Generic;
using System.Globalization;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.Localization
{
    /// <summary>
    /// The languages the application offers.
    /// </summary>
    public interface ILanguageService
    {
        IEnumerable<CultureInfo> Languages { get; }

        /// <summary>
        /// The language if it is offered, else the default language.
        /// </summary>
        string GetValidLanguageOrDefault(string language);
    }
}
