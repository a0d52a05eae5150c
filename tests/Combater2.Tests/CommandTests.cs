using Xunit;

namespace Combater2.Tests
{
    public class CommandTests
    {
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
            Assert.Equal("[5] <{Combater 2}> - AFK auto reply is now enabled\n> /r I am currently AFK\n[3] Bob tells you, hi\n", plugin.Read());

            plugin.Set("chkAFKReply", false);
            plugin.Decal.Command("/c2 afkmessage gone fishing");
            Assert.False(plugin.Checked("chkAFKReply"));
            Assert.Equal("gone fishing", plugin.Text("txtAFKMessage"));
        }
    }
}
