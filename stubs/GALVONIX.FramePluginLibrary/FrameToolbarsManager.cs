// Stand-in for the host frame's toolbars manager: tools by key and category, check states, and the click events the plug-ins listen to.
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Win.UltraWinToolbars;

namespace GALVONIX.FramePluginLibrary
{
    public interface IFrameToolbarsManager
    {
        event EventHandler<ToolClickEventArgs> PictureToolClick;
        event EventHandler<ToolClickEventArgs> CommonToolClick;
        event EventHandler<BeforeShortcutKeyProcessedEventArgs> BeforeShortcutKeyProcessed;
        void BeginUpdate();
        void EndUpdate();
        ToolBase GetTool(string key);
        ToolBase[] GetToolsFromCategory(string category);
        void EnableTool(string key, bool enabled);
        void EnableAllToolsInCategory(string[] categories);
        bool GetToolCheckState(string key);
        void SetToolCheckState(string key, bool check);
        void ResetActiveTool();
        void ShowContextualGroup(string key);
    }

    public static class Frame
    {
        public static IFrameToolbarsManager ToolbarManager { get; set; } = new FrameToolbarsManager();
    }

    public class FrameToolbarsManager : IFrameToolbarsManager
    {
        public const string CommonCategory = "Category.Common.Tools";
        public const string PictureCategory = "Category.PictureTools";
        private readonly Dictionary<string, ToolBase> _Tools = new Dictionary<string, ToolBase>();
        private readonly Dictionary<string, string> _Categories = new Dictionary<string, string>();
        private readonly HashSet<string> _Checked = new HashSet<string>();
        private readonly HashSet<string> _Toggles = new HashSet<string>();
        private int _UpdateDepth;

        public event EventHandler<ToolClickEventArgs> PictureToolClick;
        public event EventHandler<ToolClickEventArgs> CommonToolClick;
        public event EventHandler<BeforeShortcutKeyProcessedEventArgs> BeforeShortcutKeyProcessed;
        // Raised when the tools' states changed and no update is pending, so the frame refreshes its bars.
        public event EventHandler Updated;

        public string ContextualGroup { get; private set; }
        public ToolBase ActiveTool { get; set; }
        public IEnumerable<ToolBase> Tools => _Tools.Values;

        public ToolBase AddTool(ToolBase tool, bool toggles = false)
        {
            _Tools[tool.Key] = tool;
            _Categories[tool.Key] = tool.Key.StartsWith("Tool.Common.") ? CommonCategory : PictureCategory;
            if (toggles)
                _Toggles.Add(tool.Key);
            return tool;
        }

        public bool IsToggle(string key) => _Toggles.Contains(key);

        public ToolBase GetTool(string key)
        {
            return _Tools.TryGetValue(key, out ToolBase tool) ? tool : AddTool(new ToolBase(key));
        }

        public ToolBase[] GetToolsFromCategory(string category)
        {
            return _Tools.Values.Where(t => _Categories[t.Key] == category).ToArray();
        }

        public void BeginUpdate() => _UpdateDepth++;

        public void EndUpdate()
        {
            if (_UpdateDepth > 0)
                _UpdateDepth--;
            OnUpdated();
        }

        public void EnableTool(string key, bool enabled)
        {
            GetTool(key).SharedProps.Enabled = enabled;
        }

        public void EnableAllToolsInCategory(string[] categories)
        {
            foreach (ToolBase tool in categories.SelectMany(GetToolsFromCategory))
                tool.SharedProps.Enabled = true;
        }

        public bool GetToolCheckState(string key) => _Checked.Contains(key);

        public void SetToolCheckState(string key, bool check)
        {
            if (check ? _Checked.Add(key) : _Checked.Remove(key))
                OnUpdated();
        }

        public void ResetActiveTool()
        {
            ActiveTool = null;
            OnUpdated();
        }

        public void ShowContextualGroup(string key)
        {
            ContextualGroup = key;
            OnUpdated();
        }

        // Called by the frame when a tool is clicked: toggles a state button, then reports the click.
        public void PerformToolClick(string key)
        {
            ToolBase tool = GetTool(key);
            if (!tool.SharedProps.Enabled)
                return;
            ActiveTool = tool;
            if (IsToggle(key))
                SetToolCheckState(key, !GetToolCheckState(key));
            var e = new ToolClickEventArgs(tool);
            if (_Categories[key] == CommonCategory)
                CommonToolClick?.Invoke(this, e);
            else
                PictureToolClick?.Invoke(this, e);
        }

        // Called by the frame for a shortcut key: listeners may cancel it, otherwise the tool is clicked.
        public bool ProcessShortcut(string key)
        {
            var e = new BeforeShortcutKeyProcessedEventArgs(GetTool(key));
            BeforeShortcutKeyProcessed?.Invoke(this, e);
            if (e.Cancel)
                return false;
            PerformToolClick(key);
            return true;
        }

        private void OnUpdated()
        {
            if (_UpdateDepth == 0)
                Updated?.Invoke(this, EventArgs.Empty);
        }
    }
}
