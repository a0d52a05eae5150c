/*
 * Checks how a burned component line is reported from inventory counts, and that splitting
 * switches itself off when no tool is present and stays off after a reload.
 */
using Xunit;

namespace Combater2.Tests
{
    public class CompTests
    {
        const string Consumed = "The spell consumed the following components: Lead Scarab, Prismatic Taper";

        [Fact]
        public void BurnedCompsAreCountedAndReportedFromTheInventory()
        {
            Plugin plugin = new Plugin();
            plugin.Decal.AddItem(1, 10, "Lead Scarab");
            plugin.Decal.AddItem(2, 11, "Prismatic Taper");
            plugin.Decal.Type("txtLowCompThreshold", "10");
            plugin.Set("chkSplitPeas", false);
            plugin.Set("chkFilterCompBurn", false);
            plugin.Set("chkNewCompBurnMessage", true);
            plugin.Set("chkCompsLeft", true);
            plugin.Set("chkLowCompWarning", true);
            plugin.Read();

            // the warning at the threshold (10 left), none above it (11)
            plugin.Decal.Chat(7, Consumed);
            Assert.Equal("[7] <{Combater 2}> - Your spell consumed: 1 Lead Scarab(s), 1 Prismatic Taper(s)\n" +
                "[6] <{Combater 2}> - WARNING: You are running low on Lead Scarab - 10 left.\n" +
                "[7] <{Combater 2}> - You have 10 Lead Scarabs left\n" +
                "[7] <{Combater 2}> - You have 11 Prismatic Tapers left\n", plugin.Read());

            // The burn filter was set off, so this click turns it on, which switches the report
            // boxes off; the line is eaten and nothing at all is written.
            plugin.Decal.Click("chkFilterCompBurn");
            plugin.Decal.Chat(7, Consumed);
            Assert.Equal("", plugin.Read());
        }

        [Fact]
        public void NoSplittingToolSwitchesSplittingOff()
        {
            Plugin plugin = new Plugin();
            plugin.Set("chkSplitPeas", false);
            plugin.Read();

            plugin.Decal.Click("chkSplitPeas");
            // No splitting tool was added, so switching splitting on is refused with a message and
            // the box goes back off.
            Assert.Equal("[5] <{Combater 2}> - You do not have a splitting tool in your inventory.  Splitting is now disabled.\n", plugin.Read());
            Assert.False(plugin.Checked("chkSplitPeas"));
            plugin.Decal.Unload();

            Assert.False(new Plugin().Checked("chkSplitPeas"));
        }
    }
}
