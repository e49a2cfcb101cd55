/*
 * Base class for assembly states that act only on the selected items allowed to take a given
 * action. SetActionFlags records one flag per selected item in _DoAction, and
 * SetSelectionToAllowed then uses those flags to narrow the panel's selection, so it must run
 * after SetActionFlags on the same array. CanOneDoAction tells whether at least one item allows
 * the action.
 */
using System;
using System.Collections.Generic;

using GALVONIX.DesignerView.AssemblyControls;

using GALVONIX.DesignerModel;
using System.Windows.Forms;

namespace GALVONIX.DesignerView.AssemblyControls.AssemblyState
{
    abstract class ActionState : PictureAssemblyState
    {
        protected bool[] _DoAction;
        /// <summary>
        /// When false, subclasses such as MoveState pass EnableAll as true, so every selected item
        /// is flagged regardless of CanDo.
        /// </summary>
        protected bool _AssemblyMode = true;

        public ActionState(PictureAssemblyPanel Panel)
            : base(Panel){
        }
        
        protected void SetActionFlags(PictureItem[] Selection, PictureItem.ItemAction Action, bool EnableAll )
        {
            _DoAction = new bool[Selection.Length];
            for (int i = 0; i < _DoAction.Length; i++)
            {
                // CanDo is a bit mask, so any shared bit with Action allows the item.
                _DoAction[i] = EnableAll || ((Selection[i].CanDo & Action) > 0);
            }
        }

        protected PictureItem[] SetSelectionToAllowed(PictureItem[] Selection)
        {
            List<PictureItem> items = new List<PictureItem>();

            for (int i = 0; i < _DoAction.Length; i++)
            {
                if (_DoAction[i])
                {
                    items.Add(Selection[i]);
                }   
            }
            // The panel selection is rebuilt only when some item was dropped; in both cases the
            // panel's current selection is returned.
            if (Selection.Length != items.Count)
            {
                _Current.State.ClearSelectedItems();
                _Current.State.AddSelectedRange(items.ToArray());
            }

            return _Current.State.SelectedItems; 
        }

        static public bool CanOneDoAction(PictureItem[] Selection, PictureItem.ItemAction Action)
        {
            for (int i = 0; i < Selection.Length; i++)
            {
                if ((Selection[i].CanDo & Action) > 0)
                    return true;
            }
            return false;
        }
    }
}
