// Stand-in for the host frame's plug-in page: the page base class, its commands and the tool/output windows it docks into the frame.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GALVONIX.Designer.Common
{
    public interface IProjectCmd
    {
        bool Open();
        bool Save();
        bool Close();
    }

    // The picture folder commands of the project tree that a plug-in's page carries out.
    public interface IPictureFolderCmd
    {
        void DoMakePictureImport(DesignerNode Node);
        void DoMakePictureExport(DesignerNode Node);
    }

    // The picture node command of the project tree: a double-click opens the picture or brings its window to the front.
    public interface IPictureNodeCmd
    {
        bool ActivateFormInList(string Name);
    }

    public interface IInit
    {
    }

    public enum FrameWindowType
    {
        Tool,
        Output
    }

    public class CtrlUnit
    {
        public Control _uc;

        public CtrlUnit(Control uc, string caption, FrameWindowType type)
        {
            _uc = uc;
            Caption = caption;
            Type = type;
        }

        public string Caption { get; }
        public FrameWindowType Type { get; }
        public bool IsVisible { get; set; } = true;
        public bool IsInView => IsVisible && _uc != null && _uc.Visible;
    }

    public class CtrlUnitDict : Dictionary<string, CtrlUnit>
    {
    }

    public class Page
    {
        public Page(IComponent component)
        {
            Component = component;
        }

        public IComponent Component { get; }
        public CtrlUnitDict ToolWindows { get; } = new CtrlUnitDict();
        public CtrlUnitDict OutputWindows { get; } = new CtrlUnitDict();

        public virtual void ShowPanels(bool show)
        {
            Component.Frame.ShowUnits(ToolWindows.Values.Concat(OutputWindows.Values), show);
        }
    }
}
