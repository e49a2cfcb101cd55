// Stand-in for the studio's main window: MDI area, tool bars built from the frame's tools, project tree, docked tool/output windows and status line.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GALVONIX.Designer.Common;
using Infragistics.Win.UltraWinToolbars;

namespace GALVONIX.FramePluginLibrary
{
    public class HostFrame : Form, IFrame
    {
        // Tool keys by bar: "+" marks a state button, "~" a value list, "*" a popup control, "#" a gallery.
        private static readonly string[] ToolBars =
        {
            "Common:Cut Copy Paste Delete Duplicate MarkAll Print PrintPreview Search Replace Help",
            "Picture:NewPicture NewClass OpenPicture OpenClass SaveAsPicture DeletePicture DeleteClass ImportPicutre ExportPicture BitmapManagement",
            "Picture:ModeMontage ModeDrawing ModeAnimation SimulationSettings ShowGrid ActivateGrid SetupGrid ShowInWindow ToggleFullscreen FullscreenOnSecondScreen ShowPicInDrawMode~Shown,Transparent,Hidden",
            "Picture:DrawTools#Rectangle,RoundedRectangle,Ellipse,Circle,EllipseArc,CircleArc,Line,Freehand,Text,Picture Font.Family~ Font.Size~8,9,10,11,12,14,16,18,20,24,28,36,48,72 Font.Bold+ Font.Italic+ Font.Underline+ Font.CrossedOut+",
            "Picture:Pen.Color* Color.Foreground* Color.Background* Color.Gradient Style.LineWidth* Style.LineStyle* Style.LineStart* Style.LineEnd* Style.FillStyle* Style.FillOptions~",
            "Picture.Alignment:Left Middle Right Top Bottom Horizontal Vertical SameWidth SameHeight SameSize OnTop OnBottom LevelUp LevelDown",
            "Picture.Control:DynamicSymbol DynamicSlideIn NumericFields.NumDigit NumericFields.BoolDigit BarDiagram TextFields.DynamicText TextFields.ConstText TextFields.Labe",
            "Picture.Control:SlideButton ExtendedButton Checkbox Combobox Slider Container PictureArea",
            "Picture.SysControl:ImageView DataGrid CurveDiagram Report WebBrowser Wizard HelpControl PieChart QRCode TreeControl CustomControl"
        };
        private static readonly Dictionary<Keys, string> Shortcuts = new Dictionary<Keys, string>
        {
            { Keys.Control | Keys.C, "Tool.Common.Copy" }, { Keys.Control | Keys.X, "Tool.Common.Cut" }, { Keys.Control | Keys.V, "Tool.Common.Paste" },
            { Keys.Control | Keys.A, "Tool.Common.MarkAll" }, { Keys.Delete, "Tool.Common.Delete" }
        };
        private readonly IComponent _Component;
        private readonly FrameToolbarsManager _Toolbars = new FrameToolbarsManager();
        private readonly List<Action> _Syncs = new List<Action>();
        private readonly List<Form> _ActivatedChildren = new List<Form>();
        private readonly TabControl _ToolTabs = new TabControl { Dock = DockStyle.Right, Width = 300, Visible = false };
        private readonly TabControl _OutputTabs = new TabControl { Dock = DockStyle.Bottom, Height = 180, Visible = false };
        private readonly ToolStripStatusLabel _Message = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
        private readonly ToolStripProgressBar _Progress = new ToolStripProgressBar();
        private bool _Syncing;

