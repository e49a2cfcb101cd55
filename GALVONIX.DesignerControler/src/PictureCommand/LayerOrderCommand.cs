/*
 * Undoable command that moves a set of dynamic graphics from their current stacking layer to
 * another one chosen by an OrderDirection. The constructor computes the old and the new layer
 * index for each item once. Execute, redo and undo then only replay ChangeLayer with that pair in
 * one order or the other. Each pass runs inside a transaction with business objects disabled; any
 * exception rolls the pass back, is logged, and makes the method return false.
 */
using System;

using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerControler.Persistance;
using GALVONIX.PictureDesign.BusinessObjects.Layer;

namespace GALVONIX.DesignerControler.PictureCommand
{
    /// <summary>
    /// Move a list of items to new stacking order. They must all be in the same stacking layer.
    /// </summary>
    class LayerOrderCommand : DesignerCommand
    {
        /// <summary>
        /// View whose picture layers the persisted entries are moved between.
        /// </summary>
        IPictureView _PictureView;
        /// <summary>
        /// Parallel arrays indexed by item position: _oldLayer[i] and _newLayer[i] always belong to
        /// _Instance[i].
        /// </summary>
        GALVONIX.DesignerModel.DynamicGraphic[] _Instance;
        int[] _oldLayer;
        int[] _newLayer;

        public LayerOrderCommand(IPictureView pictView, PictureItem[] item, OrderDirection order)
        {
            _PictureView = pictView;
            _Instance = new DynamicGraphic[item.Length];
            _oldLayer = new int[item.Length];
            _newLayer = new int[item.Length];
            for (int i = 0; i < item.Length; ++i)
            {
                // The cast throws InvalidCastException for an item that is not a DynamicGraphic,
                // so construction fails for such input.
                _Instance[i] = (DynamicGraphic)item[i];
                _oldLayer[i] = item[i].Layer;
                // The target is fixed here from the layers that exist at construction time, so
                // redo replays the same move even if the layer set changes later.
                _newLayer[i] = GetNewLayerIndex(order, _oldLayer[i]);
            }
        }

        /// <summary>
        /// A one-step move happens only if the neighbouring layer exists; for example, old index 3
        /// with OneUp gives 4 if layer 4 exists and stays 3 otherwise. ToTop and ToBottom jump to
        /// the top or static layer index whatever the old value. Any other direction leaves the
        /// index unchanged.
        /// </summary>
        private int GetNewLayerIndex(OrderDirection order, int oldIndex)
        {
            int result = oldIndex;
            switch (order)
            {
                case OrderDirection.OneUp:
                    if (GALVONIX.DesignerModel.Layer.Instance.HasLayer(result + 1))
                    {
                        ++result;
                    }
                    break;
                case OrderDirection.OneDown:
                    if (GALVONIX.DesignerModel.Layer.Instance.HasLayer(result - 1))
                    {
                        --result;
                    }
                    break;
                case OrderDirection.ToTop:
                    result = GALVONIX.DesignerModel.Layer.Instance.TopLayerIndex;
                    break;
                case OrderDirection.ToBottom:
                    result = GALVONIX.DesignerModel.Layer.Instance.StaticLayerIndex;
                    break;
                default:
                    break;
            }
            return result;
        }

        private void ChangeLayer(int oldLayer, int newLayer, DynamicGraphic item)
        {
            // The entry is captured before deletion so the same InstEntry object can be added to
            // the target layer. If Connector is not a PictureItemConnector, connector is null and
            // the next line throws, which the callers turn into a rollback.
            PictureItemConnector connector = item.Connector as PictureItemConnector;
            InstEntry oldEntry = (InstEntry)connector.Entry;
            PictureLayerPersist.PictureLayer(oldLayer, _PictureView).DeleteEntry(connector.Entry);
            // Layer is set between the delete and the add, so after the move the item's own Layer
            // matches the layer that holds its entry.
            item.Layer = newLayer;
            PictureLayerPersist.PictureLayer(newLayer, _PictureView).Add(oldEntry);
        }


        protected override bool DoExecute()
        {
            object transKey = BeginTrans();
            try
            {
                DisableBO();
                // An exception on any item stops the loop; the remaining items are not visited and
                // the transaction is rolled back.
                for (int i = 0; i < _Instance.Length; ++i)
                {
                    ChangeLayer(_oldLayer[i], _newLayer[i], _Instance[i]);
                }
                CommitTrans(transKey);
                return true;
            }
            catch (Exception ex)
            {
                RollbackTrans(transKey);
                LogException("ReOrder in Layer failed", ex);
            }
            finally
            {
                EnableBO();
            }
            return false;
        }

        protected override bool RedoExecute()
        {
            object transKey = BeginTrans();
            try
            {
                DisableBO();
                for (int i = 0; i < _Instance.Length; ++i)
                {
                    ChangeLayer(_oldLayer[i], _newLayer[i], _Instance[i]);
                }
                CommitTrans(transKey);
                return true;
            }
            catch (Exception ex)
            {
                RollbackTrans(transKey);
                LogException("Redo ReOrder in Layer failed", ex);
            }
            finally
            {
                EnableBO();
            }
            return false;
        }

        protected override bool UndoExecute()
        {
            object transKey = BeginTrans();
            try
            {
                DisableBO();
                for (int i = 0; i < _Instance.Length; ++i)
                {
                    // Arguments are swapped relative to DoExecute, taking each entry out of its
                    // new layer and putting it back into its old one.
                    ChangeLayer(_newLayer[i], _oldLayer[i], _Instance[i]);
                }
                CommitTrans(transKey);
                return true;
            }
            catch (Exception ex)
            {
                RollbackTrans(transKey);
                LogException("Undo ReOrder in Layer failed", ex);
            }
            finally
            {
                EnableBO();
            }
            return false;
        }
    }
}
