/*
 * Moves static symbols between the symbol Portal and the designer's symbol list: it loads them,
 * saves them, writes graphic changes back, deletes them and counts their references. Every symbol
 * it loads or creates gets a SymbolConnector, so later UI edits flow back to the portal. Portal
 * events keep the symbol manager current: a whole-symbol property change reloads the symbol, and
 * symbols created by undo or by a library are loaded when the manager does not yet hold them. The
 * _BOUpdate flag stops that reload while this class writes graphic data itself. The portal's
 * default symbol is left out of every project-wide operation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using CS_SYMBOL = GALVONIX.PictureDesign.BusinessObjects.Symbol;
using CS = GALVONIX.DesignerModel;
using CS_ITMEvent = GALVONIX.DesignerModel.ItemEvents;

using GALVONIX.PictureDesign.BusinessObjects.Symbol;
using GALVONIX.GraphicEngine;

using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using ISymbol = GALVONIX.PictureDesign.BusinessObjects.Symbol.ISymbol;

namespace GALVONIX.DesignerControler.Persistance
{
    class SymbolPersist : IBasePersist<CS.StaticSymbol, CS.IBaseItemList<CS.StaticSymbol>>
    {
        private Portal _SymbolPortal;
        private SymbolManager _Manager;
        private SymbolEventHandler SymbolChanged;

        /// <summary>
        /// True while this class writes to or reloads a symbol, so that OnChangedSymbolProperty
        /// does not reload the symbol again.
        /// </summary>
        private bool _BOUpdate = false;
        /// <summary>
        /// Holds the command portal's enabled state so that EnableCommands can put back what
        /// DisableCommands found.
        /// </summary>
        private bool _CmdPortalState = false;

        public SymbolPersist(Portal SymbolPortal, SymbolManager Manager)
        {
            _SymbolPortal = SymbolPortal;
            _Manager = Manager;
            SymbolChanged = new SymbolEventHandler(_SymbolPortal_OnChangedSymbolProperty);
            _SymbolPortal.OnChangedSymbolProperty += SymbolChanged;
            _SymbolPortal.OnCreatedSymbol += new SymbolEventHandler(_SymbolPortal_OnCreatedSymbol);
            _SymbolPortal.OnLibraryCreatedSymbol += new SymbolEventHandler(_SymbolPortal_OnLibraryCreatedSymbol);
            _CmdPortalState = _SymbolPortal.GetCommandPortal.Enabled;
        }

        internal void Enable()
        {
            _BOUpdate = false;
        }

        internal void Disable()
        {
            _BOUpdate = true;
        }

        internal void EnableCommands()
        {
            _SymbolPortal.GetCommandPortal.Enabled = _CmdPortalState;
        }

        /// <summary>
        /// Must be paired with EnableCommands. A second call before EnableCommands would save the
        /// already-disabled state, and EnableCommands would then leave commands off.
        /// </summary>
        internal void DisableCommands()
        {
            _CmdPortalState = _SymbolPortal.GetCommandPortal.Enabled;
            _SymbolPortal.GetCommandPortal.Enabled = false;
        }

        void _SymbolPortal_OnChangedSymbolProperty(ISymbol item, SymbolEventArgs args)
        {
            // Only property -1 triggers a reload; other property changes are ignored here.
            if (-1 == args.Property)
            {
                if (_BOUpdate) return;
                try
                {
                    _BOUpdate = true;
                    _Manager.StaticSymbolUpdate(LoadSymbol(item.ID));
                }
                catch (Exception e)
                { throw e; }
                finally
                {
                    _BOUpdate = false;
                }
            }
        }

        private void _SymbolPortal_OnCreatedSymbol(ISymbol symbol, SymbolEventArgs args)
        {
            if (_SymbolPortal.GetCommandPortal.IsInBibImportMode) return;

            // During library import nothing is loaded. Otherwise a symbol is added only when undo
            // is enabled, the symbol is a clone with a non-empty parent ID, and the manager does
            // not hold it yet, so it is never added twice.
            if (_SymbolPortal.IsUndoCommandEnabled && symbol.AOCloneParentID != Guid.Empty && _Manager.GetItem(symbol.ID) == null)
            {
                 _Manager.LoadAndAddItem(symbol.ID);
            }
        }

        private void _SymbolPortal_OnLibraryCreatedSymbol(ISymbol symbol, SymbolEventArgs args)
        {
            if (_Manager.GetItem(symbol.ID) == null)
                _Manager.LoadAndAddItem(symbol.ID);
        }

        #region IBasePersist<StaticSymbol,IBaseItemList<StaticSymbol>> Members

        /// <summary>
        /// Every symbol except the last goes in through DirectAddItem, and only the final one goes
        /// through AddItem. With three IDs, LastItem counts 2 and 1 for direct adds, then 0 for
        /// AddItem. An empty project adds nothing.
        /// </summary>
        public void Load(CS.IBaseItemList<CS.StaticSymbol> StaticSymbols)
        {
            if (null == _SymbolPortal) throw new Exception("Symbol portal not assigned! Use SetDBAccess to set symbol portal");

            List<Guid> symbolId = ProjectSymbolIds();
            CS.StaticSymbol symbol = null;
            int LastItem = symbolId.Count;

            foreach (Guid id in symbolId)
            {
                symbol = LoadSymbol(id);

                if (--LastItem > 0) StaticSymbols.DirectAddItem(symbol);
                else StaticSymbols.AddItem(symbol);
            }
        }

        public void UnLoadData()
        {
            if (null == _SymbolPortal) throw new Exception("Symbol portal not assigned! Use SetDBAccess to set symbol portal");

            List<Guid> symbolId = ProjectSymbolIds();
            foreach (Guid id in symbolId)
                _SymbolPortal.Get(id).ClearData();
        }

        /// <summary>
        /// Builds a designer symbol from the stored binary data and attaches a connector, so later
        /// UI edits are written back.
        /// </summary>
        internal CS.StaticSymbol LoadSymbol(Guid id)
        {
            bool isOldFormat = false;
            ISymbol symbolDB = _SymbolPortal.Get(id);
            VisuSymbolEx symbol = VisuSymbolEx.CreateFromBinaryData(symbolDB.Data, ref isOldFormat);
            // Data in the old format is written back at once in the current format.
            // UpdateBOSymbolGraphicData suppresses the reload that this write would otherwise
            // trigger.
            if (isOldFormat)
            {
                // the database has to be updated
                List<Guid> imgId = new List<Guid>(), colId = new List<Guid>();
                List<GradientBaseInfo> gradientId = new List<GradientBaseInfo>();
                imgId.AddRange(symbol.GetImageID());
                colId.AddRange(symbol.GetColorID());
                gradientId.AddRange(symbol.GetGradientID());
                UpdateBOSymbolGraphicData(symbolDB, symbol, symbol.Border, imgId, colId, gradientId);
            }

            FixEmptySymbol(symbol);
            CS.StaticSymbol uiSymbol = null;
            // A graphic flagged as a text item becomes a StaticText; any other graphic becomes a
            // plain StaticSymbol, both placed at the origin.
            if (symbol.IsTextItem)
            {
                uiSymbol = CS.StaticText.CreateNew(symbolDB.Name, id, new Point(0, 0));
            }
            else
            {
                uiSymbol = CS.StaticSymbol.CreateNew(symbolDB.Name, id, new Point(0, 0));
            }
            uiSymbol.Graphic = symbol;
            uiSymbol.BOCloneParentID = symbolDB.AOCloneParentID;
            uiSymbol.UseAsTemplate = symbolDB.UseAsTemplate;
            var connector = new SymbolConnector(symbolDB, uiSymbol);
            uiSymbol.Connector = connector;
            return uiSymbol;
        }

        /// <summary>
        /// A graphic with no elements gets a red centred placeholder text, 100 pixels wide and
        /// twice the font size high; a 9-point default font gives a height of 18.
        /// </summary>
        private static void FixEmptySymbol(VisuSymbolEx graphic)
        {
            if (graphic.Length > 0) return;

            Font font = DesignState.Instance.Default.Drawing.TextFont;
            GALVONIX.GraphicEngine.RectTextItem text = new GALVONIX.GraphicEngine.RectTextItem(
                new SolidFontAttribute(font.Name, font.Size, font.Style),
                new BrushAttribute(Color.Red), 
                new Rectangle(new Point(0, 0), new Size(100, (int)(font.Size*2))),
                StringAlignment.Center, StringAlignment.Near, false);
            text.Text = "!!Empty!!";
            graphic.Add(text);
        }

        /// <summary>
        /// Returns the portal's symbol IDs without the default symbol's ID.
        /// </summary>
        internal List<Guid> ProjectSymbolIds()
        {
            List<Guid> symbolId = _SymbolPortal.GetIDs();
            symbolId.Remove(_SymbolPortal.GetDefault().ID);
            return symbolId;
        }

        /// <summary>
        /// Writes no symbol data. It deletes from the portal every project symbol that no longer
        /// appears in the list: with stored IDs A, B and C and a list holding A and C, only B is
        /// deleted.
        /// </summary>
        public void Save(CS.IBaseItemList<CS.StaticSymbol> StaticSymbols)
        {
            if (null == _SymbolPortal) throw new Exception("Symbol portal not assigned! Use SetDBAccess to set symbol portal");

            List<Guid> storage = ProjectSymbolIds();

            foreach (CS.StaticSymbol item in StaticSymbols)
                if (storage.Contains(item.ID)) storage.Remove(item.ID);
            RemoveDeletedSymbols(storage);
        }

        /// <summary>
        /// An existing symbol gets the new name and graphic data. A missing one is created under
        /// the UI item's own ID, so the two IDs match, and a connector is attached. TypeID is not
        /// read.
        /// </summary>
        public Guid SaveItem(CS.StaticSymbol Symbol, Guid TypeID)
        {
            ISymbol symbol = _SymbolPortal.Get(Symbol.ID);

            VisuSymbolEx item = Symbol.Graphic;
            Rectangle border = item.Border;

            List<Guid> imgId = new List<Guid>(), colId = new List<Guid>();
            List<GradientBaseInfo> gradientId = new List<GradientBaseInfo>();
            imgId.AddRange(item.GetImageID());
            colId.AddRange(item.GetColorID());
            gradientId.AddRange(item.GetGradientID());

            if (symbol != null)
            {
                symbol.Name = Symbol.ItemName;
                UpdateBOSymbolGraphicData(symbol, item, border, imgId, colId, gradientId);
            }
            else
            {
                symbol = _SymbolPortal.Create(Symbol.ItemName, item.GetBinaryData(), item.Image, border.Width, border.Height, imgId, colId, gradientId, Symbol.ID, Symbol.UseAsTemplate);
                symbol.ClearData();
                var connector = new SymbolConnector(symbol, Symbol);
                Symbol.Connector = connector;
            }

            return Symbol.ID;
        }

        private void UpdateBOSymbolGraphicData(ISymbol DBSymbol, VisuSymbolEx graphics, Rectangle border, List<Guid> imgID, List<Guid> colorID, List<GradientBaseInfo> gradientID)
        {
            // The write is wrapped in Disable and Enable so the change event it raises does not
            // reload the symbol; the finally block re-enables even if the write throws.
            Disable();
            try
            {
                DBSymbol.SetNewBinaryData(graphics.GetBinaryData(), graphics.Image, border.Width, border.Height, imgID, colorID, gradientID);
            }
            finally
            {
                Enable();
            }
        }

        /// <summary>
        /// The new item takes over the old item's ID and template flag, so the stored symbol keeps
        /// its identity. The old ID must exist in the portal, because the result of Get is used
        /// without a null check.
        /// </summary>
        public Guid UpdateItem(CS.StaticSymbol Old, CS.StaticSymbol New)
        {
            ISymbol symbol = _SymbolPortal.Get(Old.ID);
            VisuSymbolEx symbolItem = New.Graphic;

            Rectangle border = symbolItem.Border;

            List<Guid> imgId = new List<Guid>(), colId = new List<Guid>();
            List<GradientBaseInfo> gradientId = new List<GradientBaseInfo>();
            imgId.AddRange(symbolItem.GetImageID());
            colId.AddRange(symbolItem.GetColorID());
            gradientId.AddRange(symbolItem.GetGradientID());

            symbol.Name = New.ItemName;
            UpdateBOSymbolGraphicData(symbol, symbolItem, border, imgId, colId, gradientId);
            New.ID = Old.ID;
            New.UseAsTemplate = Old.UseAsTemplate;
            symbol.ClearData();
            var connector = new SymbolConnector(symbol, New);
            New.Connector = connector;

            return New.ID;
        }

        private void RemoveDeletedSymbols(List<Guid> storage)
        {
            foreach (Guid id in storage)
            {
                _SymbolPortal.Delete(id);
            }
        }

        public void DeleteItem(CS.StaticSymbol Symbol)
        {
            _SymbolPortal.Delete(Symbol.ID);
            // The portal entry is deleted first, and then the UI item is detached from its
            // connector.
            Symbol.UnConnect();
        }

        public void DoDispose()
        {
            // Removing freshly created delegates works because delegates compare equal when they
            // share a target and a method.
            _SymbolPortal.OnChangedSymbolProperty -= SymbolChanged;
            _SymbolPortal.OnCreatedSymbol -= new SymbolEventHandler(_SymbolPortal_OnCreatedSymbol);
            _SymbolPortal.OnLibraryCreatedSymbol -= new SymbolEventHandler(_SymbolPortal_OnLibraryCreatedSymbol);
            _SymbolPortal = null;
        }

        public bool IsReferenced(CS.StaticSymbol ForCheck)
        {
            return (GetReferenceCount(ForCheck.ID) > 0);
        }

        /// <summary>
        /// Adds the references the reference portal reports to the picture-view instances of this
        /// symbol; two references and one instance give 3. An ID unknown to the portal gives 0.
        /// </summary>
        public int GetReferenceCount(Guid id)
        {
            ISymbol symbol = _SymbolPortal.Get(id);
            if (symbol == null)
            {
                return 0;
            }
            List<Guid> storageTypes = symbol.ReferencePortal.GetAllReferencesOf(symbol);
            GALVONIX.PictureDesign.BusinessObjects.PictureView.InstancePortal instPortal = PortalLib.GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureView.InstancePortal>(_SymbolPortal);
            storageTypes.AddRange(instPortal.GetIDs(id));
            return storageTypes.Count;
        }

        #endregion

        /// <summary>
        /// Returns the portal's business object for the ID as a plain object.
        /// </summary>
        internal object GetSymbolBO(Guid symbolID)
        {
            return _SymbolPortal.Get(symbolID);
        }
    } // end class SymbolPersist

} // end namespace GALVONIX.DesignerControler.Persistance