        public HostFrame(IComponent component)
        {
            _Component = component;
            Frame.ToolbarManager = _Toolbars;
            Text = "Designer";
            IsMdiContainer = true;
            Size = new Size(1400, 900);
            var bars = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            foreach (string bar in ToolBars)
                bars.Controls.Add(CreateBar(bar));
            // The plug-in's own edit tools, keyed without a bar prefix.
            foreach (string key in new[] { "Undo", "Redo", "ViewStack", "LayerOneUp", "LayerOneDown", "LayerToTop", "TLayeroBottom" })
                ((ToolStrip)bars.Controls[0]).Items.Add(Register(_Toolbars.AddTool(new ToolBase(key)), new ToolStripButton(key, null, (s, e) => _Toolbars.PerformToolClick(key)) { ToolTipText = key }, () => { }));
            component.NodeMgr.Tree.Dock = DockStyle.Left;
            component.NodeMgr.Tree.Width = 220;
            component.NodeMgr.Tree.ContextMenuStrip = PictureFolderMenu(component.NodeMgr.Tree);
            component.NodeMgr.Tree.NodeMouseDoubleClick += (s, e) =>
            {
                if (e.Node.Tag is DesignerNode node && node.NodeType == DesignerNodeType.PictureType && node.Page is IPictureNodeCmd page)
                    page.ActivateFormInList(node.Text);
            };
            Controls.OfType<MdiClient>().Single().ControlAdded += (s, e) => TrackChild((Form)e.Control);
            var status = new StatusStrip();
            status.Items.AddRange(new ToolStripItem[] { _Message, _Progress });
            Controls.AddRange(new Control[] { _ToolTabs, _OutputTabs, component.NodeMgr.Tree, bars, status });
            component.StatusLineMgr.Message.Changed += () => _Message.Text = component.StatusLineMgr.Message.Text;
            component.StatusLineMgr.ProgressBar.Changed += () =>
            {
                _Progress.Maximum = Math.Max(1, component.StatusLineMgr.ProgressBar.Maximum);
                _Progress.Value = Math.Min(_Progress.Maximum, Math.Max(0, component.StatusLineMgr.ProgressBar.Progress));
            };
            _Toolbars.Updated += (s, e) => SyncTools();
        }

        // The project tree's menu on a picture folder node: its page imports pictures from the library or exports them to it.
        private static ContextMenuStrip PictureFolderMenu(TreeView tree)
        {
            var menu = new ContextMenuStrip();
            Func<DesignerNode> folder = () => tree.SelectedNode?.Tag is DesignerNode n && n.NodeType == DesignerNodeType.UserFolderForPictureType && n.Page is IPictureFolderCmd ? n : null;
            menu.Items.Add("Import pictures from library", null, (s, e) => ((IPictureFolderCmd)folder().Page).DoMakePictureImport(folder()));
            menu.Items.Add("Export pictures to library", null, (s, e) => ((IPictureFolderCmd)folder().Page).DoMakePictureExport(folder()));
            tree.MouseDown += (s, e) =>
            {
                if (e.Button == MouseButtons.Right)
                    tree.SelectedNode = tree.GetNodeAt(e.Location);
            };
            menu.Opening += (s, e) => e.Cancel = folder() == null;
            return menu;
        }

        public IFrameToolbarsManager FrameToolbarsManager => _Toolbars;
        public string SettingsPath => GALVONIX.Designer.Common.Component.Frame.SettingsPath;

        public void RefreshTabIcon(Form form)
        {
            form.Invalidate(true);
        }

        // Docks the visible units as tabs of the tool or output area and takes the others out.
        public void ShowUnits(IEnumerable<CtrlUnit> units, bool show)
        {
            foreach (CtrlUnit unit in units.Where(u => u?._uc != null))
            {
                TabControl tabs = unit.Type == FrameWindowType.Tool ? _ToolTabs : _OutputTabs;
                TabPage page = tabs.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Tag == unit);
                if (show && unit.IsVisible && page == null)
                {
                    page = new TabPage(unit.Caption) { Tag = unit };
                    unit._uc.Dock = DockStyle.Fill;
                    page.Controls.Add(unit._uc);
                    tabs.TabPages.Add(page);
                }
                else if (!(show && unit.IsVisible) && page != null)
                    tabs.TabPages.Remove(page);
                tabs.Visible = tabs.TabCount > 0;
            }
        }

