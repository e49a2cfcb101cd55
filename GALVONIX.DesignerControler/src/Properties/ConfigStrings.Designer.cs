namespace GALVONIX.DesignerControler.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0"), System.Diagnostics.DebuggerNonUserCode]
    internal class ConfigStrings
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;
        internal ConfigStrings()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager manager = new System.Resources.ResourceManager("GALVONIX.DesignerControler.Properties.ConfigStrings", typeof(ConfigStrings).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string AnimationFrameBackColor_Desc
        {
            get
            {
                return ResourceManager.GetString("AnimationFrameBackColor_Desc", resourceCulture);
            }
        }

        internal static string BackColor_Desc
        {
            get
            {
                return ResourceManager.GetString("BackColor_Desc", resourceCulture);
            }
        }

        internal static string BackColor_Name
        {
            get
            {
                return ResourceManager.GetString("BackColor_Name", resourceCulture);
            }
        }

        internal static string BrushHatch_Desc
        {
            get
            {
                return ResourceManager.GetString("BrushHatch_Desc", resourceCulture);
            }
        }

        internal static string BrushHatch_Name
        {
            get
            {
                return ResourceManager.GetString("BrushHatch_Name", resourceCulture);
            }
        }

        internal static string Category_AnimationMode
        {
            get
            {
                return ResourceManager.GetString("Category_AnimationMode", resourceCulture);
            }
        }

        internal static string Category_AO
        {
            get
            {
                return ResourceManager.GetString("Category_AO", resourceCulture);
            }
        }

        internal static string Category_AssemblyMode
        {
            get
            {
                return ResourceManager.GetString("Category_AssemblyMode", resourceCulture);
            }
        }

        internal static string Category_Brushes
        {
            get
            {
                return ResourceManager.GetString("Category_Brushes", resourceCulture);
            }
        }

        internal static string Category_Colors
        {
            get
            {
                return ResourceManager.GetString("Category_Colors", resourceCulture);
            }
        }

        internal static string Category_DesignerMode
        {
            get
            {
                return ResourceManager.GetString("Category_DesignerMode", resourceCulture);
            }
        }

        internal static string Category_DrawColors
        {
            get
            {
                return ResourceManager.GetString("Category_DrawColors", resourceCulture);
            }
        }

        internal static string Category_DrawMode
        {
            get
            {
                return ResourceManager.GetString("Category_DrawMode", resourceCulture);
            }
        }

        internal static string Category_DropMode
        {
            get
            {
                return ResourceManager.GetString("Category_DropMode", resourceCulture);
            }
        }

        internal static string Category_EditBitmap
        {
            get
            {
                return ResourceManager.GetString("Category_EditBitmap", resourceCulture);
            }
        }

        internal static string Category_GridDisplay
        {
            get
            {
                return ResourceManager.GetString("Category_GridDisplay", resourceCulture);
            }
        }

        internal static string Category_GridFuction
        {
            get
            {
                return ResourceManager.GetString("Category_GridFuction", resourceCulture);
            }
        }

        internal static string Category_GridGeometrie
        {
            get
            {
                return ResourceManager.GetString("Category_GridGeometrie", resourceCulture);
            }
        }

        internal static string Category_Pens
        {
            get
            {
                return ResourceManager.GetString("Category_Pens", resourceCulture);
            }
        }

        internal static string Category_PictureDisplay
        {
            get
            {
                return ResourceManager.GetString("Category_PictureDisplay", resourceCulture);
            }
        }

        internal static string Category_PictureGeometry
        {
            get
            {
                return ResourceManager.GetString("Category_PictureGeometry", resourceCulture);
            }
        }

        internal static string Category_Preview
        {
            get
            {
                return ResourceManager.GetString("Category_Preview", resourceCulture);
            }
        }

        internal static string Category_RubberDisplay
        {
            get
            {
                return ResourceManager.GetString("Category_RubberDisplay", resourceCulture);
            }
        }

        internal static string Category_Special
        {
            get
            {
                return ResourceManager.GetString("Category_Special", resourceCulture);
            }
        }

        internal static string Category_Text
        {
            get
            {
                return ResourceManager.GetString("Category_Text", resourceCulture);
            }
        }

        internal static string CheckItemOutState_Desc
        {
            get
            {
                return ResourceManager.GetString("CheckItemOutState_Desc", resourceCulture);
            }
        }
        internal static string CheckItemOutState_Name
        {
            get
            {
                return ResourceManager.GetString("CheckItemOutState_Name", resourceCulture);
            }
        }

        internal static string DashStyle_Desc
        {
            get
            {
                return ResourceManager.GetString("DashStyle_Desc", resourceCulture);
            }
        }

        internal static string DashStyle_Name
        {
            get
            {
                return ResourceManager.GetString("DashStyle_Name", resourceCulture);
            }
        }
        internal static string DesignerModeFrameSize
        {
            get
            {
                return ResourceManager.GetString("DesignerModeFrameSize", resourceCulture);
            }
        }

        internal static string DesignerModeFrameSize_Desc
        {
            get
            {
                return ResourceManager.GetString("DesignerModeFrameSize_Desc", resourceCulture);
            }
        }
        internal static string DisplayAttributeGrid_Desc
        {
            get
            {
                return ResourceManager.GetString("DisplayAttributeGrid_Desc", resourceCulture);
            }
        }

        internal static string DisplayAttributeGrid_Name
        {
            get
            {
                return ResourceManager.GetString("DisplayAttributeGrid_Name", resourceCulture);
            }
        }

        internal static string DisplayBackColor_Desc
        {
            get
            {
                return ResourceManager.GetString("DisplayBackColor_Desc", resourceCulture);
            }
        }

        internal static string DisplayBackColor_Name
        {
            get
            {
                return ResourceManager.GetString("DisplayBackColor_Name", resourceCulture);
            }
        }
        internal static string DisplayMultipleItemsInGrid_Desc
        {
            get
            {
                return ResourceManager.GetString("DisplayMultipleItemsInGrid_Desc", resourceCulture);
            }
        }

        internal static string DisplayMultipleItemsInGrid_Name
        {
            get
            {
                return ResourceManager.GetString("DisplayMultipleItemsInGrid_Name", resourceCulture);
            }
        }

        internal static string DrawCommand_BackColorCommand_Comment
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_BackColorCommand_Comment", resourceCulture);
            }
        }

        internal static string DrawCommand_BackColorCommand_Name
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_BackColorCommand_Name", resourceCulture);
            }
        }

        internal static string DrawCommand_CornerSizeCommand_Comment
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_CornerSizeCommand_Comment", resourceCulture);
            }
        }

        internal static string DrawCommand_CornerSizeCommand_Name
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_CornerSizeCommand_Name", resourceCulture);
            }
        }

        internal static string DrawCommand_DrawBrushCommand_Comment
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_DrawBrushCommand_Comment", resourceCulture);
            }
        }

        internal static string DrawCommand_DrawBrushCommand_Name
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_DrawBrushCommand_Name", resourceCulture);
            }
        }

        internal static string DrawCommand_DrawFontCommand_Comment
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_DrawFontCommand_Comment", resourceCulture);
            }
        }

        internal static string DrawCommand_DrawFontCommand_Name
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_DrawFontCommand_Name", resourceCulture);
            }
        }

        internal static string DrawCommand_DrawGradientCommand_Comment
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_DrawGradientCommand_Comment", resourceCulture);
            }
        }

        internal static string DrawCommand_DrawGradientCommand_Name
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_DrawGradientCommand_Name", resourceCulture);
            }
        }

        internal static string DrawCommand_EndCapCommand_Comment
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_EndCapCommand_Comment", resourceCulture);
            }
        }

        internal static string DrawCommand_EndCapCommand_Name
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_EndCapCommand_Name", resourceCulture);
            }
        }

        internal static string DrawCommand_ForeColorCommand_Comment
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_ForeColorCommand_Comment", resourceCulture);
            }
        }

        internal static string DrawCommand_ForeColorCommand_Name
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_ForeColorCommand_Name", resourceCulture);
            }
        }

        internal static string DrawCommand_PenColorCommand_Comment
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_PenColorCommand_Comment", resourceCulture);
            }
        }

        internal static string DrawCommand_PenColorCommand_Name
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_PenColorCommand_Name", resourceCulture);
            }
        }

        internal static string DrawCommand_PenStyleCommand_Comment
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_PenStyleCommand_Comment", resourceCulture);
            }
        }

        internal static string DrawCommand_PenStyleCommand_Name
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_PenStyleCommand_Name", resourceCulture);
            }
        }

        internal static string DrawCommand_PenWidthCommand_Comment
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_PenWidthCommand_Comment", resourceCulture);
            }
        }

        internal static string DrawCommand_PenWidthCommand_Name
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_PenWidthCommand_Name", resourceCulture);
            }
        }

        internal static string DrawCommand_StartCapCommand_Comment
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_StartCapCommand_Comment", resourceCulture);
            }
        }

        internal static string DrawCommand_StartCapCommand_Name
        {
            get
            {
                return ResourceManager.GetString("DrawCommand_StartCapCommand_Name", resourceCulture);
            }
        }
        internal static string DrawGeometry_Desc
        {
            get
            {
                return ResourceManager.GetString("DrawGeometry_Desc", resourceCulture);
            }
        }

        internal static string DrawGeometry_Name
        {
            get
            {
                return ResourceManager.GetString("DrawGeometry_Name", resourceCulture);
            }
        }
        internal static string EditBitmapCall_Desc
        {
            get
            {
                return ResourceManager.GetString("EditBitmapCall_Desc", resourceCulture);
            }
        }

        internal static string EditBitmapCall_Name
        {
            get
            {
                return ResourceManager.GetString("EditBitmapCall_Name", resourceCulture);
            }
        }

        internal static string EndCap_Desc
        {
            get
            {
                return ResourceManager.GetString("EndCap_Desc", resourceCulture);
            }
        }

        internal static string EndCap_Name
        {
            get
            {
                return ResourceManager.GetString("EndCap_Name", resourceCulture);
            }
        }
        internal static string FillArt_Desc
        {
            get
            {
                return ResourceManager.GetString("FillArt_Desc", resourceCulture);
            }
        }

        internal static string FillArt_Name
        {
            get
            {
                return ResourceManager.GetString("FillArt_Name", resourceCulture);
            }
        }

        internal static string ForeColor_Desc
        {
            get
            {
                return ResourceManager.GetString("ForeColor_Desc", resourceCulture);
            }
        }

        internal static string ForeColor_Name
        {
            get
            {
                return ResourceManager.GetString("ForeColor_Name", resourceCulture);
            }
        }

        internal static string FrameBackColor_Desc
        {
            get
            {
                return ResourceManager.GetString("FrameBackColor_Desc", resourceCulture);
            }
        }

        internal static string FrameBackColor_Name
        {
            get
            {
                return ResourceManager.GetString("FrameBackColor_Name", resourceCulture);
            }
        }
        internal static string FrameColorAnimation
        {
            get
            {
                return ResourceManager.GetString("FrameColorAnimation", resourceCulture);
            }
        }

        internal static string FrameColorAssembly
        {
            get
            {
                return ResourceManager.GetString("FrameColorAssembly", resourceCulture);
            }
        }

        internal static string FrameColorAssembly_Desc
        {
            get
            {
                return ResourceManager.GetString("FrameColorAssembly_Desc", resourceCulture);
            }
        }

        internal static string FrameColorDrawing
        {
            get
            {
                return ResourceManager.GetString("FrameColorDrawing", resourceCulture);
            }
        }

        internal static string GridDisplay_Desc
        {
            get
            {
                return ResourceManager.GetString("GridDisplay_Desc", resourceCulture);
            }
        }

        internal static string GridDisplay_Name
        {
            get
            {
                return ResourceManager.GetString("GridDisplay_Name", resourceCulture);
            }
        }

        internal static string GridOrigin_Desc
        {
            get
            {
                return ResourceManager.GetString("GridOrigin_Desc", resourceCulture);
            }
        }

        internal static string GridOrigin_Name
        {
            get
            {
                return ResourceManager.GetString("GridOrigin_Name", resourceCulture);
            }
        }

        internal static string GridPenColor_Desc
        {
            get
            {
                return ResourceManager.GetString("GridPenColor_Desc", resourceCulture);
            }
        }

        internal static string GridPenColor_Name
        {
            get
            {
                return ResourceManager.GetString("GridPenColor_Name", resourceCulture);
            }
        }

        internal static string GridPenStyle_Desc
        {
            get
            {
                return ResourceManager.GetString("GridPenStyle_Desc", resourceCulture);
            }
        }

        internal static string GridPenStyle_Name
        {
            get
            {
                return ResourceManager.GetString("GridPenStyle_Name", resourceCulture);
            }
        }

        internal static string GridPenWidth_Desc
        {
            get
            {
                return ResourceManager.GetString("GridPenWidth_Desc", resourceCulture);
            }
        }

        internal static string GridPenWidth_Name
        {
            get
            {
                return ResourceManager.GetString("GridPenWidth_Name", resourceCulture);
            }
        }

        internal static string GridSize_Desc
        {
            get
            {
                return ResourceManager.GetString("GridSize_Desc", resourceCulture);
            }
        }

        internal static string GridSize_Name
        {
            get
            {
                return ResourceManager.GetString("GridSize_Name", resourceCulture);
            }
        }
        internal static string LeadingSingleColor_Desc
        {
            get
            {
                return ResourceManager.GetString("LeadingSingleColor_Desc", resourceCulture);
            }
        }

        internal static string LeadingSingleColor_Name
        {
            get
            {
                return ResourceManager.GetString("LeadingSingleColor_Name", resourceCulture);
            }
        }
        internal static string OutlineSelectionForStaticSymbols_Desc
        {
            get
            {
                return ResourceManager.GetString("OutlineSelectionForStaticSymbols_Desc", resourceCulture);
            }
        }

        internal static string OutlineSelectionForStaticSymbols_Name
        {
            get
            {
                return ResourceManager.GetString("OutlineSelectionForStaticSymbols_Name", resourceCulture);
            }
        }
        internal static string OutPictureSymbolColor
        {
            get
            {
                return ResourceManager.GetString("OutPictureSymbolColor", resourceCulture);
            }
        }

        internal static string OutPictureSymbolColor_Desc
        {
            get
            {
                return ResourceManager.GetString("OutPictureSymbolColor_Desc", resourceCulture);
            }
        }
        internal static string PenBackColor_Desc
        {
            get
            {
                return ResourceManager.GetString("PenBackColor_Desc", resourceCulture);
            }
        }

        internal static string PenBackColor_Name
        {
            get
            {
                return ResourceManager.GetString("PenBackColor_Name", resourceCulture);
            }
        }

        internal static string PenColor_Desc
        {
            get
            {
                return ResourceManager.GetString("PenColor_Desc", resourceCulture);
            }
        }

        internal static string PenColor_Name
        {
            get
            {
                return ResourceManager.GetString("PenColor_Name", resourceCulture);
            }
        }

        internal static string PenForeColor_Desc
        {
            get
            {
                return ResourceManager.GetString("PenForeColor_Desc", resourceCulture);
            }
        }

        internal static string PenForeColor_Name
        {
            get
            {
                return ResourceManager.GetString("PenForeColor_Name", resourceCulture);
            }
        }

        internal static string PenWidth_Desc
        {
            get
            {
                return ResourceManager.GetString("PenWidth_Desc", resourceCulture);
            }
        }

        internal static string PenWidth_Name
        {
            get
            {
                return ResourceManager.GetString("PenWidth_Name", resourceCulture);
            }
        }
        internal static string PictureBackColor_Desc
        {
            get
            {
                return ResourceManager.GetString("PictureBackColor_Desc", resourceCulture);
            }
        }

        internal static string PictureBackColor_Name
        {
            get
            {
                return ResourceManager.GetString("PictureBackColor_Name", resourceCulture);
            }
        }

        internal static string PictureButtonKeyFont_Desc
        {
            get
            {
                return ResourceManager.GetString("PictureButtonKeyFont_Desc", resourceCulture);
            }
        }

        internal static string PictureButtonKeyFont_Name
        {
            get
            {
                return ResourceManager.GetString("PictureButtonKeyFont_Name", resourceCulture);
            }
        }

        internal static string PictureClassItemsTransparency_Desc
        {
            get
            {
                return ResourceManager.GetString("PictureClassItemsTransparency_Desc", resourceCulture);
            }
        }

        internal static string PictureClassItemsTransparency_Name
        {
            get
            {
                return ResourceManager.GetString("PictureClassItemsTransparency_Name", resourceCulture);
            }
        }
        internal static string PictureDropMode_Desc
        {
            get
            {
                return ResourceManager.GetString("PictureDropMode_Desc", resourceCulture);
            }
        }

        internal static string PictureDropMode_Name
        {
            get
            {
                return ResourceManager.GetString("PictureDropMode_Name", resourceCulture);
            }
        }

        internal static string PictureForeColor_Desc
        {
            get
            {
                return ResourceManager.GetString("PictureForeColor_Desc", resourceCulture);
            }
        }

        internal static string PictureForeColor_Name
        {
            get
            {
                return ResourceManager.GetString("PictureForeColor_Name", resourceCulture);
            }
        }

        internal static string PictureInDrawMode_Desc
        {
            get
            {
                return ResourceManager.GetString("PictureInDrawMode_Desc", resourceCulture);
            }
        }

        internal static string PictureInDrawMode_Name
        {
            get
            {
                return ResourceManager.GetString("PictureInDrawMode_Name", resourceCulture);
            }
        }

        internal static string PictureInstanceDropOrigin_Desc
        {
            get
            {
                return ResourceManager.GetString("PictureInstanceDropOrigin_Desc", resourceCulture);
            }
        }

        internal static string PictureInstanceDropOrigin_Name
        {
            get
            {
                return ResourceManager.GetString("PictureInstanceDropOrigin_Name", resourceCulture);
            }
        }

        internal static string PictureNumericFont_Desc
        {
            get
            {
                return ResourceManager.GetString("PictureNumericFont_Desc", resourceCulture);
            }
        }

        internal static string PictureNumericFont_Name
        {
            get
            {
                return ResourceManager.GetString("PictureNumericFont_Name", resourceCulture);
            }
        }

        internal static string PictureOrigin_Desc
        {
            get
            {
                return ResourceManager.GetString("PictureOrigin_Desc", resourceCulture);
            }
        }

        internal static string PictureOrigin_Name
        {
            get
            {
                return ResourceManager.GetString("PictureOrigin_Name", resourceCulture);
            }
        }
        internal static string PictureSize_Desc
        {
            get
            {
                return ResourceManager.GetString("PictureSize_Desc", resourceCulture);
            }
        }

        internal static string PictureSize_Name
        {
            get
            {
                return ResourceManager.GetString("PictureSize_Name", resourceCulture);
            }
        }

        internal static string PictureSymbolFont_Desc
        {
            get
            {
                return ResourceManager.GetString("PictureSymbolFont_Desc", resourceCulture);
            }
        }

        internal static string PictureSymbolFont_Name
        {
            get
            {
                return ResourceManager.GetString("PictureSymbolFont_Name", resourceCulture);
            }
        }

        internal static string PictureTextFont_Desc
        {
            get
            {
                return ResourceManager.GetString("PictureTextFont_Desc", resourceCulture);
            }
        }

        internal static string PictureTextFont_Name
        {
            get
            {
                return ResourceManager.GetString("PictureTextFont_Name", resourceCulture);
            }
        }
        internal static string RenderCustomControls_Desc
        {
            get
            {
                return ResourceManager.GetString("RenderCustomControls_Desc", resourceCulture);
            }
        }

        internal static string RenderCustomControls_Name
        {
            get
            {
                return ResourceManager.GetString("RenderCustomControls_Name", resourceCulture);
            }
        }
        internal static string RubberPenBackColor_Desc
        {
            get
            {
                return ResourceManager.GetString("RubberPenBackColor_Desc", resourceCulture);
            }
        }

        internal static string RubberPenBackColor_Name
        {
            get
            {
                return ResourceManager.GetString("RubberPenBackColor_Name", resourceCulture);
            }
        }

        internal static string RubberPenColor_Desc
        {
            get
            {
                return ResourceManager.GetString("RubberPenColor_Desc", resourceCulture);
            }
        }

        internal static string RubberPenColor_Name
        {
            get
            {
                return ResourceManager.GetString("RubberPenColor_Name", resourceCulture);
            }
        }

        internal static string RubberPenStyle_Desc
        {
            get
            {
                return ResourceManager.GetString("RubberPenStyle_Desc", resourceCulture);
            }
        }

        internal static string RubberPenStyle_Name
        {
            get
            {
                return ResourceManager.GetString("RubberPenStyle_Name", resourceCulture);
            }
        }

        internal static string RubberPenWidth_Desc
        {
            get
            {
                return ResourceManager.GetString("RubberPenWidth_Desc", resourceCulture);
            }
        }

        internal static string RubberPenWidth_Name
        {
            get
            {
                return ResourceManager.GetString("RubberPenWidth_Name", resourceCulture);
            }
        }

        internal static string RubberSpacing_Desc
        {
            get
            {
                return ResourceManager.GetString("RubberSpacing_Desc", resourceCulture);
            }
        }

        internal static string RubberSpacing_Name
        {
            get
            {
                return ResourceManager.GetString("RubberSpacing_Name", resourceCulture);
            }
        }

        internal static string RubberTrackPointSize_Desc
        {
            get
            {
                return ResourceManager.GetString("RubberTrackPointSize_Desc", resourceCulture);
            }
        }

        internal static string RubberTrackPointSize_Name
        {
            get
            {
                return ResourceManager.GetString("RubberTrackPointSize_Name", resourceCulture);
            }
        }
        internal static string SingleColor_Desc
        {
            get
            {
                return ResourceManager.GetString("SingleColor_Desc", resourceCulture);
            }
        }

        internal static string SingleColor_Name
        {
            get
            {
                return ResourceManager.GetString("SingleColor_Name", resourceCulture);
            }
        }
        internal static string SnapToGrid_Desc
        {
            get
            {
                return ResourceManager.GetString("SnapToGrid_Desc", resourceCulture);
            }
        }

        internal static string SnapToGrid_Name
        {
            get
            {
                return ResourceManager.GetString("SnapToGrid_Name", resourceCulture);
            }
        }
        internal static string SolidBrush_Desc
        {
            get
            {
                return ResourceManager.GetString("SolidBrush_Desc", resourceCulture);
            }
        }

        internal static string SolidBrush_Name
        {
            get
            {
                return ResourceManager.GetString("SolidBrush_Name", resourceCulture);
            }
        }

        internal static string StartCap_Desc
        {
            get
            {
                return ResourceManager.GetString("StartCap_Desc", resourceCulture);
            }
        }

        internal static string StartCap_Name
        {
            get
            {
                return ResourceManager.GetString("StartCap_Name", resourceCulture);
            }
        }
        internal static string TakeInstValuesToAOType_Desc
        {
            get
            {
                return ResourceManager.GetString("TakeInstValuesToAOType_Desc", resourceCulture);
            }
        }

        internal static string TakeInstValuesToAOType_Name
        {
            get
            {
                return ResourceManager.GetString("TakeInstValuesToAOType_Name", resourceCulture);
            }
        }
        internal static string TextFont_Desc
        {
            get
            {
                return ResourceManager.GetString("TextFont_Desc", resourceCulture);
            }
        }

        internal static string TextFont_Name
        {
            get
            {
                return ResourceManager.GetString("TextFont_Name", resourceCulture);
            }
        }
        internal static string Texture_Desc
        {
            get
            {
                return ResourceManager.GetString("Texture_Desc", resourceCulture);
            }
        }

        internal static string Texture_Name
        {
            get
            {
                return ResourceManager.GetString("Texture_Name", resourceCulture);
            }
        }
        internal static string UseCornerSize_Desc
        {
            get
            {
                return ResourceManager.GetString("UseCornerSize_Desc", resourceCulture);
            }
        }

        internal static string UseCornerSize_Name
        {
            get
            {
                return ResourceManager.GetString("UseCornerSize_Name", resourceCulture);
            }
        }
        internal static string UseDisplayBackColor_Desc
        {
            get
            {
                return ResourceManager.GetString("UseDisplayBackColor_Desc", resourceCulture);
            }
        }

        internal static string UseDisplayBackColor_Name
        {
            get
            {
                return ResourceManager.GetString("UseDisplayBackColor_Name", resourceCulture);
            }
        }
        internal static string UseGDITransformation_Desc
        {
            get
            {
                return ResourceManager.GetString("UseGDITransformation_Desc", resourceCulture);
            }
        }

        internal static string UseGDITransformation_Name
        {
            get
            {
                return ResourceManager.GetString("UseGDITransformation_Name", resourceCulture);
            }
        }
        internal static string UseIERenderer_Desc
        {
            get
            {
                return ResourceManager.GetString("UseIERenderer_Desc", resourceCulture);
            }
        }

        internal static string UseIERenderer_Name
        {
            get
            {
                return ResourceManager.GetString("UseIERenderer_Name", resourceCulture);
            }
        }
    }
}
