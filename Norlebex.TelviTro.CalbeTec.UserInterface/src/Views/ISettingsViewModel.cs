/*
 * Contract for the settings data: the list of language view models, the current language info, and
 * a command for showing the About view.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Norlebex.Chinook.UserInterface.Common.Localization;
using Norlebex.TelviTro.CalbeTec.UserInterface.Views.Settings;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views
{
    public interface ISettingsViewModel
    {
        IEnumerable<LanguageViewModel> Languages { get; }

        ICommand ShowAboutCommand { get; }

        LanguageInfo LanguageInfo { get; }
    }
}
