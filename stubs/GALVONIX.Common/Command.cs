// Stand-in for the studio's command stack: undoable commands grouped in sequences, undo and redo.
using System;
using System.Collections.Generic;
using System.Drawing;
using GALVONIX.Common.BusinessObjects.Interfaces;
namespace GALVONIX.Common.BusinessObjects.Command
{
    public enum CommandType
    {
        CMD, CMD6, NoModeChange, DesignerCommand, Begin, End
    }
    public abstract class Base
    {
        protected static readonly CommandLog log = new CommandLog();
        protected Base(CommandType type)
        {
            Type = type;
        }
        public CommandType Type { get; }
        public string Name { get; set; }
        public string Comment { get; set; }
        public Image Image { get; set; }
        public abstract void Undo();
        public abstract void Redo();
    }
    public class CommandLog
    {
        public bool IsErrorEnabled => true;
        public bool IsInfoEnabled => true;
        public void Info(string message, Exception ex) => System.Diagnostics.Trace.TraceInformation(message + " " + ex);
    }
    public class Begin : Base
    {
        public static readonly Begin Instance = new Begin();
        public Begin() : base(CommandType.Begin) { Name = "Begin"; }
        public static Begin Factory() => new Begin();
        public override void Undo() { }
        public override void Redo() { }
    }
    public class End : Base
    {
        public static readonly End Instance = new End();
        public End() : base(CommandType.End) { Name = "End"; }
        public static End Factory() => new End();
        public override void Undo() { }
        public override void Redo() { }
    }
    public class Portal : IPortal
    {
        public class CommandView
        {
            public Guid StackID;
            public Base Command;
        }
        private readonly Stack<(Guid, List<CommandView>, List<CommandView>)> _Levels = new Stack<(Guid, List<CommandView>, List<CommandView>)>();
        private Guid _StackID = Guid.NewGuid();
        private List<CommandView> _Undo = new List<CommandView>();
        private List<CommandView> _Redo = new List<CommandView>();
        public bool Enabled { get; set; } = true;
        public bool IsInUndo { get; private set; }
        public bool IsInRedo { get; private set; }
        public bool IsInBibImportMode { get; set; }
        public bool CanUndo => _Undo.Count > 0;
        public bool CanRedo => _Redo.Count > 0;
        public void AddCommand(Base command)
        {
            if (!Enabled || IsInUndo || IsInRedo)
                return;
            _Undo.Add(new CommandView { StackID = _StackID, Command = command });
            _Redo.Clear();
        }
        public void StartSequence(string name, string comment, CommandType type)
        {
            AddCommand(new Begin { Name = name, Comment = comment });
        }
        public void EndSequence()
        {
            AddCommand(End.Factory());
        }
        private static void Move(List<CommandView> from, List<CommandView> to, bool undo)
        {
            int depth = 0;
            do
            {
                CommandView cv = from[from.Count - 1];
                from.RemoveAt(from.Count - 1);
                to.Add(cv);
                if (undo) cv.Command.Undo(); else cv.Command.Redo();
                if (cv.Command is End) depth += undo ? 1 : -1;
                else if (cv.Command is Begin) depth += undo ? -1 : 1;
            }
            while (depth != 0 && from.Count > 0);
        }
        public void Undo()
        {
            if (!CanUndo) return;
            IsInUndo = true;
            try { Move(_Undo, _Redo, true); } finally { IsInUndo = false; }
        }
        public void Redo()
        {
            if (!CanRedo) return;
            IsInRedo = true;
            try { Move(_Redo, _Undo, false); } finally { IsInRedo = false; }
        }
        public void ClearRedoStack() => _Redo.Clear();
        public void PushStack()
        {
            _Levels.Push((_StackID, _Undo, _Redo));
            _StackID = Guid.NewGuid();
            _Undo = new List<CommandView>();
            _Redo = new List<CommandView>();
        }
        public void PopStack()
        {
            if (_Levels.Count > 0)
                (_StackID, _Undo, _Redo) = _Levels.Pop();
        }
        public void ViewStack(List<CommandView> undoCommands, List<CommandView> redoCommands)
        {
            foreach (var l in _Levels)
                undoCommands.AddRange(l.Item2);
            undoCommands.AddRange(_Undo);
            undoCommands.Reverse();
            redoCommands.AddRange(_Redo);
            redoCommands.Reverse();
        }
    }
}
