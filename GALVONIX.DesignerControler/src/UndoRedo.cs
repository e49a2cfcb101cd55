using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GALVONIX.Common.BusinessObjects.Command;
using Base = GALVONIX.Common.BusinessObjects.Command.Base;
using Portal = GALVONIX.Common.BusinessObjects.Command.Portal;

namespace GALVONIX.DesignerControler
{
    /// <summary>
    /// Handle command stack data
    /// </summary>
    public class UndoRedo
    {
        /// <summary>
        /// singleton implementation
        /// </summary>
        private static UndoRedo _Instance = new UndoRedo();

        /// <summary>
        /// Command stack object
        /// </summary>
        Portal _UndoRedoStack=null;

        /// <summary>
        /// get the management object
        /// </summary>
        public Portal UndoRedoStack { get { return _UndoRedoStack; } }

        /// <summary>
        /// set the command stack
        /// </summary>
        /// <param name="CommandStack"></param>
        public static void SetStack(Portal CommandStack)
        {
            // Callers must register the stack here before any use of Instance, which throws until
            // this field is non-null.
            _Instance._UndoRedoStack = CommandStack;
        }

        /// <summary>
        /// Private so the only object is the static one created at type load; SetStack is static
        /// for that reason.
        /// </summary>
        private UndoRedo()
        {
        }

        /// <summary>
        /// manages background picture business object state
        /// </summary>
        internal class BOCmdCtrl
        {
            bool _lastBOState;
            bool _StateSet;

            /// <summary>
            /// Calls alternate with EnableBO: when a state is already stored, this restores it
            /// instead of forcing false, so a nested disable after an enable only undoes that
            /// enable.
            /// </summary>
            public void DisableBO()
            {
                if ( _StateSet == true )
                { // background is already disabled, restore last state
                    PictureManager.Instance.EnablePictureUndoRedo(_lastBOState);
                    _StateSet = false;
                    return;
                }
                // Keeps the value returned by EnablePictureUndoRedo so the next call on this
                // object can put it back.
                _lastBOState = PictureManager.Instance.EnablePictureUndoRedo(false);
                _StateSet = true;
            }

            /// <summary>
            /// Mirrors DisableBO: a stored state is restored first, otherwise true is forced and
            /// the returned state is kept for the next toggle.
            /// </summary>
            public void EnableBO()
            {
                if (_StateSet == true)
                { // background is disabled, restore last sate
                    PictureManager.Instance.EnablePictureUndoRedo( _lastBOState );
                    _StateSet = false;
                    return;
                }

                _lastBOState=PictureManager.Instance.EnablePictureUndoRedo(true); 
                _StateSet = true;
            }
        }

        // indicates that the state has been changed after last save
        bool _ChangesDone = false;
        /// <summary>
        /// set to reset value
        /// </summary>
        public void ResetChanges()
        {
            // Call after a save; the next AddCommand sets the flag again even when the command is
            // not pushed.
            _ChangesDone = false;
        }
        /// <summary>
        /// returns true, always after the last save, a '+' command has been recorded
        /// </summary>
        public bool ChangesDone { get { return _ChangesDone; } }

        /// <summary>
        /// enable this for currently running command, disable for nested call
        /// </summary>
        bool _Enable = true;

        /// <summary>
        /// who is enabling background business object
        /// </summary>
        BOCmdCtrl _BoCmdCtrl = new BOCmdCtrl();

        #region implementation of UndoRedo Management

        /// <summary>
        /// indicates if a command is currently executed in a nexted callback
        /// </summary>
        public bool InCommand
        {
            get
            {
                // Throws if no stack was set, since this reads the field without the Instance
                // check.
                return _UndoRedoStack.IsInRedo || _UndoRedoStack.IsInUndo;
            }
        }

