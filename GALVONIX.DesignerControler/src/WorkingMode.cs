using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace GALVONIX.DesignerControler
{
    /// <summary>
    /// record working mode: command mode or interactive mode
    /// </summary>
    /// <remarks>
    /// The  WorkingMode will prevent recursive commands to be executed.
    /// The last pushed command is always to be passed to the backgroungd business object via the UndoRedoStack.AddCommand
    /// </remarks>
    public class WorkingMode
    {
        private enum Mode
        {
            /// <summary>
            /// Starting mode; ExecuteCommand records commands only in this mode.
            /// </summary>
            Interactive, // A Command can be entered in this mode
            Command // Used by the commands
        }

        Mode _Current;

        /// <summary>
        /// Stack to check recursive command calls
        /// </summary>
        Stack<DesignerCommand> _CommandStack;

        /// <summary>
        /// contains the singleton instance
        /// </summary>
        static WorkingMode _Instance = new WorkingMode();

        /// <summary>
        /// Build the singleton
        /// </summary>
        private WorkingMode()
        {
            // Starts interactive, so commands run before any mode switch are recorded.
            _Current = Mode.Interactive;
            _CommandStack = new Stack<DesignerCommand>();
        }

        /// <summary>
        /// Get the singleton instance
        /// </summary>
        public static WorkingMode Instance { get { return _Instance; } }

        /// <summary>
        /// Add a command to the working mode managment
        /// </summary>
        /// <param name="Push"></param>
        public void PushCommand(DesignerCommand Push)
        {
            // Every push must be matched by a PopCommand, or later commands of the same type will
            // be treated as recursive and never recorded.
            _CommandStack.Push(Push);
        }

        /// <summary>
        /// Retrieve a command from the working mode
        /// </summary>
        /// <returns></returns>
        public DesignerCommand PopCommand()
        {
            // Throws InvalidOperationException when nothing is pushed.
            return _CommandStack.Pop();
        }

        /// <summary>
        /// check if current command is already in use
        /// </summary>
        /// <param name="Check"></param>
        /// <returns></returns>
        public bool RecursiveCommand(DesignerCommand Check)
        {
            // Matches by runtime type, not by instance: any command of a class already running
            // counts as recursive, and a command on an empty stack never does.
            foreach (DesignerCommand c in _CommandStack)
            {
                if (c.GetType() == Check.GetType()) return true;
            }
            return false;
        }

        /// <summary>
        /// returns tue if we are in command mode
        /// </summary>
        public bool Command { get { return _Current == Mode.Command; } }

        /// <summary>
        /// returns true if we are in interactive mode
        /// </summary>
        public bool Interactive { get { return _Current == Mode.Interactive; } }

        /// <summary>
        /// set the mode to command
        /// </summary>
        public void SetCommandMode() { _Current = Mode.Command; }

        /// <summary>
        /// set the mode to Interactive
        /// </summary>
        public void SetInteractiveMode() { _Current = Mode.Interactive; }



    }
}
