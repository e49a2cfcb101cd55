using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Common.BusinessObjects.Folder;
using GALVONIX.Common.BusinessObjects.ProjectInfo;
using GALVONIX.Common.Utilities;
using GALVONIX.Controls.Contract;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Designer.Common;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerView.PluginForm.ToolDrawing;
using GALVONIX.DesignerView.PluginForm.DesignerFormStateLine;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.ItemEvents;
using GALVONIX.Dialogs.PictureInterfaces;
using GALVONIX.DynamicEngine;
using GALVONIX.FramePluginLibrary;
using GALVONIX.GraphicEngine;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using GALVONIX.Resources;
using GALVONIX.DesignerView.AssemblyControls;
using GALVONIX.DesignerView.AssemblyControls.AssemblyState;
using GALVONIX.DesignerView.Plugin.DesignerFormToolbar;
using GALVONIX.DesignerView.PluginForm;
using GALVONIX.SystemControls.BusinessObjects;

namespace GALVONIX.DesignerView.Plugin
{
    using Picture = GALVONIX.DesignerModel.Picture;
	public class DesignerForm : Form, INode
	{
		private static DesignerPageBase _ParentPage = null;
		private static List<string> _formattingTools;
		private static bool _toolSetupCompleted;
		private static OfficeColorPaletteControl penColorControl;
		private static OfficeColorPaletteControl foreColorControl;
		private static OfficeColorPaletteControl backColorControl;
		private DesignerNode _ParentNode = null;
		private PictureAttributeHandler _PictureAccess = null;
		private PictureItemAttributeHandler _StaticAccess = null;
		private ToolbarHandler _ToolBarWorkflow = null;
		private GlobalAttributeHandler _GlobalAccess = null;
		private Timer _UpdateTimer;
		private bool isDropDown = false;
		private static IFrameToolbarsManager _frameToolbarsManager;
		public const string sysControlTagGrid = "GALVONIX.Controls.RecipeViewer.RecipeViewerMain";
		public const string sysControlGantt = "GALVONIX.SystemPicture.Chart.ChartControl";

		private StateLineHandling _StateLine = new StateLineHandling();

		private static void SetupTools(DesignerPageBase parentPage)
		{
			if (_toolSetupCompleted)
			{
				return;
			}
			_toolSetupCompleted = true;

			// Assign the draw primitives to the draw tools gallery
			var drawTools = (PopupGalleryTool)_frameToolbarsManager.GetTool("Tool.Picture.DrawTools");
			drawTools.Items["Tool.Picture.DrawTools.Rectangle"].Tag = PictureAssemblyState.DrawPrimitives.Rectangle;
			drawTools.Items["Tool.Picture.DrawTools.RoundedRectangle"].Tag = PictureAssemblyState.DrawPrimitives.RRectangle;
			drawTools.Items["Tool.Picture.DrawTools.Ellipse"].Tag = PictureAssemblyState.DrawPrimitives.Ellipse;
			drawTools.Items["Tool.Picture.DrawTools.Circle"].Tag = PictureAssemblyState.DrawPrimitives.Circle;
			drawTools.Items["Tool.Picture.DrawTools.EllipseArc"].Tag = PictureAssemblyState.DrawPrimitives.EllipseArc;
			drawTools.Items["Tool.Picture.DrawTools.CircleArc"].Tag = PictureAssemblyState.DrawPrimitives.CircleArc;
			drawTools.Items["Tool.Picture.DrawTools.Line"].Tag = PictureAssemblyState.DrawPrimitives.Polyline;
			drawTools.Items["Tool.Picture.DrawTools.Freehand"].Tag = PictureAssemblyState.DrawPrimitives.Polygon;
			drawTools.Items["Tool.Picture.DrawTools.Text"].Tag = PictureAssemblyState.DrawPrimitives.Text;
			drawTools.Items["Tool.Picture.DrawTools.Picture"].Tag = PictureAssemblyState.DrawPrimitives.Image;

			// Tools that are only enabled in draw mode
			_formattingTools = new List<string>();
			_formattingTools.Add("Tool.Picture.Font.Family");
			_formattingTools.Add("Tool.Picture.Font.Size");
			_formattingTools.Add("Tool.Picture.Font.Bold");
			_formattingTools.Add("Tool.Picture.Font.Italic");
			_formattingTools.Add("Tool.Picture.Font.Underline");
			_formattingTools.Add("Tool.Picture.Font.CrossedOut");
			_formattingTools.Add("Tool.Picture.Pen.Color");
			_formattingTools.Add("Tool.Picture.Color.Foreground");
			_formattingTools.Add("Tool.Picture.Color.Background");
			_formattingTools.Add("Tool.Picture.Color.Gradient");
			_formattingTools.Add("Tool.Picture.Style.LineWidth");
			_formattingTools.Add("Tool.Picture.Style.LineStyle");
			_formattingTools.Add("Tool.Picture.Style.LineStart");
			_formattingTools.Add("Tool.Picture.Style.LineEnd");
			_formattingTools.Add("Tool.Picture.Style.FillStyle");
			_formattingTools.Add("Tool.Picture.Style.FillOptions");

			// Pen Width
			ToolBase tool = _frameToolbarsManager.GetTool("Tool.Picture.Style.LineWidth");
			var lwControl = new LineWeightControl(tool.SharedProps.Caption);
			lwControl.PenWidth = DesignState.Instance.Default.Drawing.PenWidth;
			tool.Control = lwControl;

			// Pen Style (line type)
			tool = _frameToolbarsManager.GetTool("Tool.Picture.Style.LineStyle");
			var lpControl = new LinePatternControl(tool.SharedProps.Caption);
			lpControl.PenStyle = DesignState.Instance.Default.Drawing.DashStyle;
			tool.Control = lpControl;

			// Pen Start Cap
			tool = _frameToolbarsManager.GetTool("Tool.Picture.Style.LineStart");
			var scControl = new StartCapControl(tool.SharedProps.Caption);
			scControl.PenStyle = DesignState.Instance.Default.Drawing.StartCap;
			tool.Control = scControl;

			// Pen End Cap
			tool = _frameToolbarsManager.GetTool("Tool.Picture.Style.LineEnd");
			var ecControl = new EndCapControl(tool.SharedProps.Caption);
			ecControl.PenStyle = DesignState.Instance.Default.Drawing.EndCap;
			tool.Control = ecControl;

			// Brush Style
			tool = _frameToolbarsManager.GetTool("Tool.Picture.Style.FillStyle");
			var fillControl = new FillPatternControl();
			fillControl.Brush = DesignState.Instance.Default.Drawing.BrushData;
			tool.Control = fillControl;
			tool.SharedProps.AppearancesSmall.Appearance.Image = GetActualFillPatternImage(fillControl);

			// Color Options
			tool = _frameToolbarsManager.GetTool("Tool.Picture.Pen.Color");
			penColorControl = new OfficeColorPaletteControl(parentPage.Component.PrjData, ColorMode.Pen);
			tool.Control = penColorControl;

			tool = _frameToolbarsManager.GetTool("Tool.Picture.Color.Foreground");
			foreColorControl = new OfficeColorPaletteControl(parentPage.Component.PrjData, ColorMode.ForeGround);
			tool.Control = foreColorControl;

			tool = _frameToolbarsManager.GetTool("Tool.Picture.Color.Background");
			backColorControl = new OfficeColorPaletteControl(parentPage.Component.PrjData, ColorMode.BackGround);
			tool.Control = backColorControl;

			UpdateShowPictureInDrawMode();
		}

		public DesignerPageBase ParentPage
		{
			get { return _ParentPage; }
		}

		internal DesignerNode ParentNode
		{
			get { return _ParentNode; }
		}

		internal IFrameToolbarsManager FrameToolbarsManager
		{
			get { return _frameToolbarsManager; }
		}

		protected DesignerForm(string name, DesignerNode ParentNode)
		{
			InitializeComponent();
			_ParentNode = ParentNode;

			if (_frameToolbarsManager == null)
			{
				_frameToolbarsManager = ParentNode.Page.Component.Frame.FrameToolbarsManager;
			}

			//Setting of the local preference paramaters on the statusbar.
			ultraStatusBarDesigner.Appearance.BackGradientStyle = Infragistics.Win.GradientStyle.None;
			ultraStatusBarDesigner.Appearance.BackColor = Color.FromArgb(235, 235, 235);
			ultraStatusBarDesigner.PanelAppearance.BorderAlpha = Infragistics.Win.Alpha.Opaque;

			_frameToolbarsManager.BeginUpdate();
			SetupTools(ParentPage);
			pictureAssemblyPanel.Hide();
			
			_StateLine.InitNewState(ultraStatusBarDesigner, pictureAssemblyPanel);	        
			_StateLine.addZoomControls(Zoom_ValueChanged, Zoom_ButtonClicked, contextMenuStripZoom, pictureAssemblyPanel.GetFitToPageScaling);

			Text = name;
			ShowIcon = false;
			
			_PictureAccess = new PictureAttributeHandler(this);
			_StaticAccess = new PictureItemAttributeHandler(this);
			_ToolBarWorkflow = new ToolbarHandler(this);
			_GlobalAccess = new GlobalAttributeHandler(this);
			// Sets the appropriate projectData for the drawing tools;
			penColorControl.UpdateProjectData(ParentPage.Component.PrjData);
			foreColorControl.UpdateProjectData(ParentPage.Component.PrjData);
			backColorControl.UpdateProjectData(ParentPage.Component.PrjData);
			// Use the object exhibition
			_StateLine.SetEmptyStatusBar();

			_UpdateTimer = new Timer();
			_UpdateTimer.Interval = 400;
			_UpdateTimer.Tick += _UpdateTimer_Tick;


            if (ParentNode.Icon != null)
			{
                Icon = ParentNode.Icon.ConvertToIcon();
			    ShowIcon = true;
			}
			_frameToolbarsManager.EndUpdate();
		}