        /// <summary>
        /// return the singleton instance
        /// </summary>
        public static UndoRedo Instance
        {
            get
            {
                // Fails loudly rather than returning an instance whose stack calls would raise a
                // null reference later.
                if (_Instance._UndoRedoStack == null)
                    throw new System.Exception("Register command stack via SetStack method");
                return _Instance;
            }
        }

        /// <summary>
        /// Add a new command to be processed
        /// </summary>
        /// <param name="Command"></param>
        /// <remarks>
        /// the command is pushed on the stack if no recursive command is found
        /// </remarks>
        public void AddCommand(DesignerCommand Command)
        {
            // Set before the filters below, so a change counts as unsaved even when it is not
            // recorded for undo.
            _ChangesDone = true; // this is for clearing when save has been done

            // Skips recording while disabled or when a command of the same type is already on the
            // WorkingMode stack, so nested calls do not add their own undo entries.
            if (_Enable == true && !WorkingMode.Instance.RecursiveCommand(Command) )
            {
                _UndoRedoStack.AddCommand(Command);
            }
        }

        /// <summary>
        /// Variant wich can be used from a command to initiate complex restore
        /// </summary>
        public void AddBegin()
        {
            // Begin and End markers follow the same enable flag as AddCommand, so a disabled
            // section adds neither marker and no transaction is left half open.
            if (_Enable == false ) 
                return;
            // The shared Begin instance carries default text; the overloads below use a fresh
            // Begin so comment and image can differ per entry.
            _UndoRedoStack.AddCommand(Begin.Instance);
        }

        /// <summary>
        /// Variant wich can be used from a command to initiate complex restore
        /// </summary>
        /// <param name="Comment"></param>
        /// <param name="Img"></param>
        public void AddBegin( string Comment, System.Drawing.Image Img )
        {
            if (_Enable == false ) 
                return;

            Begin cmd = Begin.Factory();
            // Null arguments keep the defaults the factory put on the marker.
            cmd.Comment = Comment??cmd.Comment;
            cmd.Image = Img??cmd.Image;
            _UndoRedoStack.AddCommand(cmd);
        }

        /// <summary>
        /// Variant wich can be used from a command to initiate complex restore
        /// </summary>
        /// <param name="Name">the name to be diaplyed</param>
        /// <param name="Comment">textual description of the change</param>
        /// <param name="Img">a rendered image</param>
        public void AddBegin(string Name, string Comment, System.Drawing.Image Img)
        {
            if (_Enable == false)
                return;

            Begin cmd = Begin.Factory();
            cmd.Name = Name??cmd.Name;
            cmd.Comment = Comment??cmd.Comment;
            cmd.Image = Img??cmd.Image;
            _UndoRedoStack.AddCommand(cmd);
        }

        /// <summary>
        /// Variant wich can be used from a command to initiate complex restore
        /// </summary>
        public void AddEnd()
        {
            if (_Enable == false ) 
                return;
            // Must pair with an earlier AddBegin so the stack can group the commands between them
            // into one transaction.
            _UndoRedoStack.AddCommand(End.Instance);
        }

        /// <summary>
        /// variant to see single commands inside transactions
        /// </summary>
        /// <param name="Text"></param>
        /// <param name="Img"></param>
        public void AddEnd( string Text, System.Drawing.Image Img )
        {
            if (_Enable == false ) 
                return;

            // A fresh End is needed because the shared instance must not carry per-entry text or
            // image.
            End cmd = End.Factory();
            cmd.Comment = Text??cmd.Comment;
            cmd.Image = Img??cmd.Image;
            _UndoRedoStack.AddCommand(cmd);
        }

        /// <summary>
        /// Push the command stack
        /// </summary>
        public void PushStack()
        {
            _UndoRedoStack.PushStack();
        }

        /// <summary>
        /// Pop the stack untill begin statement is reached
        /// </summary>
        public void PopStack()
        {
            _UndoRedoStack.PopStack();
        }


        #endregion

