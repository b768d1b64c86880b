/*
 * Checks the collection extension methods: the null-or-empty test, FindIndex, Foreach, lookup by a
 * derived name, and the SingleItemOrDefault error message. One case uses a lazy iterator that
 * records each item it yields, to prove FindIndex stops at the first match. Other cases pin down
 * null handling and the exception types raised for missing or duplicate matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlebex.General.Core.Collections;
using Xunit;

namespace Norlebex.Tests.Core
{
    public class EnumerableExtensionsTests
    {
        [Fact]
        public void IsNullOrEmpty_TellsNullAndEmptyFromFilled()
        {
            // Extension methods accept a null receiver, so a null array counts as empty instead of
            // throwing.
            Assert.True(((string[])null).IsNullOrEmpty());
            Assert.True(new string[0].IsNullOrEmpty());
            Assert.True(Enumerable.Empty<int>().IsNullOrEmpty());
            Assert.False(new List<int> { 1 }.IsNullOrEmpty());
        }

        [Fact]
        public void FindIndex_ReturnsFirstMatchAndStopsThere()
        {
            var produced = new List<int>();
            // Each element is recorded as it is yielded, so the list shows how far the enumeration
            // went.
            IEnumerable<int> Lazy() { foreach (var i in new[] { 5, 7, 7, 9 }) { produced.Add(i); yield return i; } }

            Assert.Equal(1, Lazy().FindIndex(i => i == 7));
            // Only 5 and 7 were produced: the search stopped at index 1 and never read the second
            // 7 or the 9.
            Assert.Equal(new[] { 5, 7 }, produced);
            Assert.Equal(-1, new List<int> { 1 }.FindIndex(i => i == 2));
            // The match is case-sensitive: "-l" at index 1 is passed over and "-L" is found at
            // index 2.
            Assert.Equal(2, new[] { "a", "-l", "-L" }.FindIndex(s => s == "-L"));
        }

        [Fact]
        public void Foreach_PassesItemsWithIndexAndSkipsNullCollection()
        {
            var seen = new List<string>();
            // The index overload numbers items from zero, giving "a0" and "b1".
            new[] { "a", "b" }.Foreach((s, i) => seen.Add(s + i));
            ((IEnumerable<string>)null).Foreach(s => seen.Add(s));

            Assert.Equal(new[] { "a0", "b1" }, seen);
            // A null action throws even when the collection is null, so the argument check runs
            // before the null collection is skipped.
            Assert.Throws<ArgumentNullException>(() => ((IEnumerable<string>)null).Foreach((Action<string>)null));
        }

        [Fact]
        public void First_FindsTheElementByNameEvenWhenItIsTheDefaultValue()
        {
            // The match is the element 0, which equals default(int). The result is still that
            // element, so a missing match cannot be reported by returning the default.
            Assert.Equal(0, new[] { 1, 0 }.First("zero", i => i == 0 ? "zero" : "one"));
            // When no element produces the name, First throws ArgumentException rather than
            // returning a default.
            Assert.Throws<ArgumentException>(() => new[] { 1 }.First("zero", i => i.ToString()));
        }

        [Fact]
        public void SingleItemOrDefault_ShowsCapturedValuesInItsError()
        {
            var wanted = 3;
            // Two elements match, so SingleItemOrDefault throws. The message shows the predicate
            // with the captured variable replaced by its value, "== 3".
            var error = Assert.Throws<InvalidOperationException>(() => new[] { 3, 3 }.SingleItemOrDefault(i => i == wanted));

            Assert.Contains("== 3", error.Message);
        }
    }
}
