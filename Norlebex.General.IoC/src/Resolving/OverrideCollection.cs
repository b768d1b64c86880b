/*
 * Base for override collections keyed by TKey. Add turns each key and value into an override
 * through the subclass's MakeOverride and stores the results in insertion order, and a duplicate
 * key becomes a second entry. Enumeration yields the entries typed as TOverride. Accept hands the
 * whole list to the visitor in a single call instead of visiting each entry.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Norlebex.General.IoC.Resolving;

namespace Norlebex.General.IoC.Resolving
{
    [SuppressMessage("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes",
        Justification = "Considered, it's fine.")]
    public abstract class OverrideCollection<TOverride, TKey, TValue> : ResolverOverride, IEnumerable<TOverride>
        where TOverride : ResolverOverride
    {
        #region Fields

        private readonly List<ResolverOverride> _overrides = new List<ResolverOverride>();

        #endregion

        #region Protected methods

        protected abstract TOverride MakeOverride(TKey key, TValue value);

        #endregion

        #region Public methods

        public void Add(TKey key, TValue value)
        {
            _overrides.Add(MakeOverride(key, value));
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<TOverride> GetEnumerator()
        {
            // The cast cannot fail, because the private list only ever receives MakeOverride
            // results, which are TOverride.
            return _overrides.Cast<TOverride>().GetEnumerator();
        }

        #endregion

        #region Public methods

        public override void Accept(IResolverOverrideVisitor visitor)
        {
            visitor.Visit(_overrides);
        }

        #endregion
    }
}
