using System.Collections.Generic;
using App.Text;
using Xunit;

namespace DesktopRecorder.Tests
{
    /// <summary>
    /// xUnit runs tests in the same named collection one at a time, not in parallel.
    /// </summary>
    [Collection("Recorder")]
    public class StringListUtilsTests
    {
        [Fact]
        public void JoinStringsConcatenatesInOrderAndGivesEmptyForNoItems()
        {
            // A null entry adds nothing, and the other items keep their order.
            Assert.Equal("abcd", StringListUtils.JoinStrings(new List<string> { "ab", null, "c", "d" }));
            Assert.Equal("", StringListUtils.JoinStrings(new List<string>()));
        }

        [Fact]
        public void RemoveLastItemDropsTheLastAndLeavesAnEmptyListAlone()
        {
            var typed = new List<string> { "a", "b", "c" };
            StringListUtils.RemoveLastItem(typed);
            Assert.Equal(new[] { "a", "b" }, typed);
            var empty = new List<string>();
            // An empty list must not throw here; it just stays empty.
            StringListUtils.RemoveLastItem(empty);
            Assert.Empty(empty);
        }
    }
}
