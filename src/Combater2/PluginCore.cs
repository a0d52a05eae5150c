/*
 * Filters and rewrites game chat, and keeps track of spell components, all inside one Decal plugin
 * class. Startup creates the settings object, hooks chat, experience and echo events, builds the
 * component table and split timer, then copies saved settings into the option fields and view
 * controls. After that, each control event or /c2 command changes a field and calls SaveSettings,
 * which writes every setting back. PluginCore_ChatBoxMessage is the main path: it hides lines
 * according to the options, and it hands component-consumption lines to ResolveBurnedComps, which
 * sets per-component counts and then drives the burn summary, the pea queue, the low-stock warning
 * and the stock report. Peas queued in PeasToSplit are split one at a time by the timer, and a
 * matching chat line removes the head of the queue, while the echo and experience handlers share
 * KILL_MESSAGE and NewXP with the chat handler to append XP figures to kill lines.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Decal.Adapter;
using Decal.Adapter.Wrappers;
using Decal.Interop.Net;
using Decal.Interop.Filters;

namespace Combater2
{
    [View("Combater2.ViewXML.mainView.xml")]
    [WireUpControlEvents]
    public partial class PluginCore : PluginBase
    {
        #region Reference Controls
        // Reference Controls
        [ControlReference("chkFilterMagicWords")]
        private CheckBoxWrapper chkFilterMagicWords;

        [ControlReference("chkYouCast")]
        private CheckBoxWrapper chkYouCast;

        [ControlReference("chkFilterCompBurn")]
        private CheckBoxWrapper chkFilterCompBurn;

        [ControlReference("chkCompsLeft")]
        private CheckBoxWrapper chkCompsLeft;

        [ControlReference("chkLowCompWarning")]
        private CheckBoxWrapper chkLowCompWarning;

        [ControlReference("chkSplitPeas")]
        private CheckBoxWrapper chkSplitPeas;

        [ControlReference("chkFilter0Damage")]
        private CheckBoxWrapper chkFilter0Damage;

        [ControlReference("chkFilterSelfEvades")]
        private CheckBoxWrapper chkFilterSelfEvades;

        [ControlReference("chkFilterRecalls")]
        private CheckBoxWrapper chkFilterRecalls;

        [ControlReference("chkFilterResists")]
        private CheckBoxWrapper chkFilterResists;

        [ControlReference("chkFilterBotChat")]
        private CheckBoxWrapper chkFilterBotChat;

        [ControlReference("chkAFKReply")]
        private CheckBoxWrapper chkAFKReply;

        [ControlReference("chkFilterSpellExpired")] 
        private CheckBoxWrapper chkFilterSpellExpired;

        /// <summary>
        /// Paired with chkFilterCompBurn: each of their change handlers clears the other's option
        /// when that option is on, so a click on one box turns the other feature off.
        /// </summary>
        [ControlReference("chkNewCompBurnMessage")]
        private CheckBoxWrapper chkNewCompBurnMessage;

        [ControlReference("txtAFKMessage")]
        private TextBoxWrapper txtAFKMessage;

        /// <summary>
        /// The two threshold boxes are only read when editing ends, in SplittingThresholdEnd and
        /// LowCompThresholdEnd, or rewritten by the /c2 splitlevel and complevel commands; the
        /// fields, not the box text, are what the component code compares against.
        /// </summary>
        [ControlReference("txtSplittingThreshold")]
        private TextBoxWrapper txtSplittingThreshold;

        [ControlReference("txtLowCompThreshold")]
        private TextBoxWrapper txtLowCompThreshold;

        [ControlReference("chkExpOnKillMessages")]
        private CheckBoxWrapper chkExpOnKillMessages;

        [ControlReference("chkFilterTradeBotSpam")]
        private CheckBoxWrapper chkFilterTradeBotSpam;

        [ControlReference("chkExpLeftToLevel")]
        private CheckBoxWrapper chkExpLeftToLevel;

        #endregion Reference Controls

        #region Variables
        // Variables
        internal System.Windows.Forms.Timer PeaSplittingTimer;

        /// <summary>
        /// One switch per option, each mirroring a checkbox and a saved setting. The chat handler
        /// reads them on every line, LoadSettings fills them at start, and SaveSettings writes all
        /// of them back at once, so a change to any one persists the full set.
        /// </summary>
        internal bool MAGIC_WORDS,
                    YOU_CAST,
                    COMP_BURN,
                    COMPS_LEFT,
                    LOW_COMP_WARNING,
                    SPLIT_PEAS,
                    ZERO_DAMAGE,
                    SELF_EVADE,
                    RECALLS,
                    RESISTS,
                    AFK_REPLY,
                    BOT_CHAT,
                    SPELL_EXPIRED,
                    NEW_COMP_BURN_MESSAGE,
                    APPEND_XP_ON_KILL_MESSAGES,
                    TRADE_BOT,
                    XP_TO_LEVEL;

        /// <summary>
        /// SPLITTING_TOOL holds the inventory GUID of the splitting tool, with 0 meaning none was
        /// found. KILL_MESSAGE is a one-shot flag: EF_EchoServer sets it to 1 and the next color-0
        /// chat line reads it and resets it to 0. COMP_LEVEL and SPLIT_THRESHOLD are inclusive
        /// stock limits that start at 10 and fall back to 10 on bad input.
        /// </summary>
        internal int SPLITTING_TOOL,
                    KILL_MESSAGE,
                    COMP_LEVEL = 10,
                    SPLIT_THRESHOLD = 10;

        /// <summary>
        /// Component table built by InitSpellComps. Each entry pairs a component name with its pea
        /// name and holds the count burned by the most recent cast, which ResolveBurnedComps
        /// overwrites on every consumption line.
        /// </summary>
        internal List<SpellComponents> SpellComps;

        /// <summary>
        /// Queue of peas waiting to be split. Only the head is acted on, by PeaSplittingTimer_Tick,
        /// and it leaves the queue only when the chat handler sees the split line for it;
        /// AddPeasToSplit keeps at most one entry per pea name.
        /// </summary>
        internal List<Peas> PeasToSplit;

        /// <summary>
        /// Decal echo filter taken from Core in initEchoFilter; EF_EchoServer is attached to its
        /// EchoServer event there, and DestroyEchoFilter clears this reference at shutdown.
        /// </summary>
        private Decal.Interop.Filters.EchoFilter2 EF;

        /// <summary>
        /// Latest experience amount recorded by CharacterFilter_ChangeExperience. Each change
        /// replaces it rather than adding to it, and it is read back through XPChange when a kill
        /// line is rewritten.
        /// </summary>
        private int NewXP;

        /// <summary>
        /// Settings store, created first in Startup because LoadSettings and every SaveSettings
        /// call read or write it; Shutdown clears it only after the final save.
        /// </summary>
        internal Combater2.Properties.Settings mSettings;

        /// <summary>
        /// Reply text sent to tells while AFK_REPLY is on; this default holds only until
        /// LoadSettings copies the saved AFKMessage over it.
        /// </summary>
        internal string AFK_MESSAGE = "I am currently AFK";

        #endregion Variables

        #region Control Events
        // Control Events
        [ControlEvent("txtLowCompThreshold", "End")]
        private void LowCompThresholdEnd(object sender, TextBoxEndEventArgs e)
        {
            // Runs when editing of the low-comp box ends. Every outcome reaches SaveSettings
            // below, so the parsed value or the reset value is persisted at once.
            try
            {
                // The three tests are the same non-empty check. Whitespace-only text passes them,
                // trims to nothing and makes int.Parse throw, so it ends in the catch branch with
                // the same reset to 10; text such as "12a" or a number beyond the int range does
                // too. A negative value such as "-5" parses and is kept.
                if (txtLowCompThreshold.Text.Length > 0 &&
                    txtLowCompThreshold.Text != string.Empty &&
                    txtLowCompThreshold.Text != "")
                {
                    COMP_LEVEL = int.Parse(txtLowCompThreshold.Text.Trim());
                    WriteToChat("The low comp warning threshold has been set to: " + COMP_LEVEL.ToString());
                }
                else
                {
                    // Empty text resets both the field and the box to 10, so what the user sees
                    // stays equal to what CheckLowComps compares against.
                    WriteToChat("You did not enter a valid amount for the low comp warning threshold.  Defaulting back to 10");
                    txtLowCompThreshold.Text = "10";
                    COMP_LEVEL = 10;
                }
            }
            catch (Exception ex)
            {
                // Parse failures are logged to the error file before the reset, so a typo leaves a
                // log entry as well as the chat notice.
                LogError(errorLogFile, ex);
                WriteToChat("You did not enter a valid amount for the low comp warning threshold.  Defaulting back to 10");
                txtLowCompThreshold.Text = "10";
                COMP_LEVEL = 10;
            }
            SaveSettings();
        }

        [ControlEvent("txtSplittingThreshold", "End")]
        private void SplittingThresholdEnd(object sender, TextBoxEndEventArgs e)
        {
            // Same parse-or-reset-to-10 rules as LowCompThresholdEnd, applied to SPLIT_THRESHOLD.
            // AddPeasToSplit compares stock against it inclusively: with a threshold of 10, a
            // component with exactly 10 left still queues its pea.
            try
            {
                if (txtSplittingThreshold.Text.Length > 0 &&
                    txtSplittingThreshold.Text != string.Empty &&
                    txtSplittingThreshold.Text != "")
                {
                    SPLIT_THRESHOLD = int.Parse(txtSplittingThreshold.Text.Trim());
                    WriteToChat("The pea splitting threshold has been set to: " + SPLIT_THRESHOLD.ToString());
                }
                else
                {
                    WriteToChat("You did not enter a valid amount for the spliting threshold.  Defaulting back to 10");
                    txtSplittingThreshold.Text = "10";
                    SPLIT_THRESHOLD = 10;
                }
            }
            catch (Exception ex)
            {
                LogError(errorLogFile, ex);
                WriteToChat("You did not enter a valid number for the spliting threshold.  Defaulting back to 10");
                txtSplittingThreshold.Text = "10";
                SPLIT_THRESHOLD = 10;
            }
            SaveSettings();
        }

        [ControlEvent("chkFilterMagicWords", "Change")]
        private void onCheckFilterMagicWords(object sender, CheckBoxChangeEventArgs e)
        {
            // Every checkbox handler has this shape: copy Checked into the matching flag, log any
            // exception, then save all settings. The flag takes effect on the next chat line,
            // because PluginCore_ChatBoxMessage reads the flags live.
            try
            {
                MAGIC_WORDS = chkFilterMagicWords.Checked;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            SaveSettings();
        }

        [ControlEvent("chkYouCast", "Change")]
        private void onCheckYouCast(object sender, CheckBoxChangeEventArgs e)
        {
            try
            {
                YOU_CAST = chkYouCast.Checked;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            SaveSettings();
        }

        [ControlEvent("chkFilterCompBurn", "Change")]
        private void onCheckFilterCompBurn(object sender, CheckBoxChangeEventArgs e)
        {
            try
            {
                // Ticking the burn filter while the replacement burn message is on also switches
                // off the replacement message, the comps-left report and the low-comp warning, and
                // unticks their boxes. All three of those options depend on the burn line being
                // parsed, which this option hides.
                if (chkFilterCompBurn.Checked && NEW_COMP_BURN_MESSAGE)
                {
                    NEW_COMP_BURN_MESSAGE = false;
                    chkNewCompBurnMessage.Checked = NEW_COMP_BURN_MESSAGE;
                    COMPS_LEFT = false;
                    chkCompsLeft.Checked = COMPS_LEFT;
                    LOW_COMP_WARNING = false;
                    chkLowCompWarning.Checked = LOW_COMP_WARNING;
                }
                // The flag follows the box in both directions; unticking it changes only this flag
                // and restores none of the options cleared above.
                COMP_BURN = chkFilterCompBurn.Checked;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            SaveSettings();
        }

        [ControlEvent("chkCompsLeft", "Change")]
        private void onCheckCompsLeft(object sender, CheckBoxChangeEventArgs e)
        {
            try
            {
                COMPS_LEFT = chkCompsLeft.Checked;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            SaveSettings();
        }

        [ControlEvent("chkLowCompWarning", "Change")]
        private void onCheckLowCompWarning(object sender, CheckBoxChangeEventArgs e)
        {
            try
            {
                LOW_COMP_WARNING = chkLowCompWarning.Checked;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            SaveSettings();
        }

        [ControlEvent("chkSplitPeas", "Change")]
        private void onCheckSplitPeas(object sender, CheckBoxChangeEventArgs e)
        {
            try
            {
                // The tool is looked up on every change, including when the box is unticked, so
                // SPLITTING_TOOL is refreshed here. With no tool found, the option is forced off
                // and the box unticked whatever the user chose.
                SPLITTING_TOOL = GetSplittingTool();
                if (SPLITTING_TOOL == 0)
                {
                    WriteToChat("You do not have a splitting tool in your inventory.  Splitting is now disabled.");
                    SPLIT_PEAS = false;
                    chkSplitPeas.Checked = SPLIT_PEAS;
                }
                else
                {
                    SPLIT_PEAS = chkSplitPeas.Checked;
                }
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            SaveSettings();
        }

        [ControlEvent("chkFilter0Damage", "Change")]
        private void onCheckFilter0Damage(object sender, CheckBoxChangeEventArgs e)
        {
            try
            {
                ZERO_DAMAGE = chkFilter0Damage.Checked;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            SaveSettings();
        }

        [ControlEvent("chkFilterSelfEvades", "Change")]
        private void onCheckFilterSelfEvades(object sender, CheckBoxChangeEventArgs e)
        {
            try
            {
                SELF_EVADE = chkFilterSelfEvades.Checked;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            SaveSettings();
        }

        [ControlEvent("chkFilterRecalls", "Change")]
        private void onCheckFilterRecalls(object sender, CheckBoxChangeEventArgs e)
        {
            try
            {
                // Read only by the recall branch of the chat handler, which hides lines containing
                // " is recalling " or " is going to".
                RECALLS = chkFilterRecalls.Checked;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            SaveSettings();
        }

        [ControlEvent("chkFilterResists", "Change")]
        private void onCheckFilterResists(object sender, CheckBoxChangeEventArgs e)
        {
            try
            {
                // Read only by the magic-channel branch, where it hides lines containing "You
                // resist the spell cast by".
                RESISTS = chkFilterResists.Checked;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            SaveSettings();
        }

        [ControlEvent("chkAFKReply", "Change")]
        private void onCheckAFKReply(object sender, CheckBoxChangeEventArgs e)
        {
            try
            {
                // Only stores the switch; the reply itself is sent from the tell branch of
                // PluginCore_ChatBoxMessage for each incoming tell while this is on.
                AFK_REPLY = chkAFKReply.Checked;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            SaveSettings();
        }

        [ControlEvent("txtAFKMessage", "End")]
        private void onAFKMessageEnd(object sender, TextBoxEndEventArgs e)
        {
            try
            {
                // The trimmed box text becomes the reply. An empty box leaves "/r " alone to be
                // sent on the next tell.
                AFK_MESSAGE = txtAFKMessage.Text.Trim();
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            SaveSettings();
        }

        [ControlEvent("chkFilterBotChat", "Change")]
        private void onCheckFilterBotChat(object sender, CheckBoxChangeEventArgs e)
        {
            try
            {
                // Works together with the trade-bot switch in the general-channel branch: either
                // one can hide a line, matching "-b-" and "-t-" respectively.
                BOT_CHAT = chkFilterBotChat.Checked;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            SaveSettings();
        }

        [ControlEvent("chkFilterSpellExpired", "Change")]
        private void onCheckFilterSpellExpired(object sender, CheckBoxChangeEventArgs e)
        {
            try
            {
                SPELL_EXPIRED = chkFilterSpellExpired.Checked;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            SaveSettings();
        }

        [ControlEvent("chkNewCompBurnMessage", "Change")]
        private void onCheckNewCompBurnMessage(object sender, CheckBoxChangeEventArgs e)
        {
            try
            {
                // Any change to this box, ticking or unticking, clears the burn filter if it is
                // on, so the two never stay on together after a click here.
                if (COMP_BURN)
                {
                    COMP_BURN = false;
                    chkFilterCompBurn.Checked = false;
                }
                NEW_COMP_BURN_MESSAGE = chkNewCompBurnMessage.Checked;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            SaveSettings();
        }

        [ControlEvent("chkExpOnKillMessages", "Change")]
        private void onCheckKillXP(object sender, CheckBoxChangeEventArgs e)
        {
            try
            {
                // Takes effect only when the echo handler has set KILL_MESSAGE for a kill. It also
                // gates whether CharacterFilter_ChangeExperience records NewXP, so the XP figure
                // is captured only while this or XP_TO_LEVEL is on.
                APPEND_XP_ON_KILL_MESSAGES = chkExpOnKillMessages.Checked;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            SaveSettings();
        }

        [ControlEvent("chkExpLeftToLevel", "Change")]
        private void onCheckExpLeftToLevel(object sender, CheckBoxChangeEventArgs e)
        {
            try
            {
                // Adds a second kill line with the XP still needed for the next level. Like the
                // option above, it fires only on the color-0 line that follows a KILL_MESSAGE of
                // 1.
                XP_TO_LEVEL = chkExpLeftToLevel.Checked;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            SaveSettings();
        }

        [ControlEvent("chkFilterTradeBotSpam", "Change")]
        private void onCheckFilterTradeBotSpam(object sender, CheckBoxChangeEventArgs e)
        {
            try
            {
                // Read only in the general-channel branch, where it hides lines containing "-t-".
                TRADE_BOT = chkFilterTradeBotSpam.Checked;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            SaveSettings();
        }

        #endregion Control Events

        #region Variable Initialization
        // Init variables
        internal void InitVariables()
        {
            try
            {
                // Startup calls this after hooking chat and experience events and before loading
                // settings. It creates the pea queue, the timer and the component table that the
                // chat path and ResolveBurnedComps rely on.
                PeasToSplit = new System.Collections.Generic.List<Peas>();
                PeaSplittingTimer = new System.Windows.Forms.Timer();
                // The interval is in milliseconds, so the timer ticks every 10 seconds. It is not
                // started here; AddPeasToSplit starts it when it queues a pea.
                PeaSplittingTimer.Interval = 10000;
                PeaSplittingTimer.Tick += new EventHandler(PeaSplittingTimer_Tick);
                // Builds the component table last, inside the same try, so an exception above
                // would skip it and leave SpellComps unset.
                InitSpellComps();
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }

        private void PeaSplittingTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // SPLITTING_TOOL is the GUID found by GetSplittingTool, with 0 meaning none. A
                // zero here shuts splitting down in the else branch instead of trying to apply
                // anything.
                if (SPLITTING_TOOL != 0)
                {
                    // Only the head entry is checked. Its name must be non-empty for a split to be
                    // tried; otherwise the queue counts as empty and the timer stops until
                    // AddPeasToSplit starts it again.
                    if (PeasToSplit.Count > 0 &&
                        PeasToSplit[0] != null &&
                        PeasToSplit[0].PeaName != string.Empty &&
                        PeasToSplit[0].PeaName != "")
                    {
                        // When not in peace mode, this tick only asks for peace mode and returns;
                        // the split is tried again on the next tick, 10 seconds later.
                        if (Host.Actions.CombatMode != Decal.Adapter.Wrappers.CombatState.Peace)
                        {
                            Host.Actions.SetCombatMode(Decal.Adapter.Wrappers.CombatState.Peace);
                            WriteError("You must be in peace mode to split peas.  Attempting to enter peace mode...");
                        }
                        else
                        {
                            // Applies the tool to the head pea without dequeuing it. The same pea
                            // is applied again on each tick until the chat handler sees the split
                            // line and removes it. The GUID used was captured when the pea was
                            // queued.
                            SplitPea(PeasToSplit[0].PeaID);
                        }
                    }
                    else
                    {
                        // Stopping here is what ends the timer's run; AddPeasToSplit restarts it
                        // only if it is not already enabled.
                        WriteToChat("There are no peas in the list to split.  Stopping pea splitting timer.");
                        PeaSplittingTimer.Stop();
                    }
                }
                else
                {
                    // Disables the feature, unticks its box and persists that state before
                    // stopping, so the option also stays off after a restart.
                    WriteError("You do not have a splitting tool in your inventory, pea splitting is now disabled.");
                    chkSplitPeas.Checked = false;
                    SPLIT_PEAS = false;
                    SaveSettings();
                    PeaSplittingTimer.Stop();
                }
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }
        #endregion Variable Initialization

        #region Variable Destructor
        // Destroy variables
        internal void DestroyVariables()
        {
            try
            {
                // Stopped before the reference is dropped so no further tick runs after the pea
                // and component state are cleared.
                PeaSplittingTimer.Stop();
                PeaSplittingTimer = null;
                SpellComps = null;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }
        #endregion Variable Destructor

        #region Spell Component Handling
        // Init spell components list
        internal void InitSpellComps()
        {
            try
            {
                // Builds the fixed table of 65 entries with every burn count at zero. The order of
                // entries fixes the order in which WriteNewCompBurnMessage lists components and in
                // which AddPeasToSplit queues peas.
                int burnCount = 0;
                SpellComps = new List<SpellComponents>();
                SpellComponents comp = new SpellComponents();
                comp.ComponentName = "Lead Scarab";
                comp.PeaName = "Lead Pea";
                comp.CompBurnCount = burnCount;
                SpellComps.Add(comp);
                SpellComponents comp2 = new SpellComponents();
                comp2.ComponentName = "Iron Scarab";
                comp2.PeaName = "Iron Pea";
                comp2.CompBurnCount = burnCount;
                SpellComps.Add(comp2);
                SpellComponents comp3 = new SpellComponents();
                comp3.ComponentName = "Copper Scarab";
                comp3.PeaName = "Copper Pea";
                comp3.CompBurnCount = burnCount;
                SpellComps.Add(comp3);
                SpellComponents comp4 = new SpellComponents();
                comp4.ComponentName = "Silver Scarab";
                comp4.PeaName = "Silver Pea";
                comp4.CompBurnCount = burnCount;
                SpellComps.Add(comp4);
                SpellComponents comp5 = new SpellComponents();
                comp5.ComponentName = "Gold Scarab";
                comp5.PeaName = "Gold Pea";
                comp5.CompBurnCount = burnCount;
                SpellComps.Add(comp5);
                SpellComponents comp6 = new SpellComponents();
                comp6.ComponentName = "Pyreal Scarab";
                comp6.PeaName = "Pyreal Pea";
                comp6.CompBurnCount = burnCount;
                SpellComps.Add(comp6);
                SpellComponents comp7 = new SpellComponents();
                comp7.ComponentName = "Platinum Scarab";
                // Platinum Scarab, Diamond Scarab and Prismatic Taper are the three entries with
                // no pea name.
                comp7.PeaName = "";
                comp7.CompBurnCount = burnCount;
                SpellComps.Add(comp7);
                SpellComponents comp8 = new SpellComponents();
                comp8.ComponentName = "Diamond Scarab";
                comp8.PeaName = "";
                comp8.CompBurnCount = burnCount;
                SpellComps.Add(comp8);
                SpellComponents comp9 = new SpellComponents();
                comp9.ComponentName = "Amaranth";
                comp9.PeaName = "Amaranth Pea";
                comp9.CompBurnCount = burnCount;
                SpellComps.Add(comp9);
                SpellComponents comp10 = new SpellComponents();
                comp10.ComponentName = "Bistort";
                comp10.PeaName = "Bistort Pea";
                comp10.CompBurnCount = burnCount;
                SpellComps.Add(comp10);
                SpellComponents comp11 = new SpellComponents();
                comp11.ComponentName = "Comfrey";
                comp11.PeaName = "Comfrey Pea";
                comp11.CompBurnCount = burnCount;
                SpellComps.Add(comp11);
                SpellComponents comp12 = new SpellComponents();
                comp12.ComponentName = "Damiana";
                comp12.PeaName = "Damiana Pea";
                comp12.CompBurnCount = burnCount;
                SpellComps.Add(comp12);
                SpellComponents comp13 = new SpellComponents();
                comp13.ComponentName = "Dragonsblood";
                comp13.PeaName = "Dragonsblood Pea";
                comp13.CompBurnCount = burnCount;
                SpellComps.Add(comp13);
                SpellComponents comp14 = new SpellComponents();
                comp14.ComponentName = "Eyebright";
                comp14.PeaName = "Eyebright Pea";
                comp14.CompBurnCount = burnCount;
                SpellComps.Add(comp14);
                SpellComponents comp15 = new SpellComponents();
                comp15.ComponentName = "Frankincense";
                comp15.PeaName = "Frankincense Pea";
                comp15.CompBurnCount = burnCount;
                SpellComps.Add(comp15);
                SpellComponents comp16 = new SpellComponents();
                comp16.ComponentName = "Ginsing";
                comp16.PeaName = "Ginsing Pea";
                comp16.CompBurnCount = burnCount;
                SpellComps.Add(comp16);
                SpellComponents comp17 = new SpellComponents();
                comp17.ComponentName = "Hawthorne";
                comp17.PeaName = "Hawthorne Pea";
                comp17.CompBurnCount = burnCount;
                SpellComps.Add(comp17);
                SpellComponents comp18 = new SpellComponents();
                comp18.ComponentName = "Henbane";
                comp18.PeaName = "Henbane Pea";
                comp18.CompBurnCount = burnCount;
                SpellComps.Add(comp18);
                SpellComponents comp19 = new SpellComponents();
                comp19.ComponentName = "Hyssop";
                comp19.PeaName = "Hyssop Pea";
                comp19.CompBurnCount = burnCount;
                SpellComps.Add(comp19);
                SpellComponents comp20 = new SpellComponents();
                comp20.ComponentName = "Mandrake";
                comp20.PeaName = "Mandrake Pea";
                comp20.CompBurnCount = burnCount;
                SpellComps.Add(comp20);
                SpellComponents comp21 = new SpellComponents();
                comp21.ComponentName = "Mugwort";
                comp21.PeaName = "Mugwort Pea";
                comp21.CompBurnCount = burnCount;
                SpellComps.Add(comp21);
                SpellComponents comp22 = new SpellComponents();
                comp22.ComponentName = "Myrrh";
                comp22.PeaName = "Myrrh Pea";
                comp22.CompBurnCount = burnCount;
                SpellComps.Add(comp22);
                SpellComponents comp23 = new SpellComponents();
                comp23.ComponentName = "Saffron";
                comp23.PeaName = "Saffron Pea";
                comp23.CompBurnCount = burnCount;
                SpellComps.Add(comp23);
                SpellComponents comp24 = new SpellComponents();
                comp24.ComponentName = "Vervain";
                comp24.PeaName = "Vervain Pea";
                comp24.CompBurnCount = burnCount;
                SpellComps.Add(comp24);
                SpellComponents comp25 = new SpellComponents();
                comp25.ComponentName = "Wormwood";
                comp25.PeaName = "Wormwood Pea";
                comp25.CompBurnCount = burnCount;
                SpellComps.Add(comp25);
                SpellComponents comp26 = new SpellComponents();
                comp26.ComponentName = "Yarrow";
                comp26.PeaName = "Yarrow Pea";
                comp26.CompBurnCount = burnCount;
                SpellComps.Add(comp26);
                SpellComponents comp27 = new SpellComponents();
                comp27.ComponentName = "Powdered Agate";
                comp27.PeaName = "Powdered Agate Pea";
                comp27.CompBurnCount = burnCount;
                SpellComps.Add(comp27);
                SpellComponents comp28 = new SpellComponents();
                comp28.ComponentName = "Powdered Amber";
                comp28.PeaName = "Powdered Amber Pea";
                comp28.CompBurnCount = burnCount;
                SpellComps.Add(comp28);
                SpellComponents comp29 = new SpellComponents();
                comp29.ComponentName = "Powdered Azurite";
                comp29.PeaName = "Powdered Azurite Pea";
                comp29.CompBurnCount = burnCount;
                SpellComps.Add(comp29);
                SpellComponents comp30 = new SpellComponents();
                comp30.ComponentName = "Powdered Bloodstone";
                comp30.PeaName = "Powdered Bloodstone Pea";
                comp30.CompBurnCount = burnCount;
                SpellComps.Add(comp30);
                SpellComponents comp31 = new SpellComponents();
                comp31.ComponentName = "Powdered Carnelian";
                comp31.PeaName = "Powdered Carnelian Pea";
                comp31.CompBurnCount = burnCount;
                SpellComps.Add(comp31);
                SpellComponents comp32 = new SpellComponents();
                comp32.ComponentName = "Powdered Hematite";
                comp32.PeaName = "Powdered Hematite Pea";
                comp32.CompBurnCount = burnCount;
                SpellComps.Add(comp32);
                SpellComponents comp33 = new SpellComponents();
                comp33.ComponentName = "Powdered Lapis Lazuli";
                comp33.PeaName = "Powdered Lapis Lazuli Pea";
                comp33.CompBurnCount = burnCount;
                SpellComps.Add(comp33);
                SpellComponents comp34 = new SpellComponents();
                comp34.ComponentName = "Powdered Malachite";
                comp34.PeaName = "Powdered Malachite Pea";
                comp34.CompBurnCount = burnCount;
                SpellComps.Add(comp34);
                SpellComponents comp35 = new SpellComponents();
                comp35.ComponentName = "Powdered Moonstone";
                comp35.PeaName = "Powdered Moonstone Pea";
                comp35.CompBurnCount = burnCount;
                SpellComps.Add(comp35);
                SpellComponents comp36 = new SpellComponents();
                comp36.ComponentName = "Powdered Onyx";
                comp36.PeaName = "Powdered Onyx Pea";
                comp36.CompBurnCount = burnCount;
                SpellComps.Add(comp36);
                SpellComponents comp37 = new SpellComponents();
                comp37.ComponentName = "Powdered Quartz";
                comp37.PeaName = "Powdered Quartz Pea";
                comp37.CompBurnCount = burnCount;
                SpellComps.Add(comp37);
                SpellComponents comp38 = new SpellComponents();
                comp38.ComponentName = "Powdered Turquoise";
                comp38.PeaName = "Powdered Turquoise Pea";
                comp38.CompBurnCount = burnCount;
                SpellComps.Add(comp38);
                SpellComponents comp39 = new SpellComponents();
                comp39.ComponentName = "Alder Talisman";
                comp39.PeaName = "Alder Pea";
                comp39.CompBurnCount = burnCount;
                SpellComps.Add(comp39);
                SpellComponents comp40 = new SpellComponents();
                comp40.ComponentName = "Ashwood Talisman";
                comp40.PeaName = "Ashwood Pea";
                comp40.CompBurnCount = burnCount;
                SpellComps.Add(comp40);
                SpellComponents comp41 = new SpellComponents();
                comp41.ComponentName = "Birch Talisman";
                comp41.PeaName = "Birch Pea";
                comp41.CompBurnCount = burnCount;
                SpellComps.Add(comp41);
                SpellComponents comp42 = new SpellComponents();
                comp42.ComponentName = "Blackthorn Talisman";
                comp42.PeaName = "Blackthorn Pea";
                comp42.CompBurnCount = burnCount;
                SpellComps.Add(comp42);
                SpellComponents comp43 = new SpellComponents();
                comp43.ComponentName = "Cedar Talisman";
                comp43.PeaName = "Cedar Pea";
                comp43.CompBurnCount = burnCount;
                SpellComps.Add(comp43);
                SpellComponents comp44 = new SpellComponents();
                comp44.ComponentName = "Ebony Talisman";
                comp44.PeaName = "Ebony Pea";
                comp44.CompBurnCount = burnCount;
                SpellComps.Add(comp44);
                SpellComponents comp45 = new SpellComponents();
                comp45.ComponentName = "Elder Talisman";
                comp45.PeaName = "Elder Pea";
                comp45.CompBurnCount = burnCount;
                SpellComps.Add(comp45);
                SpellComponents comp46 = new SpellComponents();
                comp46.ComponentName = "Hazel Talisman";
                comp46.PeaName = "Hazel Pea";
                comp46.CompBurnCount = burnCount;
                SpellComps.Add(comp46);
                SpellComponents comp47 = new SpellComponents();
                comp47.ComponentName = "Hemlock Talisman";
                comp47.PeaName = "Hemlock Pea";
                comp47.CompBurnCount = burnCount;
                SpellComps.Add(comp47);
                SpellComponents comp48 = new SpellComponents();
                comp48.ComponentName = "Oak Talisman";
                comp48.PeaName = "Oak Pea";
                comp48.CompBurnCount = burnCount;
                SpellComps.Add(comp48);
                SpellComponents comp49 = new SpellComponents();
                comp49.ComponentName = "Poplar Talisman";
                comp49.PeaName = "Poplar Pea";
                comp49.CompBurnCount = burnCount;
                SpellComps.Add(comp49);
                SpellComponents comp50 = new SpellComponents();
                comp50.ComponentName = "Rowan Talisman";
                comp50.PeaName = "Rowan Pea";
                comp50.CompBurnCount = burnCount;
                SpellComps.Add(comp50);
                SpellComponents comp51 = new SpellComponents();
                comp51.ComponentName = "Willow Talisman";
                comp51.PeaName = "Willow Pea";
                comp51.CompBurnCount = burnCount;
                SpellComps.Add(comp51);
                SpellComponents comp52 = new SpellComponents();
                comp52.ComponentName = "Yew Talisman";
                comp52.PeaName = "Yew Pea";
                comp52.CompBurnCount = burnCount;
                SpellComps.Add(comp52);
                SpellComponents comp53 = new SpellComponents();
                comp53.ComponentName = "Grey Taper";
                comp53.PeaName = "Grey Pea";
                comp53.CompBurnCount = burnCount;
                SpellComps.Add(comp53);
                SpellComponents comp54 = new SpellComponents();
                comp54.ComponentName = "White Taper";
                comp54.PeaName = "White Pea";
                comp54.CompBurnCount = burnCount;
                SpellComps.Add(comp54);
                SpellComponents comp55 = new SpellComponents();
                comp55.ComponentName = "Brown Taper";
                comp55.PeaName = "Brown Pea";
                comp55.CompBurnCount = burnCount;
                SpellComps.Add(comp55);
                SpellComponents comp56 = new SpellComponents();
                comp56.ComponentName = "Violet Taper";
                comp56.PeaName = "Violet Pea";
                comp56.CompBurnCount = burnCount;
                SpellComps.Add(comp56);
                SpellComponents comp57 = new SpellComponents();
                comp57.ComponentName = "Indigo Taper";
                comp57.PeaName = "Indigo Pea";
                comp57.CompBurnCount = burnCount;
                SpellComps.Add(comp57);
                SpellComponents comp58 = new SpellComponents();
                comp58.ComponentName = "Blue Taper";
                comp58.PeaName = "Blue Pea";
                comp58.CompBurnCount = burnCount;
                SpellComps.Add(comp58);
                SpellComponents comp59 = new SpellComponents();
                comp59.ComponentName = "Turquoise Taper";
                comp59.PeaName = "Turquoise Pea";
                comp59.CompBurnCount = burnCount;
                SpellComps.Add(comp59);
                SpellComponents comp60 = new SpellComponents();
                comp60.ComponentName = "Green Taper";
                comp60.PeaName = "Green Pea";
                comp60.CompBurnCount = burnCount;
                SpellComps.Add(comp60);
                SpellComponents comp61 = new SpellComponents();
                comp61.ComponentName = "Yellow Taper";
                comp61.PeaName = "Yellow Pea";
                comp61.CompBurnCount = burnCount;
                SpellComps.Add(comp61);
                SpellComponents comp62 = new SpellComponents();
                comp62.ComponentName = "Orange Taper";
                comp62.PeaName = "Orange Pea";
                comp62.CompBurnCount = burnCount;
                SpellComps.Add(comp62);
                SpellComponents comp63 = new SpellComponents();
                comp63.ComponentName = "Pink Taper";
                comp63.PeaName = "Pink Pea";
                comp63.CompBurnCount = burnCount;
                SpellComps.Add(comp63);
                SpellComponents comp64 = new SpellComponents();
                comp64.ComponentName = "Red Taper";
                comp64.PeaName = "Red Pea";
                comp64.CompBurnCount = burnCount;
                SpellComps.Add(comp64);
                SpellComponents comp65 = new SpellComponents();
                comp65.ComponentName = "Prismatic Taper";
                comp65.PeaName = "";
                comp65.CompBurnCount = burnCount;
                SpellComps.Add(comp65);
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }
        // Work through burn count
        internal void ResolveBurnedComps(List<string> burned)
        {
            try
            {
                // Each entry's count is replaced by the number of list elements containing its
                // name; every entry InitSpellComps adds has a case below, so a call rewrites all
                // counts and clears the previous cast's values. Example: burned = ["Lead Scarab",
                // "Hyssop", "Hyssop"] gives Lead Scarab 1, Hyssop 2 and 0 for every other entry.
                for (int x = 0; x <= SpellComps.Count - 1; x++)
                {
                    switch (SpellComps[x].ComponentName)
                    {
                        case "Lead Scarab":
                            // FindAll counts elements, not quantities written inside them: one
                            // element that mentions a component counts once, whatever number
                            // precedes the name.
                            SpellComps[x].CompBurnCount = burned.FindAll(containsLeadScarab).Count;
                            break;
                        case "Iron Scarab":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsIronScarab).Count;
                            break;
                        case "Copper Scarab":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsCopperScarab).Count;
                            break;
                        case "Silver Scarab":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsSilverScarab).Count;
                            break;
                        case "Gold Scarab":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsGoldScarab).Count;
                            break;
                        case "Pyreal Scarab":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsPyrealScarab).Count;
                            break;
                        case "Platinum Scarab":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsPlatinumScarab).Count;
                            break;
                        case "Diamond Scarab":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsDiamondScarab).Count;
                            break;
                        case "Amaranth":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsAmaranth).Count;
                            break;
                        case "Bistort":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsBistort).Count;
                            break;
                        case "Comfrey":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsComfrey).Count;
                            break;
                        case "Damiana":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsDamiana).Count;
                            break;
                        case "Dragonsblood":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsDragonsblood).Count;
                            break;
                        case "Eyebright":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsEyebright).Count;
                            break;
                        case "Frankincense":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsFrankincense).Count;
                            break;
                        case "Ginsing":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsGinsing).Count;
                            break;
                        case "Hawthorne":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsHawthorne).Count;
                            break;
                        case "Henbane":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsHenbane).Count;
                            break;
                        case "Hyssop":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsHyssop).Count;
                            break;
                        case "Mandrake":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsMandrake).Count;
                            break;
                        case "Mugwort":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsMugwort).Count;
                            break;
                        case "Myrrh":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsMyrrh).Count;
                            break;
                        case "Saffron":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsSaffron).Count;
                            break;
                        case "Vervain":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsVervain).Count;
                            break;
                        case "Wormwood":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsWormwood).Count;
                            break;
                        case "Yarrow":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsYarrow).Count;
                            break;
                        case "Powdered Agate":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsPowderedAgate).Count;
                            break;
                        case "Powdered Amber":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsPowderedAmber).Count;
                            break;
                        case "Powdered Azurite":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsPowderedAzurite).Count;
                            break;
                        case "Powdered Bloodstone":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsPowderedBloodstone).Count;
                            break;
                        case "Powdered Carnelian":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsPowderedCarnelian).Count;
                            break;
                        case "Powdered Hematite":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsPowderedHematite).Count;
                            break;
                        case "Powdered Lapis Lazuli":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsPowderedLapisLazuli).Count;
                            break;
                        case "Powdered Malachite":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsPowderedMalachite).Count;
                            break;
                        case "Powdered Moonstone":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsPowderedMoonstone).Count;
                            break;
                        case "Powdered Onyx":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsPowderedOnyx).Count;
                            break;
                        case "Powdered Quartz":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsPowderedQuartz).Count;
                            break;
                        case "Powdered Turquoise":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsPowderedTurquoise).Count;
                            break;
                        case "Brimstone":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsBrimstone).Count;
                            break;
                        case "Cadmia":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsCadmia).Count;
                            break;
                        case "Cinnabar":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsCinnabar).Count;
                            break;
                        case "Cobalt":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsCobalt).Count;
                            break;
                        case "Colcothar":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsColcothar).Count;
                            break;
                        case "Gypsum":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsGypsum).Count;
                            break;
                        case "Quicksilver":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsQuicksilver).Count;
                            break;
                        case "Realgar":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsRealgar).Count;
                            break;
                        case "Stibnite":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsStibnite).Count;
                            break;
                        case "Turpeth":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsTurpeth).Count;
                            break;
                        case "Verdigris":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsVerdigris).Count;
                            break;
                        case "Vitriole":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsVitriole).Count;
                            break;
                        case "Alder Talisman":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsAlderTalisman).Count;
                            break;
                        case "Ashwood Talisman":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsAshwoodTalisman).Count;
                            break;
                        case "Birch Talisman":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsBirchTalisman).Count;
                            break;
                        case "Blackthorn Talisman":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsBlackthornTalisman).Count;
                            break;
                        case "Cedar Talisman":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsCedarTalisman).Count;
                            break;
                        case "Ebony Talisman":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsEbonyTalisman).Count;
                            break;
                        case "Elder Talisman":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsElderTalisman).Count;
                            break;
                        case "Hazel Talisman":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsHazelTalisman).Count;
                            break;
                        case "Hemlock Talisman":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsHemlockTalisman).Count;
                            break;
                        case "Oak Talisman":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsOakTalisman).Count;
                            break;
                        case "Poplar Talisman":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsPoplarTalisman).Count;
                            break;
                        case "Rowan Talisman":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsRowanTalisman).Count;
                            break;
                        case "Willow Talisman":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsWillowTalisman).Count;
                            break;
                        case "Yew Talisman":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsYewTalisman).Count;
                            break;
                        case "Grey Taper":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsGreyTaper).Count;
                            break;
                        case "White Taper":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsWhiteTaper).Count;
                            break;
                        case "Brown Taper":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsBrownTaper).Count;
                            break;
                        case "Violet Taper":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsVioletTaper).Count;
                            break;
                        case "Indigo Taper":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsIndigoTaper).Count;
                            break;
                        case "Blue Taper":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsBlueTaper).Count;
                            break;
                        case "Turquoise Taper":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsTurquoiseTaper).Count;
                            break;
                        case "Green Taper":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsGreenTaper).Count;
                            break;
                        case "Yellow Taper":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsYellowTaper).Count;
                            break;
                        case "Orange Taper":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsOrangeTaper).Count;
                            break;
                        case "Pink Taper":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsPinkTaper).Count;
                            break;
                        case "Red Taper":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsRedTaper).Count;
                            break;
                        case "Prismatic Taper":
                            SpellComps[x].CompBurnCount = burned.FindAll(containsPrismaticTaper).Count;
                            break;
                        default:
                            break;
                    }
                }
                // Follow-up actions run in this fixed order once the counts are set, so in chat
                // the burn summary comes before any low-comp warnings, and those before the stock
                // report.
                if (NEW_COMP_BURN_MESSAGE) { WriteNewCompBurnMessage(); }
                if (SPLIT_PEAS) { AddPeasToSplit(); }
                if (LOW_COMP_WARNING) { CheckLowComps(); }
                if (COMPS_LEFT) { WriteCompsLeft(); }                
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }

        // Write how many comps we have left
        internal void WriteCompsLeft()
        {
            try
            {
                // Reports current stock only for components burned by the latest cast, using the
                // live inventory count, and appends "s" to the name. Example: 42 Lead Scarabs in
                // inventory gives "You have 42 Lead Scarabs left".
                for (int x = 0; x <= SpellComps.Count - 1; x++)
                {
                    if (SpellComps[x].CompBurnCount >= 1)
                        { WriteCompMessage("You have " + howMany(SpellComps[x].ComponentName).ToString() + " " + SpellComps[x].ComponentName + "s left"); }
                }
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }

        // check for comp levels on comps used
        internal void CheckLowComps()
        {
            try
            {
                for (int x = 0; x <= SpellComps.Count - 1; x++)
                {
                    // The limit is inclusive: with COMP_LEVEL 10, a burned component with exactly
                    // 10 left triggers the warning, and one with 11 does not. Inventory is queried
                    // a second time to build the text.
                    if (SpellComps[x].CompBurnCount >= 1 && howMany(SpellComps[x].ComponentName) <= COMP_LEVEL)
                        { WriteError("WARNING: You are running low on " + SpellComps[x].ComponentName + " - " + howMany(SpellComps[x].ComponentName) + " left."); }
                }
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }

        // write new comp burn messages
        internal void WriteNewCompBurnMessage()
        {
            try
            {
                // The prefix doubles as a marker: while the message still equals it, the next
                // component is appended without a leading comma.
                string compMessage = "Your spell consumed: ";
                for (int x = 0; x <= SpellComps.Count - 1; x++)
                {
                    if (SpellComps[x].CompBurnCount >= 1)
                    {
                        // Example: counts Lead Scarab 1 and Hyssop 2 give "Your spell consumed: 1
                        // Lead Scarab(s), 2 Hyssop(s)". Components appear in table order, not in
                        // the order of the game's line.
                        if (compMessage == "Your spell consumed: ") { compMessage += SpellComps[x].CompBurnCount.ToString() + " " + SpellComps[x].ComponentName + "(s)"; }
                        else { compMessage += ", " + SpellComps[x].CompBurnCount.ToString() + " " + SpellComps[x].ComponentName + "(s)"; }
                    }
                }
                // Nothing is written when no count is at least 1, which avoids printing a bare
                // prefix.
                if (compMessage != "Your spell consumed: ") { WriteCompMessage(compMessage); }
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }

        // add to pea splitting list
        internal void AddPeasToSplit()
        {
            try
            {
                for (int x = 0; x <= SpellComps.Count - 1; x++)
                {
                    // A pea is a candidate only if its component was just burned, its stock is at
                    // or below SPLIT_THRESHOLD, and the pea is in inventory by name. Example:
                    // threshold 10 with 8 Lead Scarabs left and a Lead Pea present queues the Lead
                    // Pea.
                    if (SpellComps[x].CompBurnCount >= 1 &&
                            howMany(SpellComps[x].ComponentName) <= SPLIT_THRESHOLD &&
                            CheckPeaAvailable(SpellComps[x].PeaName))
                    {
                        // GetPeaID scans for an exact name match and is called again below to fill
                        // the entry. A zero result takes the else branch, which switches splitting
                        // off entirely rather than skipping just this pea.
                        if (GetPeaID(SpellComps[x].PeaName) != 0)
                        {
                            Peas pea = new Peas();
                            pea.PeaName = SpellComps[x].PeaName;
                            pea.PeaID = GetPeaID(SpellComps[x].PeaName);
                            // De-duplication is by pea name, so repeated casts while a pea is
                            // already queued do not add it twice.
                            if (!PeasToSplit.Exists(queued => queued.PeaName == pea.PeaName))
                            {
                                PeasToSplit.Add(pea);
                                // Starts the timer only when it is idle, so queuing does not
                                // restart the 10-second wait.
                                if (!PeaSplittingTimer.Enabled) { PeaSplittingTimer.Start(); }
                            }
                        }
                        else
                        {
                            // Disabling here also stops the timer and saves, so peas already
                            // queued for other components are left in the queue without being
                            // processed.
                            WriteError("You do not have any " + SpellComps[x].PeaName + "s in your inventory.  Disabling pea splitting.");
                            SPLIT_PEAS = false;
                            chkSplitPeas.Checked = false;
                            // The flag is read back from the box after unticking it, so the two
                            // agree.
                            SPLIT_PEAS = chkSplitPeas.Checked;
                            if (PeaSplittingTimer.Enabled) { PeaSplittingTimer.Stop(); }
                            SaveSettings();
                        }
                    }
                }
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }

        // Spell Component Comparisons
        internal bool containsLeadScarab(string s)
        {
            // Used as a Predicate<string> by ResolveBurnedComps. String.Contains is an ordinal,
            // case-sensitive substring test, so "lead scarab" in lower case would not match; every
            // predicate below follows the same rule.
            if (s.Contains("Lead Scarab"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsIronScarab(string s)
        {
            if (s.Contains("Iron Scarab"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsCopperScarab(string s)
        {
            if (s.Contains("Copper Scarab"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsSilverScarab(string s)
        {
            if (s.Contains("Silver Scarab"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsGoldScarab(string s)
        {
            if (s.Contains("Gold Scarab"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsPyrealScarab(string s)
        {
            if (s.Contains("Pyreal Scarab"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsPlatinumScarab(string s)
        {
            if (s.Contains("Platinum Scarab"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsDiamondScarab(string s)
        {
            if (s.Contains("Diamond Scarab"))
                { return true; }
            else
                { return false; }
        }

        /// <summary>
        /// Bare herb names match anywhere in the text, so an element reading "Amaranth Pea" would
        /// also count as Amaranth.
        /// </summary>
        internal bool containsAmaranth(string s)
        {
            if (s.Contains("Amaranth"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsBistort(string s)
        {
            if (s.Contains("Bistort"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsComfrey(string s)
        {
            if (s.Contains("Comfrey"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsDamiana(string s)
        {
            if (s.Contains("Damiana"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsDragonsblood(string s)
        {
            if (s.Contains("Dragonsblood"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsEyebright(string s)
        {
            if (s.Contains("Eyebright"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsFrankincense(string s)
        {
            if (s.Contains("Frankincense"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsGinsing(string s)
        {
            if (s.Contains("Ginsing"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsHawthorne(string s)
        {
            if (s.Contains("Hawthorne"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsHenbane(string s)
        {
            if (s.Contains("Henbane"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsHyssop(string s)
        {
            if (s.Contains("Hyssop"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsMandrake(string s)
        {
            if (s.Contains("Mandrake"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsMugwort(string s)
        {
            if (s.Contains("Mugwort"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsMyrrh(string s)
        {
            if (s.Contains("Myrrh"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsSaffron(string s)
        {
            if (s.Contains("Saffron"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsVervain(string s)
        {
            if (s.Contains("Vervain"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsWormwood(string s)
        {
            if (s.Contains("Wormwood"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsYarrow(string s)
        {
            if (s.Contains("Yarrow"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsPowderedAgate(string s)
        {
            if (s.Contains("Powdered Agate"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsPowderedAmber(string s)
        {
            if (s.Contains("Powdered Amber"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsPowderedAzurite(string s)
        {
            if (s.Contains("Powdered Azurite"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsPowderedBloodstone(string s)
        {
            if (s.Contains("Powdered Bloodstone"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsPowderedCarnelian(string s)
        {
            if (s.Contains("Powdered Carnelian"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsPowderedHematite(string s)
        {
            if (s.Contains("Powdered Hematite"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsPowderedLapisLazuli(string s)
        {
            if (s.Contains("Powdered Lapis Lazuli"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsPowderedMalachite(string s)
        {
            if (s.Contains("Powdered Malachite"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsPowderedMoonstone(string s)
        {
            if (s.Contains("Powdered Moonstone"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsPowderedOnyx(string s)
        {
            if (s.Contains("Powdered Onyx"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsPowderedQuartz(string s)
        {
            if (s.Contains("Powdered Quartz"))
                { return true; }
            else
                { return false; }
        }

        /// <summary>
        /// The two-word phrase keeps this apart from the taper: "Turquoise Taper" does not contain
        /// "Powdered Turquoise" and is counted only by containsTurquoiseTaper.
        /// </summary>
        internal bool containsPowderedTurquoise(string s)
        {
            if (s.Contains("Powdered Turquoise"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsBrimstone(string s)
        {
            if (s.Contains("Brimstone"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsCadmia(string s)
        {
            if (s.Contains("Cadmia"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsCinnabar(string s)
        {
            if (s.Contains("Cinnabar"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsCobalt(string s)
        {
            if (s.Contains("Cobalt"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsColcothar(string s)
        {
            if (s.Contains("Colcothar"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsGypsum(string s)
        {
            if (s.Contains("Gypsum"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsQuicksilver(string s)
        {
            if (s.Contains("Quicksilver"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsRealgar(string s)
        {
            if (s.Contains("Realgar"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsStibnite(string s)
        {
            if (s.Contains("Stibnite"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsTurpeth(string s)
        {
            if (s.Contains("Turpeth"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsVerdigris(string s)
        {
            if (s.Contains("Verdigris"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsVitriole(string s)
        {
            // Tests the shorter text "Vitriol", so an element spelled either with or without a
            // final "e" matches.
            if (s.Contains("Vitriol"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsAlderTalisman(string s)
        {
            if (s.Contains("Alder Talisman"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsAshwoodTalisman(string s)
        {
            if (s.Contains("Ashwood Talisman"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsBirchTalisman(string s)
        {
            if (s.Contains("Birch Talisman"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsBlackthornTalisman(string s)
        {
            if (s.Contains("Blackthorn Talisman"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsCedarTalisman(string s)
        {
            if (s.Contains("Cedar Talisman"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsEbonyTalisman(string s)
        {
            if (s.Contains("Ebony Talisman"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsElderTalisman(string s)
        {
            if (s.Contains("Elder Talisman"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsHazelTalisman(string s)
        {
            if (s.Contains("Hazel Talisman"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsHemlockTalisman(string s)
        {
            if (s.Contains("Hemlock Talisman"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsOakTalisman(string s)
        {
            if (s.Contains("Oak Talisman"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsPoplarTalisman(string s)
        {
            if (s.Contains("Poplar Talisman"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsRowanTalisman(string s)
        {
            if (s.Contains("Rowan Talisman"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsWillowTalisman(string s)
        {
            if (s.Contains("Willow Talisman"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsYewTalisman(string s)
        {
            if (s.Contains("Yew Talisman"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsGreyTaper(string s)
        {
            if (s.Contains("Grey Taper"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsWhiteTaper(string s)
        {
            if (s.Contains("White Taper"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsBrownTaper(string s)
        {
            if (s.Contains("Brown Taper"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsVioletTaper(string s)
        {
            if (s.Contains("Violet Taper"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsIndigoTaper(string s)
        {
            if (s.Contains("Indigo Taper"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsBlueTaper(string s)
        {
            if (s.Contains("Blue Taper"))
                { return true; }
            else
                { return false; }
        }

        /// <summary>
        /// Matches the taper only; an element "Powdered Turquoise" does not contain "Turquoise
        /// Taper", so the two components never count each other.
        /// </summary>
        internal bool containsTurquoiseTaper(string s)
        {
            if (s.Contains("Turquoise Taper"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsGreenTaper(string s)
        {
            if (s.Contains("Green Taper"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsYellowTaper(string s)
        {
            if (s.Contains("Yellow Taper"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsOrangeTaper(string s)
        {
            if (s.Contains("Orange Taper"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsPinkTaper(string s)
        {
            if (s.Contains("Pink Taper"))
                { return true; }
            else
                { return false; }
        }

        internal bool containsRedTaper(string s)
        {
            if (s.Contains("Red Taper"))
                { return true; }
            else
                { return false; }
        }

        /// <summary>
        /// Prismatic Taper has no pea name in the table, so it can report burns and stock but its
        /// pea lookup gets an empty name.
        /// </summary>
        internal bool containsPrismaticTaper(string s)
        {
            if (s.Contains("Prismatic Taper"))
                { return true; }
            else
                { return false; }
        }
        #endregion Spell Component Handling

        #region Echo Filter Functions
        // Init echo filter events
        private void initEchoFilter()
        {
            try
            {
                // Startup calls this after InitVariables. From here on EF_EchoServer sees each
                // incoming server message.
                EF = Core.EchoFilter;
                EF.EchoServer += new EchoServerEventHandler(EF_EchoServer);
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }

        // Echo filter handler
        private void EF_EchoServer(IMessage2 pMsg)
        {
            try
            {
                int eventType = pMsg.Type;
                // Only messages of type 0xF7B0 are examined; all other types pass through
                // untouched.
                if (eventType == 0xF7B0)
                {
                    // The first field of the message, read through the Begin iterator and turned
                    // into a string, selects the case.
                    string message = pMsg.Begin.Current.ToString();
                    switch (message)
                    {
                        case "429":
                            // KILL_MESSAGE becomes 1 only when the latest recorded XP amount is
                            // positive; the chat handler acts on it for the next color-0 line and
                            // then resets it.
                            if (XPChange() > 0)
                                { KILL_MESSAGE = 1; }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }

        // Destroy echo filter events
        internal void DestroyEchoFilter()
        {
            // Only clears the reference; Shutdown calls this before tearing down the chat and
            // experience hooks.
            EF = null;
        }
        #endregion Echo Filter Functions

        #region Chat Commands
        // Init chat commands and events
        private void initChatEvents()
        {
            // Both handlers are attached once at startup and removed in destroyChatEvents during
            // Shutdown.
            ChatBoxMessage += new EventHandler<ChatTextInterceptEventArgs>(PluginCore_ChatBoxMessage);
            CommandLineText += new EventHandler<ChatParserInterceptEventArgs>(PluginCore_CommandLineText);
        }

        // Destroy chat commands
        private void destroyChatEvents()
        {
            // Removing with a new delegate instance works because delegate equality compares
            // target and method, so the handlers attached in initChatEvents are detached.
            CommandLineText -= new EventHandler<ChatParserInterceptEventArgs>(PluginCore_CommandLineText);
            ChatBoxMessage -= new EventHandler<ChatTextInterceptEventArgs>(PluginCore_ChatBoxMessage);
        }

        // CommandLineText handler
        private void PluginCore_CommandLineText(object sender, ChatParserInterceptEventArgs e)
        {
            // Lines pass through unless a branch below sets Eat. All branches test with Contains,
            // so the text only needs to include "/c2 " somewhere, with its trailing space; a bare
            // "/c2" matches nothing.
            e.Eat = false;
            if (e.Text.Contains("/c2 "))
            {
                // "help" is tested first, so any /c2 line containing that word shows help. For
                // example, "/c2 afkmessage need help" prints the help text instead of changing the
                // message.
                if (e.Text.Contains("help"))
                {
                    e.Eat = true;
                    WriteToChat("Combater 2 Chat Command Help");
                    WriteToChat("/c2 help = This Help Message");
                    WriteToChat("/c2 afk = enables the AFK auto reply feature for direct tells");
                    WriteToChat("/c2 complevel ### = Changes the spell component level at which you will receive low spell comp warning messages (if enabled)");
                    WriteToChat("/c2 splitlevel ### = Changes the spell component level at which a pea will be split (if enabled)");
                    WriteToChat("/c2 afkmessage <afk message text> = changes the afk message reply text (do not include the < > symbols");
                    WriteToChat("NOTE: replace the ### with the actual number you want to set that level to");
                    WriteToChat("For more information, please visit http://www.plugin-home.example");
                }
                else if (e.Text.Contains("complevel "))
                {
                    e.Eat = true;
                    // Strips the command prefix and parses the rest. Example: "/c2 complevel 25"
                    // leaves "25" and sets 25; "/c2 complevel abc" fails TryParse, which writes 0
                    // into the field, and the next line replaces it with 10.
                    string temp = e.Text.Replace("/c2 complevel ", "");
                    if (!int.TryParse(temp.Trim(), out COMP_LEVEL))
                        { COMP_LEVEL = 10; }
                    // The box is rewritten from the field so the view matches the value the
                    // warning code will use.
                    txtLowCompThreshold.Text = COMP_LEVEL.ToString();
                    WriteToChat("Low comp warning level is now set to " + COMP_LEVEL.ToString());
                    SaveSettings();
                }
                else if (e.Text.Contains("splitlevel "))
                {
                    e.Eat = true;
                    string temp = e.Text.Replace("/c2 splitlevel ", "");
                    // Same rules as complevel, writing SPLIT_THRESHOLD directly through TryParse's
                    // out parameter and resetting it to 10 on failure.
                    if (!int.TryParse(temp.Trim(), out SPLIT_THRESHOLD))
                        { SPLIT_THRESHOLD = 10; }
                    txtSplittingThreshold.Text = SPLIT_THRESHOLD.ToString();
                    WriteToChat("Pea splitting threshold is now set to " + SPLIT_THRESHOLD.ToString());
                    SaveSettings();
                }
                else if (e.Text.Contains("afkmessage"))
                {
                    e.Eat = true;
                    // "afkmessage" is checked before "afk" because it contains "afk"; the reverse
                    // order would turn every message change into a plain AFK toggle.
                    string temp = e.Text.Replace("/c2 afkmessage ", "");
                    // The field keeps the text untrimmed while the box gets a trimmed copy, and
                    // SaveSettings stores the untrimmed field.
                    AFK_MESSAGE = temp;
                    txtAFKMessage.Text = temp.Trim();
                    WriteToChat("AFK Message has been changed to: '" + AFK_MESSAGE + "'");
                    SaveSettings();
                }
                else if (e.Text.Contains("afk"))
                {
                    // Only enables the reply. No /c2 command turns it off; the checkbox does that.
                    e.Eat = true;
                    AFK_REPLY = true;
                    chkAFKReply.Checked = AFK_REPLY;
                    WriteToChat("AFK auto reply is now enabled");
                    SaveSettings();
                }
            }        
        }

        // Chat window message parser
        private void PluginCore_ChatBoxMessage(object sender, ChatTextInterceptEventArgs e)
        {
            // Every line starts uneaten. Each color case can set Eat to hide the line, and several
            // tests in one case may all apply to the same line.
            e.Eat = false;
            try
            {
                switch (e.Color)
                {
                    case 0: // Selfsay - Spell Splitting
                        // A line naming the split and the head pea's name in lower case removes
                        // the head of the queue. Example: a head of "Lead Pea" is matched by text
                        // containing "lead pea"; PeaSplittingTimer_Tick then moves on to the next
                        // entry.
                        if (e.Text.Contains("You split the ") && e.Text.Contains(PeasToSplit[0].PeaName.ToLower()))
                            { PeasToSplit.RemoveAt(0); }
                        // Rewrites the kill line only when the echo handler flagged a kill and a
                        // positive XP amount is on record; the original line is hidden and a new
                        // one written in its place.
                        if (APPEND_XP_ON_KILL_MESSAGES && KILL_MESSAGE == 1)
                        {
                            if (XPChange() > 0)
                            {
                                e.Eat = true;
                                // Removes every "!" in the line, not only a trailing one, before "
                                // and gained ... XP!" is appended.
                                string message = e.Text.Replace("!", "").Trim();
                                // Four or more digits use the grouped format, so 12345 shows as
                                // "12,345". Shorter values are printed plainly, because the
                                // "0,000" pattern would pad 42 to "0,042".
                                if (XPChange().ToString().Length >= 4)
                                    { message = string.Format(message + " and gained {0:0,000} XP!", XPChange()); }
                                else
                                    { message = message + " and gained " + XPChange().ToString() + " XP!"; }
                                WriteKillMessage(message);
                            }
                        }
                        if (XP_TO_LEVEL && KILL_MESSAGE == 1)
                        {
                            // Same four-digit rule for the XP still needed. The level shown is the
                            // current level plus one, read from CharacterFilter.
                            if (XPToLevel().ToString().Length >= 4)
                                { WriteKillMessage(string.Format("You need {0:0,000} XP to reach level " + (Core.CharacterFilter.Level + 1).ToString(), XPToLevel())); }
                            else
                                { WriteKillMessage("You need " + XPToLevel().ToString() + " XP to reach level " + (Core.CharacterFilter.Level + 1).ToString()); }
                        }
                        // Any color-0 line clears the flag, so the XP text is appended at most
                        // once per flagged kill, to the first color-0 line after it.
                        KILL_MESSAGE = 0;
                        break;
                    case 1: // Selftell - Not Used
                        break;
                    case 2:  // General Channel - For -b-ot Channel Chat
                        // Both tests run on the same line; either one is enough to hide it.
                        if (BOT_CHAT && e.Text.Contains("-b-"))
                            { e.Eat = true; }
                        if (TRADE_BOT && e.Text.Contains("-t-"))
                            { e.Eat = true; }
                        break;
                    case 3: // Tell Channel - AFK AutoReply
                        // Each matching tell triggers a reply through the chat parser using "/r",
                        // so every tell received while AFK gets one.
                        if (AFK_REPLY && e.Text.Contains(" tells you,"))
                            { Host.Actions.InvokeChatParser("/r " + AFK_MESSAGE); }
                        break;
                    case 7: // Magic Channel - Spell Filtering
                        if (e.Text.Contains("You cast") && YOU_CAST)
                            { e.Eat = true; }
                        if (e.Text.Contains("has expired") && SPELL_EXPIRED)
                            { e.Eat = true; }
                        // The consumption line is parsed whenever any component feature is on,
                        // even if it stays visible, because the counts drive the warnings, the
                        // report and pea queuing.
                        if (COMPS_LEFT || LOW_COMP_WARNING || SPLIT_PEAS || NEW_COMP_BURN_MESSAGE || COMP_BURN)
                        {
                            if (e.Text.Contains("The spell consumed the following components:"))
                            {
                                // Example: "The spell consumed the following components: Lead
                                // Scarab, Hyssop" becomes "Lead Scarab,Hyssop" after the two
                                // replacements, then the list ["Lead Scarab", "Hyssop"].
                                string components = e.Text.Replace("The spell consumed the following components: ", "");
                                components = components.Replace(", ", ",");
                                List<string> burned = new List<string>();
                                foreach (string burn in components.Split(','))
                                    { burned.Add(burn); }
                                // The game's line is hidden when it is being replaced by the
                                // plugin's summary or when it is simply filtered; with only the
                                // other options on, it stays visible.
                                if (NEW_COMP_BURN_MESSAGE || COMP_BURN) { e.Eat = true; }
                                ResolveBurnedComps(burned);
                            }
                        }
                        if (RESISTS && e.Text.Contains("You resist the spell cast by"))
                            { e.Eat = true; }
                        break;
                    case 17:  // Magic Filter - Magic Words
                        // Only color-17 lines that contain "You say, " are hidden.
                        if (MAGIC_WORDS && e.Text.Contains("You say, "))
                            { e.Eat = true; }
                        break;
                    case 21:  // Combat Color - Damage, Evades                       
                        // The leading space keeps the test from matching numbers such as "10
                        // points"; only a standalone " 0 points" hides the line.
                        if (ZERO_DAMAGE && e.Text.Contains(" 0 points"))
                            { e.Eat = true; }
                        if (SELF_EVADE && e.Text.Contains("You evaded"))
                            { e.Eat = true; }
                        break;
                    case 22:  // Spells wearing off     
                        break;
                    case 23:  // Recalls
                        if (RECALLS)
                        {
                            // Only the two recall phrases are hidden; other lines of this color
                            // always pass.
                            if (e.Text.Contains(" is recalling ") || e.Text.Contains(" is going to"))
                                { e.Eat = true; }
                        }
                        break;                    
                    default:         
                        break;
                }
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }

        // print messages in the chat window
        private void WriteKillMessage(string message)
        {
            try
            {
                // The four writers differ only in the color number passed to AddChatText; all
                // prefix the plugin tag. Kill lines use color 0, the same color the chat handler
                // inspects for kills.
                Host.Actions.AddChatText("<{Combater 2}> - " + message, 0);
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }

        // print messages in the chat window
        private void WriteToChat(string message)
        {
            try
            {
                // General notices and command feedback go through here. Failures are logged, not
                // thrown, so a failed write does not break the calling handler.
                Host.Actions.AddChatText("<{Combater 2}> - " + message, 5);
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }

        // print messages in the chat window
        private void WriteCompMessage(string message)
        {
            try
            {
                // Component output (the burn summary and the stock report) uses color 7, the same
                // color the chat handler inspects for magic lines.
                Host.Actions.AddChatText("<{Combater 2}> - " + message, 7);
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }

        // print an error message
        private void WriteError(string message)
        {
            try
            {
                // Warnings and disable notices go through here, including low-comp warnings and
                // the splitting shut-down messages.
                Host.Actions.AddChatText("<{Combater 2}> - " + message, 6);
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }
        #endregion Chat Commands

        #region Player Stats
        /// <summary>
        /// Attached in Startup and removed in destroyCharStats during Shutdown; the event feeds
        /// NewXP for the kill-line rewrite.
        /// </summary>
        private void initCharStats()
        {
            Core.CharacterFilter.ChangeExperience += new EventHandler<ChangeExperienceEventArgs>(CharacterFilter_ChangeExperience);      
        }

        private void CharacterFilter_ChangeExperience(object sender, ChangeExperienceEventArgs e)
        {
            // Records an amount only while one of the XP options is on and only for the Xp type;
            // other experience types leave NewXP unchanged.
            if ((APPEND_XP_ON_KILL_MESSAGES || XP_TO_LEVEL) && e.Type == PlayerXPType.Xp)
                { NewXP = e.Amount; }
        }

        private void destroyCharStats()
        {
            Core.CharacterFilter.ChangeExperience -= new EventHandler<ChangeExperienceEventArgs>(CharacterFilter_ChangeExperience);     
        }

        private int XPChange()
        {
            // Returns the last recorded amount, so repeated calls within one chat line all see the
            // same value.
            return NewXP;
        }

        private long XPToLevel()
        {
            // Read live each time, so the figure reflects the character's state when the kill line
            // is handled.
            return Core.CharacterFilter.XPToNextLevel;
        }
        #endregion Player Stats

        #region Log Errors
        // Error Logging File Path
        public string errorLogFile
        {
            // The file name is appended to Path directly, with no separator added between them.
            get { return Path + "errorLog.txt"; }
        }
        #endregion Log Errors

        // Plugin Start
        protected override void Startup()
        {
            try
            {
                // Created before anything else because LoadSettings, the last step, reads it, and
                // every later SaveSettings writes it.
                mSettings = new Combater2.Properties.Settings();
                initChatEvents();
                initCharStats();
                InitVariables();
                initEchoFilter();
                // Loads last so the component table, timer and event hooks exist before the flags
                // that use them are switched on.
                LoadSettings();
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }

        // Load the settings
        internal void LoadSettings()
        {
            try
            {
                // Each saved value is copied into its field and then shown in its control, so
                // flags and boxes start out equal.
                COMPS_LEFT = mSettings.ShowCompsLeft;
                chkCompsLeft.Checked = COMPS_LEFT;
                COMP_BURN = mSettings.FilterCompBurn;
                chkFilterCompBurn.Checked = COMP_BURN;
                MAGIC_WORDS = mSettings.FilterMagicWords;
                chkFilterMagicWords.Checked = MAGIC_WORDS;
                LOW_COMP_WARNING = mSettings.LowCompWarning;
                chkLowCompWarning.Checked = LOW_COMP_WARNING;
                SPLIT_PEAS = mSettings.AutoSplitPeas;
                chkSplitPeas.Checked = SPLIT_PEAS;
                YOU_CAST = mSettings.FilterYouCast;
                chkYouCast.Checked = YOU_CAST;
                SPLIT_THRESHOLD = mSettings.SplitThreshold;
                txtSplittingThreshold.Text = SPLIT_THRESHOLD.ToString();
                COMP_LEVEL = mSettings.LowCompThreshold;
                txtLowCompThreshold.Text = COMP_LEVEL.ToString();
                ZERO_DAMAGE = mSettings.ZeroDamage;
                chkFilter0Damage.Checked = ZERO_DAMAGE;
                SELF_EVADE = mSettings.SelfEvades;
                chkFilterSelfEvades.Checked = SELF_EVADE;
                RECALLS = mSettings.Recalls;
                chkFilterRecalls.Checked = RECALLS;
                RESISTS = mSettings.Resists;
                chkFilterResists.Checked = RESISTS;
                AFK_REPLY = mSettings.AFK;
                chkAFKReply.Checked = AFK_REPLY;
                AFK_MESSAGE = mSettings.AFKMessage;
                txtAFKMessage.Text = AFK_MESSAGE;
                BOT_CHAT = mSettings.BotChat;
                chkFilterBotChat.Checked = BOT_CHAT;
                SPELL_EXPIRED = mSettings.SpellExpired;
                chkFilterSpellExpired.Checked = SPELL_EXPIRED;
                NEW_COMP_BURN_MESSAGE = mSettings.NewCompBurnMessage;
                chkNewCompBurnMessage.Checked = NEW_COMP_BURN_MESSAGE;
                APPEND_XP_ON_KILL_MESSAGES = mSettings.KillXP;
                chkExpOnKillMessages.Checked = APPEND_XP_ON_KILL_MESSAGES;
                TRADE_BOT = mSettings.TradeBot;
                chkFilterTradeBotSpam.Checked = TRADE_BOT;
                XP_TO_LEVEL = mSettings.XPToLevel;
                chkExpLeftToLevel.Checked = XP_TO_LEVEL;
                // The tool is only looked up when splitting starts enabled; otherwise
                // SPLITTING_TOOL stays 0 until the split box is changed.
                if (SPLIT_PEAS) { SPLITTING_TOOL = GetSplittingTool(); }
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }

        // Save to settings
        internal void SaveSettings()
        {
            try
            {
                // Writes every option, not only the one that changed, so a single call persists
                // the full current state.
                mSettings.ShowCompsLeft = COMPS_LEFT;
                mSettings.FilterCompBurn = COMP_BURN;
                mSettings.FilterMagicWords = MAGIC_WORDS;
                mSettings.LowCompWarning = LOW_COMP_WARNING;
                mSettings.AutoSplitPeas = SPLIT_PEAS;
                mSettings.FilterYouCast = YOU_CAST;
                mSettings.SplitThreshold = SPLIT_THRESHOLD;
                mSettings.LowCompThreshold = COMP_LEVEL;
                mSettings.ZeroDamage = ZERO_DAMAGE;
                mSettings.SelfEvades = SELF_EVADE;
                mSettings.Recalls = RECALLS;
                mSettings.Resists = RESISTS;
                mSettings.AFK = AFK_REPLY;
                mSettings.AFKMessage = AFK_MESSAGE;
                mSettings.BotChat = BOT_CHAT;
                mSettings.SpellExpired = SPELL_EXPIRED;
                mSettings.NewCompBurnMessage = NEW_COMP_BURN_MESSAGE;
                mSettings.KillXP = APPEND_XP_ON_KILL_MESSAGES;
                mSettings.TradeBot = TRADE_BOT;
                mSettings.XPToLevel = XP_TO_LEVEL;
                // Save writes the values to the settings store; it runs on every option change as
                // well as at shutdown.
                mSettings.Save();
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }

        // Plugin End
        protected override void Shutdown()
        {
            try
            {
                // Saved first, while mSettings and the fields are still set, before any teardown
                // clears them.
                SaveSettings();
                DestroyEchoFilter();
                destroyChatEvents();
                destroyCharStats();
                DestroyVariables();
                // Cleared last because the SaveSettings call above needed it.
                mSettings = null;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }

        internal int howMany(string itemName)
        {
            int quantity = 0;
            try
            {
                // Filters the inventory iterator by the exact item name and reads its Quantity.
                // Any exception is logged and 0 returned, so callers treat a failed lookup as no
                // stock.
                IWorldIterator inventory = ((IWorld)Core.WorldFilter.Underlying).Inventory;
                inventory.ByName(itemName);
                quantity = inventory.Quantity;
                inventory = null;
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            return quantity;
        }

        internal int GetSplittingTool()
        {
            int splittingID = 0;
            try
            {
                IWorldIterator inventory = ((IWorld)Core.WorldFilter.Underlying).Inventory;
                // Linear scan for the first item named exactly "Splitting Tool"; its GUID is
                // returned, or 0 when none is found or the scan throws.
                foreach (IWorldObject item in inventory)
                {
                    if (item.Name == "Splitting Tool")
                    {
                        splittingID = item.GUID;
                        break;
                    }
                }
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }

            return splittingID;
        }

        internal bool CheckPeaAvailable(string PeaName)
        {
            bool available = false;
            try
            {
                IWorldIterator inventory = ((IWorld)Core.WorldFilter.Underlying).Inventory;
                // Same name filter as howMany; true only when the quantity is at least 1, and
                // false when the lookup throws.
                inventory.ByName(PeaName);
                if (inventory.Quantity >= 1) { available = true; }
                else { available = false; }
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
            return available;
        }

        internal int GetPeaID(string PeaName)
        {
            int PeaID = 0;
            try
            {
                IWorldIterator inventory = ((IWorld)Core.WorldFilter.Underlying).Inventory;
                // Returns the GUID of the first item whose name matches exactly, or 0;
                // AddPeasToSplit treats 0 as having no such pea.
                foreach (IWorldObject item in inventory)
                {
                    if (item.Name == PeaName)
                    {
                        PeaID = item.GUID;
                        break;
                    }
                }
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }

            return PeaID;
        }

        internal void SplitPea(int PeaID)
        {
            try
            {
                // Rechecks the tool GUID, since SplitPea can be called on a queued pea after the
                // tool lookup has been reset to 0.
                if (SPLITTING_TOOL != 0)
                {
                    // Uses the splitting tool on the pea; the result is seen only through the
                    // later chat line that dequeues the pea.
                    Host.Actions.ApplyItem(SPLITTING_TOOL, PeaID);
                }
                else
                {
                    // Same shut-down as the timer's no-tool branch: flag off, box unticked, timer
                    // stopped if running, settings saved.
                    WriteToChat("You do not have a splitting tool in your inventory.  Pea splitting is now disabled.");
                    SPLIT_PEAS = false;
                    chkSplitPeas.Checked = false;
                    if (PeaSplittingTimer.Enabled) { PeaSplittingTimer.Stop(); }
                    SaveSettings();
                }
            }
            catch (Exception ex) { LogError(errorLogFile, ex); }
        }

        internal void LogError(string logFile, Exception ex)
        {
            // Opens the file in append mode, so entries accumulate across sessions. Each entry is
            // framed by separator lines and holds the time, message, source and stack.
            System.IO.StreamWriter writer = new System.IO.StreamWriter(logFile, true);
            writer.WriteLine("============================================================================");
            writer.WriteLine(DateTime.Now.ToString());
            writer.WriteLine("Error: " + ex.Message);
            writer.WriteLine("Source: " + ex.Source);
            writer.WriteLine("Stack: " + ex.StackTrace);
            // Only one level of inner exception is written; deeper inner exceptions are not
            // followed.
            if (ex.InnerException != null)
            {
                writer.WriteLine("Inner: " + ex.InnerException.Message);
                writer.WriteLine("Inner Stack: " + ex.InnerException.StackTrace);
            }
            writer.WriteLine("============================================================================");
            writer.WriteLine("");
            writer.Close();
        }
    }
}
