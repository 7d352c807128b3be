/*
 * Shows error messages in a modal dialog whose details section can be expanded, with a factory
 * hook that lets a plugin supply the dialog instead. The static Show overloads build the text and
 * take a box from CreateInstance. For the built-in form only, they store the message and details
 * in properties before calling ShowForm. When the form loads, it copies those properties into its
 * controls, hides the details panel, wraps over-long words in the message, and resizes and moves
 * itself to fit. The details button then grows or shrinks the form by the panel height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using weldaVo.IWInterfaces;
using weldaVo.iwObjects;
using weldaVo.Utilities;
using weldaVo.iwObjects.Properties;


namespace weldaVo.iwObjects
{
	public partial class iwErrorBox : System.Windows.Forms.Form, IfiwErrorBox, IfiwForm, IfiwErrorBox2
	{

		public iwErrorBox()
		{
			InitializeComponent();
		}

		protected string Message
		{
			get;set;
		}

		protected string Details
		{
			get;set;
		}

		/// <summary>
		/// Public and assignable, so callers can swap the factory; it asks WUIPluginLoader for a
		/// plugin box first and falls back to this form when none is returned.
		/// </summary>
		public static Func<IfiwErrorBox> CreateInstance = () =>
		{

			var erroBox = WUIPluginLoader.Load<IfiwErrorBox>();

			if (erroBox == null)
				erroBox = new iwErrorBox();

			return erroBox; 
		};

		public static Func<IfiwErrorBox2> CreateInstance2 = () =>
		{
			var erroBox = WUIPluginLoader.Load<IfiwErrorBox2>();

			if (erroBox == null)
				erroBox = new iwErrorBox();

			return erroBox;
		};


		public static void Show(string message, string details, bool uiVisible = true)
		{
			var errorBowx = CreateInstance();

			// This is an exact type match: a plugin box or a subclass gets no Message or Details
			// here and must use the arguments passed to ShowForm.
			if (errorBowx.GetType() == typeof(iwErrorBox))
			{
				((iwErrorBox)errorBowx).Message = message;
				((iwErrorBox)errorBowx).Details = details;
			}

			// With uiVisible false, a box is still created but nothing is shown.
			if (uiVisible)
				errorBowx.ShowForm(message, details);
		}

		public static void Show(Exception e, string source = null, string additionalDetails = null, bool uiVisible = true)
		{
			Show(e.Message, e, source, additionalDetails, uiVisible);
		}

		/// <summary>
		/// The details read as follows: the source and a blank line when a source is given, then
		/// the exception type, a blank line and the message, then any additional details and, under
		/// debug logging, the full stack trace, each after two line breaks. An empty message falls
		/// back to the exception's own message.
		/// </summary>
		public static void Show(string message, Exception e, string source = null, string additionalDetails = null, bool isUIVisible = true)
		{
			var details = new System.Text.StringBuilder();

			if (!string.IsNullOrEmpty(source))
			{
				details.AppendLine(source);
				details.AppendLine();
			}
			details.AppendLine(e.GetType().ToString());
			details.AppendLine();
			details.Append(e.Message);

			if (!string.IsNullOrEmpty(additionalDetails))
			{
				details.AppendLine();
				details.AppendLine();
				details.Append(additionalDetails);
			}
			if (Log.IsDebugEnabled)
			{
				details.AppendLine();
				details.AppendLine();
				details.Append(ExceptionHelper.GetCompleteStackTrace(e));
			}

			Show(!string.IsNullOrEmpty(message) ? message : e.Message, details.ToString(), isUIVisible);
		}


		/// <summary>
		/// Does nothing unless debug logging is on; the message may stay null because the Show
		/// overload it calls falls back to the exception message.
		/// </summary>
		public static void DebugShow(Exception e, string message = null)
		{
			if (Log.IsDebugEnabled)
			{
				Show(message, e);
			}
		}


		private void iwErrorBox_Load(object sender, System.EventArgs e)
		{
			//Fix to handle the superimposition of the window to its parent window. 
			Point loc = this.Location;
			System.Drawing.Size orgsize = this.Size;

			this.SuspendLayout();


			this.pictureBox1.Image = new Icon(Resources.weldaVo, SystemInformation.IconSize).ToBitmap();
			this.labelMessage.Text = this.Message;
			// With no details, the button is disabled, so the panel can never be opened.
			if (string.IsNullOrEmpty(this.Details))
			{
				this.bttnDetails.Enabled = false;
			}
			else
			{
				this.richTextBoxDetails.Text = this.Details;
			}

			// set common heights for message and details
			this.panelDetails.Visible = false;
			// The panel starts hidden, so the form drops its height; bttnDetails_Click adds that
			// height back when the panel is shown.
			this.Height -= this.panelDetails.Height;

			// This may change the height again; the check below then moves the top by half the
			// change so the dialog stays centred on the same spot, e.g. a design height of 300 and
			// a final height of 200 move it down by 50.
			this.AdjustMessageBoxSize();

			// was there a re-size? ie not equal to design?
			if (this.Size.Height != orgsize.Height)
			{
				// adjust top-left point
				this.Location = new Point(loc.X, loc.Y + ((orgsize.Height - this.Size.Height) / 2));
			}

			this.ResumeLayout();
		} // iwErrorBox_Load


		/// <summary>
		/// Splits the message on spaces, tabs and newlines and collects each piece wider than the
		/// label. For each piece, it looks from the end for a directory separator whose preceding
		/// text fits, and inserts a line break before that separator. Failing that, it breaks after
		/// a count of characters estimated from the width of "A". The form height is then set from
		/// the measured wrapped text.
		/// </summary>
		private void AdjustMessageBoxSize()
		{

			using (Graphics gx = this.labelMessage.CreateGraphics())
			{
				List<string> strstorep = new List<string>();
				foreach (string part in this.labelMessage.Text.Split(new char[] { ' ', '\t', '\n' }))
				{
					if (gx.MeasureString(part, this.labelMessage.Font).Width > this.labelMessage.Width)
					{
						strstorep.Add(part);
					}
				}

				foreach (string str in strstorep)
				{
					// IndexOf finds the first place the piece occurs, so a repeated piece is
					// broken where it first appears.
					int lastindex = this.labelMessage.Text.IndexOf(str);
					bool breaksuccess = false;
					if (str.Contains(System.IO.Path.DirectorySeparatorChar.ToString()))
					{
						int i = str.Length - 1;
						do
						{
							// Each pass searches backward from i, and i-- moves past the separator
							// just tried, so shorter prefixes are tried until one fits or none
							// remain.
							i = str.LastIndexOf(System.IO.Path.DirectorySeparatorChar, i);
							if (i < 0)
								break;
							if (gx.MeasureString(str.Substring(0, i), this.labelMessage.Font).Width <
								this.labelMessage.Width)
							{
								// found location
								this.labelMessage.Text = this.labelMessage.Text.Insert(lastindex + i, Environment.NewLine);
								breaksuccess = true;
								break;
							}
							i--;
						} while (i > 0);
					}
					if (!breaksuccess)
					{
						// ensure that our text doesnt overflow and is visible.
						float chars =
							this.labelMessage.Width /
							gx.MeasureString("A", this.labelMessage.Font).Width;
						// With a label 200 wide and "A" measuring 8, chars is 25, so the break
						// goes 26 characters after the start of the piece.
						this.labelMessage.Text = this.labelMessage.Text.Insert(lastindex + (int)(chars + 1),
							Environment.NewLine);
					}
				}
				// The new height is the current height plus the wrapped text height and two font
				// heights, less the label's own height; e.g. 150 + 60 + 13 + 13 - 40 gives 196.
				SizeF sxUp = gx.MeasureString(this.labelMessage.Text, this.labelMessage.Font, this.labelMessage.Width);
				this.Size = new Size(this.Width,
					(int)(this.Height + sxUp.Height + this.labelMessage.Font.Height + this.labelMessage.Font.Height - this.labelMessage.Height));
			}
		}

		/// <summary>
		/// The designer also makes this the accept and cancel button with DialogResult Cancel, so
		/// Enter and Esc close the form too.
		/// </summary>
		private void bttnOk_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void bttnDetails_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A caption ending in >> marks the collapsed state; swapping the arrows keeps the
				// caption in step with the panel, and the height changes by the panel height each
				// way. Errors are logged, not rethrown.
				if (this.bttnDetails.Text.EndsWith(">>"))
				{
					this.bttnDetails.Text = this.bttnDetails.Text.Replace(">>", "<<");
					this.panelDetails.Visible = true;
					this.Height += this.panelDetails.Height;
				}
				else
				{
					this.bttnDetails.Text = this.bttnDetails.Text.Replace("<<", ">>");
					this.panelDetails.Visible = false;
					this.Height -= this.panelDetails.Height;
				}
			}
			catch (Exception ex)
			{
				Log.PublishException(ExceptionType.Exception, ex, "bttnDetails_Click");
			}
		} // bttnDetails_Click

		public DialogResult ShowForm()
		{
			return ShowDialog();
		}

		public DialogResult ShowForm(IWin32Window owner)
		{
			return ShowDialog(owner);
		}

		public void CloseForm()
		{
		}

		public void DisposeForm()
		{
		}

		/// <summary>
		/// Ignores both arguments and shows whatever Message and Details already hold, as set by
		/// Show.
		/// </summary>
		public DialogResult ShowForm(string message, string details)
		{
			return ShowDialog();
		}

		public DialogResult ShowForm(IWin32Window window,string message, string details)
		{
			// Sets the properties first because iwErrorBox_Load reads them when the dialog opens.
			Message = message;
			Details = details;
			return ShowDialog(window);
		}
	} // public class iwErrorBox
} //namespace weldaVo.iwObjects
