using global::Unity.Builder;
using global::Unity.Builder.Strategy;
using System;
using System.Globalization;

namespace Norlebex.General.IoC.Unity.ResolveAsArrayRule
{
    /// <summary>
    /// Represents a <see cref="IBuilderStrategy"/> to enforce resolving `T` as array.
    /// Any resolution without an instance name in <see cref="IBuilderContext.BuildKey"/> whose type implements `T` and is not an array will produce a <see cref="ResolutionFailedException"/>.
    /// </summary>
    /// <typeparam name="T">Type of the type that should be enforced to be resolved as an array.</typeparam>
    public class ResolveAsArrayRuleStrategy<T> : BuilderStrategy
    {
        /// <summary>
        /// Any named resolution is allowed through, including named resolutions of types
        /// implementing T.
        /// </summary>
        public override void PreBuildUp(IBuilderContext context)
        {
            if (!string.IsNullOrEmpty(context.BuildKey.Name))
            {
                return;
            }
            
            var @from = context.BuildKey.Type;

            // Array types pass because resolving T[] is the permitted path; element construction
            // done on behalf of an array still arrives here as a plain type.
            if (@from != null  
                && typeof(T).IsAssignableFrom(@from) 
                && !@from.IsArray)
            {
                throw new ResolutionFailedException(string.Format(
                    CultureInfo.InvariantCulture,
                    "Type: '{0}' (that implements '{1}') must be always resolved as an array!", @from, typeof(T)));
            }
        }
    }
}
