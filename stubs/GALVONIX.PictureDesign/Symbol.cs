// Stand-in for the studio's symbol store: stored graphic symbols (binary drawing data and preview), their portal and events.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.GraphicEngine;
using GALVONIX.PictureDesign.BusinessObjects.Portal;
namespace GALVONIX.PictureDesign.BusinessObjects.Symbol
{
    public interface ISymbol : IReferenceable, GALVONIX.Common.BusinessObjects.Property.IPropertyOwner
    {
        string Name { get; set; }
        bool IsDefault { get; }
        byte[] Data { get; }
        Image Image { get; }
        Size Border { get; }
        Guid AOCloneParentID { get; set; }
        bool UseAsTemplate { get; set; }
        List<Guid> ImageIDs { get; }
        List<Guid> ColorIDs { get; }
        List<GradientBaseInfo> Gradients { get; }
        void SetNewBinaryData(byte[] data, Image image, int width, int height, List<Guid> imageIDs, List<Guid> colorIDs, List<GradientBaseInfo> gradients);
        void ClearData();
        ReferenceObject GetReferenceObject();
    }
    public class SymbolEventArgs : EventArgs
    {
        public SymbolEventArgs(int property)
        {
            Property = property;
        }
        public int Property { get; }
    }
    public delegate void SymbolEventHandler(ISymbol item, SymbolEventArgs args);
    public class Symbol : PropertyOwnerBase, ISymbol
    {
        public byte[] Data { get; private set; } = new byte[0];
        public Image Image { get; private set; }
        public Size Border { get; private set; }
        public Guid AOCloneParentID { get; set; }
        public bool UseAsTemplate { get; set; }
        public List<Guid> ImageIDs { get; private set; } = new List<Guid>();
        public List<Guid> ColorIDs { get; private set; } = new List<Guid>();
        public List<GradientBaseInfo> Gradients { get; private set; } = new List<GradientBaseInfo>();
        public void SetNewBinaryData(byte[] data, Image image, int width, int height, List<Guid> imageIDs, List<Guid> colorIDs, List<GradientBaseInfo> gradients)
        {
            Data = data ?? new byte[0];
            Image = image;
            Border = new Size(width, height);
            ImageIDs = imageIDs ?? new List<Guid>();
            ColorIDs = colorIDs ?? new List<Guid>();
            Gradients = gradients ?? new List<GradientBaseInfo>();
            SetProperty(-1, Data);
        }
        public void ClearData()
        {
            Image = null;
        }
        public ReferenceObject GetReferenceObject() => new ReferenceObject(this, "Picture_Symbol");
    }
    public class Portal : PicturePortalBase
    {
        public event SymbolEventHandler OnChangedSymbolProperty;
        public event SymbolEventHandler OnCreatedSymbol;
        public event SymbolEventHandler OnLibraryCreatedSymbol;
        public ISymbol Create(string name, byte[] data, Image image, int width, int height, List<Guid> imageIDs, List<Guid> colorIDs, List<GradientBaseInfo> gradients, Guid id, bool useAsTemplate)
        {
            var s = new Symbol { ID = id == Guid.Empty ? Guid.NewGuid() : id, Name = name, UseAsTemplate = useAsTemplate };
            s.SetNewBinaryData(data, image, width, height, imageIDs, colorIDs, gradients);
            Add(s);
            s.AfterPropertyChanged += (o, a) => OnChangedSymbolProperty?.Invoke(s, new SymbolEventArgs(a.Property));
            (GetCommandPortal.IsInBibImportMode ? OnLibraryCreatedSymbol : OnCreatedSymbol)?.Invoke(s, new SymbolEventArgs(-1));
            return s;
        }
        public ISymbol Get(Guid id) => GetIStateBase(id) as ISymbol;
        public ISymbol GetDefault()
        {
            ISymbol d = Items.Values.OfType<ISymbol>().FirstOrDefault(s => s.IsDefault);
            if (d == null)
            {
                // The store's built-in default symbol: kept in the portal, never announced as a project symbol.
                d = new Symbol { ID = Guid.NewGuid(), Name = "Default", IsDefault = true };
                Add(d);
            }
            return d;
        }
    }
}
