/*
 * Declares the abstract contract a designer page fulfils: creating forms and templates, finding,
 * updating, adding and deleting nodes, exposing the tool panels, undo/redo and portal objects, and
 * opening, saving and closing a project. Derived pages supply almost all of this behaviour. The
 * base itself does two things: it connects the dynamic engine to the symbol manager when a page is
 * constructed, and it tells the engine that the project is closing in Close.
 */
using System;
using GALVONIX.Designer.Common;
using GALVONIX.DynamicEngine;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;
using System.Drawing;
using GALVONIX.DesignerView.PluginForm.ToolSimControl;
using GALVONIX.DesignerView.PluginForm.ToolExplorerControl;
using GALVONIX.DesignerView.Plugin.ToolLayerControl;
using GALVONIX.DesignerView.Plugin.ToolOptionControl;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using GALVONIX.DesignerView.Properties;
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Command;
using GALVONIX.Common.BusinessObjects.ProjectInfo;
using GALVONIX.PictureDesign.BusinessObjects;

namespace GALVONIX.DesignerView.Plugin
{
    public abstract class DesignerPageBase : Page, IProjectCmd, IInit
    {
        public abstract void CreateNewForm(ePictures type);
        public abstract void CreateNewTemplate();
        public abstract DesignerNode SearchNode(string Name);
        public abstract DesignerForm MainForm { get; set; }
        public abstract bool ActivateFormInList(string Name);
        public abstract void DeleteNode(string Name);

        public abstract DesignerLayerControl LayerControl { get; }
        public abstract DesignerOptionControl OptionControl { get; }
        public abstract ExplorerControl SymbolControl { get; }
        public abstract ExplorerControl LibraryControl { get; }

        public abstract Portal UndoRedo { get; }

        public abstract InstancePortal PictPortal { get; }

        public abstract ProjectInfoPortal PrjInfoPortal { get; }

        public DesignerPageBase(GALVONIX.Designer.Common.IComponent component)
            : base(component)
        {
            // Every page construction reassigns the engine's SymbolManager to the shared
            // SymbolManager.Instance. The last page built wins, though all of them assign the same
            // singleton.
            DynEngine.Instance.SymbolManager = SymbolManager.Instance;
        }
        /// <summary>
        /// An override that skips base.Close leaves DynEngine.Instance.OnProjectClose uncalled. The
        /// base version always returns true.
        /// </summary>
        public virtual bool Close()
        {
            DynEngine.Instance.OnProjectClose();
            return true;
        }

        public abstract void PluginFormToFront(Control Activator);

        public abstract DesignerForm[] FormList { get; }

        public abstract DesignerAttributeControl AttributeControl { get; }

        public abstract DesignerSimControl GlobalSimExplorerControl { get; }
        public abstract ElementAnimationControl ElementAnimationExplorerControl { get; }

        public abstract void UpdateNode(DesignerNode Node, Guid PictureID, string Name);
        public abstract void UpdateNode(Guid PictureID, string Name);

        public abstract void AddNode(Guid PictureID, string Name, int pictType, Image Image);

        public abstract void DoMakePictureImport(DesignerNode Node);
        public abstract void DoMakePictureExport(DesignerNode Node);
        /// <summary>
        /// Returns null unless a derived page overrides it, so callers must be ready for a null
        /// form.
        /// </summary>
        public virtual Form OpenFreeForm(string Name)
        {
            return null;
        }

        public abstract bool Open();

        public abstract bool Save();
    }
}