		internal static void SetGridToolsButtonStates()
		{
			if (_frameToolbarsManager == null)
			{
				return;
			}
			_frameToolbarsManager.SetToolCheckState("Tool.Picture.ShowGrid", DesignState.Instance.Default.Grid.GridDisplay);
			_frameToolbarsManager.SetToolCheckState("Tool.Picture.ActivateGrid", DesignState.Instance.Default.Grid.SnapToGrid);
		}

		private void Zoom_ValueChanged(object sender, EventArgs e)
		{			
			if (IsAssemblyPanelVisible)
			{
				AssemblyPanel.Zoom_ValueChanged(sender, e);
				AssemblyPanel.StateHandler.ScrollSelection();
				_ParentPage.UpdateNode(_ParentNode, AssemblyPanel.Picture.ID, AssemblyPanel.Picture.ItemName);
			}
		}

		private void Zoom_ButtonClicked(object sender, EventArgs e)
		{
			if (!IsAssemblyPanelVisible)
			{
				return;
			}

			AssemblyPanel.Focus();
		}

		public float Scaling
		{
			set { _StateLine.Scaling = value; }
			get { return _StateLine.Scaling; }
		}

		public static void SetPage(DesignerPageBase ParentPage)
		{
			_ParentPage = ParentPage;
		}

		internal static DesignerForm AddNewForm(string name, DesignerNode ParentNode)
		{
			DesignerForm form = new DesignerForm(name, ParentNode);
			form._StateLine.SetEmptyStatusBar();
			return form;
		}

		internal void SetFormText(string Name)
		{
			Text = Name;
		}

		public static void NewPicture()
		{
			_ParentPage.CreateNewForm(ePictures.Globe);
		}

		public static DesignerForm NewPictureFromTemplate(DesignerNode ParentNode, Guid templateID)
		{
			var template = PictureManager.Instance.GetPicture(templateID, true);
			var picture = PictureManager.Instance.AddNewPictureFromTemplate(templateID);
			DesignerForm form = AddNewForm(picture.ItemName, ParentNode);
			InitializeNewDesignerForm(form, picture, template);
			return form;
		}
		
		public static void NewClass()
		{
			_ParentPage.CreateNewTemplate();
		}
		
		public static DesignerForm NewTemplate(DesignerNode ParentNode)
		{
			Picture picture = PictureManager.Instance.AddNewTemplate();
			DesignerForm form = AddNewForm(picture.ItemName, ParentNode);
			InitializeNewDesignerForm(form, picture);
			return form;
		}

        public static DesignerForm NewSystemPicture(DesignerNode parentNode, PictureTypes type)
        {
            Picture picture = PictureManager.Instance.AddNewSystemPicture(type);
            DesignerForm form = AddNewForm(picture.ItemName, parentNode);
            InitializeNewDesignerForm(form, picture);
            return form;
        }

		public void Delete()
		{
			if (pictureAssemblyPanel.Picture == null)
			{
				return;
			}
			Guid ID = pictureAssemblyPanel.Picture.ID;
			if (PictureManager.Instance.InDrawMode(ID))
			{
				InDrawModeMessage();
				return;
			}

			DeletePicture(pictureAssemblyPanel.Picture);
			if (!PictureManager.Instance.HasPicture(ID))
			{
				pictureAssemblyPanel.Hide();
			}
		}

		public void Rename(string newName)
		{
			if (pictureAssemblyPanel.Picture == null)
			{
				return;
			}
			PictureManager.Instance.RenamePicture(pictureAssemblyPanel.Picture, newName);
		}
		
		private void InDrawModeMessage()
		{
			string strContent = string.Format(Res.Text("DlgItemNotDeleted"), pictureAssemblyPanel.Picture.ItemName);
			var imbox = new GALVONIXMessageBox(strContent, Properties.Resources.InDrawModeStr, new string[] { Res.Text("DlgClose") }, null);
			imbox.Text = Res.Text("DlgInformation");
			imbox.ShowDialog();
		}
		
		public static void DeletePicture(VisuItem ToDelete)
		{
			var toDelete = new[] { ToDelete };
			BaseToolbar.DeletePictureList(toDelete);
		}
		
		public static void DeletePictures(IProjectData prjData, string picName, bool deleteType)
		{
			PictureToolbar.DeletePictures(prjData, picName, deleteType);
		}

		public void SetIcon(Image image)
		{
			if (!ShowIcon)
			{
				this.Icon = image.ConvertToIcon();
				if (IsMdiChild)
				{
					ParentPage.Component.Frame.RefreshTabIcon(this);
				}

				ShowIcon = true;
			}
		}	
		
		public static void PictureSaveAs(Guid pictureID, DesignerPageBase page)
		{
			PictureToolbar.PictureSaveAs(PictureManager.Instance.GetPicture(pictureID, true), page);
		}

		public static void PictureRename(Guid pictureID, DesignerPageBase page)
		{
			PictureToolbar.PictureRename(PictureManager.Instance.GetPicture(pictureID, true), page);
		}		
		
		internal AssemblyControls.PictureAssemblyPanel AssemblyPanel
		{
			get { return pictureAssemblyPanel; }
		}
		
		public void ClearSelection()
		{
			pictureAssemblyPanel.StateHandler.ClearSelectedItems();
		}

		public bool IsAssemblyPanelVisible
		{
			get { return pictureAssemblyPanel.Visible; }
		}
		
		public Guid GetPictureID()
		{
			if (!pictureAssemblyPanel.State.DrawMode)			
				return pictureAssemblyPanel.Picture.ID;
			return pictureAssemblyPanel.State.BasePicture.ID;
		}

        public static DesignerForm AddExistingPicture(string PictureName, DesignerNode ParentNode)
        {
            var picture = PictureManager.Instance.GetPicture(PictureName);
            DesignerForm form = AddNewForm(picture.ItemName, ParentNode);
            InitializeNewDesignerForm(form, picture);
            return form;
        }
		
		public static DesignerForm AddExistingPicture(Guid typeID, Guid instID, DesignerNode ParentNode)
		{
			var template = PictureManager.Instance.GetPicture(typeID, true);
			var picture = PictureManager.Instance.GetPicture(instID, true);
			DesignerForm form = AddNewForm(picture.ItemName, ParentNode);
			InitializeNewDesignerForm(form, picture, template);
			return form;
		}

		private void addPanelHandler()
		{
			var panel = pictureAssemblyPanel;
			_StateLine.StatusBar = ultraStatusBarDesigner;
			_StateLine.addPanelHandler(panel);
			// hook into the AssemblyPanel events
			panel.NewSelection += panel_NewSelection;
			panel.State.OnDrawMode += State_OnDrawMode;
			panel.EndDrawing += panel_EndDrawing;
		}

		private void removePanelHandler()
		{
			var panel = pictureAssemblyPanel;
			_StateLine.removePanelHandler(panel); 
			// unhook AssemblyPanel events
			panel.NewSelection -= panel_NewSelection;
			panel.State.OnDrawMode -= State_OnDrawMode;
			panel.EndDrawing -= panel_EndDrawing;
		}
		
		private void AddDrawingToolsHandler()
		{
			if (SelectedFont == null)
			{
				SelectedFont = new Font("Arial", GraphicOperation.FontPointToWorldSize(9));
			}

			// Setup Font options
			var fontList = _frameToolbarsManager.GetTool("Tool.Picture.Font.Family") as FontListTool;
			fontList.Value = _Selected.Name;
			fontList.ToolValueChanged += fontList_ToolValueChanged;

			// Setup Font Size Options
			var fontSizeList = _frameToolbarsManager.GetTool("Tool.Picture.Font.Size") as ComboBoxTool;
			fontSizeList.Value = GraphicOperation.FontWorldToPointSize(_Selected.Size);
			fontSizeList.ToolValueChanged += fontSize_ToolValueChanged;
			fontSizeList.AfterToolDropdown += fontSize_AfterToolDropdown;
			
			// Setup Font Style Options
			_frameToolbarsManager.SetToolCheckState("Tool.Picture.Font.Bold", _Selected.Bold);
			_frameToolbarsManager.SetToolCheckState("Tool.Picture.Font.Italic", _Selected.Italic);
			_frameToolbarsManager.SetToolCheckState("Tool.Picture.Font.Underline", _Selected.Underline);
			_frameToolbarsManager.SetToolCheckState("Tool.Picture.Font.CrossedOut", _Selected.Strikeout);

			// Setup Line Style Options:

			// Pen Width
			var penWidthTool = _frameToolbarsManager.GetTool("Tool.Picture.Style.LineWidth");
			((LineWeightControl) penWidthTool.Control).PenWidthChanged += lineWeightControl_PenWidthChanged;

			// Pen Style (line type)
			var penStyleTool = _frameToolbarsManager.GetTool("Tool.Picture.Style.LineStyle");
			((LinePatternControl) penStyleTool.Control).PenStyleChanged += linePatternControl_PenStyleChanged;

			// Pen Start Cap
			var penStartCapTool = _frameToolbarsManager.GetTool("Tool.Picture.Style.LineStart");
			((StartCapControl) penStartCapTool.Control).PenStyleChanged += linePatternControl_StartCapChanged;

			// Pen End Cap
			var penEndCapTool = _frameToolbarsManager.GetTool("Tool.Picture.Style.LineEnd");
			((EndCapControl) penEndCapTool.Control).PenStyleChanged += linePatternControl_EndCapChanged;

			// Setup Brush Style Options
			var fillStyleTool = _frameToolbarsManager.GetTool("Tool.Picture.Style.FillStyle");
			((FillPatternControl) fillStyleTool.Control).FillPatternChanged += fillPatternControl_FillPatternChanged;
			
			// Fill Options
			var fillOptions = (_frameToolbarsManager.GetTool("Tool.Picture.Style.FillOptions") as ComboBoxTool);
			fillOptions.Value = 1;
			fillOptions.ToolValueChanged += fillOptions_ToolValueChanged;

			// Color and Brush Display Lines:
			var LineTool = _frameToolbarsManager.GetTool("Tool.Picture.Pen.Color");
			LineTool.SharedProps.AppearancesSmall.Appearance.Image = UpdateColorDisplay(Ressources.Bitmaps.PenColor,
				DesignState.Instance.Default.Drawing.PenColor);
			penColorControl.OnColorEditMode += colorControl_OnColorEditMode;
			penColorControl.ColorSelectionChanged += colorControl_ColorSelectionChanged;

			var bColor = _frameToolbarsManager.GetTool("Tool.Picture.Color.Foreground");
			bColor.SharedProps.AppearancesSmall.Appearance.Image = UpdateColorDisplay(Ressources.Bitmaps.ForeColor,
			DesignState.Instance.Default.Drawing.ForeColor);
			foreColorControl.OnColorEditMode += colorControl_OnColorEditMode;
			foreColorControl.ColorSelectionChanged += colorControl_ColorSelectionChanged;

			var fColor = _frameToolbarsManager.GetTool("Tool.Picture.Color.Background");
			fColor.SharedProps.AppearancesSmall.Appearance.Image = UpdateColorDisplay(Ressources.Bitmaps.BackColor,
			DesignState.Instance.Default.Drawing.BackColor);
			backColorControl.OnColorEditMode += colorControl_OnColorEditMode;
			backColorControl.ColorSelectionChanged += colorControl_ColorSelectionChanged;

			// PictureInDrawMode
			var show = _frameToolbarsManager.GetTool("Tool.Picture.ShowPicInDrawMode") as ComboBoxTool;
			show.ToolValueChanged += showPictureInDrawMode_ToolValueChanged;

			// Notifies for when the values are changed else where
			DesignState.Instance.Default.Drawing.PropertyChanged += Drawing_PropertyChanged;
		}

