// Stand-in for the studio's library dialogs: choose how conflicting objects are merged, then report the result.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Controls.Dialogs.Selection;
using GALVONIX.Library.LogicLayer;
using GALVONIX.Library.UILogicLayer.Config;

namespace GALVONIX.Library.UILogicLayer.Dialogs
{
    public class LibraryMergeDialogWrapper : ISelectionDialog
    {
        private readonly bool _Import;
        private readonly List<Mapping> _Conflicts;
        private IProjectData _ProjectData;

        public LibraryMergeDialogWrapper(bool import, List<Mapping> mappings, List<Guid> boIDs, LibraryConfigData config)
        {
            _Import = import;
            _Conflicts = mappings.Where(m => m.TargetBO != null && boIDs.Contains(m.SourceBO.ID)).ToList();
        }

        public bool NeedShowDialog => _Conflicts.Count > 0;
        public Filter Filter { get; set; }
        public SelectionData Selection { get; } = new SelectionData();
        public bool FromLibrary { get; set; }
        public string FooterText { get; set; }
        public bool OKButtonEnabled { get; private set; } = true;

        public bool TypeMode { get; private set; }

        public void SetMode(bool typeMode)
        {
            TypeMode = typeMode;
        }

        public void SetOKButton(bool enabled)
        {
            OKButtonEnabled = enabled;
        }

        public void ResetSelection()
        {
            Selection.RefObjects.Clear();
        }

        public void ResetFilter()
        {
            Filter = null;
        }

        public DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        public void Init(IProjectData projectData)
        {
            _ProjectData = projectData;
        }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            using (var form = new Form { Text = FooterText ?? (_Import ? "Import from library" : "Export to library"), AutoSize = true, StartPosition = FormStartPosition.CenterParent })
            {
                var panel = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
                var combos = new List<ComboBox>();
                foreach (Mapping map in _Conflicts)
                {
                    var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DataSource = new[] { eMappingOption.Use, eMappingOption.Overwrite, eMappingOption.Rename } };
                    panel.Controls.Add(new Label { Text = map.SourceBO.Name, AutoSize = true });
                    panel.Controls.Add(combo);
                    combos.Add(combo);
                }
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = OKButtonEnabled };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                panel.Controls.Add(ok);
                panel.Controls.Add(cancel);
                form.Controls.Add(panel);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                form.Load += (s, e) => { for (int i = 0; i < combos.Count; i++) combos[i].SelectedItem = _Conflicts[i].Option; };
                DialogResult result = form.ShowDialog(owner);
                if (result == DialogResult.OK)
                {
                    for (int i = 0; i < combos.Count; i++)
                        _Conflicts[i].Option = (eMappingOption)combos[i].SelectedItem;
                }
                return result;
            }
        }
    }

    public class LibraryImportExportInfo
    {
        public void ShowLibrarayDialog(LibraryConfigData config, List<Mapping> allMappings, List<Mapping> notImported, int mode)
        {
            string action = mode == 1 ? "exported" : "imported";
            string message = string.Format("{0} of {1} objects {2}.", allMappings.Count - notImported.Count, allMappings.Count, action);
            if (notImported.Count > 0)
                message += "\nNot " + action + ": " + string.Join(", ", notImported.Select(m => m.SourceBO.Name));
            GALVONIXMessageBox.Show("Library", message, new[] { "OK" });
        }
    }
}
