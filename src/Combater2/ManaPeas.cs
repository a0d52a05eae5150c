/*
 * Three plain data holders each pair a name string with an integer, and each offers an empty
 * constructor plus one that sets every field.
 */
using Decal.Adapter.Wrappers;
using System.Windows.Forms;

namespace Combater2
{
    class Peas
    {
        public string PeaName;
        public int PeaID;

        /// <summary>
        /// The empty constructor leaves PeaName null and PeaID zero.
        /// </summary>
        public Peas() { }
        public Peas(string name, int id)
        {
            PeaName = name;
            PeaID = id;
        }
    }

    class PeaInfo
    {
        public string PeaName;
        public int PeaId;

        public PeaInfo() { }
        public PeaInfo(string Name, int Id)
        {
            PeaName = Name;
            PeaId = Id;
        }
    }

    /// <summary>
    /// Links a component name to a pea name string and an integer count.
    /// </summary>
    class SpellComponents
    {
        public string ComponentName;
        public string PeaName;
        public int CompBurnCount;

        public SpellComponents() { }

        public SpellComponents(string Name, string Pea, int Count)
        {
            ComponentName = Name;
            PeaName = Pea;
            CompBurnCount = Count;
        }
    }
}
