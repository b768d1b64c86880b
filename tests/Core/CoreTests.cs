using System;
using Norlebex.General.Core;
using Xunit;

namespace Norlebex.Tests.Core
{
    public class CoreTests
    {
        [Fact]
        public void Guard_RejectsNullAndEmptyArguments()
        {
            Assert.Equal("x", Guard.ArgumentNotNull("x", "a"));
            Assert.Equal("a", Assert.Throws<ArgumentNullException>(() => Guard.ArgumentNotNull<object>(null, "a")).ParamName);
            Assert.Throws<ArgumentNullException>(() => Guard.ArgumentNotNullOrEmpty(null, "a"));
            Assert.Equal("a", Assert.Throws<ArgumentException>(() => Guard.ArgumentNotNullOrEmpty("", "a")).ParamName);
            Assert.Throws<InvalidOperationException>(() => Guard.AssertIsTrue(false));
        }

        [Fact]
        public void InvariantMaskNulls_ShowsNullsAndIgnoresCulture()
        {
            Assert.Equal("'(null)' 1.5", Format.InvariantMaskNulls("'{0}' {1}", null, 1.5));
        }

        [Fact]
        public void DelegateDisposable_RunsOnEveryDisposeUnlessToldToThrow()
        {
            var count = 0;
            var repeating = new DelegateDisposable(() => count++);
            repeating.Dispose();
            repeating.Dispose();
            var once = new DelegateDisposable(() => count++, true);
            once.Dispose();

            Assert.Equal(3, count);
            Assert.Throws<ObjectDisposedException>(() => once.Dispose());
        }
    }
}
