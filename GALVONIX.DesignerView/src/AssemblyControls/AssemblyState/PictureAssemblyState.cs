/*
 * Drives mouse and keyboard interaction on a picture assembly panel as a state machine whose
 * concrete states derive from this class. The static State factory maps each AssemblyStates value
 * to a new state object, or returns the panel's current handler when it already has that type.
 * NewState installs the result as the panel's StateHandler and notifies the panel. Each
 * constructor records the handler it replaces as its previous state and disables that handler's
 * events, so PreviousState can later re-enable it and put it back. Shared helpers cover mouse
 * capture, grid-snapped movement deltas, repainting an item's screen area, and adding dropped
 * items to the picture, including the dialog that decides whether a dropped item joins an AO
 * group.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Property;
using GALVONIX.Controls.Dialogs;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.Group;
using GALVONIX.DesignerView.AssemblyControls.DrawState;
using GALVONIX.DesignerView.Properties;
using GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;
using GALVONIX.DynamicEngine;
using GALVONIX.GraphicEngine;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.Resources;
using GALVONIX.Ressources;
using GALVONIX.DesignerModel.GALVONIXControls;

namespace GALVONIX.DesignerView.AssemblyControls.AssemblyState
{
    using Picture = GALVONIX.DesignerModel.Picture;
    internal abstract class PictureAssemblyState
    {
        /// <summary>
        /// Panel this state acts on; its State supplies the picture, cursor positions, selection
        /// and the ScaleReverse transform that all helpers use.
        /// </summary>
        protected PictureAssemblyPanel _Current;
        /// <summary>
        /// Handler that was active when this state was constructed; PreviousState switches back to
        /// it and throws if it is null.
        /// </summary>
        private PictureAssemblyState _Previous;
        /// <summary>
        /// Pixels added on every side of the rectangle that RefreshItem invalidates, so the
        /// repainted area is slightly larger than the item's mapped bounds.
        /// </summary>
        private const int _DefInfalte = 1;
        /// <summary>
        /// Set when MakeInstanceToAODrop opens an undo group with AddBegin;
        /// makeAssemblyDropInstance then closes that group with AddEnd once the add has been
        /// attempted.
        /// </summary>
        private bool _NeedEndCommand;

        public enum AssemblyStates
        {
            SetGridOrigin,
            Selection,
            PreviewSelection,
            Selected,
            PreviewSelected,
            Movement,
            Scaling,
            Rotate,
            Context,
            DrawSelection,
            DrawSelected,
            DrawMovement,
            DrawScaling,
            DrawRotate,
            DrawPolyline,
            DrawPolygon,
            DrawRectangle,
            DrawRoundRectangle,
            DrawEllipse,
            DrawCircle,
            DrawText,
            DrawImage,
            DrawEllipseArc,
            DrawCircleArc,
            Size,
            DrawSize,
            DrawEditText,
            Animation,
            AnimationSelected
        }
        /// <summary>
        /// State() compares this value with the requested state to avoid building a second object
        /// of the same type.
        /// </summary>
        public abstract AssemblyStates StateType { get; }

        public enum DrawPrimitives
        {
            Unknown,
            Polyline,
            Polygon,
            Text,
            Rectangle,
            RRectangle,
            Ellipse,
            EllipseArc,
            Circle,
            CircleArc,
            Image
        }

        /// <summary>
        /// Seeds the last-mouse-position filter with the cursor's current picture-box client
        /// position, so a first MouseMove at that same spot is ignored. It then disables the
        /// replaced handler's events so only this state reacts; subclasses hook up their own
        /// handlers afterwards.
        /// </summary>
        protected PictureAssemblyState(PictureAssemblyPanel Panel)
        {
            _Current = Panel;
            _Previous = Panel.StateHandler;
            IsSamePos(Panel.PictureBox.PointToClient(System.Windows.Forms.Cursor.Position));
            disablePrevoiusState();
        }

        /// <summary>
        /// Asking for the active state's type returns the existing object with its data intact. Any
        /// new state is built here, and its constructor already disables the panel's current
        /// handler, even before NewState installs it. Every enum member has a case, so null comes
        /// back only for values outside the enum.
        /// </summary>
        public static PictureAssemblyState State(AssemblyStates NextState, PictureAssemblyPanel Panel)
        {
            if (Panel.StateHandler != null && Panel.StateHandler.StateType == NextState)
                return Panel.StateHandler;
            switch (NextState)
            {
                case AssemblyStates.SetGridOrigin: return new SetGridOriginState(Panel);
                case AssemblyStates.Selection: return new SelectionState(Panel);
                case AssemblyStates.Selected: return new SelectedState(Panel);
                case AssemblyStates.Movement: return new MoveState(Panel);
                case AssemblyStates.Scaling: return new ScaleState(Panel);
                case AssemblyStates.Rotate: return new RotateState(Panel);
                case AssemblyStates.Context: return new ContextMenuState(Panel);
                case AssemblyStates.DrawSelection: return new DrawSelectionState(Panel);
                case AssemblyStates.DrawSelected: return new DrawSelectedState(Panel);
                case AssemblyStates.DrawMovement: return new DrawMoveState(Panel);
                case AssemblyStates.DrawScaling: return new DrawScaleState(Panel);
                case AssemblyStates.DrawRotate: return new DrawRotateState(Panel);
                case AssemblyStates.DrawPolyline: return new DrawPolylineState(Panel);
                case AssemblyStates.DrawPolygon: return new DrawPolygonState(Panel);
                case AssemblyStates.DrawRectangle: return new DrawRectangleState(Panel);
                case AssemblyStates.DrawRoundRectangle: return new DrawRRectangleState(Panel);
                case AssemblyStates.DrawEllipse: return new DrawEllipseState(Panel);
                case AssemblyStates.DrawCircle: return new DrawCircleState(Panel);
                case AssemblyStates.DrawText: return new DrawTextState(Panel);
                case AssemblyStates.DrawEditText: return new DrawEditTextState(Panel);
                case AssemblyStates.DrawImage: return new DrawImageState(Panel);
                case AssemblyStates.DrawEllipseArc: return new DrawEllipseArcState(Panel);
                case AssemblyStates.DrawCircleArc: return new DrawCircleArcState(Panel);
                case AssemblyStates.Size: return new SizeState(Panel);
                case AssemblyStates.DrawSize: return new DrawSizeState(Panel);
                case AssemblyStates.PreviewSelection: return new SelectionPreviewState(Panel);
                case AssemblyStates.PreviewSelected: return new SelectedPreviewState(Panel);
                case AssemblyStates.Animation: return new SimulationState(Panel);
                case AssemblyStates.AnimationSelected: return new SimulationStateSelected(Panel);
            }

            return null;
        }

        /// <summary>
        /// Moves the real screen cursor to the panel's logical cursor: ScaleReverse maps the
        /// picture position to picture-box client coordinates and PointToScreen converts that to
        /// screen coordinates.
        /// </summary>
        public virtual void HandleKeyCursor()
        {
            var point = new Point[] { _Current.State.CursorPosition };
            _Current.State.ScaleReverse.TransformPoints(point);
            System.Windows.Forms.Cursor.Position = _Current.PictureBox.PointToScreen(point[0]);
        }

        public virtual void HandleTextEdit()
        {
        }

        public virtual void MouseDown(object sender, MouseEventArgs e)
        {
        }

        public virtual void MouseDoubleClicked()
        {
        }

        /// <summary>
        /// Tests the Left flag, so the result is still true when other buttons are held at the same
        /// time.
        /// </summary>
        public bool SelectButtonPressed(MouseButtons Buttons)
        {
            return ((Buttons & MouseButtons.Left) == MouseButtons.Left);
        }

        public bool ContextButtonPressed(MouseButtons Buttons)
        {
            return ((Buttons & MouseButtons.Right) == MouseButtons.Right);
        }

        /// <summary>
        /// With capture on, the picture box keeps receiving mouse events while a drag leaves its
        /// bounds.
        /// </summary>
        protected void CaptureMouse()
        {
            _Current.PictureBox.Capture = true;
        }

        protected void ReleaseMouse()
        {
            _Current.PictureBox.Capture = false;
        }

        private Point _LastMousePos = Point.Empty;

        /// <summary>
        /// Key moves use NormalCursorPosition as it is; mouse moves snap CursorPosition to the grid
        /// first. LastPos is overwritten with the new point, so reusing one variable yields
        /// step-by-step deltas, while passing a copy yields the total offset. Example: LastPos
        /// (10,10) and a snapped cursor at (30,20) return (20,10), and LastPos becomes (30,20).
        /// </summary>
        protected Size GetMovementDelta(bool KeyMove, ref Point LastPos)
        {
            Point cur = KeyMove ? _Current.State.NormalCursorPosition : DesignState.Instance.Default.Grid.GridPointFromPoint(_Current.State.CursorPosition);
            Size size = new Size(cur.X - LastPos.X, cur.Y - LastPos.Y);
            LastPos = cur;
            return size;
        }

        /// <summary>
        /// Returns true when Pos equals the previously recorded position; otherwise it records Pos
        /// and returns false. This filters out repeated MouseMove events at an unchanged point.
        /// </summary>
        protected bool IsSamePos(Point Pos)
        {
            if (Pos == _LastMousePos)
                return true;
            _LastMousePos = Pos;
            return false;
        }

        /// <summary>
        /// The panel is updated and notified only when the factory returns a different object; the
        /// active state is returned in both cases.
        /// </summary>
        protected PictureAssemblyState NewState(AssemblyStates NextState)
        {
            PictureAssemblyState state = State(NextState, _Current);
            if (state != _Current.StateHandler)
            {
                _Current.StateHandler = state;
                _Current.NotifyNewState(state.Info, state.Icon);
            }
            return state;
        }

        /// <summary>
        /// Leaves the panel alone when it is in Selection outside draw mode. The check uses the
        /// panel's current handler, not this instance. Otherwise this state's events are unhooked
        /// before the previous state's are re-hooked, so both are never attached together.
        /// </summary>
        protected void PreviousState()
        {
            if (_Previous == null)
                throw new ArgumentNullException();

            if (_Current.State.DrawMode == false && _Current.StateHandler.StateType == AssemblyStates.Selection)
            {
                return;
            }

            if (_Current.StateHandler != _Previous)
            {
                DisableStateHandler();
                _Previous.EnableStateHandler();
                _Current.StateHandler = _Previous;
                _Current.NotifyNewState(_Previous.Info, _Previous.Icon);
            }
        }

        private void disablePrevoiusState()
        {
            if (_Previous != null)
                _Previous.DisableStateHandler();
        }

        protected abstract void DisableStateHandler();
        protected abstract void EnableStateHandler();

        public virtual void SelectPictureItem(PictureItem Item)
        {
        }
        public virtual void ChangeSelection(PictureItem[] Items)
        {
        }
        public virtual void SelectAll()
        {
        }
        /// <summary>
        /// Scrolls only when at least one item is selected, keeping the selection band's rectangle
        /// in view.
        /// </summary>
        public virtual void ScrollSelection()
        {
            if (_Current.State.SelectedItemLength > 0)
                _Current.ScrollToRectangle(_Current.State.SelectionBandRect());
        }
        public virtual void ClearSelectedItems()
        {
        }
        public virtual void RefreshSelectionBand()
        {
        }
        public virtual void DisableRefreshSelectionBand()
        {
        }

        public virtual void DeleteItem(PictureItem Item)
        {
            RefreshItem(Item);
        }

        public virtual void NewItemData(PictureItem Item)
        {
            RefreshItem(Item);
        }

        /// <summary>
        /// Takes the item's selection rectangle in picture coordinates and maps its top-left and
        /// bottom-right corners to client coordinates through ScaleReverse. It rebuilds a rectangle
        /// from those two points and invalidates only that region. Example: a mapped rectangle at
        /// (20,20) sized 80x40 is inflated to (19,19) sized 82x42.
        /// </summary>
        public virtual void RefreshItem(PictureItem Item)
        {
            Rectangle ItemRc = DynEngine.Instance.SelectionRect(Item);
            Point[] RcCorners = new Point[] { ItemRc.Location, new Point(ItemRc.Right, ItemRc.Bottom) };
            _Current.State.ScaleReverse.TransformPoints(RcCorners);
            Rectangle rect = GraphicOperation.GetBorderRectangle(RcCorners);
            rect.Inflate(_DefInfalte, _DefInfalte);
            _Current.PictureBox.Invalidate(rect);
        }

        public virtual void HandleItemDrop(Point Location, PictureItem Item)
        {
        }

        /// <summary>
        /// Returns the item added to the picture, or null when nothing was added. A clone is used
        /// when the item is a StaticSymbol, has no Connector, or its connected object's IsType is
        /// set; otherwise the dropped object itself is added. Any item that is not a StaticSymbol
        /// must be a VisuItem for these casts.
        /// </summary>
        internal PictureItem makeAssemblyDropInstance(PictureItem Item, Point Origin)
        {
            _NeedEndCommand = false;
            bool addInstance = true;
            PictureItem instance = Item;
            if (Item is StaticSymbol || ((VisuItem)Item).Connector == null || (((IPictureElement)((VisuItem)Item).Connector.ConnectedBO) as IPropertyOwner).IsType)
            {
                instance = Item.Clone();
            }

            // For collection items the instance takes over the parent link. When a clone was made,
            // the link is removed from the source item, so only the clone keeps it. Items outside
            // collections are placed at the drop point instead.
            if (Item.CollectionItemParent != null)
            {
                instance.CollectionItemParent = Item.CollectionItemParent;
                if (Item is StaticSymbol || ((VisuItem)Item).Connector == null || (((IPictureElement)((VisuItem)Item).Connector.ConnectedBO) as IPropertyOwner).IsType)
                {
                    Item.CollectionItemParent = null;
                }

            }
            else
            {
                instance.Origin = Origin;
            }


            // Finds an AO item under the drop point. The user is asked about joining it only when
            // the dropped item may be an AO sub-element and the hit is a GroupSet.
            PictureItem hit = DynEngine.Instance.AOHitTest(_Current.State.Picture, Origin, _Current.State.SelectionFlags);


            if (CanAddElementToAO(hit, Item))
            {
                addInstance = MakeInstanceToAODrop(hit);
            }

            // Containers and picture areas are never added to a template picture, whatever the AO
            // dialog returned.
            if (Item is DynContainer || Item is DynPictureArea)
            {
                if (_Current.State.Picture.IsTemplatePicture)
                {
                    addInstance = false;
                }

            }

            if (addInstance)
            {

                // The adding mode is reset whether or not AddItem succeeds; on failure the open
                // undo group is closed before returning.
                if (PictureManager.Instance.AddItem(_Current.State.Picture, instance) == false)
                {
                    PictureManager.Instance.SetAOAddingMode(false, null);
                    if (_NeedEndCommand)
                    {
                        UndoRedo.Instance.AddEnd();
                    }
                    return null;
                }
                PictureManager.Instance.SetAOAddingMode(false, null);
                // May swap the instance for the picture's stored copy, or return null after
                // showing a message.
                instance = CheckCollectionInsert(instance);
                if (_NeedEndCommand)
                {
                    UndoRedo.Instance.AddEnd();
                }

            }
            else
            {
                instance = null;
            }
            return instance;

        }

        /// <summary>
        /// Returns false when the item must not be added at all. Holding the A key skips the dialog
        /// and adds straight into the hit object. Otherwise the dialog offers three choices when
        /// the hit is referenced more than once, and two when it is not. The returned index is read
        /// against the list that was shown.
        /// </summary>
        private bool MakeInstanceToAODrop(PictureItem hit)
        {
            if (_Current.AKeyPressed)
            {
                PictureManager.Instance.SetAOAddingMode(true, hit);
                return true;
            }

            int count = DynamicTypeManager.Instance.AOReferencedCount(hit);
            string[] details = count > 1 ?
                new string[] { Texte.EditAO_Add_AddToAO, Texte.EditAO_Add_NewAO, Texte.EditAO_Add_DoNotAdd } :
                new string[] { Texte.EditAO_Add_AddToAO, Texte.EditAO_Add_DoNotAdd };

            string footer = string.Format("{0}{1}", Texte.EditAO_Add_Footer,
                        count > 1 ? " " + Texte.EditAO_Add_ChangeInstances : string.Empty);
            int result = GALVONIXMessageBox.Show(Texte.EditAO_Add_Header, footer, details);
            bool addToAnalogObject = false;
            bool makeNewAO = false;
            // Index 1 means "new AO" only with three choices. With two choices it is "do not add":
            // makeNewAO stays false, the method returns true, and the item is added to the picture
            // without AO adding mode. With three choices, index 2 falls to default and returns
            // false.
            switch (result)
            {
                case 0:
                    addToAnalogObject = true;
                    break;
                case 1:
                    makeNewAO = (count > 1);
                    break;
                default:
                    return false;
            }

            if (addToAnalogObject)
            {
                PictureManager.Instance.SetAOAddingMode(true, hit);
            }
            else
            {
                if (makeNewAO == true)
                {
                    // The undo group stays open after a successful return and is closed in
                    // makeAssemblyDropInstance. The type definition behind the hit is cloned with
                    // a fresh Guid for both ID and TypeID. The hit is then switched to that new
                    // class, keeps its old name, receives the copied properties and becomes the
                    // target for adding.
                    UndoRedo.Instance.AddBegin();
                    _NeedEndCommand = true;


                    DynamicGraphic item = DynamicTypeManager.Instance.GetItem(((DynamicGraphic)hit).TypeID);
                    DynamicGraphic clone = (DynamicGraphic)item.Clone();
                    clone.ID = clone.TypeID = Guid.NewGuid();
                    clone.CloneBO = DynamicTypeManager.Instance.GetItemBO(item);
                    string name = string.Empty;
                    if (DynamicTypeManager.Instance.GetNewItemName(clone.ItemName, out name))
                    {
                        clone.ItemName = name;
                        DynamicTypeManager.Instance.AddItem(clone);
                        PictureManager.Instance.SaveAOInstClone(hit);
                        var parts = ChangeClass(new PictureItem[] { hit }, clone);
                        parts[0].ItemName = hit.ItemName;
                        PictureManager.Instance.CopyAOCloneProps(parts[0]);
                        PictureManager.Instance.SetAOAddingMode(true, parts[0]);
                        return true;
                    }
                    else
                    {
                        // No free name could be found, so the undo group is closed here and the
                        // item is not dropped.
                        UndoRedo.Instance.AddEnd();
                        _NeedEndCommand = false;
                        return false;
                    }
                }

            }

            return true;

        }

        /// <summary>
        /// True only if every element qualifies; an empty array yields true.
        /// </summary>
        internal bool CanAddElementToAO(PictureItem hit, PictureItem[] array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (!CanAddElementToAO(hit, array[i]))
                {
                    return false;
                }
            }
            return true;
        }

        private bool CanAddElementToAO(PictureItem hit, PictureItem addItem)
        {
            return addItem.CanBeAOSubElement && hit is GroupSet;
        }


        /// <summary>
        /// Collection items are resolved through the picture's collection lookup and collections
        /// through their ID. Other items pass through unchanged. A null result shows an information
        /// dialog and is returned to the caller.
        /// </summary>
        public PictureItem CheckCollectionInsert(PictureItem instance)
        {
            if (instance.IsCollectionItem)
            {
                instance = _Current.State.Picture.GetCollectionItem(instance);
            }
            else if (instance.IsCollection)
            {
                instance = _Current.State.Picture.GetItem(((VisuItem)instance).ID);
            }

            if (instance == null)
            {
                string[] details = new string[] { Res.Text("DlgClose") };
                GALVONIXMessageBox.Show(Res.Text("DlgFailedAddColItem"), Res.Text("DlgTryAgain"), details, Res.Text("DlgInformation"));
            }

            return instance;
        }

        /// <summary>
        /// NotifyNewState receives this text together with Icon whenever this state becomes active.
        /// </summary>
        public virtual string Info
        {
            get
            {
                return ToString();
            }
        }

        public virtual Image Icon
        {
            get
            {
                return DrawingIcons.Instance.Empty;
            }
        }

        public virtual void EnableDrawMode(Picture Drawing, PictureItem Selected)
        {
        }

        public virtual void DisableDrawMode()
        {
        }

        public virtual void DrawPrimitive(DrawPrimitives Primitive)
        {
        }

        public virtual void SetCurrentDrawSelection()
        {
        }

        public virtual void ResetCurrentDrawSelection()
        {
        }
        public virtual void EnableAnimationMode()
        {
        }
        public virtual void DisableAnimationMode()
        {
        }

        /// <summary>
        /// Wraps the class change in its own undo group, then selects the replacement parts through
        /// the virtual ChangeSelection, which does nothing in this base class.
        /// </summary>
        public List<PictureItem> ChangeClass(PictureItem[] oldInstances, PictureItem newItem)
        {
            UndoRedo.Instance.AddBegin();
            List<PictureItem> parts = PictureManager.Instance.ClassChange(_Current.State.Picture, oldInstances, newItem);
            UndoRedo.Instance.AddEnd();
            ChangeSelection(parts.ToArray());
            return parts;
        }
    }
}
