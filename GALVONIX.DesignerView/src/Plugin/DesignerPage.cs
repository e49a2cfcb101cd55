using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.ProjectInfo;
using GALVONIX.Controls.Dialogs.Selection;
using GALVONIX.Designer.Common;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerControler.LibraryCommand;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.CommonDialogs;
using GALVONIX.DesignerView.Plugin.ToolLayerControl;
using GALVONIX.DesignerView.Plugin.ToolOptionControl;
using GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;
using GALVONIX.DesignerView.PluginForm.ToolExplorerControl;
using GALVONIX.DesignerView.PluginForm.ToolSimControl;
using GALVONIX.Library.LogicLayer;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using BitmapPortal = GALVONIX.ProjectData.BusinessObjects.Bitmaps.BitmapPortal;
using ColorPortal = GALVONIX.ProjectData.BusinessObjects.Colors.ColorPortal;
using CommandPortal = GALVONIX.Common.BusinessObjects.Command.Portal;
using ElementTypePortal = GALVONIX.PictureDesign.BusinessObjects.PictureElement.TypePortal;
using FolderItem = GALVONIX.Common.BusinessObjects.Folder.FolderItem;
using FolderPortal = GALVONIX.Common.BusinessObjects.Folder.Portal;
using GradientPortal = GALVONIX.ProjectData.BusinessObjects.ColorGradient.GradientPortal;
using InstancePortal = GALVONIX.PictureDesign.BusinessObjects.PictureView.InstancePortal;
using Res = GALVONIX.Resources.Res;
using SymbolPortal = GALVONIX.PictureDesign.BusinessObjects.Symbol.Portal;

namespace GALVONIX.DesignerView.Plugin
{
    using Picture = GALVONIX.DesignerModel.Picture;
    using CommandStack = GALVONIX.DesignerControler.UndoRedo;

    // The designer's plug-in page: binds the managers to the project, lists the pictures as nodes, opens them in forms and owns the tool windows.
    public class DesignerPage : DesignerPageBase, IPictureFolderCmd, IPictureNodeCmd
    {
        private readonly List<DesignerForm> _Forms = new List<DesignerForm>();
        /// <summary>
        /// One slot for each DesignerPageCtrlUnits value, indexed by the enum value, so every value
        /// must stay below 7; the library slot stays null when the project has no library data.
        /// </summary>
        private readonly CtrlUnit[] _Units = new CtrlUnit[7];
        private DesignerPageAnimationModeHandler _Animation;
        private DesignerNode _PictureFolder;
        private DesignerNode _ClassFolder;
        private DesignerLayerControl _Layer;
        private DesignerOptionControl _Option;
        private ExplorerControl _Symbols;
        private ExplorerControl _Library;
        private DesignerAttributeControl _Attribute;
        private DesignerSimControl _Sim;
        private ElementAnimationControl _ElementSim;
        private bool _IsOpen;

        public DesignerPage(IComponent component)
            : base(component)
        {
            // Registers the page with DesignerForm before any form can be created through it.
            DesignerForm.SetPage(this);
        }

        public override DesignerForm MainForm { get; set; }
        public override DesignerForm[] FormList => _Forms.ToArray();
        public override DesignerLayerControl LayerControl => _Layer;
        public override DesignerOptionControl OptionControl => _Option;
        public override ExplorerControl SymbolControl => _Symbols;
        public override ExplorerControl LibraryControl => _Library;
        public override DesignerAttributeControl AttributeControl => _Attribute;
        public override DesignerSimControl GlobalSimExplorerControl => _Sim;
        public override ElementAnimationControl ElementAnimationExplorerControl => _ElementSim;
        public override CommandPortal UndoRedo => Component.PrjData.PortalReg.GetPortal<CommandPortal>();
        public override InstancePortal PictPortal => Component.PrjData.PortalReg.GetPortal<InstancePortal>();
        public override ProjectInfoPortal PrjInfoPortal => Component.PrjData.PortalReg.GetPortal<ProjectInfoPortal>();
        private FolderPortal Folders => Component.PrjData.PortalReg.GetPortal<FolderPortal>();

