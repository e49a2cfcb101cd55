// Stand-in for the host frame's component: project data and the status line that the plug-in reports to.
using GALVONIX.Common.BusinessObjects.Dialog;

namespace GALVONIX.Designer.Common
{
    public interface IComponent
    {
        IProjectData PrjData { get; }
        IProjectData LibData { get; }
        StatusLineManager StatusLineMgr { get; }
    }

    public class StatusLineManager
    {
        public StatusProgressBar ProgressBar { get; } = new StatusProgressBar();
        public StatusMessage Message { get; } = new StatusMessage();
    }

    public class StatusProgressBar
    {
        public int Maximum { get; private set; }
        public int Progress { get; set; }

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
        public string Text { get; private set; } = string.Empty;

        public void SetMessage(string text)
        {
            Text = text;
        }
    }
}
