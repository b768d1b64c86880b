namespace Norlebex.General.Core
{
    /// <summary>
    /// Extremal defined, unary converter functionality.
    /// </summary>
    /// <typeparam name="TIn">The type of input parameter.</typeparam>
    /// <typeparam name="TOut">he type of the output parameter.</typeparam>
    public interface IConverter<in TIn, out TOut>
    {
        /// <summary>
        /// Converts the specified input into another value.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>The converted output value.</returns>
        TOut Convert(TIn input);
    }

    /// <summary>
    /// Extremal defined, binary converter functionality.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first input parameter.</typeparam>
    /// <typeparam name="TIn2">The type of the second input parameter.</typeparam>
    /// <typeparam name="TOut">The type of the output parameter.</typeparam>
    public interface IConverter<in TIn1, in TIn2, out TOut>
    {
        /// <summary>
        /// Converts the two specified input values into another value.
        /// </summary>
        /// <param name="input1">The first input parameter.</param>
        /// <param name="input2">The second input parameter.</param>
        /// <returns>The converted output value.</returns>
        TOut Convert(TIn1 input1, TIn2 input2);
    }

    
    /// <summary>
    /// Extremal defined, ternary converter functionality.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first input parameter.</typeparam>
    /// <typeparam name="TIn2">The type of the second input parameter.</typeparam>
    /// <typeparam name="TIn3">The type of the third input parameter.</typeparam>
    /// <typeparam name="TOut">The type of the output parameter.</typeparam>
    public interface IConverter<in TIn1, in TIn2, in TIn3, out TOut>
    {
        /// <summary>
        /// Converts the two specified input values into another value.
        /// </summary>
        /// <param name="input1">The first input parameter.</param>
        /// <param name="input2">The second input parameter.</param>
        /// <param name="input3">The third input parameter.</param>
        /// <returns>The converted output value.</returns>
        TOut Convert(TIn1 input1, TIn2 input2, TIn3 input3);
    }

    /// <summary>
    /// Extremal defined, quaternary converter functionality.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first input parameter.</typeparam>
    /// <typeparam name="TIn2">The type of the second input parameter.</typeparam>
    /// <typeparam name="TIn3">The type of the third input parameter.</typeparam>
    /// <typeparam name="TIn4">The type of the fourth input parameter.</typeparam>
    /// <typeparam name="TOut">The type of the output parameter.</typeparam>
    public interface IConverter<in TIn1, in TIn2, in TIn3, in TIn4, out TOut>
    {
        /// <summary>
        /// Converts the two specified input values into another value.
        /// </summary>
        /// <param name="input1">The first input parameter.</param>
        /// <param name="input2">The second input parameter.</param>
        /// <param name="input3">The third input parameter.</param>
        /// <param name="input4">The fourth input parameter.</param>
        /// <returns>The converted output value.</returns>
        TOut Convert(TIn1 input1, TIn2 input2, TIn3 input3, TIn4 input4);
    }
}
