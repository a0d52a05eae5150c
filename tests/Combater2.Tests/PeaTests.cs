/*
 * Checks the pea splitting timer: a lead scarab burn with 5 scarabs against a threshold of 10
 * queues the lead pea, and a later tick applies the splitting tool to it, or asks for peace mode
 * first, and an unloaded plug-in stops asking.
 */
using Decal.Adapter.Wrappers;
using Xunit;

namespace Combater2.Tests
{
    public class PeaTests
    {
        const string LeadScarabBurned = "The spell consumed the following components: Lead Scarab";

        // a splitting tool, a lead pea and 5 lead scarabs, splitting on at 10
        static Plugin Splitting()
        {
            Plugin plugin = new Plugin();
            plugin.Decal.AddItem(100, 1, "Splitting Tool");
            plugin.Decal.AddItem(200, 1, "Lead Pea");
            plugin.Decal.AddItem(300, 5, "Lead Scarab");
            plugin.Decal.Type("txtSplittingThreshold", "10");
            // clicked on with the tool in the inventory: a load finds no tool before the items come
            plugin.Set("chkSplitPeas", false);
            plugin.Set("chkSplitPeas", true);
            plugin.Read();
            return plugin;
        }

        [Fact]
        public void BurnedCompQueuesItsPeaOnceAndTheTimerSplitsIt()
        {
            Plugin plugin = Splitting();
            // Three burns, but the pea is queued once: the tick applies tool 100 to pea 200
            // exactly one time.
            plugin.Decal.Chat(7, LeadScarabBurned);
            plugin.Decal.Chat(7, LeadScarabBurned);
            plugin.Decal.Chat(7, LeadScarabBurned);
            plugin.Decal.Wait(11);
            Assert.Single(plugin.Read().Split('\n'), line => line == "ApplyItem 100 200");

            // The split line takes the pea off the queue, so the next tick finds nothing to apply.
            plugin.Decal.Chat(0, "You split the lead pea into 5 lead scarabs.");
            plugin.Decal.Wait(11);
            string after = plugin.Read();
            Assert.DoesNotContain("ApplyItem", after);
            Assert.Contains("There are no peas in the list to split.", after);
        }

        [Fact]
        public void PeaceModeIsAskedForBeforeASplit()
        {
            Plugin plugin = Splitting();
            // Melee is set straight on the host's actions, so nothing is written to chat.
            plugin.Decal.SetCombatMode(CombatState.Melee);
            plugin.Decal.Chat(7, LeadScarabBurned);
            plugin.Read();

            plugin.Decal.Wait(10.5);
            // Out of peace mode, the tick asks for peace and warns in colour 6 instead of
            // splitting; no ApplyItem comes in the same tick.
            Assert.Equal("combat mode: Peace\n" +
                "[6] <{Combater 2}> - You must be in peace mode to split peas.  Attempting to enter peace mode...\n", plugin.Read());

            // an unloaded plug-in's timer asks the game for nothing more
            plugin.Decal.Unload();
            plugin.Decal.Wait(10.5);
            Assert.Equal("", plugin.Read());
        }
    }
}
