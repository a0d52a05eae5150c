/*
 * Checks that a typed away message answers each tell and is saved for the next load.
 */
using Xunit;

namespace Combater2.Tests
{
    public class AfkTests
    {
        [Fact]
        public void TypedAfkMessageAnswersTellsAndIsSaved()
        {
            Plugin plugin = new Plugin();
            plugin.Set("chkAFKReply", true);
            plugin.Read();

            // two messages in turn, the last one not the one an earlier run saved
            string[] messages = { "Back in five", "Back in ten" };
            if (plugin.Text("txtAFKMessage") == messages[1]) { System.Array.Reverse(messages); }
            foreach (string message in messages)
            {
                plugin.Decal.Type("txtAFKMessage", message);
                plugin.Decal.Chat(3, "Bob tells you, hi");
                // The reply goes to the game before the tell is shown, and the tell itself is not
                // eaten.
                Assert.Equal("> /r " + message + "\n[3] Bob tells you, hi\n", plugin.Read());
            }
            plugin.Decal.Unload();

            // A new Plugin reads the saved settings, so this passes only if the text typed last
            // was saved at unload.
            Assert.Equal(messages[1], new Plugin().Text("txtAFKMessage"));
        }
    }
}