		private void RemoveDrawingToolsHandler()
		{
			var fontList = _frameToolbarsManager.GetTool("Tool.Picture.Font.Family") as FontListTool;
			fontList.ToolValueChanged -= fontList_ToolValueChanged;

			var fontSizeList = _frameToolbarsManager.GetTool("Tool.Picture.Font.Size") as ComboBoxTool;
			fontSizeList.ToolValueChanged -= fontSize_ToolValueChanged;
			fontSizeList.AfterToolDropdown -= fontSize_AfterToolDropdown;

			var penWidthTool = _frameToolbarsManager.GetTool("Tool.Picture.Style.LineWidth") as PopupControlContainerTool;
			((LineWeightControl) penWidthTool.Control).PenWidthChanged -= lineWeightControl_PenWidthChanged;

			var penStyleTool = _frameToolbarsManager.GetTool("Tool.Picture.Style.LineStyle") as PopupControlContainerTool;
			((LinePatternControl) penStyleTool.Control).PenStyleChanged -= linePatternControl_PenStyleChanged;

			var penStartCapTool = _frameToolbarsManager.GetTool("Tool.Picture.Style.LineStart") as PopupControlContainerTool;
			((StartCapControl) penStartCapTool.Control).PenStyleChanged -= linePatternControl_StartCapChanged;

			var penEndCapTool = _frameToolbarsManager.GetTool("Tool.Picture.Style.LineEnd") as PopupControlContainerTool;
			((EndCapControl) penEndCapTool.Control).PenStyleChanged -= linePatternControl_EndCapChanged;

			var fillStyleTool = _frameToolbarsManager.GetTool("Tool.Picture.Style.FillStyle") as PopupControlContainerTool;
			((FillPatternControl) fillStyleTool.Control).FillPatternChanged -= fillPatternControl_FillPatternChanged;

			var fillOptions = (_frameToolbarsManager.GetTool("Tool.Picture.Style.FillOptions") as ComboBoxTool);
			fillOptions.ToolValueChanged -= fillOptions_ToolValueChanged;

			// Clear the event handlers
			penColorControl.OnColorEditMode -= colorControl_OnColorEditMode;
			penColorControl.ColorSelectionChanged -= colorControl_ColorSelectionChanged;
			foreColorControl.OnColorEditMode -= colorControl_OnColorEditMode;
			foreColorControl.ColorSelectionChanged -= colorControl_ColorSelectionChanged;
			backColorControl.OnColorEditMode -= colorControl_OnColorEditMode;
			backColorControl.ColorSelectionChanged -= colorControl_ColorSelectionChanged;

			var show = _frameToolbarsManager.GetTool("Tool.Picture.ShowPicInDrawMode") as ComboBoxTool;
			show.ToolValueChanged -= showPictureInDrawMode_ToolValueChanged;

			DesignState.Instance.Default.Drawing.PropertyChanged -= Drawing_PropertyChanged;
		}

		private void showPictureInDrawMode_ToolValueChanged(object sender, ToolEventArgs e)
		{
			if (_noToolbarEvent)
			{
				return;
			}

			var toolDrop = e.Tool as ComboBoxTool;
			if (toolDrop == null)
			{
				return;
			}

			DesignState.Instance.Default.Drawing.PictureInDrawMode = (PictureInDrawMode) toolDrop.Value;
			ShowPicInDrawMode();
			_frameToolbarsManager.ResetActiveTool();
		}

		public void SetAssemblySelection(Guid[] Items)
		{
			if (IsAssemblyPanelVisible)
			{
				if (!AssemblyPanel.State.DrawMode)
				{
					var source = new List<PictureItem>();
					Picture p = AssemblyPanel.Picture;
					for (int i = 0; i < Items.Length; i++)
					{
						PictureItem ps = p.GetItem(Items[i]);
						if (ps == null)
						{
							return;
						}
						source.Add(ps);
					}
					AssemblyPanel.StateHandler.ChangeSelection(source.ToArray());
					AssemblyPanel.ScrollToRectangle(AssemblyPanel.State.SelectionBorderRect());
				}
			}
		}

		private void panel_EndDrawing()
		{
			DoUnCheckDrawingButtons();
		}

		private void panel_NewSelection(PictureItem[] SelectedItems)
		{
			_ParentPage.AttributeControl.SetSelectedItem(SelectedItems);
		}

		private void State_OnDrawMode(PictureAssemblyStateData Current, bool isActive)
		{
			// If we are going into edit mode we need to select another color for the frame color
			if (isActive)
			{
				pictureAssemblyPanel.SetFrameColor(DesignState.Instance.Default.Picture.DrawFrameBackColor);
			}
			else
			{
				pictureAssemblyPanel.ResetFrameColor();
			}

			SetDrawingToolsEnableState();
		}

		protected static void InitializeNewDesignerForm(DesignerForm form, Picture picture, Picture template = null)
		{
			PictureAssemblyPanel panel = form.pictureAssemblyPanel;
			panel.Picture = picture;
            panel.TemplatePicture = template;
			// We modify the form to get better display.
			form.SetFormText(picture.ItemName);
			form.SetAllHandler();
			panel.Zoom_ValueChanged(form._StateLine.Zoom, EventArgs.Empty);

			// Setup the events for the panel
			form.addPanelHandler();
			panel.State.OriginSize = picture.Size;
			panel.InitialAssemblyState(form._ToolBarWorkflow);

			panel.Show();
			form.SetTopPicture();
			form.SetPropertyControl();
			form.Activate();
		}

		private void OnActivated()
		{
			_ParentPage.MainForm = this;
			SetTopPicture();
			if(AssemblyPanel.State.AnimationMode)
			{
				EnterAnimation();
			}
			SetPropertyControl();
		}

		internal void SetPropertyControl()
		{
			if (IsAssemblyPanelVisible)
			{
				if(_ParentPage.AttributeControl != null)
				_ParentPage.AttributeControl.ConnectedPanel = AssemblyPanel;
			}
			else
			{
				if (_ParentPage.AttributeControl != null)
					_ParentPage.AttributeControl.Clear();
			}
		}
		
		internal void SetTopPicture()
		{
			if (IsAssemblyPanelVisible)
			{
				PictureManager.Instance.ActivePicture = AssemblyPanel.Picture;
			}
			else
			{
				PictureManager.Instance.ActivePicture = null;
			}

			SetFormText(Text);
			SetDrawState();
		}

		public void RemoveAllHandler()
		{
			// Unhook the events
			_PictureAccess.PictureUpdate -= PictureAccess_PictureUpdate;
			_PictureAccess.RemoveHandler();
			_StaticAccess.RemoveHandler();
			_GlobalAccess.RemoveHandler();
		}

		public void SetAllHandler()
		{
			_GlobalAccess.AddHandler(LayerManager.LayerInst);
			_StaticAccess.AddHandler(pictureAssemblyPanel.Picture.Items);
			_PictureAccess.AddHandler(pictureAssemblyPanel.Picture);
			_PictureAccess.PictureUpdate += PictureAccess_PictureUpdate;
		}

		public void LayerUpdate(VisuItem Updated, SetAction Action, object Item)
		{
			_StateLine.LayerUpdate(Updated,Action,Item);
		}

		private void PictureAccess_PictureUpdate(Picture InPicture, SetAction Action)
		{
			if (Action == SetAction.Inserted || Action == SetAction.Removed)
			{
				_StaticAccess.UpdateHandler(InPicture.Items);
			}
		}
		
		private void UndoRedoMgr_BeforeDoUndoRedo()
		{
			_ToolBarWorkflow.CallHandler("BeforeUndoRedo");
		}

		private void UndoRedoMgr_AfterDoUndoRedo()
		{
			_ToolBarWorkflow.CallHandler("AfterUndoRedo");
		}
		
