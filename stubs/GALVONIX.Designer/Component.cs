// Stand-in for the host frame's component: project data, frame, node tree, undo/redo and the status line that the plug-in reports to.
using System;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.FramePluginLibrary;

namespace GALVONIX.Designer.Common
{
    public interface IComponent
    {
        IProjectData PrjData { get; }
        IProjectData LibData { get; }
        StatusLineManager StatusLineMgr { get; }
        IFrame Frame { get; }
        ComponentManager CompMgr { get; }
        UndoRedoManager UndoRedoMgr { get; }
        NodeManager NodeMgr { get; }
    }

    public interface IFrame
    {
        IFrameToolbarsManager FrameToolbarsManager { get; }
        string SettingsPath { get; }
        void RefreshTabIcon(System.Windows.Forms.Form form);
        void ShowUnits(System.Collections.Generic.IEnumerable<CtrlUnit> units, bool show);
    }

    public class ComponentManager
    {
        public bool isClosing { get; set; }
    }

    public delegate void BeforeAfterUndo();

    public class UndoRedoManager
    {
        public event BeforeAfterUndo BeforeDoUndoRedo;
        public event BeforeAfterUndo AfterDoUndoRedo;
        public GALVONIX.Common.BusinessObjects.Command.Portal Stack { get; set; }

        public void Undo() => Do(() => Stack?.Undo());

        public void Redo() => Do(() => Stack?.Redo());

        private void Do(Action action)
        {
            BeforeDoUndoRedo?.Invoke();
            action();
            AfterDoUndoRedo?.Invoke();
        }
    }

    public class StatusLineManager
    {
        public StatusProgressBar ProgressBar { get; } = new StatusProgressBar();
        public StatusMessage Message { get; } = new StatusMessage();
    }

    public class StatusProgressBar
    {
        private int _Progress;
        internal event Action Changed;
        public int Maximum { get; private set; }
        public int Progress { get => _Progress; set { _Progress = value; Changed?.Invoke(); } }

        public void StartProgress(int maximum)
        {
            Maximum = maximum;
            Progress = 0;
        }

        public void FinishProgress()
        {
            Progress = Maximum;
        }
    }

    public class StatusMessage
    {
        internal event Action Changed;
        public string Text { get; private set; } = string.Empty;

        public void SetMessage(string text)
        {
            Text = text;
            Changed?.Invoke();
        }
    }
}
