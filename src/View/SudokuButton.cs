/*
 * Draws a skinned push button from the skin's normal and pressed bitmaps, scaled to the control
 * size, with a centred label showing its text. Mouse events on the label are passed to the
 * control's own handlers, so clicking the text acts like clicking the button. A separate IsEnabled
 * flag, not Control.Enabled, decides whether clicks and mouse events get through, and whether the
 * pressed image and gray text are shown. Skin changes re-run setActualSkin, which rescales the
 * images through OnSizeChanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Sudoku.BitmapLoader;
using Sudoku.Model;
using static Sudoku.Model.Utils;

namespace Sudoku.View
{
	public class SudokuButton : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// _normal, _pressed and _rollover first hold the factory's shared images, then copies
		/// scaled and owned by this control once OnSizeChanged has run.
		/// </summary>
		private Image _pressed;
		private Image _normal;
		private Label _uiTextLabel;
		private Image _rollover;
		private System.ComponentModel.Container components = null;
		
		private bool				_isEnabled = true;
		/// <summary>
		/// While true, mouse enter and leave are ignored, so the rollover image appears only after
		/// a mouse up.
		/// </summary>
		private bool				_notUseMouseOver = true;
		

		public SudokuButton()
		{
			InitializeComponent();
			
			// Any exception from loading the skin is swallowed; if it comes before _normal is set,
			// OnSizeChanged does nothing until a later skin change succeeds.
			try
			{
				setActualSkin(this, null);
			}
			catch
			{}

			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			// The button never takes keyboard focus.
			SetStyle(ControlStyles.Selectable, false);

			Load += new System.EventHandler(this.SudokuButton_Load);
			_uiTextLabel.MouseDown += new MouseEventHandler (_uiTextLabel_MouseDown);
			_uiTextLabel.MouseEnter += new System.EventHandler(_uiTextLabel_MouseEnter);
			_uiTextLabel.MouseLeave += new System.EventHandler(_uiTextLabel_MouseLeave);
			_uiTextLabel.MouseUp += new MouseEventHandler (_uiTextLabel_MouseUp);
			_uiTextLabel.Click += new System.EventHandler(_uiTextLabel_Click);
			_uiTextLabel.SizeChanged +=new EventHandler(_uiTextLabel_SizeChanged);
			Sudoku.Model.Settings.SkinChanged += new System.EventHandler(setActualSkin);
			_uiTextLabel.ForeColorChanged +=new EventHandler(_uiTextLabel_ForeColorChanged);
		}

		private void SudokuButton_Load(object sender, EventArgs e)
		{
			BackColor = Color.Transparent;
		}
		
		private void setActualSkin(object sender, EventArgs e)
		{
			if (_normal == null) // later skins are scaled, and the last copies let go, in OnSizeChanged
			{
				_normal = BitmapFactory.Instance.ButtonNormal;
				_pressed = BitmapFactory.Instance.ButtonDown;
				_rollover = _normal;
			}
	
			OnSizeChanged(e);
			refreshEnabled();
		}
		
		protected override void Dispose( bool disposing )
		{
			// Runs even when disposing is false. A new delegate with the same target and method
			// removes the existing subscription, so the static event stops referencing this
			// control.
			Sudoku.Model.Settings.SkinChanged -= new System.EventHandler(setActualSkin);
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this._uiTextLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _uiTextLabel
			// 
			this._uiTextLabel.AutoSize = true;
			this._uiTextLabel.BackColor = System.Drawing.Color.Transparent;
			this._uiTextLabel.Location = new System.Drawing.Point(96, 24);
			this._uiTextLabel.Name = "_uiTextLabel";
			this._uiTextLabel.Size = new System.Drawing.Size(22, 16);
			this._uiTextLabel.TabIndex = 0;
			this._uiTextLabel.Text = "vvb";
			this._uiTextLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

			// SudokuButton
			// 
			this.Controls.Add(this._uiTextLabel);
			this.Name = "SudokuButton";
			this.Size = new System.Drawing.Size(256, 64);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void OnSizeChanged(EventArgs e)
		{ 
			base.OnSizeChanged (e);
			
			// Skipped until setActualSkin has set the images, for example during the resize to
			// 256x64 in InitializeComponent.
			if(_normal != null)
			{
				// scaled from the skin's own images; the copies of the last size or skin go
				Image normal = _normal, pressed = _pressed, rollover = _rollover;
				_normal = new Bitmap(BitmapFactory.Instance.ButtonNormal,Size);
				_pressed = new Bitmap(BitmapFactory.Instance.ButtonDown,Size);
				// The rollover image is also scaled from ButtonNormal, so it looks the same as the
				// normal state.
				_rollover = new Bitmap(BitmapFactory.Instance.ButtonNormal, Size);
				
				if (_isEnabled)
				{
					drawNormal();
				}
				else
				{
					drawPressed();
				}
				setLabelPosition();
				// On the first call the old images are the factory's own shared bitmaps, which
				// must not be disposed; later calls free the previous scaled copies only after the
				// new ones are in place.
				if (normal != BitmapFactory.Instance.ButtonNormal)
				{
					normal.Dispose();
					pressed.Dispose();
					rollover.Dispose();
				}
			}
		}
		
		protected override void OnClick(EventArgs e)
		{ 
			// A disabled button swallows the click, so no Click event reaches subscribers.
			if (_isEnabled == true)
			{
				base.OnClick (e);
			}
		}
		
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (_isEnabled == true)
			{
				base.OnMouseDown (e);
				drawPressed();
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			if (_notUseMouseOver == true)
			{
				return;
			}

			if (_isEnabled == true)
			{
				base.OnMouseEnter (e);
				drawRollover();
			}
		}
		
		protected override void OnMouseLeave(EventArgs e)
		{
			if (_notUseMouseOver == true)
			{
				return;
			}
			
			if (_isEnabled == true)
			{
				base.OnMouseLeave (e);
				drawNormal();
			}
		}
		
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (_isEnabled == true)
			{
				base.OnMouseUp (e);
				// After release the rollover image is shown, which is a scaled ButtonNormal.
				drawRollover();
			}

		}

		private void drawNormal()
		{
			BackgroundImage = _normal;
		}
		
		private void drawRollover()
		{
			BackgroundImage = _rollover;
		}
		
		private void drawPressed()
		{
			BackgroundImage = _pressed;
		}

		[Browsable (true)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
				_uiTextLabel.Text = value;
				setLabelPosition();
			}
		}
		
		/// <summary>
		/// Separate from Control.Enabled: the control still receives input, and each handler checks
		/// this flag.
		/// </summary>
		[Browsable (false)]
		public bool IsEnabled
		{
			get
			{
				return _isEnabled;
			}
			set
			{
				_isEnabled = value;
				refreshEnabled();
			}
		}
		

		private void refreshEnabled()
		{
			if (_isEnabled)
			{
				drawNormal();
				 _uiTextLabel.ForeColor = FontFactory.Instance.FontColor;
			}
			else
			{
				drawPressed();
				_uiTextLabel.ForeColor = Color.Gray;
			}
		}

		private void setLabelPosition()
		{
			// Centres the label: for the 256x64 designer size and a 22x16 label, Top = (64-16)/2 =
			// 24 and Left = (256-22)/2 = 117.
			_uiTextLabel.Top = (Height - _uiTextLabel.Height) / 2;
			_uiTextLabel.Left = (Width - _uiTextLabel.Width) / 2;
		}

		/// <summary>
		/// The label sits on top of the button, so its events are passed on; the mouse coordinates
		/// stay relative to the label.
		/// </summary>
		private void _uiTextLabel_MouseDown(object sender, MouseEventArgs e)
		{
			OnMouseDown(e);
		}

		private void _uiTextLabel_MouseEnter(object sender, EventArgs e)
		{
			OnMouseEnter(e);
		}

		private void _uiTextLabel_MouseLeave(object sender, EventArgs e)
		{
			OnMouseLeave(e);
		}

		private void _uiTextLabel_MouseUp(object sender, MouseEventArgs e)
		{
			OnMouseUp(e);
		}

		private void _uiTextLabel_Click(object sender, EventArgs e)
		{
			OnClick(e);
		}

		private void _uiTextLabel_SizeChanged(object sender, EventArgs e)
		{
			setLabelPosition();
		}

		private void _uiTextLabel_ForeColorChanged(object sender, EventArgs e)
		{
			// While disabled, a new text color is replaced with gray for the three named skins;
			// other skins keep the color that was set.
			if (_isEnabled == false)
			{
				switch (Sudoku.Model.Utils.Settings.Skin)
				{
					case SkinEnum.OldEnglish:
						_uiTextLabel.ForeColor = System.Drawing.Color.Gray;
						break;
						
					case SkinEnum.Japan:
						_uiTextLabel.ForeColor = System.Drawing.Color.Gray;
						break;
						
					case SkinEnum.ScienceFiction:
						_uiTextLabel.ForeColor = System.Drawing.Color.Gray;
						break;

					default:
						break;

				}
			}
		}
	}
}
