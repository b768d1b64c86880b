namespace Norlebex.General.Presentation.ValueConverters
{
    using System;
    using System.Windows.Markup;

    /// <summary>
    /// Lets a derived converter be used directly as a markup extension in XAML, handing back the
    /// instance itself.
    /// </summary>
    public abstract class ValueConverterMarkupExtensionBase : MarkupExtension
    {
        #region Overridden Methods

        // Valid for all types of converters
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // As per msdn documentation, this is the way to return the instance itself
            // http://msdn.microsoft.com/en-us/library/system.windows.markup.markupextension.providevalue.aspx
            return this;
        }

        #endregion
    }
}
