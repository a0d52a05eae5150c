// Stand-in for Decal's interop assemblies (Decal.Interop.Filters, Decal.Interop.Net): the
// character's inventory and the messages from the game's server, which cannot be had here.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Decal.Interop.Net;

namespace Decal.Interop.Filters
{
    /// <summary>
    /// Keeps the inventory as a plain list of stacks and a server message as an array of fields.
    /// ByName narrows the iterator to a new list and leaves the world's list as it was, Quantity
    /// sums the counts left in it, and a message's Begin always sits at its first field.
    /// </summary>
    public interface IWorld
    {
        IWorldIterator Inventory { get; }
    }

    public interface IWorldIterator : IEnumerable
    {
        void ByName(string name);
        int Quantity { get; }
    }

    public interface IWorldObject
    {
        string Name { get; }
        int GUID { get; }
    }

    internal class WorldObject : IWorldObject
    {
        internal WorldObject(int guid, int count, string name)
        {
            GUID = guid;
            Count = count;
            Name = name;
        }
        public string Name { get; private set; }
        public int GUID { get; private set; }
        internal int Count { get; private set; }
    }

    // the character's stacks; each Inventory is a new iterator over all of them
    internal class World : IWorld
    {
        internal readonly List<WorldObject> Items = new List<WorldObject>();
        public IWorldIterator Inventory { get { return new WorldIterator(Items); } }
    }

    internal class WorldIterator : IWorldIterator
    {
        private List<WorldObject> items;

        internal WorldIterator(List<WorldObject> items) { this.items = items; }

        public void ByName(string name) { items = items.FindAll(item => item.Name == name); }

        public int Quantity { get { return items.Sum(item => item.Count); } }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public delegate void EchoServerEventHandler(IMessage2 pMsg);

    // hands each message from the server to the plug-in
    public class EchoFilter2
    {
        public event EchoServerEventHandler EchoServer;

        internal void Echo(IMessage2 message)
        {
            if (EchoServer != null) { EchoServer(message); }
        }
    }
}

namespace Decal.Interop.Net
{
    public interface IMessage2
    {
        int Type { get; }
        IMessageIterator Begin { get; }
    }

    public interface IMessageIterator
    {
        object Current { get; }
    }

    internal class Message : IMessage2
    {
        private readonly object[] fields;

        internal Message(int type, object[] fields)
        {
            Type = type;
            this.fields = fields;
        }

        public int Type { get; private set; }

        public IMessageIterator Begin { get { return new MessageIterator(fields[0]); } }
    }

    // at the first field: nothing moves it on
    internal class MessageIterator : IMessageIterator
    {
        internal MessageIterator(object current) { Current = current; }
        public object Current { get; private set; }
    }
}
