/*
 * Holds the shared editing state of a picture assembly control: the scale matrices, the base
 * picture and the copy edited in draw mode, the out-of-bounds state, held keys, cursor position
 * and the list of selected items. Callers feed it key presses, cursor positions and selection
 * changes. It reports changes through the constructor's size callback and the PictureSize,
 * SizeModeToggle, OutPictureSymbol and OnDrawMode events. SetDrawMode switches the Picture
 * property from the base picture to the drawing copy, and ResetDrawMode switches it back; the base
 * picture can only be replaced outside draw mode. Selection geometry and hit tests are handed to
 * the DynEngine singleton.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using GALVONIX.DesignerModel;

using GALVONIX.DesignerControler;
using GALVONIX.DynamicEngine;
using GALVONIX.GraphicEngine;

using OutRect = GALVONIX.GraphicEngine.GraphicOperation.OutRect;
using SelectionFlags = GALVONIX.DynamicEngine.DynEngine.SelectionFlags;

namespace GALVONIX.DesignerView.AssemblyControls
{
    using Picture = GALVONIX.DesignerModel.Picture;
    /// <summary>
    /// Event data for a zoom request; ZoomDelta is the value given to the constructor and can only
    /// be set from inside the class.
    /// </summary>
    public class ZoomRequestedEventArgs : System.EventArgs
    {
        public int ZoomDelta { get; private set; }

        public ZoomRequestedEventArgs(int zoomDelta)
        {
            this.ZoomDelta = zoomDelta;
        }
    }

    public class PictureAssemblyStateData
    {
        /// <summary>
        /// Member liefert alle Funktionalitäten für ein
        /// PictureAssemblyContol, die alle gemeinsam sind.
        /// Dazu gehört Selektion, enthält Defaults und speichert Aktionsstatus
        /// </summary>

        // Event, wird aus PicureAssemblyContol registriert und
        // bewirkt das Übertragen der Picturegröße in die Anzeige. 
        private EventHandler _NewSize;

        // gibt den Grad der Größen-Skalierung an
        private Matrix _Scale;
        // gibt den Grad der Größen-Reduzierung an
        private Matrix _ScaleReverse;

        // verweist auf Picture im Drawing
        private Picture _TemplatePicture;

        // enthaelt bei Bearbeiten eine Kopie des Pictures und wird separat 
        //  geshallten, falls das Bearbeiten abgebrochen wird.
        //  Wird dann an das Sheet uebergeben falls das Bearbeiten
        //  beendet wird.
        private Picture _DrawingPicture;
        //enthaelt Picture ohne temporaere Änderungen. Wird koporiert zum Bearbeiten
        private Picture _Picture;

        // Größe des Bitmaps zu 100% Skalierung
        private Size _OriginSize;

        // abgefragte outState Daten zum Picture
        private OutRect _OutSymbolState;
        /// <summary>
        /// Result of the last selection-only query in CheckItemOutState; when a new query gives the
        /// same value, that method returns without touching OutSymbolState.
        /// </summary>
        private OutRect _LastSelectionOutState;
        /// <summary>
        /// While set, OutSymbolState reports OutRect.None but the stored value is kept, so clearing
        /// the flag brings the old value back.
        /// </summary>
        private Boolean _DisableOutSymbolState;

        // enthält bis zu 5 beliebigkombinierebare Key Daten
        // wird für Zugriff auf interne Funktionalitäten verwendet.
        private List<Keys> _KeysData = new List<Keys>();
        /// <summary>
        /// Once this many entries are held, DownKey ignores further keys until some are released.
        /// </summary>
        private const Int32 MaxKeys = 5;

        // enthält Liste der zur Zeit selektierten Picture-Elemente
        private List<PictureItem> _SelectedItems = new List<PictureItem>();

        // enthält Kenntnis der S-Taste (holt Infos von _KeysData)
        private Boolean _SizeScaleModeFlag;

        // enthält Kenntnis Movement Flags (Keyboard- Move) 
        private Boolean _KeyboardMove;

        // aktuelle Mauszeiger-Position (umgerechnet auf Drawingposition)
        private Point _CursorPosition;
        /// <summary>
        /// Cursor position as requested, before grid snapping; CursorPosition holds the snapped
        /// value when snapping was asked for.
        /// </summary>
        private Point _NormalCursorPosition;

        // für alle Zeichenarten abzubildender Status (ist/Soll)
        private PictureInDrawMode _PaintPictureOption = PictureInDrawMode.SymbolTemplate;

        // relevanter Drawmode, gibt an, ob generell im Drawmode gearbeitet wird
        private Boolean _DrawMode;

        // enthält existing Typmodel, ist null wenn kein existierender Type
        private PictureItem _TypeEdit;

        // enthält lokalen Typ existiert nur, wenn local aus dem Package/Symbolheraus
        //                  auch const Ptr auf existierenden Type so wie Package
        private PictureItem _InstanceEdit;

        // position of edited item in instance picture
        private int _InstanceWorkItemPos = NoPosition;

        // enthält Offset abhängig von der Art des zu zeichnenden Pictures (Symbol/Picture/...)
        private Point _PaintPictureOffset = Point.Empty;

        // Event, das bewirkt, dass die Defaults und Status gemanaged werden.
        public delegate void DrawModeSelected(PictureAssemblyStateData Current, Boolean isActive);
        /// <summary>
        /// Raised by SetDrawMode with true and by ResetDrawMode with false, after the state fields
        /// have been switched.
        /// </summary>
        public event DrawModeSelected OnDrawMode;

        public delegate void ChangedStateData(PictureAssemblyStateData Sender);
        /// <summary>
        /// Raised from the OriginSize setter after the constructor's size callback, on every
        /// assignment, even when the size is unchanged.
        /// </summary>
        public event ChangedStateData PictureSize;
        /// <summary>
        /// Raised only when SizeScaleModeFlag actually changes value.
        /// </summary>
        public event ChangedStateData SizeModeToggle;
        /// <summary>
        /// Raised when the stored out state changes or when DisableOutSymbolState flips, so
        /// listeners reread OutSymbolState.
        /// </summary>
        public event ChangedStateData OutPictureSymbol;

        ////////////////////////////////////////////////////////////////////////////////////
        #region Rahmenfunktionen
        public PictureAssemblyStateData(EventHandler NewSize)
        {
            // The field is set directly rather than through OriginSize, so no size callback or
            // event fires during construction.
            _OriginSize = DesignState.Instance.Default.Picture.Size;
            // Starts at 100%, with identity scale and reverse matrices.
            Scaling(1, 1);
            // OriginSize calls this callback without a null check, so a null callback fails on the
            // first size assignment.
            _NewSize = NewSize;
            _DrawMode = false;
        }

        #endregion
        #region Scalierungs Funktionen

        /// <summary>
        /// Builds a pure scale matrix and its inverse; for Scaling(2, 0.5) the reverse matrix holds
        /// 0.5 and 2 on its diagonal. Both factors must be non-zero for the reverse to be finite.
        /// </summary>
        public void Scaling(Single sx, Single sy)
        {
            _Scale = new Matrix(sx, 0, 0, sy, 0, 0);
            _ScaleReverse = new Matrix(1 / sx, 0, 0, 1 / sy, 0, 0);
        }

        public Matrix Scale
        {
            get { return _Scale; }
        }
        public Matrix ScaleReverse
        {
            get { return _ScaleReverse; }
        }
        public Single SX
        {
            // Matrix.Elements returns m11, m12, m21, m22, dx, dy in that order, so index 0 is the
            // X factor and index 3 the Y factor.
            get { return _Scale.Elements[0]; }
        }
        public Single SY
        {
            get { return _Scale.Elements[3]; }
        }
        public Single SXReverse
        {
            get { return _ScaleReverse.Elements[0]; }
        }
        public Single SYReverse
        {
            get { return _ScaleReverse.Elements[3]; }
        }
        #endregion

        #region Picture-Funktionen

        public Picture TemplatePicture
        {
            get { return _TemplatePicture; }
            set { _TemplatePicture = value; }
        }
        public Picture DrawingPicture
        {
            get { return _DrawingPicture; }
        }
        public Picture BasePicture
        {
            get { return _Picture; }
        }

        /// <summary>
        /// Every reader of Picture sees the drawing copy while draw mode is active and the base
        /// picture otherwise.
        /// </summary>
        public Picture Picture
        {
            get
            {
                if (_DrawMode)
                {
                    return _DrawingPicture;
                }
                return _Picture;
            }
            set
            {
                // In draw mode the setter throws instead of replacing the base picture in which
                // SetDrawMode looked up the edited instance's index.
                if (_DrawMode) { throw new ArgumentException("Setting new Picture in Draw mode impossible"); }
                _Picture = value;
                // Going through the OriginSize property runs the size callback and raises
                // PictureSize for the new picture.
                this.OriginSize = _Picture.Size;
            }
        }

        public Size OriginSize
        {
            get { return _OriginSize; }
            set
            {
                _OriginSize = value;
                _NewSize(this, EventArgs.Empty);
                if (this.PictureSize != null)
                {
                    PictureSize(this);
                }
            }
        }
        public Rectangle OriginRectangle
        {
            get
            {
                // The rectangle starts at the origin, so its Right and Bottom are one past the
                // last valid pixel; FitToBorder relies on this.
                return new Rectangle(new Point(0, 0), this.OriginSize);
            }
        }

        public OutRect OutSymbolState
        {
            get
            {
                if (_DisableOutSymbolState) return OutRect.None;
                return _OutSymbolState;
            }
            set
            {
                // Assigning an equal value raises no event.
                if (_OutSymbolState != value)
                {
                    _OutSymbolState = value;
                    OnOutPictureSymbol();
                }
            }
        }

        private void OnOutPictureSymbol()
        {
            if (OutPictureSymbol != null)
            {
                OutPictureSymbol(this);
            }
        }

        /// <summary>
        /// Decides whether OutSymbolState follows the selection or the whole picture. For a
        /// selected item, the selection's out state is computed, and nothing changes if it equals
        /// the cached last result. Otherwise it is cached, and if nothing was out yet it becomes
        /// OutSymbolState. If it differs from the stored state, the stored state is kept. Only when
        /// it equals the stored state, or when the item is not selected, is the state recomputed
        /// over the whole picture.
        /// </summary>
        public void CheckItemOutState(PictureItem CheckItem)
        {
            //  gesuchter Rahmen eines selektierten Picture-Items oder letzte Daten des Picture
            if (SelectionContains(CheckItem))
            {
                // Captured before any change, so the comparisons below use the state from before
                // this call.
                OutRect LastOutState = _OutSymbolState;
                OutRect CurrentOutState = DynEngine.Instance.GetOuterItemsState(this.Picture, _SelectedItems.ToArray());
                if (_LastSelectionOutState == CurrentOutState)
                    return;
                _LastSelectionOutState = CurrentOutState;
                if (LastOutState == OutRect.None)
                {
                    //** image hat bislang noch nicht geOutet, aktualisieren,
                    OutSymbolState = CurrentOutState;
                    return;
                }
                else
                {
                    // image soll detailiert werden, wenn rahmen konkreter als Sheet
                    if (CurrentOutState != LastOutState)
                    {
                        // Keeps the existing picture-level state instead of replacing it with the
                        // selection result.
                        return;
                    }
                }
            }
            // Reached for unselected items and when the selection's state equals the stored one;
            // the query then covers all items of the current Picture.
            OutSymbolState = DynEngine.Instance.GetOuterItemsState(this.Picture);
        }

        public void CheckPictureOutState()
        {
            OutSymbolState = DynEngine.Instance.GetOuterItemsState(this.Picture);
        }

        public Boolean DisableOutSymbolState
        {
            get { return _DisableOutSymbolState; }
            set
            {
                if (_DisableOutSymbolState != value)
                {
                    _DisableOutSymbolState = value;
                    // Raises the event even though the stored state is unchanged, because the
                    // getter's result depends on this flag.
                    OnOutPictureSymbol();
                }
            }
        }

        #endregion


        #region  Control-State Funktionen

        /// <summary>
        /// Records a pressed key unless five entries are already held or the exact same value,
        /// modifier bits included, is already there; only newly added keys can toggle the size
        /// mode.
        /// </summary>
        public void DownKey(Keys Down)
        {
            if (_KeysData.Count >= MaxKeys) return;
            for (int i = 0; i < _KeysData.Count; i++)
            {
                if (_KeysData[i] == Down) return;
            }
            _KeysData.Add(Down);
            // Each key added while S is among the held keys flips SizeScaleModeFlag, including the
            // press of S itself.
            OnSizeToggle();
        }

        private void OnSizeToggle()
        {
            if (this.SizeKey)
            {
                this.SizeScaleModeFlag = !_SizeScaleModeFlag;
            }
        }

        /// <summary>
        /// Joins the held key names without separators, so holding Ctrl and S gives "CtrlS"; with
        /// nothing held the result is empty.
        /// </summary>
        public String KeyString
        {
            get
            {
                StringBuilder KeyString = new StringBuilder();
                if (AddSelectionKey) KeyString.Append("Ctrl");
                if (ToggleSelectionKey) KeyString.Append("Shift");
                if (SizeKey) KeyString.Append('S');
                if (OutLineSelectKey) KeyString.Append('A');
                if (SubSelectKey) KeyString.Append('W');
                return KeyString.ToString();
            }
        }

        /// <summary>
        /// Keys.None clears every held key. Otherwise, released modifiers are stripped from each
        /// held entry, and an entry whose low 16 bits (the key code part) equal those of the
        /// released key is removed.
        /// </summary>
        public void UpKey(Keys Up)
        {
            if (Up == Keys.None)
            {
                _KeysData.Clear();
                return;
            }
            for (int i = 0; i < _KeysData.Count; i++)
            {
                if ((Up & Keys.Control) == Keys.Control) _KeysData[i] &= ~Keys.Control;
                if ((Up & Keys.Alt) == Keys.Alt) _KeysData[i] &= ~Keys.Alt;
                if ((Up & Keys.Shift) == Keys.Shift) _KeysData[i] &= ~Keys.Shift;
                if (((Int32)(_KeysData[i]) & 0xffff) == ((Int32)(Up) & 0xFFFF)) _KeysData.RemoveAt(i);
            }

        }

        private Boolean HasKey(Keys Key)
        {
            for (int i = 0; i < _KeysData.Count; i++)
            {
                // Masking with Keys.KeyCode drops the modifier bits, so a held Ctrl+S entry still
                // counts as S.
                if ((_KeysData[i] & Keys.KeyCode) == Key) return true;
            }
            return false;
        }

        /// <summary>
        /// Static list of the arrow keys, Ctrl, Shift and the letters A, S and W, visible inside
        /// the assembly.
        /// </summary>
        internal static Keys[] Allowed = 
        {
             Keys.Left, Keys.Right, Keys.Up, Keys.Down, 
             Keys.Control, Keys.ControlKey, Keys.Shift,
             Keys.A, Keys.S,
             Keys.W
        };

        public Boolean SubSelectKey
        {
            get { return HasKey(Keys.W); }
        }
        public Boolean OutLineSelectKey
        {
            get { return HasKey(Keys.A); }
        }

        public SelectionFlags SelectionFlags
        {
            get
            {
                SelectionFlags SF = SelectionFlags.None;
                // Outline selection comes from holding A or from the drawing default for static
                // symbols; holding W adds Recurse, so A plus W yields OutlineSelect with Recurse.
                if (OutLineSelectKey || DesignState.Instance.Default.Drawing.OutlineSelectionForStaticSymbols)
                    SF = SelectionFlags.OutlineSelect;
                if (SubSelectKey) SF |= SelectionFlags.Recurse;
                return SF;
            }
        }

        public Boolean SizeKey
        {
            get { return HasKey(Keys.S); }
        }

        public Boolean ToggleSelectionKey
        {
            // Tests the ShiftKey key code, not the Shift modifier flag, because HasKey strips
            // modifier bits; the key itself must have been recorded by DownKey.
            get { return HasKey(Keys.ShiftKey); }
        }
        public Boolean AddSelectionKey
        {
            // Likewise tests the ControlKey key code, not the Control modifier flag.
            get { return HasKey(Keys.ControlKey); }
        }

        public Boolean SizeScaleModeFlag
        {
            get { return _SizeScaleModeFlag; }
            set
            {
                if (value != _SizeScaleModeFlag)
                {
                    _SizeScaleModeFlag = value;
                    //** wichtig:
                    //   Sonst werden die Knotenpunkte nach Nudg. o. Größenänderung mit Maus nicht aktualisiert
                    if (SizeModeToggle != null) { SizeModeToggle(this); }
                }
            }
        }

        public Boolean KeyboardMove
        {
            get { return _KeyboardMove; }
            set { _KeyboardMove = value; }
        }

        #endregion

        #region Location-Funktionen
        public Point CursorPosition
        {
            get { return _CursorPosition; }
        }

        public Point NormalCursorPosition
        {
            get { return _NormalCursorPosition; }
        }

        /// <summary>
        /// Clamps to the half-open range from Min up to but excluding Max: with Min 0 and Max 100,
        /// 150 becomes 99, -3 becomes 0 and 40 stays 40.
        /// </summary>
        public static Int32 FitToBorder(Int32 Value, Int32 Min, Int32 Max)
        {
            if (Value >= Max)
            {
                return Max - 1;
            }
            else if (Value < Min)
            {
                return Min;
            }
            else return Value;
        }

        #region ValidCursor-Functions

        /// <summary>
        /// SetValidCursorPosition
        ///  - setzt die Sollposition des Mauszeigers
        ///    falls die Falsche außerhalb der Zeichenfläche liegt,
        ///    wird Position automatisch rektifiziert
        /// </summary>
        /// <param name="Wanted">erwünschte Position des Mauszeigers</param>
        public void SetValidCursorPosition(Point Wanted, Boolean CalculateSnapped)
        {
            // Keeps the cursor inside the picture area before storing it; an X of 820 on an 800
            // wide picture becomes 799.
            Rectangle OriginRect = this.OriginRectangle;
            Wanted.X = FitToBorder(Wanted.X, OriginRect.Left, OriginRect.Right);
            Wanted.Y = FitToBorder(Wanted.Y, OriginRect.Top, OriginRect.Bottom);
            SetAnyCursorPosition(Wanted, CalculateSnapped);
        }

        /// <summary>
        /// SetAnyCursorPosition
        ///  - Setzt die Sollposition des Mauszeigers,
        ///    ohne Rücksicht auf Grenzen des Drawings
        /// </summary>
        /// <param name="Wanted"></param>
        public void SetAnyCursorPosition(Point Wanted, Boolean CalculateSnapped)
        {
            _NormalCursorPosition = Wanted;
            // Snapping uses the default grid; without snapping both stored positions are equal.
            _CursorPosition = CalculateSnapped
                                  ? DesignState.Instance.Default.Grid.GridPointFromPoint(Wanted)
                                  : Wanted;
        }

        public Size PasteOffset
        {
            get
            {
                // Snaps the stored cursor to the grid again and returns it as an offset from the
                // picture origin.
                Point CurrPos = DesignState.Instance.Default.Grid.GridPointFromPoint(_CursorPosition);
                return new Size(CurrPos.X, CurrPos.Y);
            }
        }

        #endregion
        #endregion

        #region Selection-Functions

        public PictureItem[] SelectedItems
        {
            // Returns a new array on each call, so callers cannot change the selection through it.
            get { return _SelectedItems.ToArray(); }
        }

        public Int32 SelectedItemLength
        {
            get { return _SelectedItems.Count; }
        }

        public Boolean SelectionContains(PictureItem Item)
        {
            return _SelectedItems.Contains(Item);
        }

        /// <summary>
        /// True when the item itself, a selected collection containing it, or a selected collection
        /// item it contains is already in the selection.
        /// </summary>
        private Boolean SelectionContainsAny(PictureItem Item)
        {
            if (_SelectedItems.Contains(Item)) return true;
            if (ContainsParent(Item)) return true;
            if (ContainsChild(Item)) return true;
            return false;
        }


        private Boolean ContainsChild(PictureItem Item)
        {
            if (Item.IsCollection)
            {
                foreach (PictureItem P in _SelectedItems)
                {
                    if (P.IsCollectionItem == false) continue;
                    if (Item.HasItem(P))
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        private Boolean ContainsParent(PictureItem Item)
        {
            if (Item.IsCollectionItem)
            {
                foreach (PictureItem P in _SelectedItems)
                {
                    if (P.IsCollection == false) continue;
                    if (P.HasItem(Item))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Collects selected collections that contain the item and selected collection items that
        /// the item contains; an item can be both kinds, so both checks run.
        /// </summary>
        private List<PictureItem> RelatedList(PictureItem Item)
        {
            List<PictureItem> RelatedList = new List<PictureItem>();
            if (Item.IsCollectionItem)
            {
                foreach (PictureItem P in _SelectedItems)
                {
                    if (P.IsCollection == false) continue;
                    if (P.HasItem(Item))
                    {
                        RelatedList.Add(P);
                    }
                }
            }
            if (Item.IsCollection)
            {
                foreach (PictureItem P in _SelectedItems)
                {
                    if (P.IsCollectionItem == false) continue;
                    if (Item.HasItem(P))
                    {
                        RelatedList.Add(P);
                    }
                }
            }
            return RelatedList;
        }

        /// <summary>
        /// The new item replaces related entries: selecting a collection drops its selected
        /// members, and selecting a member drops its selected parent collection. An item that is
        /// already selected is left as it is.
        /// </summary>
        public void AddSelectedItem(PictureItem Item)
        {
            if (SelectionContains(Item)) return;
            List<PictureItem> RemoveExplicite = RelatedList(Item);
            foreach (PictureItem P in RemoveExplicite)
            {
                _SelectedItems.Remove(P);
            }
            _SelectedItems.Add(Item);
        }

        /// <summary>
        /// Unlike AddSelectedItem, the existing selection wins here. Null entries, layout variants,
        /// items related to something already selected, and containers not visible in the current
        /// Picture are skipped. The check sees earlier additions, so duplicates within Range are
        /// added once.
        /// </summary>
        public void AddSelectedRange(PictureItem[] Range)
        {
            for (int i = 0; i < Range.Length; i++)
            {
                if (Range[i] != null && SelectionContainsAny(Range[i]) == false && !Range[i].IsLayoutVariant)
                {
                    if (Range[i].IsContainer == false
                         || DynEngine.Instance.ContainerIsVisible(Range[i], this.Picture))
                    {
                        _SelectedItems.Add(Range[i]);
                    }
                }
            }
        }

        public void RemoveSelectedItem(PictureItem Item)
        {
            if (_SelectedItems.Contains(Item) == false) return;
            _SelectedItems.Remove(Item);
        }

        public void ClearSelectedItems()
        {
            _SelectedItems.Clear();
        }

        /// <summary>
        /// Union of the selection rectangles of all selected items; Rectangle.Empty when nothing is
        /// selected.
        /// </summary>
        public Rectangle SelectionBandRect()
        {
            /// Bandrect bezeichnet den Rechteck, der die Knoten mit einbeschließt
            Rectangle SelectedItemsBorder = Rectangle.Empty;
            foreach (PictureItem P in _SelectedItems)
            {
                Rectangle ItemBandRect = DynEngine.Instance.SelectionRect(P);
                SelectedItemsBorder = SelectedItemsBorder.IsEmpty
                                       ? ItemBandRect
                                       : Rectangle.Union(SelectedItemsBorder, ItemBandRect);
            }
            return SelectedItemsBorder;
        }

        /// <summary>
        /// Returns true as soon as a sub-selection hit test on one of the selected items finds an
        /// item at the position.
        /// </summary>
        public Boolean HitSelectedItem(Point Position)
        {
            /* Meldet, ob eines der Items getroffen wurde, und nicht ausdrücklicheine Knotenposition.
             * Als Untergrund-Selektion soll auch der Container-Content gelten, als auch einzelnen Symbole,
             *      Linien und Picture-Elemente.
             * Im Content müssen MultistateTypes nicht selektierbar sein und müssen
             *      eigens nachgewiesen werden.
             * Sie werden aus diesem Grund nicht in diese Gruppe eingefügt
             */
            foreach (PictureItem P in _SelectedItems)
            {
                PictureItem HitItem = null;
                //Hittest not only OutherItemsBounds (border) is needed -> see Container on MonoEditor
                if (P.IsRenderContainer)
                {
                    HitItem = DynEngine.Instance.SubSelectionHitTest(P, ref Position, SelectionFlags.None);
                }
                // Container-Content muss ausdrücklich gefragt werden, rekursive Treffer are not wanted.
                else
                {
                    HitItem = DynEngine.Instance.SubSelectionHitTest(P, ref Position, SelectionFlags.OutlineSelect);
                }
                if (HitItem != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same accumulation as SelectionBandRect, but using each item's border rectangle.
        /// </summary>
        public Rectangle SelectionBorderRect()
        {
            Rectangle SelectedItemsBorder = Rectangle.Empty;
            foreach (PictureItem P in _SelectedItems)
            {
                Rectangle ItemBandRect = DynEngine.Instance.Border(P);
                SelectedItemsBorder = SelectedItemsBorder.IsEmpty
                                       ? ItemBandRect
                                       : Rectangle.Union(SelectedItemsBorder, ItemBandRect);
            }
            return SelectedItemsBorder;
        }

        /// <summary>
        /// Fills the overall band and border rectangles and, in selection order, each item's band
        /// and border. The first item's rectangles are written straight into Band and Border, and
        /// later ones are unioned in. With no selection, all results are empty.
        /// </summary>
        public void SelectionRectangles(out Rectangle Band, out Rectangle Border, out List<Rectangle> itemBand, out List<Rectangle> itemBorder)
        {
            Band = Border = Rectangle.Empty;
            itemBand = new List<Rectangle>();
            itemBorder = new List<Rectangle>();

            Rectangle ItemBorder, ItemBand;
            foreach (PictureItem P in _SelectedItems)
            {
                if (Band.IsEmpty)
                {
                    DynEngine.Instance.ItemRectangles(P, out Border, out Band);
                    itemBand.Add(Band);
                    itemBorder.Add(Border);
                }
                else
                {
                    DynEngine.Instance.ItemRectangles(P, out ItemBorder, out ItemBand);
                    itemBand.Add(ItemBand);
                    itemBorder.Add(ItemBorder);
                    Border = Rectangle.Union(Border, ItemBorder);
                    Band = Rectangle.Union(Band, ItemBand);
                }
            }
        }
        #endregion

        #region EditMode-Functions

        /// <summary>
        /// True for a single selection that is either a static symbol or a dynamic symbol that is
        /// not a member of a collection.
        /// </summary>
        public Boolean IsExactlyOneSymbolItemSelected()
        {
            if (SelectedItemLength != 1) return false;
            PictureItem It = SelectedItems[0];
            if (It is DynamicSymbol && It.IsCollectionItem == false) return true;
            if (It is StaticSymbol) return true;
            return false;
        }

        /// <summary>
        /// True only in draw mode, with a type or an instance being edited.
        /// </summary>
        public Boolean IsUngroupedItemInDrawMode()
        {
            if (DrawMode == false) return false;
            if (ItemInWork == null) return false;
            return true;
        }

        public Boolean DrawMode
        {
            get { return _DrawMode; }
        }
        public PictureInDrawMode PaintPictureOption
        {
            get { return _PaintPictureOption; }
            // Ignored outside draw mode, so the option keeps its value until draw mode is entered.
            set
            {
                if (_DrawMode)
                {
                    _PaintPictureOption = value;
                }
            }
        }

        /// <summary>
        /// TypeEdit ist bereits bearbeitender Typ nach Auswahl im Kontextmenü
        /// oder durch den Anwender mit NewType kann auch ein neuer Typ entstehen
        /// 
        /// Wird der globale Template-Pointer gesetzt, muss auch der lokale Template0Pointer
        /// gesetzt sein ( bezieht sich auf das DrawingPicture)
        /// 
        /// </summary>

        public PictureItem TypeEdit
        {
            get { return _TypeEdit; }
            set
            {
                _TypeEdit = value;
            }
        }

        /// <summary>
        /// ist das bearbeitende Icon (z.B. Locale Type oder Symbol)
        /// </summary>
        public PictureItem InstanceInWork
        {
            get { return _InstanceEdit; }
        }

        /// <summary>
        /// returns either local type or instance symbol - depends
        /// on what ever is handled locally
        /// </summary>
        public PictureItem ItemInWork
        {
            // When both are set, the type being edited takes precedence over the instance.
            get { return _TypeEdit != null ? _TypeEdit : _InstanceEdit; }
        }

        public Boolean GroupPossible
        {
            get { return _InstanceEdit != null || _TypeEdit != null; }
        }
        public int InstanceWorkItemPos
        {
            // Reports NoPosition whenever no instance is being edited, whatever the stored field
            // holds.
            get { return _InstanceEdit == null ? NoPosition : _InstanceWorkItemPos; }
        }
        public const int NoPosition = -1;

        /// <summary>
        /// Enters draw mode: Picture now returns Drawing, the selected item becomes the edited
        /// instance and its index in the base picture is stored. Size mode is then forced on, the
        /// selection is cleared and OnDrawMode is raised with true, in that order.
        /// </summary>
        public void SetDrawMode(Picture Drawing, PictureItem Selected)
        {
            _DrawMode = true;
            _DrawingPicture = Drawing;
            _InstanceEdit = Selected;
            this.SizeScaleModeFlag = true;
            if (_InstanceEdit != null)
            {
                // The index is looked up in the base picture, not in Drawing, so the base picture
                // must be set before this call.
                _InstanceWorkItemPos = _Picture.IndexOf(_InstanceEdit);
            }
            ClearSelectedItems();
            NotifyDrawMode();
        }

        private void NotifyDrawMode()
        {
            if (OnDrawMode != null)
            {
                OnDrawMode(this, _DrawMode);
            }
        }

        /// <summary>
        /// Reverses SetDrawMode and also drops the edited type and the paint offset. The selection
        /// is cleared before the size flag is turned off, so SizeModeToggle listeners see an empty
        /// selection.
        /// </summary>
        public void ResetDrawMode()
        {
            ClearSelectedItems();
            SizeScaleModeFlag = false;
            _DrawMode = false;
            _DrawingPicture = null;
            _InstanceEdit = null;
            _TypeEdit = null;
            _InstanceWorkItemPos = NoPosition;
            _PaintPictureOffset = Point.Empty;
            NotifyDrawMode();
        }

        public Point PaintPictureOffset
        {
            get { return _PaintPictureOffset; }
            set { _PaintPictureOffset = value; }
        }

        public String DrawItemName
        {
            get
            {
                if (!_DrawMode) return String.Empty;
                // Outside draw mode the name is empty; with nothing in work it is the resource
                // text for a new symbol.
                return this.ItemInWork == null ? Ressources.Texte.PictureUI_NewSymbol : this.ItemInWork.ItemName;
            }
        }

        #endregion

        /// <summary>
        /// Set and cleared only by SetAnimationMode and ResetAnimationMode.
        /// </summary>
        private Boolean _AnimationMode;

        public bool AnimationMode
        {
            get { return _AnimationMode; }
        }

        public void SetAnimationMode()
        {
            _AnimationMode = true;
        }

        public void ResetAnimationMode()
        {
            _AnimationMode = false;
        }
    }
}
