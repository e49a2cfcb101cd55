/*
 * Builds the read-only tree nodes for the attribute grid and the three-level row hierarchy under
 * each: a name row, a group row, and one attribute row per editable value. Every attribute row has
 * a label cell at index 0, formatted as "Name (Property)" from resource strings, and a value cell
 * at index 1 bound to the picture or item. A picture always gets size and background-colour rows.
 * An item's rows depend on its CanDo flags and on traits of its graphic: sizeable, text, round
 * rectangle and pen width. RefreshInstanceCells relies on this layout when it collects the value
 * cells to redraw.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Dynamic;
using System.Linq;

using GALVONIX.Controls.Contract.Cell;
using GALVONIX.Controls.Contract.Row;

using GALVONIX.PictureDesign.UILogicLayer.Controls;

using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
  class PictureNodeFactory
  {
    private TreeAttributeGrid _TreeView;

    public PictureNodeFactory(TreeAttributeGrid TreeView)
    {
      _TreeView = TreeView;
    }

    /// <summary>
    /// The row holds one read-only text cell at index 0. It is used for both the node's top row and
    /// the group row beneath it.
    /// </summary>
    private DrawItemRow createLevel1Row(string Text)
    {
      DrawItemRow Row = new DrawItemRow();

      DrawItemReadonlyTextCell CellText = new DrawItemReadonlyTextCell(Text, Row, 0);
      Row.AddCell(CellText);

      return Row;
    }

    /// <summary>
    /// The label joins the attribute and its component; for example, Name "Size" with Property "X"
    /// gives "Size (X)". Because the label is added first, a value cell added afterwards lands at
    /// index 1.
    /// </summary>
    private void CreatePrefixCells(string Name, string Property, System.Drawing.Image Image, DrawItemRow Row)
    {
      String prefixText = String.Format("{0} ({1})", Name, Property);
      DrawItemReadonlyTextCell cellName = new DrawItemReadonlyTextCell(prefixText, Row, 0);
      Row.AddCell(cellName);      
    }

    /// <summary>
    /// Each X/Y pair uses two rows so that every row holds exactly one label and one value cell.
    /// </summary>
    private void createSizeRow(DrawItemRow RowX, DrawItemRow RowY, IGTICell XCell, IGTICell YCell)
    {
      CreatePrefixCells(GALVONIX.DesignerView.Properties.Resources.Property_Size, GALVONIX.DesignerView.Properties.Resources.Property_X, DrawingIcons.Instance.Size, RowX);
      RowX.AddCell(XCell);

      CreatePrefixCells(GALVONIX.DesignerView.Properties.Resources.Property_Size, GALVONIX.DesignerView.Properties.Resources.Property_Y, DrawingIcons.Instance.Size, RowY);
      RowY.AddCell(YCell);
    }

    private void createOriginRow(DrawItemRow RowX, DrawItemRow RowY, IGTICell XCell, IGTICell YCell)
    {
      CreatePrefixCells(GALVONIX.DesignerView.Properties.Resources.Property_Origin, GALVONIX.DesignerView.Properties.Resources.Property_X, DrawingIcons.Instance.Origin, RowX);
      RowX.AddCell(XCell);

      CreatePrefixCells(GALVONIX.DesignerView.Properties.Resources.Property_Origin, GALVONIX.DesignerView.Properties.Resources.Property_Y, DrawingIcons.Instance.Origin, RowY);
      RowY.AddCell(YCell);
    }

    private void createScaleRow(DrawItemRow RowX, DrawItemRow RowY, IGTICell XCell, IGTICell YCell)
    {
      CreatePrefixCells(GALVONIX.DesignerView.Properties.Resources.Property_Scaling, GALVONIX.DesignerView.Properties.Resources.Property_X, DrawingIcons.Instance.Scale, RowX);
      RowX.AddCell(XCell);

      CreatePrefixCells(GALVONIX.DesignerView.Properties.Resources.Property_Scaling, GALVONIX.DesignerView.Properties.Resources.Property_Y, DrawingIcons.Instance.Scale, RowY);
      RowY.AddCell(YCell);
    }

    private void createColorRow(DrawItemRow Row, IGTICell ColorCell)
    {
      CreatePrefixCells(GALVONIX.DesignerView.Properties.Resources.Property_Color, GALVONIX.DesignerView.Properties.Resources.Property_RGB, null, Row);
      Row.AddCell(ColorCell);
    }

    private void createRotationRow(DrawItemRow Row, IGTICell RotateCell)
    {
      CreatePrefixCells(GALVONIX.DesignerView.Properties.Resources.Property_Rotation, GALVONIX.DesignerView.Properties.Resources.Property_Degree, DrawingIcons.Instance.Rotate, Row);
      Row.AddCell(RotateCell);
    }

    /// <summary>
    /// Size sets how many rows are filled, so the three arrays must each have at least that many
    /// entries. They are indexed in step: row i gets language name i and text cell i.
    /// </summary>
    private void createTextRows(DrawItemRow[] Rows, IGTICell[] TextCells, string[] languageNames, int Size)
    {
      for (int i = 0; i < Size; i++)
      {
        CreatePrefixCells(GALVONIX.DesignerView.Properties.Resources.Property_Text, languageNames[i], DrawingIcons.Instance.Text, Rows[i]);
        Rows[i].AddCell(TextCells[i]);
      }
    }

    private void createItemSizeRow(DrawItemRow RowX, DrawItemRow RowY, IGTICell XCell, IGTICell YCell)
    {
      CreatePrefixCells(GALVONIX.DesignerView.Properties.Resources.Property_Size, GALVONIX.DesignerView.Properties.Resources.Property_X, DrawingIcons.Instance.Size, RowX);
      RowX.AddCell(XCell);

      CreatePrefixCells(GALVONIX.DesignerView.Properties.Resources.Property_Size, GALVONIX.DesignerView.Properties.Resources.Property_Y, DrawingIcons.Instance.Size, RowY);
      RowY.AddCell(YCell);
    }

    private void createItemCornerSizeRow(DrawItemRow Row, IGTICell SizeCell)
    {
      CreatePrefixCells(GALVONIX.DesignerView.Properties.Resources.Property_RoundCorner, GALVONIX.DesignerView.Properties.Resources.Property_Radius, DrawingIcons.Instance.RRect, Row);
      Row.AddCell(SizeCell);
    }
    
    private void createItemLineWidthRow(DrawItemRow Row, IGTICell WidthCell)
    {
      CreatePrefixCells(GALVONIX.DesignerView.Properties.Resources.Property_LineWidth, GALVONIX.DesignerView.Properties.Resources.Property_LineWidthPixel, DrawingIcons.Instance.Empty, Row);
      Row.AddCell(WidthCell);
    }

    /// <summary>
    /// A picture always gets exactly three rows: width, height and background colour.
    /// </summary>
    private DrawItemRow[] createLevel3Rows(GALVONIX.DesignerModel.IPicture picture)
    {
      DrawItemRow[] PictureRows = new DrawItemRow[3];
      PictureRows[0] = new DrawItemRow();
      PictureRows[1] = new DrawItemRow();
      PictureRows[2] = new DrawItemRow();

      createSizeRow(PictureRows[0], PictureRows[1], DrawItemIntegerCell.PictureSizeXCell(picture, PictureRows[0]), DrawItemIntegerCell.PictureSizeYCell(picture, PictureRows[1]));
      createColorRow(PictureRows[2], DrawItemColorCell.PictureBackgroundColorCell(picture, PictureRows[2]));
      
      return PictureRows;
    }

    /// <summary>
    /// Rows come in a fixed order: static attributes from CanDo, then size if sizeable, one text
    /// row per active language for text items, the corner radius for round rectangles, and line
    /// width when the pen width is positive. For example, a placeable, sizeable text item with two
    /// active languages and pen width 1 gets origin X/Y, size X/Y, two text rows and one line-width
    /// row, which is seven rows.
    /// </summary>
    private DrawItemRow[] createLevel3Rows(GALVONIX.DesignerModel.ISymbol Item, GALVONIX.Common.BusinessObjects.Language.Portal Language)
    {
      List<DrawItemRow> rows = new List<DrawItemRow>();

      CreateStaticAttributeRows(Item, rows);

      if (Item.Graphic.IsSizeable)
      {
        DrawItemRow[] SizeRows = new DrawItemRow[2];
        SizeRows[0] = new DrawItemRow();
        SizeRows[1] = new DrawItemRow();
        // Rows are added to the list before their cells exist. The list holds the same row
        // objects, so cells added afterwards still appear.
        rows.AddRange(SizeRows);

        createItemSizeRow(SizeRows[0], SizeRows[1], DrawItemIntegerCell.PictureItemSizeXCell(Item, SizeRows[0]), DrawItemIntegerCell.PictureItemSizeYCell(Item, SizeRows[1]));
      }

      if (Item.Graphic.IsTextItem)
      {
        // Text rows follow the order of the portal's active language IDs.
        List<Guid> activeIDs = Language.GetActiveIDs();

        List<GALVONIX.Common.BusinessObjects.Language.Language> languages = new List<GALVONIX.Common.BusinessObjects.Language.Language>();

        foreach (Guid activeID in activeIDs)
        {
          languages.Add(Language.Get(activeID));
        }

        DrawItemRow[] languageRows = new DrawItemRow[languages.Count];

        DrawItemTextCell[] languageCells = new DrawItemTextCell[languageRows.Length];

        string[] languageNames = new string[languageRows.Length];

        for (int i = 0; i < languageRows.Length; i++)
        {
          languageRows[i] = new DrawItemRow();
          languageCells[i] = DrawItemTextCell.PictureItemTextCell(Item, languages[i].ID, languageRows[i], 1);
          languageNames[i] = languages[i].Name;
        }

        DrawItemRow[] LanguageRows = languageRows;

        IGTICell[] LanguageCells = languageCells;

        createTextRows(LanguageRows, LanguageCells, languageNames, languageRows.Length);
        rows.AddRange(languageRows);
      }

      if (Item.Graphic.IsRoundRectangleItem)
      {
        DrawItemRow[] roundCornerRow = new DrawItemRow[1];

        roundCornerRow[0] = new DrawItemRow();

        createItemCornerSizeRow(roundCornerRow[0], DrawItemIntegerCell.PictureItemCornerSizeValue(Item, roundCornerRow[0]));
        rows.AddRange(roundCornerRow);
      }

      // A pen width of zero or less adds no line-width row.
      if (Item.Graphic.PenWidth > 0)
      {
        DrawItemRow[] lineWidthRow = new DrawItemRow[1];
        lineWidthRow[0] = new DrawItemRow();

        createItemLineWidthRow(lineWidthRow[0], DrawItemIntegerCell.PictureItemPenWidthValue(Item, lineWidthRow[0]));
        rows.AddRange(lineWidthRow);
      }

      return rows.ToArray();
    }

    /// <summary>
    /// Each capability bit adds its rows on its own. CAN_PLACE adds integer origin X/Y rows,
    /// CAN_SCALE adds double scale X/Y rows, and CAN_ROTATE adds one double rotation row. An item
    /// with none of these bits adds nothing.
    /// </summary>
    private void CreateStaticAttributeRows(GALVONIX.DesignerModel.ISymbol Item, List<DrawItemRow> rows)
    {
      if ((Item.CanDo & ItemCans.CAN_PLACE) != 0)
      {
        DrawItemRow[] originRows = new DrawItemRow[2];
        originRows[0] = new DrawItemRow();
        originRows[1] = new DrawItemRow();

        rows.AddRange(originRows);

        DrawItemIntegerCell originXCell = DrawItemIntegerCell.PictureItemOriginXCell(Item, originRows[0]);
        DrawItemIntegerCell originYCell = DrawItemIntegerCell.PictureItemOriginYCell(Item, originRows[1]);

        createOriginRow(originRows[0], originRows[1], originXCell, originYCell);
      }

      if ((Item.CanDo & ItemCans.CAN_SCALE) != 0)
      {

        DrawItemRow[] scaleRows = new DrawItemRow[2];
        scaleRows[0] = new DrawItemRow();
        scaleRows[1] = new DrawItemRow();

        rows.AddRange(scaleRows);

        DrawItemDoubleCell scaleXCell = DrawItemDoubleCell.PictureItemScaleXCell(Item, scaleRows[0]);
        DrawItemDoubleCell scaleYCell = DrawItemDoubleCell.PictureItemScaleYCell(Item, scaleRows[1]);

        createScaleRow(scaleRows[0], scaleRows[1], scaleXCell, scaleYCell);
      }

      if ((Item.CanDo & ItemCans.CAN_ROTATE) != 0)
      {
        DrawItemRow rotateRow = new DrawItemRow();
        rows.Add(rotateRow);

        DrawItemDoubleCell rotationCell = DrawItemDoubleCell.PictureItemRotateCell(Item, rotateRow);
        createRotationRow(rotateRow, rotationCell);
      }
    }

    /// <summary>
    /// For a picture, both the top row and the group row show the picture's name, and the three
    /// picture rows hang under the group row.
    /// </summary>
    public DrawItemReadonlyNode CreatePictureNode(GALVONIX.DesignerModel.Picture Picture)
    {
      DrawItemPictureNode Node = new DrawItemPictureNode(Picture);

      DrawItemRow Level1Row = createLevel1Row(Picture.ItemName);                              
      Node.SetGridRow(Level1Row);

      DrawItemRow Level2Row = createLevel1Row(Picture.ItemName);
      Level1Row.AddRow(Level2Row);

      Level2Row.AddRow(createLevel3Rows(Node.Picture));

      Node.SetGridRow(Level1Row);

      return Node;
    }

    /// <summary>
    /// For an item, the top row shows the item name and the group row shows the static-attribute
    /// label, with the item's attribute rows hanging under it.
    /// </summary>
    public DrawItemReadonlyNode CreatePictureItemNode(GALVONIX.DesignerModel.Picture Picture, GALVONIX.DesignerModel.PictureItem Item, GALVONIX.Common.BusinessObjects.Language.Portal Language)
    {
      DrawItemPictureItemNode Node = new DrawItemPictureItemNode(Picture, Item);

      DrawItemRow Level1Row = createLevel1Row(Item.ItemName);                                                
      DrawItemRow Level2Row = createLevel1Row(GALVONIX.DesignerView.Properties.Resources.StaticAttribute_Name);
      
      Level1Row.AddRow(Level2Row);
      Level2Row.AddRow(createLevel3Rows(Node.Item, Language));

      Node.SetGridRow(Level1Row);
      return Node;
    }

    /// <summary>
    /// Redraws the value cells after model changes. Item nodes first update their image. Then cell
    /// 1 of every row under the first child of the node's detail row is gathered and passed to the
    /// grid in one Refresh call. This relies on the layout built by the Create methods.
    /// </summary>
    public static void RefreshInstanceCells(ITreeGridItem node, TreeAttributeGrid TreeView)
    {
      if (node is DrawItemPictureItemNode)
      {
        (node as DrawItemPictureItemNode).UpdateImage();
      }

      List<IGTICell> allCells = new List<IGTICell>();

      IList<IGTIRow> childRows = node.DetailGridRow.GetChildRows()[0].GetChildRows();
      for (int i = 0; i < childRows.Count; i++)
      {
        allCells.Add(childRows[i].GetCell(1));
      }

      TreeView.GridView.Refresh(allCells);
    }
  }
}
