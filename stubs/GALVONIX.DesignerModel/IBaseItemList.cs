// Stand-in for the studio's picture model: a list of designer items kept by their names and IDs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace GALVONIX.DesignerModel
{
    public interface IBaseItemList<T> : IEnumerable<T>
    {
        bool AddItem(T Item);
        void DirectAddItem(T Item);
    }
    public class ItemList<T> : VisuItem, IBaseItemList<T> where T : PictureItem
    {
        protected readonly List<T> _List = new List<T>();
        public int Count => _List.Count;
        public T this[string Name] => GetItem(Name) ?? throw new ArgumentOutOfRangeException(nameof(Name), Name);
        public T this[Guid ID] => GetItem(ID) ?? throw new ArgumentOutOfRangeException(nameof(ID), ID.ToString());
        public T GetItem(string Name) => _List.Find(x => x.ItemName == Name);
        public T GetItem(Guid ID) => _List.Find(x => x.ID == ID);
        public T GetItem(T Check) => Check == null ? null : GetItem(Check.ID) ?? GetItem(Check.ItemName);
        public bool Contains(string Name) => GetItem(Name) != null;
        public bool Contains(Guid ID) => GetItem(ID) != null;
        public bool Contains(T Item) => GetItem(Item) != null;
        public virtual bool AddItem(T Item)
        {
            if (Item == null || Contains(Item))
                return false;
            _List.Add(Item);
            OnPropertyChanged("Items");
            return true;
        }
        public void DirectAddItem(T Item) => _List.Add(Item);
        public void DirectClear() => _List.Clear();
        public bool RemoveItem(T Item) => Remove(GetItem(Item));
        public bool RemoveItem(string Name) => Remove(GetItem(Name));
        public bool RemoveItem(Guid ID) => Remove(GetItem(ID));
        private bool Remove(T Item)
        {
            if (Item == null || !_List.Remove(Item))
                return false;
            OnPropertyChanged("Items");
            return true;
        }
        public bool ReplaceItem(T Old, T New)
        {
            int i = _List.IndexOf(GetItem(Old));
            if (i < 0 || New == null)
                return false;
            _List[i] = New;
            OnPropertyChanged("Items");
            return true;
        }
        public bool RenameItem(string OldName, string NewName) => Rename(GetItem(OldName), NewName);
        public bool RenameItem(Guid ID, string NewName) => Rename(GetItem(ID), NewName);
        private bool Rename(T Item, string NewName)
        {
            if (Item == null || string.IsNullOrEmpty(NewName) || Contains(NewName))
                return false;
            Item.ItemName = NewName;
            OnPropertyChanged("Items");
            return true;
        }
        public string CreateUniqueName() => CreateUniqueName(typeof(T).Name);
        public string CreateUniqueName(string Prefix)
        {
            int i = 1;
            while (Contains(Prefix + i))
                i++;
            return Prefix + i;
        }
        public T[] ToArray() => _List.ToArray();
        public IEnumerator<T> GetEnumerator() => _List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _List.GetEnumerator();
    }
}
