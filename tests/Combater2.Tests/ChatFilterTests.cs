/*
 * Checks each chat filter in turn: with only its box on, the line of every row is sent, and all
 * but that box's own lines must reach the chat window, which the host writes as "[colour] text"
 * for each line no handler ate.
 */
using Xunit;

namespace Combater2.Tests
{
    public class ChatFilterTests
    {
        // each filter's box, and a line of its colour that it eats; "" eats nothing
        static readonly object[][] Filters =
        {
            new object[] { "chkFilterMagicWords", 17, "You say, \"Zojak Quafeth\"" },
            new object[] { "chkYouCast", 7, "You cast Strength Self I on yourself" },
            new object[] { "chkFilterSpellExpired", 7, "Strength Self I has expired." },
            new object[] { "chkFilterResists", 7, "You resist the spell cast by the drudge" },
            new object[] { "chkFilterBotChat", 2, "Bot says, \"-b- hello\"" },
            new object[] { "chkFilterTradeBotSpam", 2, "Trader says, \"-t- WTS peas\"" },
            new object[] { "chkFilter0Damage", 21, "You hit the drudge for 0 points of damage." },
            new object[] { "", 21, "You hit the drudge for 20 points of damage." },
            new object[] { "chkFilterSelfEvades", 21, "You evaded the drudge!" },
            new object[] { "chkFilterRecalls", 23, "Bob is recalling to the lifestone." },
            new object[] { "chkFilterRecalls", 23, "Bob is going to the Mansion." },
        };

        [Fact]
        public void EachFilterEatsItsLinesOnlyWhenItsOptionIsOn()
        {
            Plugin plugin = new Plugin();
            foreach (object[] on in Filters)
            {
                // The row with no box is only ever a line that must be shown, never the filter
                // under test.
                if ((string)on[0] == "") { continue; }
                string shown = "";
                foreach (object[] filter in Filters)
                {
                    // The casts to object make these reference comparisons; the literals are
                    // interned, so both chkFilterRecalls rows name the same box, which is set on
                    // twice and has both recall lines expected eaten.
                    if ((string)filter[0] != "") { plugin.Set((string)filter[0], filter[0] == on[0]); }
                    if (filter[0] != on[0]) { shown += "[" + filter[1] + "] " + filter[2] + "\n"; }
                }
                plugin.Read();
                foreach (object[] filter in Filters)
                    { plugin.Decal.Chat((int)filter[1], (string)filter[2]); }
                // The box name leads both sides so that a failed comparison shows which filter it
                // was.
                Assert.Equal(on[0] + ":\n" + shown, on[0] + ":\n" + plugin.Read());
            }
        }
    }
}
