/*
 * Checks how XP gains are reported on kill lines after a 0xF7B0 server message. With
 * chkExpOnKillMessages off, the XP-left note comes before the unchanged kill line. With it on,
 * that line becomes a kill-and-XP message.
 */
using Xunit;

namespace Combater2.Tests
{
    public class XpTests
    {
        [Fact]
        public void KillNoticeFromTheServerAddsTheXpToTheKillLine()
        {
            Plugin plugin = new Plugin();
            plugin.Set("chkExpOnKillMessages", false);
            plugin.Set("chkExpLeftToLevel", true);
            // Level 20 with 152,500 XP to go. Each 2,500 gain lowers this, to 150,000 and then
            // 147,500.
            plugin.Decal.SetLevel(20, 152500);
            // Read drains earlier output, so each assertion sees only new lines.
            plugin.Read();

            plugin.Decal.GainXP(2500);
            plugin.Decal.ServerMessage(0xF7B0, "429");
            plugin.Decal.Chat(0, "You killed the drudge!");
            Assert.Equal("[0] <{Combater 2}> - You need 150,000 XP to reach level 21\n[0] You killed the drudge!\n", plugin.Read());

            plugin.Set("chkExpOnKillMessages", true);
            plugin.Read();
            plugin.Decal.GainXP(2500);
            plugin.Decal.ServerMessage(0xF7B0, "429");
            plugin.Decal.Chat(0, "You killed the drudge!");
            Assert.Equal("[0] <{Combater 2}> - You killed the drudge and gained 2,500 XP!\n" +
                "[0] <{Combater 2}> - You need 147,500 XP to reach level 21\n", plugin.Read());

            // Without the server message, the kill line passes through unchanged and the 300 XP is
            // reported after the next one.
            plugin.Decal.GainXP(300);
            plugin.Decal.Chat(0, "You killed the drudge!");
            Assert.Equal("[0] You killed the drudge!\n", plugin.Read());

            plugin.Decal.ServerMessage(0xF7B0, "429");
            plugin.Decal.Chat(0, "You killed the drudge!");
            Assert.StartsWith("[0] <{Combater 2}> - You killed the drudge and gained 300 XP!\n", plugin.Read());
        }
    }
}
