// Stand-in for the host frame's wait cursor: nested begin/end calls show the hourglass until the last end.
using System.Windows.Forms;

namespace GALVONIX.Designer.Common
{
    public static class WaitCursor
    {
        private static int _Depth;

        public static void BeginWait()
        {
            _Depth++;
            Cursor.Current = Cursors.WaitCursor;
        }

        public static void EndWait()
        {
            if (_Depth > 0 && --_Depth == 0)
                Cursor.Current = Cursors.Default;
        }
    }
}
