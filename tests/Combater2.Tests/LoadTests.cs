/*
 * Checks that a box clicked in one load shows the other way in the next, and that loading writes
 * nothing to the chat window.
 */
using Xunit;

namespace Combater2.Tests
{
    public class LoadTests
    {
        [Fact]
        public void SecondLoadShowsWhatTheFirstSet()
        {
            Plugin first = new Plugin();
            bool recalls = first.Checked("chkFilterRecalls");
            first.Decal.Click("chkFilterRecalls");
            first.Decal.Unload();

            Plugin second = new Plugin();
            Assert.Equal(!recalls, second.Checked("chkFilterRecalls"));
            Assert.Equal("", second.Read());
        }
    }
}
