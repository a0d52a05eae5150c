using Xunit;

namespace Combater2.Tests
{
    public class PeaTests
    {
        const string LeadScarabBurned = "The spell consumed the following components: Lead Scarab";

        [Fact]
        public void BurnedCompQueuesItsPeaOnceAndTheTimerSplitsIt()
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

            plugin.Decal.Chat(7, LeadScarabBurned);
            plugin.Decal.Chat(7, LeadScarabBurned);
            plugin.Decal.Chat(7, LeadScarabBurned);
            plugin.Decal.Wait(11);
            Assert.Single(plugin.Read().Split('\n'), line => line == "ApplyItem 100 200");

            plugin.Decal.Chat(0, "You split the lead pea into 5 lead scarabs.");
            plugin.Decal.Wait(11);
            string after = plugin.Read();
            Assert.DoesNotContain("ApplyItem", after);
            Assert.Contains("There are no peas in the list to split.", after);
        }
    }
}
