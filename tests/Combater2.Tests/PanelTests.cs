/*
 * Checks the panel through clicks and typing: every check box keeps its own saved state, the burn
 * filter and the burn report boxes switch each other off, and the threshold boxes confirm a
 * number, fall back to 10 on bad input and save what they end with. Load adds a splitting tool
 * once the plug-in is loaded, so chkSplitPeas can be switched on.
 */
using Xunit;

namespace Combater2.Tests
{
    public class PanelTests
    {
        static readonly string[] Boxes =
        {
            "chkFilterMagicWords", "chkYouCast", "chkFilterSpellExpired", "chkFilterResists",
            "chkFilterBotChat", "chkFilterTradeBotSpam", "chkFilter0Damage", "chkFilterSelfEvades",
            "chkFilterRecalls", "chkFilterCompBurn", "chkNewCompBurnMessage", "chkCompsLeft",
            "chkLowCompWarning", "chkSplitPeas", "chkExpOnKillMessages", "chkExpLeftToLevel", "chkAFKReply",
        };

        // with the splitting tool, so that the split peas box can be switched on
        static Plugin Load()
        {
            Plugin plugin = new Plugin();
            plugin.Decal.AddItem(100, 1, "Splitting Tool");
            return plugin;
        }

        [Fact]
        public void EveryBoxSavesItsOwnOption()
        {
            Plugin plugin = Load();
            // box i is on in pattern b when bit b of i + 1 is set: every two boxes differ in some pattern
            for (int bit = 1; bit <= 16; bit *= 2)
            {
                // With 17 boxes, i + 1 runs from 1 to 17, so each value differs from every other
                // in some bit and has at least one of the five bits clear: each box is on in some
                // pattern and off in another. chkAFKReply, value 17, is on for bits 1 and 16 only.
                bool[] set = new bool[Boxes.Length];
                for (int i = 0; i < Boxes.Length; i++) { plugin.Set(Boxes[i], ((i + 1) & bit) != 0); }
                // Read back after all the clicks, since one box can switch another: in pattern 2,
                // chkFilterCompBurn (value 10) is set on first, then switched off when
                // chkNewCompBurnMessage (value 11) is clicked on.
                for (int i = 0; i < Boxes.Length; i++) { set[i] = plugin.Checked(Boxes[i]); }
                plugin.Decal.Unload();

                plugin = Load();
                // The box's name is the failure message.
                for (int i = 0; i < Boxes.Length; i++) { Assert.True(set[i] == plugin.Checked(Boxes[i]), Boxes[i]); }
            }
        }

        [Fact]
        public void CompBurnFilterAndNewCompBurnMessageSwitchEachOtherOff()
        {
            Plugin plugin = Load();
            plugin.Set("chkFilterCompBurn", false);
            plugin.Set("chkNewCompBurnMessage", true);
            plugin.Set("chkCompsLeft", true);
            plugin.Set("chkLowCompWarning", true);

            plugin.Decal.Click("chkFilterCompBurn");
            Assert.False(plugin.Checked("chkNewCompBurnMessage"));
            Assert.False(plugin.Checked("chkCompsLeft"));
            Assert.False(plugin.Checked("chkLowCompWarning"));

            plugin.Decal.Click("chkNewCompBurnMessage");
            Assert.False(plugin.Checked("chkFilterCompBurn"));
            Assert.True(plugin.Checked("chkNewCompBurnMessage"));
        }

        [Fact]
        public void ThresholdNumbersAreSetAndSaved()
        {
            Plugin plugin = Load();
            // Values chosen to differ from what is shown now, so the check after reloading proves
            // the save.
            string low = plugin.Text("txtLowCompThreshold") == "5" ? "6" : "5";
            string split = plugin.Text("txtSplittingThreshold") == "7" ? "8" : "7";
            plugin.Read();

            plugin.Decal.Type("txtLowCompThreshold", low);
            plugin.Decal.Type("txtSplittingThreshold", split);
            // Each accepted number is confirmed in colour 5.
            Assert.Equal("[5] <{Combater 2}> - The low comp warning threshold has been set to: " + low + "\n" +
                "[5] <{Combater 2}> - The pea splitting threshold has been set to: " + split + "\n", plugin.Read());
            plugin.Decal.Unload();

            plugin = Load();
            Assert.Equal(low, plugin.Text("txtLowCompThreshold"));
            Assert.Equal(split, plugin.Text("txtSplittingThreshold"));
        }

        [Fact]
        public void EmptyOrNonNumericThresholdFallsBackTo10()
        {
            Plugin plugin = Load();
            foreach (string typed in new[] { "", "abc" })
            {
                // Starting from 5 makes the fall back to 10 visible.
                plugin.Decal.Type("txtLowCompThreshold", "5");
                plugin.Decal.Type("txtSplittingThreshold", "5");
                plugin.Read();

                plugin.Decal.Type("txtLowCompThreshold", typed);
                plugin.Decal.Type("txtSplittingThreshold", typed);
                // The splitting message says amount for an empty box and number for a word; the
                // low comp message says amount for both.
                string amount = typed == "" ? "amount" : "number";
                Assert.Equal("[5] <{Combater 2}> - You did not enter a valid amount for the low comp warning threshold.  Defaulting back to 10\n" +
                    "[5] <{Combater 2}> - You did not enter a valid " + amount + " for the spliting threshold.  Defaulting back to 10\n", plugin.Read());
                Assert.Equal("10", plugin.Text("txtLowCompThreshold"));
                Assert.Equal("10", plugin.Text("txtSplittingThreshold"));
            }
            plugin.Decal.Unload();

            plugin = Load();
            // After a reload the fallback value is shown, so 10 was saved.
            Assert.Equal("10", plugin.Text("txtLowCompThreshold"));
            Assert.Equal("10", plugin.Text("txtSplittingThreshold"));
        }
    }
}
