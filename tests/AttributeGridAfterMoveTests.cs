using System.Linq;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    public class AttributeGridAfterMoveTests
    {
        [Fact]
        public void TheGridShowsTheNewPositionOfASelectedItemMovedWithTheMouse()
        {
            var form = Designer.NewPicture();
            var item = SelectionAndArrangeTests.Box(form, 20, 30, 40, 30);
            // A drag that ends where it starts selects the item without moving it, so X stays 20.
            SelectionAndArrangeTests.Drag(form, 30, 40, 30, 40);
            Assert.Contains("X=20", AttributeGridTests.Rows());
            // Dragging by (200,100) moves the origin from (20,30) to (220,130).
            SelectionAndArrangeTests.Drag(form, 30, 40, 230, 140);
            Assert.Equal(new System.Drawing.Point(220, 130), item.Origin);
            Assert.Equal(new[] { "X=220", "Y=130" }, AttributeGridTests.Rows().Where(r => r.StartsWith("X=") || r.StartsWith("Y=")));
        }
    }
}