        // Binds the managers to the project's portals, loads its symbols, types and pictures and docks the tool windows.
        public override bool Open()
        {
            // Open runs once; a second call keeps the existing bindings and controls.
            if (_IsOpen)
                return true;
            var reg = Component.PrjData.PortalReg;
            // All managers get their portals here, before any Load call below.
            ColorPalette.SetDBAccess(reg.GetPortal<ColorPortal>());
            ColorGradient.SetDBAccess(reg.GetPortal<GradientPortal>());
            ImageCache.SetDBAccess(reg.GetPortal<BitmapPortal>());
            SymbolManager.SetDBAccess(reg.GetPortal<SymbolPortal>());
            DynamicTypeManager.SetDBAccess(reg.GetPortal<ElementTypePortal>(), reg.GetPortal<GALVONIX.Tag.BusinessObjects.Portal.TagPortal>(), reg.GetPortal<GALVONIX.Data.BusinessObjects.DataView.PortalInst>());
            PictureManager.SetDBAccess(reg, Component.PrjData.DialogReg);
            // The command stack and the undo/redo manager share the same command portal.
            CommandStack.SetStack(UndoRedo);
            Component.UndoRedoMgr.Stack = UndoRedo;
            DesignState.Instance.Default.ConfigPage.Init(reg);
            // The library is optional: its manager is bound and loaded only when library data
            // exists.
            if (Component.LibData != null)
            {
                var lib = Component.LibData.PortalReg;
                GALVONIX.DesignerControler.LibraryManager.SetDBAccess(lib.GetPortal<ColorPortal>(), lib.GetPortal<GradientPortal>(), lib.GetPortal<BitmapPortal>(),
                    lib.GetPortal<ElementTypePortal>(), lib.GetPortal<SymbolPortal>(), lib, Component.LibData.DialogReg);
                GALVONIX.DesignerControler.LibraryManager.Instance.Load();
            }
            SymbolManager.Instance.Load();
            DynamicTypeManager.Instance.Load();
            PictureManager.Instance.Load();
            // Guarantees the project has at least one layer.
            if (LayerManager.GetLayerData().Length == 0)
                LayerManager.CreateDefaultLayer();
            new DialogFactory().RegisterNewDialogs(Component.PrjData.DialogReg);
            // The tool controls must exist before the attribute handler gets the page, or
            // AttributeControl and the other tool properties would still be null.
            CreateControls();
            CentralAttributeHandler.Instance.SetUp(this);
            // AddNode skips pictures that already have a node, so this does not duplicate existing
            // nodes.
            foreach (PictureHeader header in PictureManager.Instance.GetHeaderList)
                AddNode(header.ID, header.Name, (int)header.PictureType, Res.PictureImageSmall(header.PictureType));
            _IsOpen = true;
            ShowPanels(true);
            return true;
        }

        private void CreateControls()
        {
            _Layer = new DesignerLayerControl(this);
            LayerGridMenu.Attach(_Layer);
            _Option = new DesignerOptionControl(this);
            _Symbols = new ExplorerControl(this, false);
            _Symbols.Init();
            _Library = new ExplorerControl(this, true);
            _Library.Init();
            _Attribute = new DesignerAttributeControl(this);
            _Attribute.SetDBAccess(Component.PrjData);
            _Sim = new DesignerSimControl();
            _ElementSim = new ElementAnimationControl();
            AddUnit(DesignerPageCtrlUnits.ToolDesign, _Symbols, FrameWindowType.Tool);
            AddUnit(DesignerPageCtrlUnits.ToolLayer, _Layer, FrameWindowType.Tool);
            AddUnit(DesignerPageCtrlUnits.ToolOption, _Option, FrameWindowType.Tool);
            AddUnit(DesignerPageCtrlUnits.ToolSim, _Sim, FrameWindowType.Tool);
            AddUnit(DesignerPageCtrlUnits.ToolElementSim, _ElementSim, FrameWindowType.Tool);
            if (Component.LibData != null)
                AddUnit(DesignerPageCtrlUnits.ToolLibrary, _Library, FrameWindowType.Tool);
            AddUnit(DesignerPageCtrlUnits.PropertyEx, _Attribute, FrameWindowType.Output);
            // Created after every AddUnit call because it takes _Units; the library slot is null
            // here when there is no library.
            _Animation = new DesignerPageAnimationModeHandler(OutputWindows, ToolWindows, _Units, Component, this);
            _Animation.Reset();
        }

