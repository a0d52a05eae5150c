// Stand-in for Decal (Decal.Adapter), the host that loads plug-ins into Asheron's Call. Decal and
// the game cannot be had here: this holds only what Combater 2 calls, and DecalHost.cs plays the host.
using System;
using Decal.Adapter.Wrappers;
using Decal.Interop.Filters;

namespace Decal.Adapter
{
    public abstract class PluginBase
    {
        public PluginHost Host { get; internal set; }
        public CoreManager Core { get; internal set; }
        // the plug-in's folder, ending in a separator
        public string Path { get; internal set; }

        public event EventHandler<ChatTextInterceptEventArgs> ChatBoxMessage;
        public event EventHandler<ChatParserInterceptEventArgs> CommandLineText;

        protected internal abstract void Startup();
        protected internal abstract void Shutdown();

        internal void OnChatBoxMessage(ChatTextInterceptEventArgs e)
        {
            if (ChatBoxMessage != null) { ChatBoxMessage(this, e); }
        }

        internal void OnCommandLineText(ChatParserInterceptEventArgs e)
        {
            if (CommandLineText != null) { CommandLineText(this, e); }
        }
    }

    public class CoreManager
    {
        public CharacterFilter CharacterFilter { get; } = new CharacterFilter();
        public WorldFilter WorldFilter { get; } = new WorldFilter();
        public EchoFilter2 EchoFilter { get; } = new EchoFilter2();
    }

    // the embedded resource that holds the plug-in's panel
    [AttributeUsage(AttributeTargets.Class)]
    public class ViewAttribute : Attribute
    {
        public ViewAttribute(string resource) { Resource = resource; }
        public string Resource { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class WireUpControlEventsAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ControlReferenceAttribute : Attribute
    {
        public ControlReferenceAttribute(string control) { Control = control; }
        public string Control { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ControlEventAttribute : Attribute
    {
        public ControlEventAttribute(string control, string eventName)
        {
            Control = control;
            EventName = eventName;
        }
        public string Control { get; private set; }
        public string EventName { get; private set; }
    }

    // a line on its way to the chat window; eaten, it is not shown
    public class ChatTextInterceptEventArgs : EventArgs
    {
        public ChatTextInterceptEventArgs(string text, int color)
        {
            Text = text;
            Color = color;
        }
        public string Text { get; private set; }
        public int Color { get; private set; }
        public bool Eat { get; set; }
    }

    // a line typed on the command line; eaten, it does not reach the game
    public class ChatParserInterceptEventArgs : EventArgs
    {
        public ChatParserInterceptEventArgs(string text) { Text = text; }
        public string Text { get; private set; }
        public bool Eat { get; set; }
    }
}
