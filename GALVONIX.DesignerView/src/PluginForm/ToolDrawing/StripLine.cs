using System.Windows.Forms;
using System.Drawing;

namespace GALVONIX.DesignerView.PluginForm.ToolDrawing
{
	public class StripLine : Control
	{
		private System.ComponentModel.Container components = null;

		public StripLine()
		{
			InitializeComponent();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The line is one pixel high at the top edge, spanning the full control width.
			SolidBrush brush = new SolidBrush(Color.FromArgb(106, 140, 203));

			Pen pen = new Pen(brush);

			e.Graphics.DrawLine(pen, 0, 0, this.Width, 0);

			brush.Dispose();
			pen.Dispose();
			e.Graphics.Dispose();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

	}
}
