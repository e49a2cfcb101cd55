/*
 * Holds the Guids of the pen, back and fore colors and of the gradient that are shown as selected.
 */
using System;

namespace GALVONIX.DesignerControler
{
    public class ColorSelectionState
    {
        private bool _noElementSelected;
        private Guid _selectedPenColorId;
        private Guid _selectedBackColorId;
        private Guid _selectedForeColorId;
        private Guid _selectedGradientId;

        public bool NoElementSelected
        {
            get { return _noElementSelected; }
            set
            {
                _noElementSelected = value;
                // Setting true clears all four IDs to Guid.Empty. Setting false keeps their
                // current values and restores nothing, so callers must set the IDs again. The IDs
                // can still be set while this flag is true, and nothing clears them again.
                if (_noElementSelected == true)
                {
                    SelectedPenColorId = Guid.Empty;
                    SelectedBackColorId = Guid.Empty;
                    SelectedForeColorId = Guid.Empty;
                    SelectedGradientId = Guid.Empty;
                }
            }
        }
        public Guid SelectedPenColorId
        {
            get { return _selectedPenColorId; }
            set { _selectedPenColorId = value; }
        }
        public Guid SelectedBackColorId
        {
            get { return _selectedBackColorId; }
            set { _selectedBackColorId = value; }
        }
        public Guid SelectedForeColorId
        {
            get { return _selectedForeColorId; }
            set { _selectedForeColorId = value; }
        }
        public Guid SelectedGradientId
        {
            get { return _selectedGradientId; }
            set { _selectedGradientId = value; }
        }

    }
}