        private ToolStrip CreateBar(string bar)
        {
            string[] parts = bar.Split(':');
            var strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.None };
            foreach (string entry in parts[1].Split(' '))
            {
                string name = entry.TrimEnd('+', '*');
                string[] list = name.Split('~', '#');
                string key = "Tool." + parts[0] + "." + list[0];
                ToolStripItem item;
                if (name.Contains('#'))
                    item = CreateGallery(key, list[1].Split(','));
                else if (name.Contains('~'))
                    item = CreateCombo(key, list[1]);
                else if (entry.EndsWith("*"))
                    item = CreatePopup(key, list[0]);
                else
                {
                    ToolBase tool = _Toolbars.AddTool(new ToolBase(key), entry.EndsWith("+"));
                    var button = new ToolStripButton(list[0], null, (s, e) => _Toolbars.PerformToolClick(key));
                    item = Register(tool, button, () => button.Checked = _Toolbars.GetToolCheckState(key));
                }
                item.ToolTipText = key;
                strip.Items.Add(item);
            }
            return strip;
        }

        private ToolStripItem Register(ToolBase tool, ToolStripItem item, Action sync)
        {
            tool.SharedProps.Caption = item.Text;
            Action all = () =>
            {
                _Syncing = true;
                item.Enabled = tool.SharedProps.Enabled;
                item.Image = tool.SharedProps.AppearancesSmall.Appearance.Image as Image;
                sync();
                _Syncing = false;
            };
            tool.SharedProps.Changed += (s, e) => all();
            _Syncs.Add(all);
            return item;
        }

        private ToolStripItem CreateGallery(string key, string[] items)
        {
            var gallery = (PopupGalleryTool)_Toolbars.AddTool(new PopupGalleryTool(key));
            var button = new ToolStripDropDownButton(key.Split('.').Last());
            foreach (string name in items)
            {
                string itemKey = key + "." + name;
                gallery.Items.Add(new GalleryToolItem(itemKey));
                button.DropDownItems.Add(new ToolStripMenuItem(name, null, (s, e) => gallery.PerformItemClick(itemKey)) { Name = itemKey });
            }
            Action sync = () =>
            {
                foreach (ToolStripMenuItem entry in button.DropDownItems)
                    entry.Checked = entry.Name == gallery.SelectedItem?.Key;
            };
            button.DropDownOpening += (s, e) => sync();
            return Register(gallery, button, sync);
        }

        // Value lists of names hold the index as value; fonts hold the name, sizes the number.
        private ToolStripItem CreateCombo(string key, string values)
        {
            bool fonts = key.EndsWith(".Family"), fill = key.EndsWith(".FillOptions"), names = fill || !char.IsDigit(values.FirstOrDefault()) && !fonts;
            var tool = (ComboBoxTool)_Toolbars.AddTool(fonts ? new FontListTool(key) : new ComboBoxTool(key));
            var combo = new ToolStripComboBox(key) { DropDownStyle = ComboBoxStyle.DropDownList };
            combo.Items.AddRange(fonts ? FontFamily.Families.Select(f => f.Name).ToArray<object>()
                : fill ? Enum.GetNames(typeof(GALVONIX.GraphicEngine.FillStyle)) : values.Split(','));
            combo.DropDown += (s, e) => tool.PerformDropdown();
            combo.SelectedIndexChanged += (s, e) =>
            {
                if (!_Syncing && combo.SelectedIndex >= 0)
                    tool.Value = names ? combo.SelectedIndex : fonts ? combo.SelectedItem : float.Parse((string)combo.SelectedItem, CultureInfo.InvariantCulture);
            };
            Action sync = () =>
            {
                int index = tool.Value == null ? -1 : names ? Convert.ToInt32(tool.Value) : combo.Items.IndexOf(Convert.ToString(tool.Value, CultureInfo.InvariantCulture));
                combo.SelectedIndex = index < combo.Items.Count ? index : -1;
            };
            tool.ToolValueChanged += (s, e) => { _Syncing = true; sync(); _Syncing = false; };
            return Register(tool, combo, sync);
        }

        // The drop-down shows the control that the plug-in gives the tool at its own size and font (the strip's font would rescale it); the button part clicks the tool.
        private ToolStripItem CreatePopup(string key, string caption)
        {
            var tool = (PopupControlContainerTool)_Toolbars.AddTool(new PopupControlContainerTool(key));
            var button = new ToolStripSplitButton(caption) { DropDown = new ToolStripDropDown() };
            button.DropDown.Items.Add(new ToolStripLabel());
            button.ButtonClick += (s, e) => _Toolbars.PerformToolClick(key);
            return Register(tool, button, () =>
            {
                if (tool.Control != null && !(button.DropDown.Items[0] is ToolStripControlHost host && host.Control == tool.Control))
                {
                    button.DropDown.Items.Clear();
                    button.DropDown.Items.Add(new ToolStripControlHost(tool.Control) { AutoSize = false, Size = tool.Control.Size, Font = tool.Control.Font });
                }
            });
        }

        // Windows' MDI frame deactivates a child that goes back or closes and activates the one that comes to the
        // front; Mono's raises these events now and then only. The frame follows each child's events and, once the
        // activation or closing has run, raises those missing, so that one child at a time holds the tools.
        private void TrackChild(Form child)
        {
            child.Activated += (s, e) => _ActivatedChildren.Add(child);
            child.Deactivate += (s, e) => _ActivatedChildren.Remove(child);
            child.FormClosed += (s, e) =>
            {
                if (_ActivatedChildren.Remove(child))
                    Raise(child, "OnDeactivate");
                BeginInvoke((Action)SyncActiveChild);
            };
        }

        protected override void OnMdiChildActivate(EventArgs e)
        {
            base.OnMdiChildActivate(e);
            BeginInvoke((Action)SyncActiveChild);
        }

        private void SyncActiveChild()
        {
            Form active = ActiveMdiChild != null && !ActiveMdiChild.IsDisposed ? ActiveMdiChild : MdiChildren.FirstOrDefault(f => !f.IsDisposed);
            foreach (Form child in _ActivatedChildren.Where(f => f != active).ToArray())
            {
                _ActivatedChildren.Remove(child);
                Raise(child, "OnDeactivate");
            }
            if (active != null && !_ActivatedChildren.Contains(active))
                Raise(active, "OnActivated");
        }

        private static void Raise(Form form, string method)
        {
            typeof(Form).GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
        }

        private void SyncTools()
        {
            foreach (Action sync in _Syncs)
                sync();
        }

        // The studio starts the project in its language: the current language is set and announced to the plug-ins.
        protected override void OnLoad(EventArgs e)
        {
            var languages = _Component.PrjData.PortalReg.GetPortal<GALVONIX.Common.BusinessObjects.Language.Portal>();
            languages.SetCurrentLanguage(languages.CurrentLanguage, true);
            base.OnLoad(e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.Z) || keyData == (Keys.Control | Keys.Y))
            {
                if (keyData == (Keys.Control | Keys.Z))
                    _Component.UndoRedoMgr.Undo();
                else
                    _Component.UndoRedoMgr.Redo();
                return true;
            }
            if (Shortcuts.TryGetValue(keyData, out string key) && !(ActiveControlDeep() is TextBoxBase) && _Toolbars.ProcessShortcut(key))
                return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private Control ActiveControlDeep()
        {
            Control c = ActiveMdiChild ?? (Control)this;
            while (c is ContainerControl cc && cc.ActiveControl != null)
                c = cc.ActiveControl;
            return c;
        }

        protected override void WndProc(ref Message m)
        {
            const int WM_CLOSE = 0x10;
            if (m.Msg == WM_CLOSE)
                _Component.CompMgr.isClosing = true;
            base.WndProc(ref m);
            if (m.Msg == WM_CLOSE && !IsDisposed && Visible)
                _Component.CompMgr.isClosing = false;
        }
    }
}