		private void _frameToolbarsManager_CommonToolClick(object sender, ToolClickEventArgs e)
		{
			if (HasFocus || e.Tool.Key == "Tool.Common.Print" || e.Tool.Key == "Tool.Common.PrintPreview")
			{
				if (_LastKey.Equals(e.Tool.Key))
				{
					DateTime now = DateTime.Now;
					TimeSpan interval = now.Subtract(_LastKeyPressed);
					if (interval.TotalMilliseconds < 200)
					{
						return;
					}
				}
				switch (e.Tool.Key)
				{
					case "Tool.Common.Cut":
					case "Tool.Common.Copy":
					case "Tool.Common.Paste":
					case "Tool.Common.Delete":
					case "Tool.Common.Duplicate":
					case "Tool.Common.Print":
					case "Tool.Common.PrintPreview":
					case "Tool.Common.MarkAll":
						_ToolBarWorkflow.CallHandler(e.Tool.Key);
						break;
				}
				_LastKey = e.Tool.Key;
				_LastKeyPressed = DateTime.Now;
			}
		}

		private void _frameToolbarsManager_PictureToolClick(object sender, ToolClickEventArgs e)
		{
			if (_noToolbarEvent)
			{
				return;
			}

			_ToolBarWorkflow.CallHandler(e.Tool.Key);
		}

		private void _UpdateTimer_Tick(object sender, EventArgs e)
		{
			// Specific tools updates:
			ToolBase[] tools = _frameToolbarsManager.GetToolsFromCategory("Category.PictureTools");

			foreach (ToolBase tool in tools)
			{
				bool? val = _ToolBarWorkflow.EnableCheck(tool.Key);
				if (val != null)
				{
					tool.SharedProps.Enabled = val.Value;
				}
			}

			// Only do updates to edit tools in same situation as when to expose the events for these tools.
			if (HasFocus)
			{
				// Specific tools updates:
				ToolBase[] ctools = _frameToolbarsManager.GetToolsFromCategory("Category.Common.Tools");

				foreach (ToolBase tool in ctools)
				{
					bool? val = _ToolBarWorkflow.EnableCheck(tool.Key);
					if (val != null)
					{
						tool.SharedProps.Enabled = val.Value;
					}
				}	
			}
		}	
		
		public void PictureLangugeRefresh()
		{
			var noRestrictions = new List<DynamicGraphic.DynamicType>();
			PictureLangugeRefresh(noRestrictions);
		}

		/// <summary>
		/// Refreshes the texts of the dynamics when the language changes
		/// </summary>
		public void PictureLangugeRefresh(List<DynamicGraphic.DynamicType> matchingTypes)
		{
			//we always work with the unmodified picture - otherwise matching statics would get updated
			Picture curPicture = pictureAssemblyPanel.State.DrawMode ? pictureAssemblyPanel.State.BasePicture : pictureAssemblyPanel.Picture;

			foreach (PictureItem item in curPicture.Items)
			{
				if (item.IsDynamic)
				{
					var dyn = item as DynamicGraphic;
					if (matchingTypes.Count <= 0 || matchingTypes.Contains(dyn.DynType))
					{
						var connector = dyn.Connector as IPictureItemConnector;
						if (connector != null)
						{
							connector.UpdateInstanceText();
						}
					}
				}
			}
			if (IsAssemblyPanelVisible)
			{
				pictureAssemblyPanel.Refresh();
			}
		}

		

		public void PictureRefresh(List<DynamicGraphic.DynamicType> matchingTypes, bool bitmapUpdate = false)
		{
			if (matchingTypes.Contains(DynamicGraphic.DynamicType.C))	
			{
				return;
			}

			//we always work with the unmodified picture - otherwise matching statics would get updated
			Picture curPicture = pictureAssemblyPanel.State.DrawMode ? pictureAssemblyPanel.State.BasePicture : pictureAssemblyPanel.Picture;
			
			foreach (PictureItem item in curPicture.Items)
			{
				if (!item.IsDynamic)
				{
					var stlItem = item as StaticSymbol;

					// Here we modify the runtime colors of the standard modify objects for OEM:
					if (bitmapUpdate && stlItem != null)
					{
						SymbolManager.Instance.StaticSymbolUpdateBitmap(stlItem);
					}

				}
				else
				{
					var dyn = item as DynamicGraphic;
					if ((matchingTypes.Count == 0) || matchingTypes.Contains(dyn.DynType))
					{
						DoItemRefresh(dyn);
					}
				}
			}
			if (IsAssemblyPanelVisible)
			{
				pictureAssemblyPanel.Refresh();
			}
		}

		private static void DoItemRefresh(DynamicGraphic dyn)
		{
			var connector = dyn.Connector as IPictureItemConnector;
			if (connector == null)
			{
				return;
			}

			connector.UpdateFromBO();
		}

		protected override void OnActivated(EventArgs e)
		{
			if (!ShouldActivate())
			{
				return;
			}
			Register();
			if (IsSecondaryWindowOpen)
			{
				ShowSecondaryWindow();
			}
			base.OnActivated(e);
		}
		
		private void UpdateTemplate()
		{
			IPictureView id = PictureManager.Instance.GetInstance(AssemblyPanel.Picture.ID);
			IPictureView viewType = id.Type;
			Picture pic = PictureManager.Instance.GetPicture(viewType.ID, true);
			AssemblyPanel.TemplatePicture = pic;
		}
		
		private void Register()
		{
			if ((AssemblyPanel.Picture.Connector == null) && !AssemblyPanel.State.DrawMode)
			{
				// Jump out if this is not a type/instance or we are not in drawmode (i.e. an new class is being created)
				return;
			}
			if ((AssemblyPanel.TemplatePicture != null) && (AssemblyPanel.TemplatePicture.IsDisposed))
			{
				UpdateTemplate();
			}
			_frameToolbarsManager.BeginUpdate();
			
			_frameToolbarsManager.ShowContextualGroup("Ribbon.Contextual.Picturetools");
			_frameToolbarsManager.EnableAllToolsInCategory(new[] {"Category.PictureTools"});
			
			// Connect the toolstrip event
			_frameToolbarsManager.PictureToolClick += _frameToolbarsManager_PictureToolClick;
			_frameToolbarsManager.CommonToolClick += _frameToolbarsManager_CommonToolClick;
			// Update draw tools
			var tool = _frameToolbarsManager.GetTool("Tool.Picture.DrawTools") as PopupGalleryTool;
			tool.GalleryToolItemClick += DesignerForm_GalleryToolItemClick;
						
			SetDrawingToolsEnableState();

			SetGridToolsButtonStates();
			_noToolbarEvent = true;
			AddDrawingToolsHandler();
			_noToolbarEvent = false;
			_frameToolbarsManager.EndUpdate();
			SetGlobalHandler();
			OnActivated();
			//Register The current loaded node as active
			OnNodeActivated(this);
			_UpdateTimer.Start();
			_UpdateTimer_Tick(_UpdateTimer, EventArgs.Empty);
			if (IsAssemblyPanelVisible)
			{
				AssemblyPanel.StateHandler.SetCurrentDrawSelection();
			}
			if (OnStateChanged != null)
			{
				OnStateChanged(pictureAssemblyPanel.StateHandler.Info, pictureAssemblyPanel.StateHandler.Icon);
			}
			
		}

		void DesignerForm_GalleryToolItemClick(object sender, GalleryToolItemEventArgs e)
		{
			_ToolBarWorkflow.CallHandler(e.Item.Key);
		}

		protected override void OnDeactivate(EventArgs e)
		{
			if (!ShouldDeactivate())
			{
				return;
			}
			HideSecondaryWindow();
			_ToolBarWorkflow.Exit();
			Deregister();
			base.OnDeactivate(e);
		}

		private void Deregister()
		{
			if (IsAssemblyPanelVisible)
			{
				AssemblyPanel.StateHandler.ResetCurrentDrawSelection();
			}
			_UpdateTimer.Stop();
			OnNodeDeactivated(this);
			ResetGlobalHandler();
			_frameToolbarsManager.PictureToolClick -= _frameToolbarsManager_PictureToolClick;
			_frameToolbarsManager.CommonToolClick -= _frameToolbarsManager_CommonToolClick;
			var tool = _frameToolbarsManager.GetTool("Tool.Picture.DrawTools") as PopupGalleryTool;
			tool.GalleryToolItemClick -= DesignerForm_GalleryToolItemClick;

			RemoveDrawingToolsHandler();

			if (AssemblyPanel.State.AnimationMode)
			{
				if (OnStateChanged != null)
				{
					OnStateChanged(string.Empty, pictureAssemblyPanel.StateHandler.Icon);
				}
				ExitAnimation();
			}
		}

		protected override void OnClosed(EventArgs e)
		{
			_OnClosed = true;
			_UpdateTimer.Stop();
			if (IsPrimaryWindow)
			{
				CloseSecondaryWindow();
			}
			if (IsAssemblyPanelVisible)
			{
				DynEngine.Instance.RemoveSimulationPicture(pictureAssemblyPanel.Picture);
				if (PictureManager.Instance.HasPicture(pictureAssemblyPanel.Picture.ID))
				{
					PictureManager.Instance.DiscardData(AssemblyPanel.Picture.ID);
				}
				pictureAssemblyPanel.Hide();
			}

			_ToolBarWorkflow.RemoveClipboardData();
			if (_active)
			{
				SetPropertyControl();
			}
			RemoveAllHandler();
			OnNodeClosed(this);
			removePanelHandler();
			base.OnClosed(e);
			_OnClosed = false;
			_Closed = true;
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if (!e.Cancel)
			{
				ExitAnimation();
				if (ParentPage.Component.CompMgr.isClosing)
				{
					_ToolBarWorkflow.ExitOnClose();
				}
				else
				{
					_ToolBarWorkflow.Exit();
					if (AssemblyPanel.State.DrawMode)
					{
						e.Cancel = true;
						return;
					}	
				}                
			}       
			base.OnClosing(e);
		}

		internal void EnterAnimation()
		{
			DynEngine.Instance.Simulation.Enter(AssemblyPanel.Picture, OnRedrawPictureItem, AssemblyPanel.TemplatePicture);
		}

