using System;
using System.Linq;
using System.Windows.Forms;
using GALVONIX.DesignerView.Plugin;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    public class ViewFormsTests
    {
        [Fact]
        public void EveryFormControlAndDialogOfTheViewIsBuiltFromItsResources()
        {
            Designer.Start();
            // The page's layer and option windows stay registered with the process-wide layer; the page built them.
            var page = new[] { Designer.Page.LayerControl.GetType(), typeof(GALVONIX.DesignerView.Plugin.ToolOptionControl.DesignerOptionControl) };
            var failures = typeof(DesignerPage).Assembly.GetTypes()
                .Where(t => typeof(Control).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null && !page.Contains(t))
                .Select(t =>
                {
                    try
                    {
                        var c = (Control)Activator.CreateInstance(t);
                        // Shown at the size its resources give it, a user control inside a window of that size; the layout
                        // of those built from resources is checked (the canvas shows the picture at the picture's size).
                        using (var window = c as Form ?? new Form { ClientSize = c.Size, Controls = { c } })
                        {
                            window.Show();
                            Application.DoEvents();
                            return t.Assembly.GetManifestResourceInfo(t.FullName + ".resources") == null || c is GALVONIX.DesignerView.AssemblyControls.PictureAssemblyPanel ? "" : Misplaced(c, t.Name);
                        }
                    }
                    catch (Exception e) { return t.Name + ": " + (e.InnerException ?? e).Message; }
                })
                .Where(f => f != "").ToList();
            Assert.True(failures.Count == 0, string.Join("\n", failures));
        }

        // The shown controls that have no size or lie outside their parent's client area (inside a scrolled area they
        // may), as "Form.parent.control"; a user control inside another is checked as its own type.
        static string Misplaced(Control parent, string path, bool scrolled = false)
        {
            scrolled |= parent is ScrollableControl s && s.AutoScroll;
            return string.Concat(parent.Controls.Cast<Control>().Where(c => c.Visible).Select(c =>
                (c.Width <= 0 || c.Height <= 0 || !scrolled && !parent.ClientRectangle.Contains(c.Bounds) ? path + "." + c.Name + " " + c.Bounds + "; " : "")
                + (c is UserControl ? "" : Misplaced(c, path + "." + c.Name, scrolled))));
        }
    }
}