        private void AddUnit(DesignerPageCtrlUnits slot, Control control, FrameWindowType type)
        {
            var unit = new CtrlUnit(control, control.Name, type);
            _Units[(int)slot] = unit;
            (type == FrameWindowType.Tool ? ToolWindows : OutputWindows)[slot.ToString()] = unit;
        }

        // Saves what the open forms hold; a drawing in progress is grouped into the picture first.
        public override bool Save()
        {
            // Draw-mode forms are saved before the managers and pictures.
            foreach (DesignerForm form in _Forms)
                form.SaveDrawModeForms();
            SymbolManager.Instance.Save();
            DynamicTypeManager.Instance.Save();
            // Only forms with a visible assembly panel outside draw mode write their picture.
            foreach (DesignerForm form in _Forms.Where(f => f.IsAssemblyPanelVisible && !f.AssemblyPanel.State.DrawMode))
                PictureManager.Instance.Save(form.AssemblyPanel.Picture);
            // Clears the change state even when no picture was written.
            CommandStack.Instance.ResetChanges();
            return true;
        }

        public override bool Close()
        {
            // Iterates a copy because closing a form raises FormClosed, which removes it from
            // _Forms; enumerating the list itself would throw.
            foreach (DesignerForm form in _Forms.ToArray())
                form.Close();
            // Forms are closed in any case; the panels and explorers are torn down only if Open
            // ran.
            if (_IsOpen)
            {
                ShowPanels(false);
                CentralAttributeHandler.Instance.Remove();
                _Symbols.DoDispose();
                _Library.DoDispose();
                DesignState.Instance.Default.ConfigPage.DeInit();
                _IsOpen = false;
            }
            return base.Close();
        }

        public override void CreateNewForm(ePictures type)
        {
            // SCADAViewPicture maps to SystemPicture and NavigationPicture to NavigationPicture;
            // every other value gives StandardPicture.
            PictureTypes pictureType = type == ePictures.SCADAViewPicture ? PictureTypes.SystemPicture
                : type == ePictures.NavigationPicture ? PictureTypes.NavigationPicture : PictureTypes.StandardPicture;
            ShowNew(PictureManager.Instance.AddNewSystemPicture(pictureType));
        }

        public override void CreateNewTemplate()
        {
            ShowNew(PictureManager.Instance.AddNewTemplate());
        }

        private void ShowNew(Picture picture)
        {
            // A null picture opens no form.
            if (picture != null)
                ShowForm(CreateForm(picture.ItemName));
        }

        public override bool ActivateFormInList(string Name)
        {
            // Matches by the current name of the picture behind each form; forms without a visible
            // assembly panel are never reused.
            DesignerForm form = _Forms.FirstOrDefault(f => f.IsAssemblyPanelVisible && PictureManager.Instance.GetName(f.GetPictureID()) == Name);
            if (form == null)
            {
                // Returns false for an unknown name; otherwise a new form is opened and activated.
                if (!PictureManager.Instance.HasPicture(Name))
                    return false;
                form = ShowForm(CreateForm(Name));
            }
            form.SetActiv();
            return true;
        }

        // The second window shows the same picture in a form of its own, outside the frame.
        public override Form OpenFreeForm(string Name)
        {
            // The free form is not an MDI child, is not kept in _Forms and gets no closed or state
            // handler; an unknown name gives null.
            return PictureManager.Instance.HasPicture(Name) ? CreateForm(Name) : null;
        }