		internal void ExitAnimation()
		{
			DynEngine.Instance.Simulation.Exit(AssemblyPanel.Picture, AssemblyPanel.TemplatePicture);
		}

		private bool HasFocus
		{
			get { return Focused || (IsAssemblyPanelVisible && AssemblyPanel.Focused); }
		}

		private void SetGlobalHandler()
		{
			if (_commonBeforeUndoRedo == null)
			{
				_commonBeforeUndoRedo = UndoRedoMgr_BeforeDoUndoRedo;
				_commonAfterUndoRedo = UndoRedoMgr_AfterDoUndoRedo;
				_ParentPage.Component.UndoRedoMgr.AfterDoUndoRedo += _commonAfterUndoRedo;
				_ParentPage.Component.UndoRedoMgr.BeforeDoUndoRedo += _commonBeforeUndoRedo;
			}
		}

		private void ResetGlobalHandler()
		{
			if (_commonBeforeUndoRedo != null)
			{
				_ParentPage.Component.UndoRedoMgr.AfterDoUndoRedo -= _commonAfterUndoRedo;
				_ParentPage.Component.UndoRedoMgr.BeforeDoUndoRedo -= _commonBeforeUndoRedo;
				_commonBeforeUndoRedo = null;
				_commonAfterUndoRedo = null;
			}
		}
		
		internal ToolbarHandler ToolBarWorkflow { get { return _ToolBarWorkflow; } }

		public void SaveDrawModeForms()
		{
			if (AssemblyPanel.State.DrawMode)
			{
				_ToolBarWorkflow.AutoGroupItemAs();
			}
		}
		
		public void DeleteTempObj()
		{
			_ToolBarWorkflow.DeleteTempElements();
		}

		public static void RaisDeletedPictureEventAfter(PictureHeader header,string key)
		{
			if (key == string.Empty)
				return;
			Portal portal = _ParentPage.Component.PrjData.PortalReg.GetPortal<Portal>();
			var item = portal.GetByElementID(header.ID);
			if (item == null)
				return;
			item = portal.Get(item.ID);
			if (item == null)
				return;
			portal.Delete(item);
			var node = _ParentPage.Component.NodeMgr.Tree.GetNodeByKey(key);
			if (node.Parent != null)
			{
				_ParentPage.Component.NodeMgr.Tree.SelectedNodes.AddRange(new List<Infragistics.Win.UltraWinTree.UltraTreeNode> { node.Parent }, true);
			}
			node.Remove();
		}

		public static string RaisDeletedPictureEventBefore(PictureHeader header)
		{
			DesignerNodeType rit = GetDesignerNodeType(header.PictureType);
			if (rit == DesignerNodeType.Unknown)
				return string.Empty;
			Portal portal = _ParentPage.Component.PrjData.PortalReg.GetPortal<Portal>();
			FolderItem folderItem = portal.GetByElementID(header.ID);
			if (folderItem == null)
				return string.Empty;
			List<DesignerNode> designerNodes = _ParentPage.Component.NodeMgr.Nodes(rit);
			DesignerNode node = designerNodes.Find(x => x.Guid == folderItem.ID);
			if (node == null)
				return string.Empty;
			return node.Key;
		}

		public static void RaisSaveAsEventAfter(Picture pic, string newName, int newNumber)
		{
			Portal portal = _ParentPage.Component.PrjData.PortalReg.GetPortal<Portal>();
			DesignerNode selectetdnode = null;
			DesignerNode oldNode = null;
			DesignerNode parentDesignerNode = null;
			Infragistics.Win.UltraWinTree.UltraTreeNode oldTreeNode = null;
			List<DesignerNode> pictureDesignerNodes = _ParentPage.Component.NodeMgr.Nodes(DesignerNodeType.PictureType);
			foreach (var n in pictureDesignerNodes)
			{
				if (oldNode != null && selectetdnode != null) break;
				if (n.PictNumber == newNumber)
				{
					selectetdnode = n;
				}
				else if (n.PictNumber == pic.Number)
				{
					oldNode = n;
				}
			}
			if (oldNode == null) return;
			// look, if the selected item is the new one and then deselect it
			oldTreeNode = _ParentPage.Component.NodeMgr.Tree.GetNodeByKey(oldNode.Key);
			oldTreeNode.Selected = false;
			// dont continue when the treenode is not found
			if (oldNode.Guid == Guid.Empty) return;
			FolderItem folder = portal.Get(oldNode.Guid);
			FolderItem parentFolder = portal.Get(folder.ParentID);
			List<DesignerNode> pictureTypeDesignerNodes = _ParentPage.Component.NodeMgr.Nodes(DesignerNodeType.UserFolderForPictureType);
			foreach (var f in pictureTypeDesignerNodes)
			{
				if (f.Guid == parentFolder.ID)
				{
					parentDesignerNode = f;
				}
			}
			selectetdnode.RaisDropEvent(new object(), new FolderDropEventArgs(selectetdnode, parentDesignerNode, _ParentPage.Component.NodeMgr.Tree, _ParentPage.Component.NodeMgr.Tree.GetNodeByKey(selectetdnode.Key), false));
		}

		private static DesignerNodeType GetDesignerNodeType(PictureTypes types)
		{
			switch (types)
			{
				case PictureTypes.Picture:
				case PictureTypes.DisplayObject:
				case PictureTypes.PictureTemplate:
				case PictureTypes.DisplayObjectTemplate:
				case PictureTypes.SceneryPicture:
				case PictureTypes.SceneryView:
				case PictureTypes.SystemPicture:
				case PictureTypes.SystemDisplayObject:
				case PictureTypes.NetButtonbarScenery:
                    return DesignerNodeType.PictureType;
			}
			return DesignerNodeType.Unknown;
		}

		public bool ActivState
		{
			get { return _active; }
		}

		public DesignerNode DesignerNode
		{
			get { return _ParentNode; }
		}

		public void OnNodeActivated(INode node)
		{
			if (!ShouldActivate())
			{
				return;
			}
			_active = true;
			// Set the form to be active, and resync the tree.
			_ParentPage.Component.NodeMgr.OnActivateNode(node.DesignerNode);
			_ParentPage.OptionControl.SetData();
		}

		public void OnNodeDeactivated(INode node)
		{
			if (!ShouldDeactivate())
			{
				return;
			}
			// Set the form to be inactive, and resync the tree.
			_active = false;
			_ParentPage.Component.NodeMgr.OnUnactivateNode(node.DesignerNode);
		}

		public void OnNodeClosed(INode node)
		{
			if (IsSecondaryWindow)
			{
				return;
			}
			// Clean up the form
			_active = false;
			_ParentPage.Component.NodeMgr.OnCloseNode(node.DesignerNode);
		}

		public void SetActiv()
		{
			Show();
			Activate();
		}

		internal void SetDrawingToolsEnableState()
		{
			foreach (string tool in _formattingTools)
			{
				_frameToolbarsManager.EnableTool(tool, AssemblyPanel.State.DrawMode);
			}
		}

		private void colorControl_ColorSelectionChanged(ColorMode colorMode)
		{
			// Assigns the update main button with current user set up
            PopupControlContainerTool tool = null;
			if (colorMode == ColorMode.Pen)
				tool = _frameToolbarsManager.GetTool("Tool.Picture.Pen.Color") as PopupControlContainerTool;
			else if (colorMode == ColorMode.ForeGround)
				tool = _frameToolbarsManager.GetTool("Tool.Picture.Color.Foreground") as PopupControlContainerTool;
			else if (colorMode == ColorMode.BackGround)
				tool = _frameToolbarsManager.GetTool("Tool.Picture.Color.Background") as PopupControlContainerTool;
			if(tool != null)
			{
				var palette = tool.Control as OfficeColorPaletteControl;
				if (palette != null)
				{
					tool.SharedProps.AppearancesSmall.Appearance.Image = UpdateColorDisplay(tool.SharedProps.AppearancesSmall.Appearance.Image as Image, palette.ForDisplayButton);
				}
				tool.ClosePopup();
			}
		}

		private void colorControl_OnColorEditMode(ColorMode colorMode)
		{
			// Assigns the update main button with current user set up
			PopupControlContainerTool tool = null;
			if (colorMode == ColorMode.Pen)
				tool = _frameToolbarsManager.GetTool("Tool.Picture.Pen.Color") as PopupControlContainerTool;
			else if (colorMode == ColorMode.ForeGround)
				tool = _frameToolbarsManager.GetTool("Tool.Picture.Color.Foreground") as PopupControlContainerTool;
			else if (colorMode == ColorMode.BackGround)
				tool = _frameToolbarsManager.GetTool("Tool.Picture.Color.Background") as PopupControlContainerTool;
			if(tool != null)
				tool.ClosePopup();
		}

        private static Image UpdateColorDisplay(Image img, Color newColor)
        {
            using (Graphics g = Graphics.FromImage(img))
            {
                Color realNewColor = newColor;
                if ((realNewColor.R == 255) && (realNewColor.G == 0) && (realNewColor.B == 255))
                {
                    // Magenta is the "none-color"...cannot use it as a color, so changed to a very close magenta:
                    realNewColor = Color.FromArgb(254, 0, 255);
                }
                if (realNewColor.A == 0)
                {
                    // If the color is 'none' then paint a pale hatched boarder.
                    g.FillRectangle(new HatchBrush(HatchStyle.Percent75, Color.White), new Rectangle(0, 12, 16, 4));
                }
                else if (realNewColor.A < 255)
                {
                    // If the color is partly transparent then Dim/Darken boarder with that color.
                    g.FillRectangle(new HatchBrush(HatchStyle.Percent75, realNewColor), new Rectangle(0, 12, 16, 4));
                }
                else
                {
                    // The color is opaque, so no effect on the original image
                    g.FillRectangle(new SolidBrush(realNewColor), new Rectangle(0, 12, 16, 4));
                }
            }
            return img;
        }

