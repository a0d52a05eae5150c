// Stand-in for Decal's wrappers (Decal.Adapter.Wrappers): the panel's controls, the host's actions in
// the game and the character. The game cannot be had here: what the plug-in asks of it is written out.
using System;
using System.IO;
using Decal.Interop.Filters;

namespace Decal.Adapter.Wrappers
{
    // setting Checked from code raises nothing; a click does
    public class CheckBoxWrapper
    {
        public bool Checked { get; set; }
        public event EventHandler<CheckBoxChangeEventArgs> Change;

        internal void Click()
        {
            Checked = !Checked;
            if (Change != null) { Change(this, new CheckBoxChangeEventArgs()); }
        }
    }

    public class CheckBoxChangeEventArgs : EventArgs
    {
    }

    // setting Text from code raises nothing; the end of typing does
    public class TextBoxWrapper
    {
        public string Text { get; set; }
        public event EventHandler<TextBoxEndEventArgs> End;

        internal void Type(string text)
        {
            Text = text;
            if (End != null) { End(this, new TextBoxEndEventArgs()); }
        }
    }

    public class TextBoxEndEventArgs : EventArgs
    {
    }

    public class PluginHost
    {
        internal PluginHost(TextWriter chat) { Actions = new HostActions(chat); }
        public HostActions Actions { get; private set; }
    }

    public enum CombatState { Peace, Melee, Missile, Magic }

    // the chat window and the game: what is written or asked goes to one writer
    public class HostActions
    {
        private readonly TextWriter chat;

        internal HostActions(TextWriter chat) { this.chat = chat; }

        public CombatState CombatMode { get; internal set; }

        public void AddChatText(string text, int color)
        {
            chat.WriteLine("[" + color + "] " + text);
        }

        public void InvokeChatParser(string text)
        {
            chat.WriteLine("> " + text);
        }

        public void ApplyItem(int useThis, int onThis)
        {
            chat.WriteLine("ApplyItem " + useThis + " " + onThis);
        }

        public void SetCombatMode(CombatState state)
        {
            CombatMode = state;
            chat.WriteLine("combat mode: " + state);
        }
    }

    public enum PlayerXPType { Xp }

    public class ChangeExperienceEventArgs : EventArgs
    {
        internal ChangeExperienceEventArgs(PlayerXPType type, int amount)
        {
            Type = type;
            Amount = amount;
        }
        public PlayerXPType Type { get; private set; }
        public int Amount { get; private set; }
    }

    public class CharacterFilter
    {
        public int Level { get; internal set; }
        public long XPToNextLevel { get; internal set; }
        public event EventHandler<ChangeExperienceEventArgs> ChangeExperience;

        internal void GainXP(int amount)
        {
            XPToNextLevel -= amount;
            if (ChangeExperience != null) { ChangeExperience(this, new ChangeExperienceEventArgs(PlayerXPType.Xp, amount)); }
        }
    }

    public class WorldFilter
    {
        internal readonly World World = new World();
        public IWorld Underlying { get { return World; } }
    }
}
