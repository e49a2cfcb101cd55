// Stand-in for the host frame's component object: owns the frame window, node tree, undo/redo and status line, and opens the project for the plug-ins.
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.FramePluginLibrary;

namespace GALVONIX.Designer.Common
{
    public class HostComponent : IComponent
    {
        public HostComponent(IProjectData prjData, IProjectData libData = null)
        {
            PrjData = prjData;
            LibData = libData;
            Library.LibraryManager.Instance.Component = this;
            Library.LibraryManager.Instance.PrjData = prjData;
            Library.LibraryManager.Instance.LibData = libData;
            Frame = new HostFrame(this);
            prjData.DialogReg.Register(new PictureDesign.UILogicLayer.Dialogs.PictureSelectionDialogWrapper(prjData));
            libData?.DialogReg.Register(new PictureDesign.UILogicLayer.Dialogs.PictureSelectionDialogWrapper(libData));
            prjData.DialogReg.Register(new Controls.Dialogs.Selection.BitmapSelectionDialogWrapper(prjData));
            prjData.DialogReg.Register(new PictureDesign.UILogicLayer.Dialogs.LayoutSelectionDialogWrapper(prjData));
            prjData.DialogReg.Register(new Controls.Dialogs.Interfaces.MetaDatenDialog());
            prjData.DialogReg.Register(new Controls.Dialogs.Interfaces.ColorSelectDialog());
            prjData.DialogReg.Register(new Controls.Dialogs.GradientSelectDialog(prjData));
        }

        public IProjectData PrjData { get; }
        public IProjectData LibData { get; }
        public StatusLineManager StatusLineMgr { get; } = new StatusLineManager();
        public IFrame Frame { get; }
        public ComponentManager CompMgr { get; } = new ComponentManager();
        public UndoRedoManager UndoRedoMgr { get; } = new UndoRedoManager();
        public NodeManager NodeMgr { get; } = new NodeManager();
    }
}