        private static Image GetActualFillPatternImage(FillPatternControl fillPatternControl)
        {
            Image Img = new Bitmap(SystemInformation.MenuBarButtonSize.Width, SystemInformation.MenuBarButtonSize.Height);

            using (Graphics g = Graphics.FromImage(Img))
            {
                Rectangle rect = new Rectangle(new Point(0, 0), Img.Size);
                g.FillRectangle(fillPatternControl.ForDisplayButton, rect);
            }
            return Img;
        }

        private void lineWeightControl_PenWidthChanged()
		{
			// Assigns the update main button with current user set up
            var tool = _frameToolbarsManager.GetTool("Tool.Picture.Style.LineWidth") as PopupControlContainerTool;
			if (tool != null)
				tool.ClosePopup();
		}

		private void linePatternControl_PenStyleChanged()
		{
			// Assigns the update main button with current user set up
			var tool = _frameToolbarsManager.GetTool("Tool.Picture.Style.LineStyle") as PopupControlContainerTool;
			if (tool != null)
				tool.ClosePopup();
		}
		private void linePatternControl_StartCapChanged()
		{
			// Assigns the update main button with current user set up
            var tool = _frameToolbarsManager.GetTool("Tool.Picture.Style.LineStart") as PopupControlContainerTool;
			if (tool != null)
				tool.ClosePopup();
		}
		private void linePatternControl_EndCapChanged()
		{
			// Assigns the update main button with current user set up
            var tool = _frameToolbarsManager.GetTool("Tool.Picture.Style.LineEnd") as PopupControlContainerTool;
			if (tool != null)
				tool.ClosePopup();
		}
		private void fillPatternControl_FillPatternChanged()
		{
			// Assigns the update main button with current user set up
			var tool = _frameToolbarsManager.GetTool("Tool.Picture.Style.FillStyle") as PopupControlContainerTool;
			if (tool != null)
			{
				var fpControl = tool.Control as FillPatternControl;
				if (fpControl != null)
				{
					tool.SharedProps.AppearancesSmall.Appearance.Image = GetActualFillPatternImage(fpControl);
				}
				tool.ClosePopup();
			}

		}
		
		public Font SelectedFont
		{
			get { return _Selected; }
			set
			{
				if (_Selected != value)
				{
					_Selected = value;
				}
			}
		}

		public void UpdateSelectedFont()
		{
			// This updates the selected font state from the drawing tools:
			var fontList = _frameToolbarsManager.GetTool("Tool.Picture.Font.Family") as FontListTool;
			var family = fontList.Value.ToString();
			var fontSizeList = _frameToolbarsManager.GetTool("Tool.Picture.Font.Size") as ComboBoxTool;
			float size;
			if (!float.TryParse(fontSizeList.Value.ToString(), out size) || (size <= 0))
			{
				// Reinsert valid values:
				size = _Selected.SizeInPoints;
				fontSizeList.Value = size;
				// and report error:
				var imbox = new GALVONIXMessageBox(Res.Text("DlgTypeError"), Res.Text("FontFormatSizeError"), new string[] { Res.Text("DlgClose") }, null);
				imbox.Text = Res.Text("DlgInformation");
				imbox.ShowDialog();
			}
			uint changes = 0;
			var style = FontStyle.Regular;
			if (_frameToolbarsManager.GetToolCheckState("Tool.Picture.Font.Bold"))
			{
				style = style | FontStyle.Bold;
			}
			if (_frameToolbarsManager.GetToolCheckState("Tool.Picture.Font.Italic"))
			{
				style = style | FontStyle.Italic;
			}
			if (_frameToolbarsManager.GetToolCheckState("Tool.Picture.Font.Underline"))
			{
				style = style | FontStyle.Underline;
			}
			if (_frameToolbarsManager.GetToolCheckState("Tool.Picture.Font.CrossedOut"))
			{
				style = style | FontStyle.Strikeout;
			}
			
			if (DesignState.Instance.Default.Drawing.TextFont.Style != style)
			{
				changes |= (uint)TextFontChanges.Style;
				changes |= (uint) SelectedFont.Style;
			}
			size = GraphicOperation.FontPointToWorldSize(size);
			if (DesignState.Instance.Default.Drawing.TextFont.SizeInPoints != size)
			{
				changes |= (uint)TextFontChanges.Size;
			}
			var fFamily = new FontFamily(family);
			if (!DesignState.Instance.Default.Drawing.TextFont.FontFamily.Equals(fFamily))
			{
				changes |= (uint)TextFontChanges.Font;
			}
			// Updates the member(this only changes the selected in the form)
			SelectedFont = new Font(fFamily, size, GetSupportedStyle(style, fFamily), GraphicsUnit.World);
			// Updates the global font
			DesignState.Instance.Default.Drawing.FontChanges = (TextFontChanges) changes;
			DesignState.Instance.Default.Drawing.ForceTextFont = _Selected;
			_frameToolbarsManager.ResetActiveTool();
		}

		private FontStyle GetSupportedStyle(FontStyle style, FontFamily family)
		{
			if (family.IsStyleAvailable(style))
			{
				return style;
			}
			if (style == FontStyle.Regular)
			{
				//otherwise the default does not cater for styles that are not supported but that have a lesser style that is
				if (family.IsStyleAvailable(FontStyle.Bold))
				{
					return FontStyle.Bold;
				}
				if (family.IsStyleAvailable(FontStyle.Italic))
				{
					return FontStyle.Italic;
				}
			}

			if ((style & FontStyle.Strikeout) == FontStyle.Strikeout)
			{
				return GetSupportedStyle(style & ~FontStyle.Strikeout, family);
			}
			if ((style & FontStyle.Underline) == FontStyle.Underline)
			{
				return GetSupportedStyle(style & ~FontStyle.Underline, family);
			}
			if ((style & FontStyle.Italic) == FontStyle.Italic)
			{
				return GetSupportedStyle(style & ~FontStyle.Italic, family);
			}
			if ((style & FontStyle.Bold) == FontStyle.Bold)
			{
				return GetSupportedStyle(style & ~FontStyle.Bold, family);
			}
			return FontStyle.Regular;
		}
		
		private void fontSize_ToolValueChanged(object sender, ToolEventArgs e)
		{
			if (_noToolbarEvent)
			{
				return;
			}

			if (isDropDown)
			{
				UpdateSelectedFont();
				_frameToolbarsManager.ResetActiveTool();
				isDropDown = false;
			}
		}

		private void fontList_ToolValueChanged(object sender, ToolEventArgs e)
		{
			if (_noToolbarEvent)
			{
				return;
			}
			UpdateSelectedFont();
			_frameToolbarsManager.ResetActiveTool();
		}

		private void fontSize_AfterToolDropdown(object sender, ToolDropdownEventArgs e)
		{
			isDropDown = true;
		}

		private void fillOptions_ToolValueChanged(object sender, ToolEventArgs e)
		{
			if (_noToolbarEvent)
			{
				return;
			}

			var combo = e.Tool as ComboBoxTool;

			if (combo != null)
			{
				DesignState.Instance.Default.Drawing.ForceFillArt =
					(GraphicEngine.FillStyle)combo.Value;
			}

			_frameToolbarsManager.ResetActiveTool();
		}

		private void Drawing_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Update toolbar when View, Pen Color changes outsides - hence no check mark assigned, when new form is open
			// We block toolbar events to not trigger any changes in the design
			_noToolbarEvent = true;
			if (e.PropertyName == DrawingDefault.ForegroundColor)
			{
				PopupControlContainerTool fColTool = (_frameToolbarsManager.GetTool("Tool.Picture.Color.Foreground") as PopupControlContainerTool);
				if (fColTool != null)
				{
					var fgDisplayColor = fColTool.Control as OfficeColorPaletteControl;
					if (fgDisplayColor != null)
					{
						fColTool.SharedProps.AppearancesSmall.Appearance.Image = UpdateColorDisplay(fColTool.SharedProps.AppearancesSmall.Appearance.Image as Image, DesignState.Instance.Default.Drawing.ForeColor);
					}
				}
			}
			else if (e.PropertyName == DrawingDefault.BackgroundColor)
			{
				PopupControlContainerTool bColTool = (_frameToolbarsManager.GetTool("Tool.Picture.Color.Background") as PopupControlContainerTool);
				if (bColTool != null)
				{
					var bgDisplayColor = bColTool.Control as OfficeColorPaletteControl;
					if (bgDisplayColor != null)
					{
						bColTool.SharedProps.AppearancesSmall.Appearance.Image = UpdateColorDisplay(bColTool.SharedProps.AppearancesSmall.Appearance.Image as Image, DesignState.Instance.Default.Drawing.BackColor);
					}
				}
			}
			else if (e.PropertyName == "PenColor")
			{
				PopupControlContainerTool penColTool = (_frameToolbarsManager.GetTool("Tool.Picture.Pen.Color") as PopupControlContainerTool);
				if (penColTool != null)
				{
					var linDisplayColor = penColTool.Control as OfficeColorPaletteControl;
					if (linDisplayColor != null)
					{
						penColTool.SharedProps.AppearancesSmall.Appearance.Image = UpdateColorDisplay(penColTool.SharedProps.AppearancesSmall.Appearance.Image as Image, DesignState.Instance.Default.Drawing.PenColor);
					}
				}
			}
			else if (e.PropertyName == DrawingDefault.CustomColors)
			{
			}
			else if (e.PropertyName == "TextFont")
			{
				UpdateFontDisplay(DesignState.Instance.Default.Drawing.TextFont);
			}
			else if (e.PropertyName == "DashStyle")
			{
				PopupControlContainerTool linTool = (_frameToolbarsManager.GetTool("Tool.Picture.Style.LineStyle") as PopupControlContainerTool);
				if (linTool != null)
				{
					var linDisplay = linTool.Control as LinePatternControl;
					if (linDisplay != null)
					{
						linDisplay.PropertyChanged();
					}
				}
			}
			else if (e.PropertyName == "StartCap")
			{
				PopupControlContainerTool linTool = (_frameToolbarsManager.GetTool("Tool.Picture.Style.LineStart") as PopupControlContainerTool);
				if (linTool != null)
				{
					var linDisplay = linTool.Control as StartCapControl;
					if (linDisplay != null)
					{
						linDisplay.PropertyChanged();
					}
				}
			}
			else if (e.PropertyName == "EndCap")
			{
				PopupControlContainerTool linTool = (_frameToolbarsManager.GetTool("Tool.Picture.Style.LineEnd") as PopupControlContainerTool);
				if (linTool != null)
				{
					var linDisplay = linTool.Control as EndCapControl;
					if (linDisplay != null)
					{
						linDisplay.PropertyChanged();
					}
				}
			}
			else if (e.PropertyName == "PenWidth")
			{
				PopupControlContainerTool penTool = (_frameToolbarsManager.GetTool("Tool.Picture.Style.LineWidth") as PopupControlContainerTool);
				if (penTool != null)
				{
					var penDisplay = penTool.Control as LineWeightControl;
					if (penDisplay != null)
					{
						penDisplay.PropertyChanged();
					}
				}
			}
			else if (e.PropertyName == "BrushData")
			{
				PopupControlContainerTool fillTool = (_frameToolbarsManager.GetTool("Tool.Picture.Style.FillStyle") as PopupControlContainerTool);
				if (fillTool != null)
				{
					var fDisplay = fillTool.Control as FillPatternControl;
					if (fDisplay != null)
					{
						fDisplay.PropertyChanged();
					}
				}
			}
			else if (e.PropertyName == "FillStyle")
			{
				UpdateFillOptions();
			}
			else if (e.PropertyName == "PicInDrawMode")
			{
				UpdateShowPictureInDrawMode();
				ShowPicInDrawMode();
			}
			_noToolbarEvent = false;
		}

