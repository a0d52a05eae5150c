using System.IO;
using Combater2;
using Decal.Adapter;
using Decal.Adapter.Wrappers;
using Xunit;

// one plug-in, one saved settings file and one message loop: the tests take turns
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Combater2.Tests
{
    // PluginCore loaded through the stand-in's host side, as the example host loads it
    class Plugin
    {
        public readonly StringWriter Chat = new StringWriter();
        public readonly DecalHost Decal;

        public Plugin()
        {
            Decal = new DecalHost(Chat);
            // Each new Plugin loads a fresh PluginCore, which shows what the last Unload saved.
            Decal.Load(new PluginCore());
        }

        public bool Checked(string box) { return ((CheckBoxWrapper)Decal.Controls[box]).Checked; }

        public string Text(string box) { return ((TextBoxWrapper)Decal.Controls[box]).Text; }

        // a box set through the panel, whatever an earlier load saved
        public void Set(string box, bool on)
        {
            // Clicks only when the state differs, so the plug-in's Change handler runs just when
            // the box really moves.
            if (Checked(box) != on) { Decal.Click(box); }
        }

        // what the chat window showed and the game was asked since the last read
        public string Read()
        {
            string text = Chat.ToString();
            // Cleared, so each read gives only what came after the last one.
            Chat.GetStringBuilder().Clear();
            return text;
        }
    }
}
