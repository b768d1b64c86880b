using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace Norlebex.General.Presentation.Controls
{
	/// <summary>
	/// Class disallows input characters which are not decimal digits or minus sign.
	/// </summary>
	public class NumericTextBox : TextBox
	{
		/// <summary>
		/// In this function we disallow all non decimal symbols.
		/// </summary>
		/// <param name="e">the text composition</param>
		protected override void OnPreviewTextInput(TextCompositionEventArgs e)
		{
			// Empty input is passed on unchecked.
			if (!string.IsNullOrEmpty(e.Text) && !IsNumberAfterInsert(e.Text))
			{
				e.Handled = true;
			}
			else
			{
				base.OnPreviewTextInput(e);
			}
		}

		private bool IsNumberAfterInsert(string newSymbol)
		{
			// The selection is clamped to the text length so Remove and Insert cannot go out of
			// range.
			var selectionStart = Math.Min(Text.Length, SelectionStart);
			var selectionLength = Math.Min(Text.Length, SelectionLength);
			var txtPreview = Text.Remove(selectionStart, selectionLength).Insert(selectionStart, newSymbol);
			// Only the digits 0-9 are accepted, not any Unicode number such as '½'. A lone "-"
			// passes.
			return RemoveLeadingMinus(txtPreview).All(c => c >= '0' && c <= '9');
		}

		private static string RemoveLeadingMinus(string newString)
		{
			var result = newString;
			if (newString.StartsWith("-"))
			{
				result = newString.Substring(1);
			}

			return result;
		}
	}
}
