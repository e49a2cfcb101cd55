/*
 * Checks three controller rules on their own: the undo/redo stack records an executed command and
 * marks the project changed, a palette reference of a colour resolves back to that colour while an
 * empty ID gives transparent, and unnamed default colours survive saving and loading. The tests
 * that change shared state, the undo/redo stack and the designer defaults, restore it in a finally
 * block so that later tests see the old values.
 */
using System;
using System.Drawing;
using GALVONIX.DesignerControler;
using GALVONIX.ProjectData.BusinessObjects.Colors;
using Xunit;
using CommandPortal = GALVONIX.Common.BusinessObjects.Command.Portal;

namespace GALVONIX.Designer.Tests
{
    public class ControllerRulesTests
    {
        /// <summary>
        /// Do and Redo add one and Undo takes one away, each reporting success, so Value shows how
        /// many times the command is in effect.
        /// </summary>
        class CountCommand : DesignerCommand
        {
            public int Value;
            protected override bool DoExecute() { Value++; return true; }
            protected override bool RedoExecute() { Value++; return true; }
            protected override bool UndoExecute() { Value--; return true; }
        }

        [Fact]
        public void UndoRedo_RecordsAnExecutedCommandForUndoAndRedo_AndMarksChanges()
        {
            Designer.Start();
            var stack = new CommandPortal();
            var pageStack = UndoRedo.Instance.UndoRedoStack;
            // A fresh command portal becomes the stack so that only this command is on it; the
            // page's stack is put back in the finally block.
            UndoRedo.SetStack(stack);
            try
            {
                // Clearing the change mark first makes ChangesDone below depend on this command
                // alone.
                UndoRedo.Instance.ResetChanges();
                var cmd = new CountCommand();

                // Executing runs DoExecute once, giving 1; undo brings it to 0 and redo back to 1.
                Assert.True(UndoRedo.ExecuteCommand(cmd));
                Assert.Equal(1, cmd.Value);
                stack.Undo();
                Assert.Equal(0, cmd.Value);
                stack.Redo();
                Assert.Equal(1, cmd.Value);

                Assert.True(UndoRedo.Instance.ChangesDone);
            }
            finally
            {
                UndoRedo.SetStack(pageStack);
            }
        }

        [Fact]
        public void ColorPalette_ReferenceOfAColourResolvesBackToIt_AndEmptyIdIsTransparent()
        {
            var palette = ColorPalette.CreateInstance(new ColorPortal());
            // FromArgb(12, 34, 56) gives a colour with no known name, and it is compared by ToArgb
            // because Color equality also compares names.
            var reference = palette.CreateReferenceObject(Color.FromArgb(12, 34, 56));

            Assert.Equal(Color.FromArgb(12, 34, 56).ToArgb(), palette.GetColor(reference.ID).ToArgb());
            Assert.Equal(reference.ID, palette.GetColorID(Color.FromArgb(12, 34, 56)));
            // Guid.Empty names no colour in the palette and must give Color.Transparent.
            Assert.Equal(Color.Transparent, palette.GetColor(Guid.Empty));
        }

        [Fact]
        public void DesignerDefaults_ColoursWithoutANameComeBackAfterSavingAndLoading()
        {
            Designer.Start();
            var defaults = DesignState.Instance.Default;
            // The shared defaults are kept here and restored in the finally block, since other
            // tests use them.
            Color back = defaults.Picture.BackColor, grid = defaults.Grid.PenColor;
            try
            {
                defaults.Picture.BackColor = defaults.Grid.PenColor = Color.FromArgb(12, 34, 56);
                var stream = new System.IO.MemoryStream();
                var writer = new System.IO.StreamWriter(stream);
                defaults.DoSerialize(writer);
                // Flush moves the writer's buffered text into the stream; without it the reader
                // could find the stream empty.
                writer.Flush();
                // Overwriting with red before loading proves that the checked values come from the
                // saved data and not from memory.
                defaults.Picture.BackColor = defaults.Grid.PenColor = Color.Red;
                // The stream is rewound so that loading starts at the first saved character.
                stream.Position = 0;
                defaults.DoDeserialize(new System.IO.StreamReader(stream));
                Assert.Equal(Color.FromArgb(12, 34, 56).ToArgb(), defaults.Picture.BackColor.ToArgb());
                Assert.Equal(Color.FromArgb(12, 34, 56).ToArgb(), defaults.Grid.PenColor.ToArgb());
            }
            finally
            {
                // The original colours are put back even when an assert above fails.
                defaults.Picture.BackColor = back;
                defaults.Grid.PenColor = grid;
            }
        }
    }
}
