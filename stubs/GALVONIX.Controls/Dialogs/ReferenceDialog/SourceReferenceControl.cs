// Stand-in for the studio's reference list control: lists the objects that reference a target and reports the one picked.
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Reference.Displayer;
namespace GALVONIX.Controls.Dialogs.ReferenceDialog
{
    public class SourceReferenceControl : UserControl
    {
        public delegate void RefObjSelectedEventHandler(IRefObjDisplay selectedReference);
        private readonly ListBox _List = new ListBox { Dock = DockStyle.Fill, DisplayMember = nameof(IRefObjDisplay.DisplayName) };
        public SourceReferenceControl()
        {
            Controls.Add(_List);
            _List.DoubleClick += (s, e) =>
            {
                if (_List.SelectedItem is IRefObjDisplay selected)
                    OnReferenceSelected?.Invoke(selected);
            };
        }
        public event RefObjSelectedEventHandler OnReferenceSelected;
        public void Init(RefObjDisplayController controller, IReferenceable target)
        {
            _List.Items.Clear();
            foreach (IRefObjDisplay reference in controller.GetReferencesOf(target))
                _List.Items.Add(reference);
        }
        public void UnInit() => _List.Items.Clear();
    }
}
