// Stand-in for the studio's picture model: which attributes of which sub items of a structure type changed.
using System;
using System.Collections.Generic;
namespace GALVONIX.DesignerModel
{
    public class ChangedPropertyInfo
    {
        public struct Entry
        {
            public int Attribute;
            public Guid ID;
            public int Index;
        }
        private readonly List<Entry> _Entries = new List<Entry>();
        public IList<Entry> Entries => _Entries.AsReadOnly();
        public void Add(int Attribute, Guid ID, int Index) => _Entries.Add(new Entry { Attribute = Attribute, ID = ID, Index = Index });
        public void Clear() => _Entries.Clear();
    }
    public interface IPictureAccess
    {
    }
}