		private static void UpdateFillOptions()
		{
			var fillOptions = _frameToolbarsManager.GetTool("Tool.Picture.Style.FillOptions") as ComboBoxTool;
			fillOptions.Value = (int)DesignState.Instance.Default.Drawing.FillArt;
		}
		
		private static void UpdateShowPictureInDrawMode()
		{
			var showPic = _frameToolbarsManager.GetTool("Tool.Picture.ShowPicInDrawMode") as ComboBoxTool;
			showPic.Value = (int)DesignState.Instance.Default.Drawing.PictureInDrawMode;
		}
		
		private void UpdateFontDisplay(Font font)
		{
			var fontList = _frameToolbarsManager.GetTool("Tool.Picture.Font.Family") as FontListTool;
			fontList.Value = font.Name;
			var fontSizeList = _frameToolbarsManager.GetTool("Tool.Picture.Font.Size") as ComboBoxTool;
			fontSizeList.Value = font.SizeInPoints;
			_frameToolbarsManager.SetToolCheckState("Tool.Picture.Font.Bold", font.Bold);
			_frameToolbarsManager.SetToolCheckState("Tool.Picture.Font.Italic", font.Italic);
			_frameToolbarsManager.SetToolCheckState("Tool.Picture.Font.Underline", font.Underline);
			_frameToolbarsManager.SetToolCheckState("Tool.Picture.Font.CrossedOut", font.Strikeout);
		}

		internal void SetDrawState()
		{
			if (AssemblyPanel.State.DrawMode)
			{
				ShowPicInDrawMode();
			}
			_ToolBarWorkflow.SetModeButtonStates();
		}

		internal void ShowPicInDrawMode()
		{
			AssemblyPanel.State.PaintPictureOption = DesignState.Instance.Default.Drawing.PictureInDrawMode;
			AssemblyPanel.Refresh();
		}

		internal void DoUnCheckDrawingButtons()
		{
			var toolPop = _frameToolbarsManager.GetTool("Tool.Picture.DrawTools") as PopupGalleryTool;
			toolPop.ResetSelectedItem();
		}

		public bool DoOpenInstanceDialog()
		{
			if (!AssemblyPanel.DoOpenPictureViewInstDialog())
			{
				return false;
			}
			return true;
		}

		public bool DoOpenTypeDialog()
		{
			if (!AssemblyPanel.DoOpenPictureViewTypeDialog())
			{
				return false;
			}
			return true;
		}

		public void SetNewDesignStateHandler(PictureAssemblyPanel.NewDesignState handler)
		{
			OnStateChanged = handler;
			pictureAssemblyPanel.NewState += handler;
		}

		public void RemoveNewDesignStateHandler(PictureAssemblyPanel.NewDesignState handler)
		{
			OnStateChanged = null;
			pictureAssemblyPanel.NewState -= handler;
		}

		public bool IsAnimationModeActive
		{
			get { return pictureAssemblyPanel.State.AnimationMode; }
		}

		#region redraw picture after animation event occurred

		private delegate void RefreshItemsDelegate(PictureItem[] item);

		private void OnRedrawPictureItem(PictureItem[] item)
		{
			if (IsDisposed)
			{
				return;
			}

			if (InvokeRequired)
			{
				Invoke(new RefreshItemsDelegate(RefreshItems), new object[] { item });
			}
			else
			{
				RefreshItems(item);
			}
		}

		private void RefreshItems(PictureItem[] items)
		{
			if (items == null)
			{
				pictureAssemblyPanel.PictureBox.Invalidate();
				return;
			}

			foreach (var i in items)
			{
				if (i.CollectionItemParent != null)
				{
					var parent = i.CollectionItemParent;
					while (parent.CollectionItemParent != null)
					{
						parent = parent.CollectionItemParent;
					}

					parent.RefreshItem();
				}
				else
				{
					i.RefreshItem();
				}
			}
		}

		#endregion

		#region Primary and Secondary window

		public bool IsSecondaryWindowOpen { get; private set; }

		private bool IsPrimaryWindow
		{
			get { return IsMdiChild; }
		}

		private bool IsSecondaryWindow
		{
			get { return !IsMdiChild; }
		}

		private DesignerForm PrimaryWindow
		{
			get
			{
				if (IsSecondaryWindow)
				{
					return Tag as DesignerForm;
				}
				return this;
			}
		}

		private bool ShowSecondaryWindow()
		{
			if (_secondaryWindow == null)
			{
				return false;
			}

			if (_secondaryWindow.Visible)
			{
				// The second window is already opened
				return true;
			}

			IsSecondaryWindowOpen = true;
			_secondaryWindow.Show(this);

			Deregister();
			StandaloneForm_Fill_Panel.Visible = false;
			_secondaryWindow.Register();

			return true;
		}

		private void HideSecondaryWindow()
		{
			if (_secondaryWindow == null)
			{
				return;
			}

			if (IsSecondaryWindow)
			{
				return;
			}

			if (!_secondaryWindow.Visible)
			{
				// The secondary window is already closed
				return;
			}

			_secondaryWindow.Owner = null;
			_secondaryWindow.Hide();
			_secondaryWindow.Deregister();

			StandaloneForm_Fill_Panel.Visible = true;
			Register();
		}

