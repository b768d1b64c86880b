using System.Windows;

namespace Norlebex.Chinook.UserInterface.Common.Windows
{
    /// <summary>
    /// A modal window that shows some content above a row of buttons.
    /// </summary>
    public interface IDialogWindow
    {
        DialogWindowStyle DialogWindowStyle { get; set; }

        SizeToContent SizeToContent { get; set; }

        WindowStartupLocation WindowStartupLocation { get; set; }

        ResizeMode ResizeMode { get; set; }

        /// <summary>
        /// False if the window can only be closed through its buttons.
        /// </summary>
        bool HasCloseButton { get; set; }

        /// <summary>
        /// The result <see cref="ShowDialog"/> returns when the window is closed other than through a button.
        /// </summary>
        DialogWindowResult Result { get; set; }

        string Title { get; set; }

        DialogWindowButtons DialogWindowButtons { get; set; }

        double Width { get; set; }

        double Height { get; set; }

        double MaxWidth { get; set; }

        double MaxHeight { get; set; }

        object Content { get; set; }

        DialogWindowResult ShowDialog();

        /// <summary>
        /// Closes the window as if the button had been pressed.
        /// </summary>
        void Close(DialogWindowButtons button);
    }
}
