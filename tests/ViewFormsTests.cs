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
                    try { using ((Control)Activator.CreateInstance(t)) { } return null; }
                    catch (Exception e) { return t.Name + ": " + (e.InnerException ?? e).Message; }
                })
                .Where(f => f != null).ToList();
            Assert.Empty(failures);
        }
    }
}