		private void secondWindow_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (e.Cancel)
			{
				return;
			}
			if (e.CloseReason == CloseReason.UserClosing)
			{
				//cancel only manual closing, as otherwise closing the secondary window on project close might prevent project close
				//completely
				e.Cancel = true;
			}
			CloseSecondaryWindow();
		}

		public void OpenSecondaryWindow()
		{
			if (ShowSecondaryWindow())
			{
				// The secondary window is already opened
				return;
			}

			_secondaryWindow = ParentPage.OpenFreeForm(AssemblyPanel.Picture.ItemName) as DesignerForm;
			if (_secondaryWindow == null)
			{
				return;
			}

			_secondaryWindow.FormClosing += secondWindow_FormClosing;
			_secondaryWindow.MinimizeBox = false;

			// Set a reference to the primary window
			_secondaryWindow.Tag = this;
			ShowSecondaryWindow();
		}

		public void CloseSecondaryWindow()
		{
			IsSecondaryWindowOpen = false;
			HideSecondaryWindow();
		}

		private bool ShouldActivate()
		{
			if (IsPrimaryWindow && !IsSecondaryWindowOpen)
			{
				return true;
			}
			if (IsSecondaryWindow)
			{
				return false;
			}
			return true;
		}

		private bool ShouldDeactivate()
		{
			if (IsSecondaryWindow)
			{
				return false;
			}
			return true;
		}

		internal void ToggleSecondaryWindow()
		{
			if (IsSecondaryWindow)
			{
				//if we're in the secondary window, let the primary window do the job
				PrimaryWindow.CloseSecondaryWindow();
			}
			else
			{
				PrimaryWindow.OpenSecondaryWindow();
				SetSecondaryWindowFullscreen(false);
			}
		}

		internal void ToggleFullscreenMode()
		{
			if (IsPrimaryWindow && _secondaryWindow == null)
			{
				return;
			}

			DesignerForm jumpIn = IsSecondaryWindow ? this : _secondaryWindow;
			bool fullscreen = jumpIn.FormBorderStyle != FormBorderStyle.None;
			SetSecondaryWindowFullscreen(fullscreen);
		}

		private void SetSecondaryWindowFullscreen(bool fullscreenActive)
		{
			if (IsPrimaryWindow && _secondaryWindow == null)
			{
				return;
			}

			DesignerForm jumpIn = IsSecondaryWindow ? this : _secondaryWindow;

			jumpIn.AssemblyPanel.SetFullscreenMode(fullscreenActive);
			jumpIn.FormBorderStyle = fullscreenActive ? FormBorderStyle.None : FormBorderStyle.Sizable;
			jumpIn.WindowState = fullscreenActive ? FormWindowState.Maximized : FormWindowState.Normal;
			jumpIn.ultraStatusBarDesigner.Visible = !fullscreenActive;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (IsPrimaryWindow)
			{
				return;
			}
			if (WindowState == FormWindowState.Normal && FormBorderStyle == FormBorderStyle.None)
			{
				WindowState = FormWindowState.Maximized;
			}
		}

		internal void ShowOnSecondScreen()
		{
			if (Screen.AllScreens.Length < 2)
			{
				return;
			}
			Form f = ParentPage.Component.Frame as Form;
			if (f == null)
			{
				return;
			}
			Screen thisScreen = Screen.FromControl(f);
			if (thisScreen == null)
			{
				return;
			}

			foreach (Screen s in Screen.AllScreens)
			{
				if (s.Bounds == thisScreen.Bounds)
				{
					continue;
				}
				var targetLocation = new Point(s.Bounds.X + 10, s.Bounds.Y + 10);

				if (IsSecondaryWindow)
				{
					Location = targetLocation;
				}
				else
				{
					OpenSecondaryWindow();
					_secondaryWindow.Location = targetLocation;
				}
				
				SetSecondaryWindowFullscreen(true);

				break;
			}
		}

		internal bool CheckSecWindowAvailable()
		{
			_frameToolbarsManager.SetToolCheckState("Tool.Picture.ShowInWindow", PrimaryWindow.IsSecondaryWindowOpen);
			return !PrimaryWindow.AssemblyPanel.State.DrawMode;
		}

		internal bool IsSecWindowFullscreenAvailable()
		{
			return PrimaryWindow.IsSecondaryWindowOpen;
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region variable declaration

		bool INode.Visible
		{
			get { return Visible; }
		}

		private static string _LastKey = string.Empty;
		private static DateTime _LastKeyPressed = DateTime.Now;

		private BeforeAfterUndo _commonBeforeUndoRedo;
		private BeforeAfterUndo _commonAfterUndoRedo;
		private bool _noToolbarEvent;
		private bool _OnClosed;
		private bool _Closed;
        private bool _active = false;
		private Font _Selected;
		private PictureAssemblyPanel.NewDesignState OnStateChanged = null;
		private DesignerForm _secondaryWindow;
		#endregion

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;
		private Infragistics.Win.UltraWinStatusBar.UltraStatusBar ultraStatusBarDesigner;
		private System.Windows.Forms.Panel StandaloneForm_Fill_Panel;
		private PictureAssemblyPanel pictureAssemblyPanel;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripZoom;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem8;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem9;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem10;
		private Infragistics.Win.Misc.UltraLabel lblSecondaryWindowInfo;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesignerForm));
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel4 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel5 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel6 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel7 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel8 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel9 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel10 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel11 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel12 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel13 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel14 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			this.StandaloneForm_Fill_Panel = new System.Windows.Forms.Panel();
			this.pictureAssemblyPanel = new PictureAssemblyPanel();
			this.ultraStatusBarDesigner = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this.contextMenuStripZoom = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
			this.lblSecondaryWindowInfo = new Infragistics.Win.Misc.UltraLabel();
			this.StandaloneForm_Fill_Panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraStatusBarDesigner)).BeginInit();
			this.contextMenuStripZoom.SuspendLayout();
			this.SuspendLayout();
			// 
			// StandaloneForm_Fill_Panel
			// 
			resources.ApplyResources(this.StandaloneForm_Fill_Panel, "StandaloneForm_Fill_Panel");
			this.StandaloneForm_Fill_Panel.Controls.Add(this.pictureAssemblyPanel);
			this.StandaloneForm_Fill_Panel.Controls.Add(this.ultraStatusBarDesigner);
			this.StandaloneForm_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
			this.StandaloneForm_Fill_Panel.Name = "StandaloneForm_Fill_Panel";
			// 
			// pictureAssemblyPanel
			// 
			resources.ApplyResources(this.pictureAssemblyPanel, "pictureAssemblyPanel");
			this.pictureAssemblyPanel.BackColor = System.Drawing.Color.White;
			this.pictureAssemblyPanel.ContextMenuHandling = false;
			this.pictureAssemblyPanel.EnableContextMenu = false;
			this.pictureAssemblyPanel.Name = "pictureAssemblyPanel";
			this.pictureAssemblyPanel.Picture = null;
			// 
			// ultraStatusBarDesigner
			// 
			resources.ApplyResources(this.ultraStatusBarDesigner, "ultraStatusBarDesigner");
			this.ultraStatusBarDesigner.Name = "ultraStatusBarDesigner";
			resources.ApplyResources(ultraStatusPanel1, "ultraStatusPanel1");
			ultraStatusPanel1.Width = 80;
			resources.ApplyResources(ultraStatusPanel2, "ultraStatusPanel2");
			ultraStatusPanel2.Width = 80;
			resources.ApplyResources(ultraStatusPanel3, "ultraStatusPanel3");
			ultraStatusPanel3.Width = 80;
			resources.ApplyResources(ultraStatusPanel4, "ultraStatusPanel4");
			ultraStatusPanel4.Width = 80;
			resources.ApplyResources(ultraStatusPanel5, "ultraStatusPanel5");
			ultraStatusPanel5.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.ControlContainer;
			ultraStatusPanel5.Width = 55;
			resources.ApplyResources(ultraStatusPanel6, "ultraStatusPanel6");
			ultraStatusPanel6.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			ultraStatusPanel6.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
			ultraStatusPanel6.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.ControlContainer;
			resources.ApplyResources(ultraStatusPanel7, "ultraStatusPanel7");
			ultraStatusPanel7.Width = 25;
			resources.ApplyResources(ultraStatusPanel8, "ultraStatusPanel8");
			ultraStatusPanel8.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			ultraStatusPanel8.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Adjustable;
			resources.ApplyResources(ultraStatusPanel9, "ultraStatusPanel9");
			ultraStatusPanel9.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
			ultraStatusPanel9.Width = 130;
			resources.ApplyResources(ultraStatusPanel10, "ultraStatusPanel10");
			ultraStatusPanel10.Width = 30;
			resources.ApplyResources(ultraStatusPanel11, "ultraStatusPanel11");
			ultraStatusPanel11.KeyStateInfo.Key = Infragistics.Win.UltraWinStatusBar.KeyState.KanaMode;
			ultraStatusPanel11.KeyStateInfo.OffText = resources.GetString("resource.OffText");
			ultraStatusPanel11.KeyStateInfo.OnText = resources.GetString("resource.OnText");
			ultraStatusPanel11.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
			ultraStatusPanel11.Width = 50;
			resources.ApplyResources(ultraStatusPanel12, "ultraStatusPanel12");
			ultraStatusPanel12.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
			resources.ApplyResources(ultraStatusPanel13, "ultraStatusPanel13");
			ultraStatusPanel13.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.ControlContainer;
			ultraStatusPanel13.Width = 50;
			resources.ApplyResources(ultraStatusPanel14, "ultraStatusPanel14");
			this.ultraStatusBarDesigner.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
				ultraStatusPanel1,
				ultraStatusPanel2,
				ultraStatusPanel3,
				ultraStatusPanel4,
				ultraStatusPanel5,
				ultraStatusPanel6,
				ultraStatusPanel7,
				ultraStatusPanel8,
				ultraStatusPanel9,
				ultraStatusPanel10,
				ultraStatusPanel11,
				ultraStatusPanel12,
				ultraStatusPanel13,
				ultraStatusPanel14});
			// 
			// contextMenuStripZoom
			// 
			resources.ApplyResources(this.contextMenuStripZoom, "contextMenuStripZoom");
			this.contextMenuStripZoom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripMenuItem1,
				this.toolStripMenuItem2,
				this.toolStripMenuItem3,
				this.toolStripMenuItem4,
				this.toolStripMenuItem5,
				this.toolStripMenuItem6,
				this.toolStripMenuItem8,
				this.toolStripMenuItem9,
				this.toolStripMenuItem10});
			this.contextMenuStripZoom.Name = "contextMenuStripZoom";
			// 
			// toolStripMenuItem1
			// 
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Tag = "25";
			// 
			// toolStripMenuItem2
			// 
			resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Tag = "50";
			// 
			// toolStripMenuItem3
			// 
			resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Tag = "75";
			// 
			// toolStripMenuItem4
			// 
			resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Tag = "100";
			// 
			// toolStripMenuItem5
			// 
			resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.Tag = "150";
			// 
			// toolStripMenuItem6
			// 
			resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.Tag = "200";
			// 
			// toolStripMenuItem8
			// 
			resources.ApplyResources(this.toolStripMenuItem8, "toolStripMenuItem8");
			this.toolStripMenuItem8.Name = "toolStripMenuItem8";
			this.toolStripMenuItem8.Tag = "300";
			// 
			// toolStripMenuItem9
			// 
			resources.ApplyResources(this.toolStripMenuItem9, "toolStripMenuItem9");
			this.toolStripMenuItem9.Name = "toolStripMenuItem9";
			this.toolStripMenuItem9.Tag = "400";
			// 
			// toolStripMenuItem10
			// 
			resources.ApplyResources(this.toolStripMenuItem10, "toolStripMenuItem10");
			this.toolStripMenuItem10.Name = "toolStripMenuItem10";
			this.toolStripMenuItem10.Tag = "500";
			// 
			// lblSecondaryWindowInfo
			// 
			resources.ApplyResources(this.lblSecondaryWindowInfo, "lblSecondaryWindowInfo");
			this.lblSecondaryWindowInfo.Name = "lblSecondaryWindowInfo";
			// 
			// DesignerForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.StandaloneForm_Fill_Panel);
			this.Controls.Add(this.lblSecondaryWindowInfo);
			this.Name = "DesignerForm";
			this.StandaloneForm_Fill_Panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraStatusBarDesigner)).EndInit();
			this.contextMenuStripZoom.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
    }
}
