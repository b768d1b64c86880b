/*
 * Writes log messages into a WinForms RichTextBox, each optionally led by a timestamp and styled
 * by kind. The error, warning and important helpers add the timestamp, then pass the text to the
 * colour-and-font overload, which styles the empty selection at the end, appends, and restores the
 * box's own colour and font.
 */
namespace Norlebex.TelviTro.NetworkIDCloneTool.UserInterface
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;



    public static class RichTextBoxExtensions
    {
        #region DataMembers

        /// <summary>
        /// These colours are public and mutable, so reassigning one changes the look of every later
        /// message of that kind.
        /// </summary>
        public static Color colorWarning   = Color.OrangeRed;
        public static Color colorError     = Color.Red;
        public static Color colorDefault   = SystemColors.ControlDarkDark;
        public static Color colorImportant = Color.Black;
        /// <summary>
        /// Two-digit year, month and day, then 24-hour time, followed by "&gt; " so the message
        /// text starts after a separator.
        /// </summary>
        private static string FormattedDateTimeForMsg = "yyMMdd HH:mm:ss> ";
        // Built once and shared by every message.
        private static readonly Font fontRegular = new Font("Arial",      9, FontStyle.Regular, GraphicsUnit.Point, 0);
        private static readonly Font fontBold    = new Font("Arial Bold", 9, FontStyle.Bold,    GraphicsUnit.Point, 0);

        #endregion

        #region Layout

        public static void AppendErrorMsg(this RichTextBox box, string text, bool bAddTimeStamp = false)
        {
            // The instance AppendText writes this timestamp before any styling is set, so it keeps
            // the formatting at the end of the box, not the error colour.
            if (bAddTimeStamp)
            {
                string currentTimeStamp = DateTime.Now.ToString(FormattedDateTimeForMsg);
                box.AppendText(currentTimeStamp);
            }
            box.AppendText(text, RichTextBoxExtensions.colorError, fontType.bold);
        }
        public static void AppendWarningMsg(this RichTextBox box, string text, bool bAddTimeStamp = false)
        {
            if (bAddTimeStamp)
            {
                string currentTimeStamp = DateTime.Now.ToString(FormattedDateTimeForMsg);
                box.AppendText(currentTimeStamp);
            }
            box.AppendText(text, RichTextBoxExtensions.colorWarning, fontType.regular);
        }
        public static void AppendImportantMsg(this RichTextBox box, string text, bool bAddTimeStamp = false)
        {
            if (bAddTimeStamp)
            {
                string currentTimeStamp = DateTime.Now.ToString(FormattedDateTimeForMsg);
                box.AppendText(currentTimeStamp);
            }
            box.AppendText(text, RichTextBoxExtensions.colorImportant, fontType.bold);
        }

        /// <summary>
        /// Selection styling is untouched here, so timestamp and text inherit whatever formatting
        /// ends the box.
        /// </summary>
        public static void AppendText(this RichTextBox box, string text, bool bAddTimeStamp = false)
        {
            if (bAddTimeStamp)
            {
                string currentTimeStamp = DateTime.Now.ToString(FormattedDateTimeForMsg);
                box.AppendText(currentTimeStamp);
            }
            box.AppendText(text);
        }
        public static void AppendText(this RichTextBox box, string text, Color color, bool bAddTimeStamp = false)
        {
            // An empty selection at the very end makes the following SelectionColor apply to text
            // appended there rather than to existing text.
            box.SelectionStart  = box.TextLength;
            box.SelectionLength = 0;

            box.SelectionColor = color;

            if (bAddTimeStamp)
            {
                string currentTimeStamp = DateTime.Now.ToString(FormattedDateTimeForMsg);
                box.AppendText(currentTimeStamp);
            }

            box.AppendText(text);
            // Resetting to ForeColor stops later plain appends inheriting this colour; the font is
            // left as it was.
            box.SelectionColor = box.ForeColor;
        }

        public static void AppendText(this RichTextBox box, string text, Color color, fontType fnt, bool bAddTimeStamp = false)
        {
            box.SelectionStart = box.TextLength;
            box.SelectionLength = 0;
            System.Drawing.Font fntSelection;
            switch (fnt)
            {
                case fontType.regular   : fntSelection = fontRegular; break;
                case fontType.bold      : fntSelection = fontBold;    break;
                // An enum can hold any underlying integer, so unknown values fall back to the
                // regular font rather than leaving fntSelection unassigned.
                default                 : fntSelection = fontRegular; break;
            }
            box.SelectionFont = fntSelection;
            box.SelectionColor = color;

            if (bAddTimeStamp)
            {
                string currentTimeStamp = DateTime.Now.ToString(FormattedDateTimeForMsg);
                box.AppendText(currentTimeStamp);
            }
            box.AppendText(text);
            box.SelectionColor = box.ForeColor;
            // Restoring both keeps the next message's timestamp, added unstyled, in the box
            // defaults.
            box.SelectionFont  = box.Font;
        }
        #endregion
    }
}
