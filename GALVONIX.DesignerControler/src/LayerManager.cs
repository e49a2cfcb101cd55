/*
 * Static helpers that read and change the layer list held by Layer.Instance. Changes go through a
 * private LayerCommand that swaps the whole layer array. Each change is wrapped between UndoRedo
 * AddBegin and AddEnd and is recorded for undo only in interactive mode when it succeeds.
 * SetLayerData first handles the items on layers that disappear, found with RemoveSelection, and
 * then installs the new list.
 */
using System.Collections.Generic;

using GALVONIX.DesignerModel;
using GALVONIX.Ressources;

using Information = GALVONIX.DesignerModel.Layer.Information;

namespace GALVONIX.DesignerControler
{
    public class LayerManager
    {
        #region 层管理方法
        /// <summary>
        /// 创建系统默认层
        /// </summary>
        public static void CreateDefaultLayer()
        {
            Layer.Instance.AddPictureLayer(Layer.LayerType.Static, "Static");
        }

        public static Information[] RemoveSelection(Information[] Old, Information[] New)
        {
            //找出过滤器中待删除的层
            List<Information> layerList = new List<Information>();
            // Returns the Old entries whose LayerID appears nowhere in New, comparing by ID only
            // and keeping Old's order. Old IDs 0, 1, 2 against New IDs 0, 2 give the entry with ID
            // 1. An empty New returns all of Old.
            for (int i = 0; i < Old.Length; i++)
            {
                bool isEquaInformation = false;
                for (int j = 0; j < New.Length; j++)
                {
                    if (New[j].LayerID == Old[i].LayerID)
                    {
                        isEquaInformation = true;
                        break;
                    }
                }

                if (!isEquaInformation)
                {
                    layerList.Add(Old[i]);
                }
            }

            return layerList.ToArray();
        }

        /// <summary>
        /// 设置图层
        /// </summary>
        /// <param name="Layers">过滤器中的层</param>
        /// <param name="remove">移走图素图层还是删除图素</param>
        public static bool SetLayerData(Information[] Layers, bool remove)
        {
            UndoRedo.Instance.AddBegin(Texte.PictureUI_Layer_ChangeSettings, string.Empty, null);

            //如果过滤器删除某层图素，记录该操作
            foreach (Information item in RemoveSelection(Layer.Instance.Layers, Layers))
            {
                // Items on a dropped layer are either deleted or moved to layer 0. This happens
                // before the command replaces the list, while the old layers are still in place.
                if (remove)
                {
                    PictureManager.Instance.DeleteItemLayer(item.LayerID);
                }
                else
                {
                    PictureManager.Instance.MoveItemLayer(item.LayerID, 0);
                }
            }

            LayerCommand Command = new LayerCommand(Layer.Instance.Layers, Layers);
            // The result only controls whether the command is recorded; the method returns true
            // even when Execute fails.
            bool Result = Command.Execute();
            if (WorkingMode.Instance.Interactive && Result)
            {
                UndoRedo.Instance.AddCommand(Command);
            }

            UndoRedo.Instance.AddEnd();

            return true;
        }

        /// <summary>
        /// 创建图层
        /// </summary>
        /// <param name="layerID">图层ID</param>
        /// <param name="layerName">图层名</param>
        public static bool CreateLayer(int layerID, string layerName)
        {
            UndoRedo.Instance.AddBegin(Texte.PictureUI_Layer_ChangeSettings, string.Empty, null);

            // The new layer is appended after the current ones with no check for an existing
            // layerID or name.
            Information addLayer = new Information(layerName, layerID);
            List<Information> addLayerList = new List<Information>(Layer.Instance.Layers);
            addLayerList.Add(addLayer);

            LayerCommand Command = new LayerCommand(Layer.Instance.Layers, addLayerList.ToArray());
            bool Result = Command.Execute();
            if (WorkingMode.Instance.Interactive && Result)
            {
                UndoRedo.Instance.AddCommand(Command);

            }

            UndoRedo.Instance.AddEnd();

            return true;
        }
        #endregion

        #region 层处理方法
        /// <summary>
        /// 读取层
        /// </summary>
        /// <returns>返回层数组</returns>
        public static Information[] GetLayerData()
        {
            return Layer.Instance.Layers;
        }

        /// <summary>
        /// 实例化层
        /// </summary>
        public static Layer LayerInst
        {
            get { return Layer.Instance; }
        }
        #endregion

        #region 操作类
        private class LayerCommand : DesignerCommand
        {
            private Information[] _Old;
            private Information[] _New;

            public LayerCommand(Information[] Old, Information[] New)
            {
                // Copies both arrays so later changes to the caller's arrays do not alter undo or
                // redo; the Information entries are values and are copied with them.
                _Old = Old.Clone() as Information[];
                _New = New.Clone() as Information[];

            }

            protected override bool DoExecute()
            {
                //覆盖层数组
                Layer.Instance.Layers = _New;
                // Success means Layer.Instance now equals the assigned array, as reported by its
                // Equal method.
                return Layer.Instance.Equal(_New);
            }

            protected override bool UndoExecute()
            {
                //恢复层数组
                Layer.Instance.Layers = _Old;
                // Restores the array copied at construction and always reports success.
                return true;
            }
        }
        #endregion

    }

}
