// Stand-in for the studio's picture model: the designer's layer table (names, IDs, visible and locked flags).
using System;
using System.Collections.Generic;
using System.Linq;
using GALVONIX.DesignerModel.ItemEvents;
namespace GALVONIX.DesignerModel
{
    public class Layer : VisuItem
    {
        public enum LayerType
        {
            Static = 0
        }
        public enum Attributes
        {
            Information = 20
        }
        // A value: arrays of it are copied with their entries, so an undo keeps the old names and flags.
        public struct Information
        {
            public Information(string Name, int LayerID)
                : this()
            {
                this.Name = Name;
                this.LayerID = LayerID;
                Visible = true;
            }
            public string Name { get; set; }
            public int LayerID { get; set; }
            public bool Visible { get; set; }
            public bool Locked { get; set; }
        }
        private Information[] _Layers = new Information[0];
        public static Layer Instance { get; } = new Layer();
        public Information[] Layers
        {
            get => (Information[])_Layers.Clone();
            set
            {
                _Layers = value ?? new Information[0];
                Events.AfterSetChanged(this, (int)Attributes.Information, SetAction.Changed, Layers);
                OnPropertyChanged(nameof(Layers));
            }
        }
        public int StaticLayerIndex => (int)LayerType.Static;
        public int TopLayerIndex => _Layers.Length == 0 ? StaticLayerIndex : _Layers.Max(l => l.LayerID);
        public List<int> AllLayerIDs() => _Layers.Select(l => l.LayerID).ToList();
        public int AllLayers => -1;
        public bool HasLayer(int LayerID) => _Layers.Any(l => l.LayerID == LayerID);
        public bool ValidLayer(int LayerID) => HasLayer(LayerID);
        public string GetName(int LayerID) => _Layers.Where(l => l.LayerID == LayerID).Select(l => l.Name).FirstOrDefault();
        public bool Equal(Information[] Other) => Other != null && _Layers.SequenceEqual(Other);
        public void AddPictureLayer(LayerType Type, string Name) => AddPictureLayer((int)Type, Name);
        public void AddPictureLayer(int LayerID, string Name)
        {
            if (!HasLayer(LayerID))
                Layers = _Layers.Concat(new[] { new Information(Name, LayerID) }).OrderBy(l => l.LayerID).ToArray();
        }
    }
}