        /// <summary>
        /// Execrute commang and add to undo/redo stack even when in command mode
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public static bool ExecuteCommand(DesignerCommand command)
        {
            bool done = command.Execute();
            // Recorded only in interactive mode and only when Execute reports success; a failed or
            // nested command leaves no undo entry.
            if (WorkingMode.Instance.Interactive & done)
            {
                UndoRedo.Instance.AddCommand(command);
            }

            return done;
        }

        /// <summary>
        /// manages command enable/disable state
        /// </summary>
        public bool Enable
        {
            get { return _Enable; }
            set
            {
                // Each assignment toggles the picture undo state through BOCmdCtrl, so Enable =
                // false and Enable = true should be set as a pair to restore the earlier state.
                _Enable = value;
                if (_Enable == true)
                    _BoCmdCtrl.EnableBO();
                else _BoCmdCtrl.DisableBO();
            }
        }

        /// <summary>
        /// Info to draw a command in the history form
        /// </summary>
        public struct CommandInfoEntry
        {
            public string InfoText;
            public System.Drawing.Image InfoImage;
            public int StackIdx;
            public string ComandType;

            /// <summary>
            /// Shared 1x1 transparent bitmap, so entries without an image still have something to
            /// draw.
            /// </summary>
            public static System.Drawing.Bitmap EmptyImage;

            // static constructor creates the the empty image
            static CommandInfoEntry()
            {
                EmptyImage = new System.Drawing.Bitmap(1, 1);
                System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(EmptyImage);
                gr.FillRectangle(System.Drawing.Brushes.White, 0, 0, EmptyImage.Width, EmptyImage.Height);
                gr.Dispose();
                // The pixel is first filled white so MakeTransparent turns it fully transparent.
                EmptyImage.MakeTransparent(System.Drawing.Color.White);
            }

              public CommandInfoEntry(string CommandType, string InfoText, System.Drawing.Image InfoImage, int StackIdx)
            {
                this.ComandType = CommandType;
                // Null text and image become "" and EmptyImage, so history rendering need not
                // check for null.
                this.InfoText = InfoText == null ? "" : InfoText;
                this.InfoImage = InfoImage == null ? EmptyImage : InfoImage;
                this.StackIdx = StackIdx;
            }
        }

        /// <summary>
        /// Get a definition of the command stack transaction levels
        /// </summary>
        /// <param name="UndoEntries"></param>
        /// <param name="RedoEntries"></param>
        public void GetStackView(List<CommandInfoEntry> UndoEntries, List<CommandInfoEntry> RedoEntries)
        {
            System.Collections.Generic.List<Portal.CommandView> undoCommands = new List<Portal.CommandView>();
            System.Collections.Generic.List<Portal.CommandView> redoCommands = new List<Portal.CommandView>();

             _UndoRedoStack.ViewStack(undoCommands, redoCommands);

             SetStackInfoList(UndoEntries, undoCommands);
             SetStackInfoList(RedoEntries, redoCommands);
        }

        private List<System.Guid> SetStackInfoList(List<CommandInfoEntry> InfoEntries, List<Portal.CommandView> Commands)
        {
            List<System.Guid> View = new List<System.Guid>();
            System.Guid LastStackID = System.Guid.Empty;
            int StackIndex = 0;

            foreach (Portal.CommandView cmd in Commands)
            {
                // Commands are assumed grouped by StackID; each change of ID starts a new level,
                // so the first level is 1. Example: IDs A,A,B,A give levels 1,1,2,3.
                if (cmd.StackID != LastStackID)
                { //new stack level
                    ++StackIndex;
                    LastStackID = cmd.StackID;
                    View.Add(LastStackID);
                }
                //add command info to view
                CommandInfoEntry info = new CommandInfoEntry( cmd.Command.ToString(), cmd.Command.Comment, cmd.Command.Image, StackIndex);
                InfoEntries.Add(info);
            }
            // The list of level IDs is returned but GetStackView does not use it.
            return View;
        }



    }

}
