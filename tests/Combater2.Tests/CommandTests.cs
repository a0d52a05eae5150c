/*
 * Sends lines through the command line and checks that those starting with /c2 are eaten and
 * answered in colour 5, that any other line is passed on to the game unchanged, and that the afk
 * commands drive the auto reply box and message.
 */
using Xunit;

namespace Combater2.Tests
{
    public class CommandTests
    {
        [Fact]
        public void C2CommandsAreEatenAndOthersGoToTheGame()
        {
            Plugin plugin = new Plugin();
            plugin.Decal.Type("txtLowCompThreshold", "10");
            plugin.Decal.Type("txtSplittingThreshold", "10");
            plugin.Read();

            plugin.Decal.Command("/c2 help");
            string help = plugin.Read();
            Assert.StartsWith("[5] <{Combater 2}> - Combater 2 Chat Command Help\n", help);
            Assert.Contains("/c2 afkmessage <afk message text>", help);

            plugin.Decal.Command("/c2 complevel 7");
            plugin.Decal.Command("/c2 splitlevel 8");
            Assert.Equal("7", plugin.Text("txtLowCompThreshold"));
            Assert.Equal("8", plugin.Text("txtSplittingThreshold"));
            Assert.Equal("[5] <{Combater 2}> - Low comp warning level is now set to 7\n" +
                "[5] <{Combater 2}> - Pea splitting threshold is now set to 8\n", plugin.Read());

            // A word that is not a number and an empty argument both set the level to 10; coming
            // from 7 and 8, the change is visible.
            plugin.Decal.Command("/c2 complevel abc");
            plugin.Decal.Command("/c2 splitlevel ");
            Assert.Equal("10", plugin.Text("txtLowCompThreshold"));
            Assert.Equal("10", plugin.Text("txtSplittingThreshold"));
            Assert.Equal("[5] <{Combater 2}> - Low comp warning level is now set to 10\n" +
                "[5] <{Combater 2}> - Pea splitting threshold is now set to 10\n", plugin.Read());

            // Not eaten, so the host echoes it as sent to the game, with a leading "> ".
            plugin.Decal.Command("/tell Bob hi");
            Assert.Equal("> /tell Bob hi\n", plugin.Read());
        }

        [Fact]
        public void AfkSwitchesTheAutoReplyOn()
        {
            Plugin plugin = new Plugin();
            plugin.Set("chkAFKReply", false);
            plugin.Decal.Type("txtAFKMessage", "I am currently AFK");
            plugin.Read();

            plugin.Decal.Command("/c2 afk");
            plugin.Decal.Chat(3, "Bob tells you, hi");
            Assert.True(plugin.Checked("chkAFKReply"));
            // The reply is switched on before the tell arrives, so the tell is answered with the
            // typed message.
            Assert.Equal("[5] <{Combater 2}> - AFK auto reply is now enabled\n> /r I am currently AFK\n[3] Bob tells you, hi\n", plugin.Read());

            plugin.Set("chkAFKReply", false);
            // afkmessage sets the text but leaves the reply box as it was.
            plugin.Decal.Command("/c2 afkmessage gone fishing");
            Assert.False(plugin.Checked("chkAFKReply"));
            Assert.Equal("gone fishing", plugin.Text("txtAFKMessage"));
        }
    }
}
