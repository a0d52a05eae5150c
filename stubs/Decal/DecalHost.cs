// Stand-in for Decal's host side, which cannot be had here: it loads a plug-in, builds its panel
// from the plug-in's view, hands it the game's events, and writes all that the chat window shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Decal.Adapter.Wrappers;
using Decal.Interop.Filters;

namespace Decal.Adapter
{
    /// <summary>
    /// Loads a plug-in by giving it the host, core and its folder, building one wrapper per named
    /// check box or edit box in its view resource, filling fields marked ControlReference and, when
    /// the class is marked WireUpControlEvents, hooking each ControlEvent method to the named
    /// control's event, then calling Startup. Load must come first, since Unload, Chat and Command
    /// use the loaded plug-in. Every later event runs through Deliver, so a handler that throws is
    /// written to the chat writer and the call goes on. A chat line or command is written only if
    /// no handler ate it.
    /// </summary>
    public class DecalHost
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private readonly TextWriter chat;
        private readonly PluginHost host;
        private readonly CoreManager core = new CoreManager();
        private PluginBase plugin;

        // the panel's controls by name: CheckBoxWrapper or TextBoxWrapper
        public readonly Dictionary<string, object> Controls = new Dictionary<string, object>();

        public DecalHost(TextWriter chat)
        {
            this.chat = chat;
            host = new PluginHost(chat);
        }

        public void Load(PluginBase plugin)
        {
            Type type = plugin.GetType();
            plugin.Host = host;
            plugin.Core = core;
            plugin.Path = System.IO.Path.GetDirectoryName(type.Assembly.Location) + System.IO.Path.DirectorySeparatorChar;
            BuildView(type);
            foreach (FieldInfo field in type.GetFields(Members))
            {
                foreach (ControlReferenceAttribute reference in field.GetCustomAttributes(typeof(ControlReferenceAttribute), false))
                    { field.SetValue(plugin, Control(reference.Control)); }
            }
            if (type.IsDefined(typeof(WireUpControlEventsAttribute), false))
            {
                foreach (MethodInfo method in type.GetMethods(Members))
                {
                    foreach (ControlEventAttribute wire in method.GetCustomAttributes(typeof(ControlEventAttribute), false))
                    {
                        object control = Control(wire.Control);
                        EventInfo controlEvent = control.GetType().GetEvent(wire.EventName);
                        controlEvent.AddEventHandler(control, Delegate.CreateDelegate(controlEvent.EventHandlerType, plugin, method));
                    }
                }
            }
            this.plugin = plugin;
            Deliver(plugin.Startup);
        }

        public void Unload()
        {
            Deliver(plugin.Shutdown);
        }

        // one wrapper for each named check box and edit box of the view
        private void BuildView(Type type)
        {
            ViewAttribute view = (ViewAttribute)Attribute.GetCustomAttribute(type, typeof(ViewAttribute));
            XmlDocument xml = new XmlDocument();
            using (Stream stream = type.Assembly.GetManifestResourceStream(view.Resource))
                { xml.Load(stream); }
            foreach (XmlElement control in xml.SelectNodes("//control[@name]"))
            {
                string name = control.GetAttribute("name");
                switch (control.GetAttribute("progid"))
                {
                    case "DecalControls.Checkbox":
                        Controls[name] = new CheckBoxWrapper();
                        break;
                    case "DecalControls.Edit":
                        Controls[name] = new TextBoxWrapper { Text = control.GetAttribute("text") };
                        break;
                }
            }
        }

        private object Control(string name)
        {
            object control;
            if (!Controls.TryGetValue(name, out control))
                { throw new InvalidOperationException("The view has no control named " + name); }
            return control;
        }

        public void AddItem(int guid, int count, string name)
        {
            core.WorldFilter.World.Items.Add(new WorldObject(guid, count, name));
        }

        public void SetLevel(int level, long xpToNextLevel)
        {
            core.CharacterFilter.Level = level;
            core.CharacterFilter.XPToNextLevel = xpToNextLevel;
        }

        public void GainXP(int amount)
        {
            Deliver(() => core.CharacterFilter.GainXP(amount));
        }

        public void ServerMessage(int type, params object[] fields)
        {
            Deliver(() => core.EchoFilter.Echo(new Interop.Net.Message(type, fields)));
        }

        public void SetCombatMode(CombatState mode)
        {
            host.Actions.CombatMode = mode;
        }

        public void Chat(int color, string text)
        {
            ChatTextInterceptEventArgs e = new ChatTextInterceptEventArgs(text, color);
            Deliver(() => plugin.OnChatBoxMessage(e));
            if (!e.Eat) { chat.WriteLine("[" + color + "] " + text); }
        }

        public void Command(string text)
        {
            ChatParserInterceptEventArgs e = new ChatParserInterceptEventArgs(text);
            Deliver(() => plugin.OnCommandLineText(e));
            if (!e.Eat) { chat.WriteLine("> " + text); }
        }

        public void Click(string control)
        {
            Deliver(((CheckBoxWrapper)Control(control)).Click);
        }

        public void Type(string control, string text)
        {
            TextBoxWrapper box = (TextBoxWrapper)Control(control);
            Deliver(() => box.Type(text));
        }

        // let time pass with the message loop running, so that the plug-in's timers tick
        public void Wait(double seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        // a handler that throws is reported, and the host goes on
        private void Deliver(Action action)
        {
            try { action(); }
            catch (Exception ex) { chat.WriteLine("plug-in error: " + ex.Message); }
        }
    }
}
