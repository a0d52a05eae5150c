// The example host: it plays Decal for Combater 2 through the stand-in in stubs/Decal. It reads one
// event a line from standard input, prints what the plug-in shows and asks for, and unloads it at the end.
using System;
using System.Globalization;
using System.Linq;
using Decal.Adapter;
using Decal.Adapter.Wrappers;

namespace PluginHost
{
    static class Program
    {
        [STAThread]
        static int Main()
        {
            // Main returns 1 if the plug-in fails to load, before any input is read, and 0 once
            // input ends.
            DecalHost decal = new DecalHost(Console.Out);
            try
            {
                decal.Load(new Combater2.PluginCore());
            }
            catch (Exception ex)
            {
                Console.WriteLine("The plug-in could not be loaded: " + ex.Message);
                return 1;
            }
            string line;
            // ReadLine returns null at end of input; blank or whitespace-only lines are skipped.
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "") { continue; }
                // An exception from one event, such as a bad number or an unknown event name, is
                // printed with the untrimmed line, and the loop goes on.
                try
                {
                    Run(decal, line.Trim());
                }
                catch (Exception ex)
                {
                    Console.WriteLine("skipped '" + line + "': " + ex.Message);
                }
            }
            decal.Unload();
            return 0;
        }

        static void Run(DecalHost decal, string line)
        {
            // The first word names the event and rest keeps everything after it, or "" if there is
            // none; "level 5 1200" gives args "5" and "1200".
            string[] words = line.Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1] : "";
            string[] args = rest.Split(' ');
            switch (words[0])
            {
                case "item":
                    // A limit of 3 keeps spaces in the last field, so "item 1 2 Short Sword"
                    // passes "Short Sword".
                    args = rest.Split(new[] { ' ' }, 3);
                    decal.AddItem(int.Parse(args[0]), int.Parse(args[1]), args[2]);
                    break;
                case "level":
                    decal.SetLevel(int.Parse(args[0]), long.Parse(args[1]));
                    break;
                case "xp":
                    decal.GainXP(int.Parse(rest));
                    break;
                case "server":
                    // The code is read as hex without a prefix, so "2C2" is 706; the remaining
                    // words are passed on as strings.
                    decal.ServerMessage(int.Parse(args[0], NumberStyles.HexNumber), args.Skip(1).ToArray<object>());
                    break;
                case "mode":
                    // The mode name is matched case-insensitively, and an unknown name throws.
                    decal.SetCombatMode((CombatState)Enum.Parse(typeof(CombatState), rest, true));
                    break;
                case "chat":
                    args = rest.Split(new[] { ' ' }, 2);
                    decal.Chat(int.Parse(args[0]), args[1]);
                    break;
                case "say":
                    decal.Command(rest);
                    break;
                case "click":
                    decal.Click(rest);
                    // A control that is not a CheckBoxWrapper throws here, and the line is
                    // reported as skipped.
                    Console.WriteLine(rest + (((CheckBoxWrapper)decal.Controls[rest]).Checked ? " is checked" : " is not checked"));
                    break;
                case "type":
                    args = rest.Split(new[] { ' ' }, 2);
                    decal.Type(args[0], args.Length > 1 ? args[1] : "");
                    break;
                case "wait":
                    // Invariant culture makes "1.5" parse the same in any locale.
                    decal.Wait(double.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                default:
                    throw new FormatException("unknown event");
            }
        }
    }
}