        // A picture made from a class is shown over its class picture.
        private DesignerForm CreateForm(string name)
        {
            PictureHeader header = PictureManager.Instance.GetHeaderData(name);
            // Ensures the node exists, since AddNode returns early for a known picture, before it
            // is looked up.
            AddNode(header.ID, header.Name, (int)header.PictureType, Res.PictureImageSmall(header.PictureType));
            DesignerNode node = NodeOf(header.ID);
            IPictureView view = PictureManager.Instance.GetInstance(header.ID);
            // A template picture always opens alone; an instance opens over its class only when
            // that class picture exists.
            if ((header.PictureType & PictureTypes.TemplatePicture) == 0 && view?.Type != null && PictureManager.Instance.HasPicture(view.Type.ID))
                return DesignerForm.AddExistingPicture(view.Type.ID, header.ID, node);
            return DesignerForm.AddExistingPicture(name, node);
        }

        private DesignerForm ShowForm(DesignerForm form)
        {
            // When the frame is not a Form, the form gets no MDI parent.
            form.MdiParent = Component.Frame as Form;
            form.WindowState = FormWindowState.Maximized;
            // Attached here and detached in Form_FormClosed, so a closed form no longer gets
            // simulation state changes.
            form.SetNewDesignStateHandler(_Animation.OnSimulationStateChanged);
            form.FormClosed += Form_FormClosed;
            _Forms.Add(form);
            form.SetActiv();
            return form;
        }

        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            var form = (DesignerForm)sender;
            form.RemoveNewDesignStateHandler(_Animation.OnSimulationStateChanged);
            _Forms.Remove(form);
            // Clears MainForm so PluginFormToFront never brings a closed form forward.
            if (MainForm == form)
                MainForm = null;
        }

        public override void PluginFormToFront(Control Activator)
        {
            MainForm?.BringToFront();
        }

        /// <summary>
        /// Shared by AddNode and NodeOf; folder nodes use a "Folder." prefix, so their keys never
        /// collide with picture keys.
        /// </summary>
        private static string KeyOf(Guid pictureID) => "Picture." + pictureID;

        private DesignerNode NodeOf(Guid pictureID)
        {
            return Component.NodeMgr.Tree.GetNodeByKey(KeyOf(pictureID))?.Tag as DesignerNode;
        }

        public override DesignerNode SearchNode(string Name)
        {
            // Matches by display text; with duplicate names the first node wins.
            return Component.NodeMgr.Nodes(DesignerNodeType.PictureType).FirstOrDefault(n => n.Page == this && n.Text == Name);
        }

        // Each picture gets a folder item under the pictures or classes folder; the node carries the folder item's ID.
        public override void AddNode(Guid PictureID, string Name, int pictType, Image Image)
        {
            // A picture gets at most one node.
            if (NodeOf(PictureID) != null)
                return;
            // Both folders are created together on the first node, so checking _PictureFolder also
            // covers _ClassFolder.
            if (_PictureFolder == null)
            {
                _PictureFolder = AddFolder("Pictures");
                _ClassFolder = AddFolder("Classes");
            }
            // Pictures with the TemplatePicture bit go under Classes, all others under Pictures.
            DesignerNode parent = ((PictureTypes)pictType & PictureTypes.TemplatePicture) != 0 ? _ClassFolder : _PictureFolder;
            // Reuses the folder item already linked to the picture, so a node added again does not
            // create a second item.
            FolderItem folder = Folders.GetByElementID(PictureID) ?? Folders.Create(Name, parent.Guid, PictureID);
            var node = new DesignerNode(this, DesignerNodeType.PictureType, KeyOf(PictureID), Name)
            {
                Guid = folder.ID,
                Icon = Image,
                PictNumber = PictureManager.Instance.HasPicture(PictureID) ? PictureManager.Instance.GetHeaderData(PictureID).Number : 0
            };
            Component.NodeMgr.Add(node, parent);
        }

