// Stand-in for the studio's picture model: the project's pictures, loaded or discarded (header only).
using System;
using System.Collections.Generic;
using System.Linq;
using GALVONIX.DesignerModel.ItemEvents;
namespace GALVONIX.DesignerModel
{
    public enum ePropertyType
    {
        VisuItemList = 21
    }
    public class PictureList : VisuItem
    {
        private readonly Dictionary<string, PictureHeader> _Headers = new Dictionary<string, PictureHeader>();
        private readonly Dictionary<string, Picture> _Loaded = new Dictionary<string, Picture>();
        private readonly HashSet<Guid> _DrawMode = new HashSet<Guid>();
        public IEnumerable<string> PictureNames => _Headers.Keys.ToList();
        public void Add(Picture Picture)
        {
            _Headers[Picture.ItemName] = new PictureHeader(Picture.ItemName, Picture.Number, Picture.PictureType, Picture.Size, Picture.ID);
            _Loaded[Picture.ItemName] = Picture;
            Events.AfterSetChanged(this, (int)ePropertyType.VisuItemList, SetAction.Create, Picture);
            OnPropertyChanged("Pictures");
        }
        public bool Remove(string Name)
        {
            _Loaded.Remove(Name);
            if (!_Headers.TryGetValue(Name, out PictureHeader h))
                return false;
            _Headers.Remove(Name);
            Events.AfterSetChanged(this, (int)ePropertyType.VisuItemList, SetAction.Remove, h);
            return true;
        }
        public void Discard(Guid ID)
        {
            string name = _Headers.Values.FirstOrDefault(h => h.ID == ID)?.Name;
            if (name != null && _Loaded.TryGetValue(name, out Picture p))
            {
                _Loaded.Remove(name);
                p.UnConnect();
            }
        }
        public bool checkName(string Name) => !_Headers.ContainsKey(Name);
        public bool IsDiscarded(string Name) => _Headers.ContainsKey(Name) && !_Loaded.ContainsKey(Name);
        public Guid GetID(string Name) => _Headers.TryGetValue(Name, out PictureHeader h) ? h.ID : Guid.Empty;
        public VisuItem GetPicture(string Name) => _Loaded.TryGetValue(Name, out Picture p) ? p : null;
        public PictureHeader GetHeader(string Name) => _Headers.TryGetValue(Name, out PictureHeader h) ? new PictureHeader(h.Name, h.Number, h.PictureType, h.Size, h.ID) : null;
        public void UpdateHeader(PictureHeader Header)
        {
            _Headers[Header.Name] = Header;
            if (_Loaded.TryGetValue(Header.Name, out Picture p))
            {
                p.Number = Header.Number;
                p.PictureType = Header.PictureType;
                p.Size = Header.Size;
            }
            Events.AfterSetChanged(this, (int)ePropertyType.VisuItemList, SetAction.Update, Header);
            OnPropertyChanged("Pictures");
        }
        public void SetDrawMode(Picture Picture, bool On)
        {
            if (On)
                _DrawMode.Add(Picture.ID);
            else
                _DrawMode.Remove(Picture.ID);
        }
        public bool InDrawMode(Picture Picture) => _DrawMode.Contains(Picture.ID);
    }
}
