using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Lorrono.weldaVo.WorkSite.Windows
{
	public class WSToolStripRender : ToolStripProfessionalRenderer
	{
		/// <summary>
		/// Bit flags combined in m_roundCorners; each Rounded* property sets or clears one bit.
		/// </summary>
		private enum RoundCorners
		{
			TopLeftCorner		= 0x1,
			TopRightCorner		= 0x2,
			BottomLeftCorner	= 0x4,
			BottomRightCorner	= 0x8
		}

		/// <summary>
		/// When true, the border is never drawn and the background is left to the base renderer.
		/// </summary>
		private bool	m_bFixBorderIssueOnly;

		#region Custom drawing elements

		private int					m_roundCorners;
		/// <summary>
		/// Default 0.4 of the height, used only by GetClipGraphicsPath.
		/// </summary>
		private float				m_fCornerRadius = 0.4f;
		private Color				m_borderColor;
		private ColorBlend			m_bgColors;

		#endregion

		public WSToolStripRender()
		{
			this.m_bFixBorderIssueOnly = false;

			this.InitColors();
		}

		public WSToolStripRender(bool fixBorderIssueOnly)
		{
			this.m_bFixBorderIssueOnly = fixBorderIssueOnly;

			this.InitColors();
		}

		private void InitColors()
		{
			// initialize default color scheme

			this.m_borderColor = Color.FromArgb(171, 181, 200);

			this.m_bgColors = new ColorBlend(3);
			this.m_bgColors.Colors[0] = Color.FromArgb(250, 250, 252);
			this.m_bgColors.Colors[1] = Color.FromArgb(224, 225, 235);
			this.m_bgColors.Colors[2] = Color.FromArgb(245, 246, 250);
			this.m_bgColors.Positions[0] = 0.0f;
			// The darkest stop sits at 20% of the height, so the strip is lighter near the top and
			// fades back out toward the bottom.
			this.m_bgColors.Positions[1] = 0.20f;
			this.m_bgColors.Positions[2] = 1.0f;
		}

		/// <summary>
		/// The percentage of toolstrip radius over its height
		/// </summary>
		public float CornerRadius
		{
			get
			{
				return m_fCornerRadius;
			}
			set
			{
				// Values above 1.0 are rejected, but any value above 0.5 makes opposite corner
				// arcs overlap, since each arc box is twice the radius high.
				if (value < 0.0f || value > 1.0f)
					throw new ArgumentOutOfRangeException("valid value range: 0.0-1.0");

				m_fCornerRadius = value;
			}
		}

		/// <summary>
		/// Whether the toolstrip has rounded corner at top-left corner. Currently, this is only useful when you add it to a docked form 
		/// does not support dragging it out/ into the form.
		/// </summary>
		public bool RoundedTopLeftCorner
		{
			get
			{
				if ((m_roundCorners & (int)RoundCorners.TopLeftCorner) > 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
				{
					m_roundCorners |= (int)RoundCorners.TopLeftCorner;
				}
				else
				{
					m_roundCorners &= ~((int)RoundCorners.TopLeftCorner);
				}
			}
		}

		/// <summary>
		/// Whether the toolstrip has rounded corner at top-right corner. Currently, this is only useful when you add it to a docked form 
		/// does not support dragging it out/ into the form.
		/// </summary>
		public bool RoundedTopRightCorner
		{
			get
			{
				if ((m_roundCorners & (int)RoundCorners.TopRightCorner) > 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
				{
					m_roundCorners |= (int)RoundCorners.TopRightCorner;
				}
				else
				{
					m_roundCorners &= ~((int)RoundCorners.TopRightCorner);
				}
			}
		}

		/// <summary>
		/// Whether the toolstrip has rounded corner at bottom-left corner. Currently, this is only useful when you add it to a docked form 
		/// does not support dragging it out/ into the form.
		/// </summary>
		public bool RoundedBottomLeftCorner
		{
			get
			{
				if ((m_roundCorners & (int)RoundCorners.BottomLeftCorner) > 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
				{
					m_roundCorners |= (int)RoundCorners.BottomLeftCorner;
				}
				else
				{
					m_roundCorners &= ~((int)RoundCorners.BottomLeftCorner);
				}
			}
		}

		/// <summary>
		/// Whether the toolstrip has rounded corner at bottom-right corner. Currently, this is only useful when you add it to a docked form 
		/// does not support dragging it out/ into the form.
		/// </summary>
		public bool RoundedBottomRightCorner
		{
			get
			{
				if ((m_roundCorners & (int)RoundCorners.BottomRightCorner) > 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
				{
					m_roundCorners |= (int)RoundCorners.BottomRightCorner;
				}
				else
				{
					m_roundCorners &= ~((int)RoundCorners.BottomRightCorner);
				}
			}
		}

		/// <summary>
		/// Border color of the toolstrip
		/// </summary>
		public Color BorderColor
		{
			get
			{
				return m_borderColor;
			}
			set
			{
				m_borderColor = value;
			}
		}

		/// <summary>
		/// Colors blend for the toolstrip background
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

		protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
		{
			// Only exact ToolStrip instances get the custom border, and in the border-fix mode
			// none do, so nothing is drawn at all and the base border is skipped too.
			if (m_bFixBorderIssueOnly || !IsNameToolStrip(e.ToolStrip))
				return;

			// Normal background custom drawing
			GraphicsPath pathClip = GetClipGraphicsPath(e.ToolStrip.ClientRectangle);

			// The clip is cleared while drawing so the border path is not cut by the clip set up
			// for the background, then the previous clip is put back.
			Region regionOld = e.Graphics.Clip;
			e.Graphics.ResetClip();

			// draw rounded border path
			e.Graphics.DrawPath(new Pen(m_borderColor), pathClip);

			// recover clip region
			e.Graphics.SetClip(regionOld, CombineMode.Replace);
		}

		private bool IsNameToolStrip(ToolStrip toolStrip)
		{
			// Comparing full type names rather than using "is" means subclasses such as MenuStrip
			// or StatusStrip are excluded and fall back to the default look.
			if (toolStrip.GetType().FullName != typeof(ToolStrip).FullName)
				return false;

			return true;
		}

		protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
		{
			if (m_bFixBorderIssueOnly || !IsNameToolStrip(e.ToolStrip))
			{
				base.OnRenderToolStripBackground(e);
				return;
			}
			
			// Normal background custom drawing
			GraphicsPath	pathClip = GetClipGraphicsPath(e.ToolStrip.ClientRectangle);
			// Clipping to the path keeps later item painting inside the rounded shape; the clip is
			// reset only for the fill and restored afterwards, so the narrowed clip stays in
			// effect.
			e.Graphics.IntersectClip(new Region(pathClip));

			// The brush rectangle spans the full strip height, so gradient positions map to the
			// strip top and bottom. Start and end colors are placeholders that InterpolationColors
			// replaces.
			LinearGradientBrush brushBG = new LinearGradientBrush(new Rectangle(0, 0, e.ToolStrip.Size.Width - 1, e.ToolStrip.Size.Height - 1),
				m_bgColors.Colors[0], m_bgColors.Colors[0], LinearGradientMode.Vertical);
			brushBG.InterpolationColors = m_bgColors;

			Region regionOld = e.Graphics.Clip;
			e.Graphics.ResetClip();

			e.Graphics.FillPath(brushBG, pathClip);

			// recover clip region
			e.Graphics.SetClip(regionOld, CombineMode.Replace);
		}

		private bool HasRoundCorner()
		{
			if (!RoundedTopLeftCorner &&
				!RoundedTopRightCorner &&
				!RoundedBottomLeftCorner &&
				!RoundedBottomRightCorner)
				return false;
			else
				return true;
		}

		private GraphicsPath GetClipGraphicsPath(Rectangle clientRect)
		{
			// Width and height are reduced by one so the right and bottom edges of the path land
			// on the last visible pixel instead of just outside the control.
			Rectangle		rectClip = new Rectangle(clientRect.Left, clientRect.Top, clientRect.Width - 1, clientRect.Height - 1);

			GraphicsPath	pathClip = new GraphicsPath();

			int		left = rectClip.Left;
			int		right = rectClip.Right;
			int		top = rectClip.Top;
			int		bottom = rectClip.Bottom;

			// Corner radius in pixels is a fraction of the height minus one, truncated toward
			// zero. For example, a 26 pixel client height gives a rect of 25, so 25 * 0.4 = 10
			// pixels and a 20 pixel arc box.
			int		roundPix = (int) (rectClip.Height * m_fCornerRadius);
			int		roundDia = roundPix + roundPix;
			Size	sizeCorner = new Size(roundDia, roundDia);

			pathClip.StartFigure();

			if (RoundedTopLeftCorner)
				pathClip.AddArc(new Rectangle(new Point(left, top), sizeCorner), 180.0f, 90.0f);
			else
			{
				// A square corner is drawn as two short lines meeting at the corner point, so the
				// figure keeps the same join points as when that corner is rounded.
				pathClip.AddLine(new Point(left, top - roundPix + 1), new Point(left, top));
				pathClip.AddLine(new Point(left, top), new Point(left + roundPix - 1, top));
			}
			pathClip.AddLine(new Point(left + roundPix, top), new Point(right - roundPix, top));


			if (RoundedTopRightCorner)
				pathClip.AddArc(new Rectangle(new Point(right - roundDia + 1, top), sizeCorner), 270.0f, 90.0f);
			else
			{
				pathClip.AddLine(new Point(right - roundPix + 1, top), new Point(right, top));
				pathClip.AddLine(new Point(right, top), new Point(right, top + roundPix - 1));
			}
			pathClip.AddLine(new Point(right, top + roundPix), new Point(right, bottom - roundPix));

			if (RoundedBottomRightCorner)
				pathClip.AddArc(new Rectangle(new Point(right - roundDia + 1, bottom - roundDia + 1), sizeCorner), 0.0f, 90.0f);
			else
			{
				pathClip.AddLine(new Point(right, bottom - roundPix + 1), new Point(right, bottom));
				pathClip.AddLine(new Point(right, bottom), new Point(right - roundPix + 1, bottom));
			}
			pathClip.AddLine(new Point(right - roundPix, bottom), new Point(left + roundPix - 2, bottom));

			if (RoundedBottomLeftCorner)
				pathClip.AddArc(new Rectangle(new Point(left, bottom - roundDia + 1), sizeCorner), 90.0f, 90.0f);
			else
			{
				pathClip.AddLine(new Point(left + roundPix - 1, bottom), new Point(left, bottom));
				pathClip.AddLine(new Point(left, bottom), new Point(left, bottom - roundPix + 1));
			}
			pathClip.AddLine(new Point(left, bottom - roundPix), new Point(left, top + roundPix));

			pathClip.CloseFigure();

			return pathClip;
		}
	}
}