        private DesignerNode AddFolder(string name)
        {
            FolderItem folder = Folders.Create(name, Guid.Empty, Guid.Empty);
            var node = new DesignerNode(this, DesignerNodeType.UserFolderForPictureType, "Folder." + folder.ID, name) { Guid = folder.ID };
            Component.NodeMgr.Add(node, null);
            return node;
        }

        public override void DeleteNode(string Name)
        {
            DesignerNode node = SearchNode(Name);
            if (node == null)
                return;
            // The folder item is deleted before the node is closed and taken out of the tree.
            Folders.Delete(node.Guid);
            Component.NodeMgr.OnCloseNode(node);
            Component.NodeMgr.Tree.GetNodeByKey(node.Key)?.Remove();
        }

        public override void UpdateNode(Guid PictureID, string Name)
        {
            DesignerNode node = NodeOf(PictureID);
            if (node != null)
                UpdateNode(node, PictureID, Name);
        }

        // Renames the node, its folder item and the forms showing the picture; drawings in draw mode are not listed pictures and leave the node alone.
        public override void UpdateNode(DesignerNode Node, Guid PictureID, string Name)
        {
            // Unknown pictures, such as drawings in draw mode, and unchanged names leave
            // everything as it is.
            if (!PictureManager.Instance.HasPicture(PictureID) || Node.Text == Name)
                return;
            Node.Text = Name;
            Component.NodeMgr.Tree.GetNodeByKey(Node.Key).Text = Name;
            FolderItem folder = Folders.Get(Node.Guid);
            if (folder != null)
                folder.Name = Name;
            foreach (DesignerForm form in _Forms.Where(f => f.DesignerNode == Node))
                form.SetFormText(Name);
        }

        // Copies the pictures chosen in the library into the project and refreshes the managers in one undo step.
        public override void DoMakePictureImport(DesignerNode Node)
        {
            // Nothing happens when the dialog is cancelled, nothing is chosen, or there is no
            // dialog or library data.
            List<PropertyOwnerBase> pictures = SelectPictures(true);
            if (pictures.Count == 0)
                return;
            var library = new LibraryLogicLayer();
            MappingDescription mappings = library.CreateMappingDescription(Component.LibData, Component.PrjData);
            library.PrepareLibraryCopy(pictures, mappings, true, true);
            var notify = new NotifyCommand();
            // One undo group: the notify command is recorded before the copy and the import
            // command after it.
            CommandStack.Instance.AddBegin();
            CommandStack.Instance.AddCommand(notify);
            library.LibraryCopy(Component.StatusLineMgr, mappings);
            CommandStack.ExecuteCommand(new PictureImportCommand(notify));
            CommandStack.Instance.AddEnd();
        }

        public override void DoMakePictureExport(DesignerNode Node)
        {
            List<PropertyOwnerBase> pictures = SelectPictures(false);
            if (pictures.Count > 0)
                new ListBarLibraryHandler().SendItemsToLibrary(pictures, Component);
        }

        private List<PropertyOwnerBase> SelectPictures(bool fromLibrary)
        {
            var dlg = Component.PrjData.DialogReg.GetDialogByDbKey("PictureSelection") as ISelectionDialog;
            if (dlg == null || Component.LibData == null)
                return new List<PropertyOwnerBase>();
            dlg.ResetSelection();
            dlg.ResetFilter();
            dlg.SetMode(false);
            // FromLibrary is set back to false after the dialog, so its next use starts on the
            // project side.
            dlg.FromLibrary = fromLibrary;
            dlg.Filter = new Filter(true);
            bool ok = dlg.ShowDialog() == DialogResult.OK;
            dlg.FromLibrary = false;
            // Selected objects that are not PropertyOwnerBase are dropped.
            return ok ? dlg.Selection.RefObjects.Select(r => r.RealObject).OfType<PropertyOwnerBase>().ToList() : new List<PropertyOwnerBase>();
        }
    }
}
