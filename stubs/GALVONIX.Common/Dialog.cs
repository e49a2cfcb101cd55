// Stand-in for the studio's project access and dialog register: portals and dialogs looked up by key.
using System.Collections.Generic;
using GALVONIX.Common.BusinessObjects.Interfaces;
namespace GALVONIX.Common.BusinessObjects.Dialog
{
    public interface IDialogWrapper
    {
        string DbKey { get; }
    }
    public interface IDialogRegister
    {
        void Register(IDialogWrapper dialog);
        IDialogWrapper GetDialogByDbKey(string dbKey);
    }
    public class DialogRegister : IDialogRegister
    {
        private readonly Dictionary<string, IDialogWrapper> _Dialogs = new Dictionary<string, IDialogWrapper>();
        public void Register(IDialogWrapper dialog) => _Dialogs[dialog.DbKey] = dialog;
        public IDialogWrapper GetDialogByDbKey(string dbKey)
        {
            _Dialogs.TryGetValue(dbKey, out IDialogWrapper dialog);
            return dialog;
        }
    }
    public interface IProjectData
    {
        IPortalRegister PortalReg { get; }
        IDialogRegister DialogReg { get; }
        System.IO.DirectoryInfo WorkingDirectory { get; }
        object DbConnection { get; }
        bool IsActiv { get; }
    }
    public class ProjectDataAccess : IProjectData
    {
        public IPortalRegister PortalReg { get; set; } = new PortalRegister();
        public IDialogRegister DialogReg { get; set; } = new DialogRegister();
        public System.IO.DirectoryInfo WorkingDirectory { get; set; } = new System.IO.DirectoryInfo(System.IO.Path.GetTempPath());
        public object DbConnection { get; set; } = new object();
        public bool IsActiv { get; set; } = true;
    }
}
