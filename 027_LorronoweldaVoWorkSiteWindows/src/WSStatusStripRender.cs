/*
 * Paints a status strip with a vertical four-stop gradient and draws no border. The constructor
 * fills the blend, OnRenderToolStripBackground reads it on each paint, and the BackgroundColors
 * setter can replace it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Lorrono.weldaVo.WorkSite.Windows
{
	public class WSStatusStripRender : ToolStripProfessionalRenderer
	{
		private ColorBlend				m_bgColors;

		public WSStatusStripRender()
		{
			// initialize default color scheme

			this.InitColors();
		}

		private void InitColors()
		{
			// Stops 1 and 2 share one color, so the band from 0.20 to 0.80 of the height is flat
			// and only the outer fifths shade to the darker edge color.
			this.m_bgColors = new ColorBlend(4);
			this.m_bgColors.Colors[0] = Color.FromArgb(213, 217, 224);
			this.m_bgColors.Colors[1] = Color.FromArgb(240, 244, 252);
			this.m_bgColors.Colors[2] = Color.FromArgb(240, 244, 252);
			this.m_bgColors.Colors[3] = Color.FromArgb(213, 217, 224);
			this.m_bgColors.Positions[0] = 0.0f;
			this.m_bgColors.Positions[1] = 0.20f;
			this.m_bgColors.Positions[2] = 0.80f;
			this.m_bgColors.Positions[3] = 1.0f;
		}
			
		/// <summary>
		/// Colors blend for the statusstrip background
		/// </summary>
		public ColorBlend BackgroundColors
		{
			get
			{
				return m_bgColors;
			}
			set
			{
				m_bgColors = value;
			}
		}
		/// <summary>
		/// Left empty so no border is drawn over the gradient.
		/// </summary>
		protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
		{

		}

		protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
		{
			LinearGradientBrush brushBG = new LinearGradientBrush(new Rectangle(0, 0, e.ToolStrip.Size.Width - 1, e.ToolStrip.Size.Height - 1),
				m_bgColors.Colors[0], m_bgColors.Colors[0], LinearGradientMode.Vertical);
			// The constructor's two colors are overridden here, so only m_bgColors decides the
			// shading.
			brushBG.InterpolationColors = m_bgColors;

			e.Graphics.FillRectangle(brushBG, e.ToolStrip.ClientRectangle);
		}
	}
}
