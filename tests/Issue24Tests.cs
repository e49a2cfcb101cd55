using System.Linq;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    public class Issue24Tests
    {
        [Fact]
        public void TheGridShowsTheNewPositionOfASelectedItemMovedWithTheMouse()
        {
            var form = Designer.NewPicture();
            var item = Issue9Tests.Box(form, 20, 30, 40, 30);
            Issue9Tests.Drag(form, 30, 40, 30, 40);
            Assert.Contains("X=20", Issue11Tests.Rows());
            Issue9Tests.Drag(form, 30, 40, 230, 140);
            Assert.Equal(new System.Drawing.Point(220, 130), item.Origin);
            Assert.Equal(new[] { "X=220", "Y=130" }, Issue11Tests.Rows().Where(r => r.StartsWith("X=") || r.StartsWith("Y=")));
        }
    }
}
