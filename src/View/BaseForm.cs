/*
 * A borderless form that fades in when loaded and fades out before it closes. A 12 ms timer moves
 * Opacity by 0.045 per tick between 0.02 and 0.85, in the direction set by _isShowing. Closing is
 * cancelled until CloseSlow allows it, and the fade-out itself ends by calling Close.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Sudoku.Model;	

namespace Sudoku.View
{
	public class BaseForm : System.Windows.Forms.Form
	{
		System.Windows.Forms.Timer _timer;
		System.ComponentModel.IContainer components;
		bool _isShowing = true;
		bool _allowClose = false;

		double opacitySize = 0.045;
		public BaseForm()
		{
			InitializeComponent();
			Load +=new EventHandler(BaseForm_Load);
			_timer.Interval = 12;
			KeyUp += new KeyEventHandler(_KeyUp);
			Closing+=new CancelEventHandler(BaseForm_Closing);
			writeToFile("konstruktor");
			SizeChanged+=new EventHandler(BaseForm_SizeChanged);
		}
		public void _KeyUp(object sender, KeyEventArgs e)
		{ 
			// Escape starts the fade-out only while the form is shown, so a second press during
			// fading is ignored.
			if(e.KeyData == Keys.Escape && this._isShowing)
			{
				CloseSlow();
			}
		}

		private void BaseForm_Closing(object sender, CancelEventArgs e)
		{
			// Any close request, including the window's own, is refused until CloseSlow has set
			// _allowClose.
			if(!_allowClose)
				e.Cancel = true;
		}


		private void BaseForm_Load(object sender, EventArgs e)
		{
			SlowShow();
		}

		protected override void Dispose( bool disposing )
		{
			Load -=new EventHandler(BaseForm_Load);
			_timer.Interval = 12;
			KeyUp -= new KeyEventHandler(_KeyUp);
			Closing -=new CancelEventHandler(BaseForm_Closing);
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BaseForm));
			this._timer = new System.Windows.Forms.Timer(this.components);
			this._timer.Tick += new System.EventHandler(this._timer_Tick);
			//
			// BaseForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "BaseForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "BaseForm";

		}

		
		public void SlowShow()
		{
			Opacity = 0.02;
			_timer.Start();
			_isShowing = true;
		}
		
		public void SlowHide()
		{
			Opacity = 0.85;
			_timer.Start();
			_isShowing = false;
		}
		
		private void _timer_Tick(object sender, EventArgs e)
		{
			if(_isShowing)
			{
				// Starting from 0.02, 0.83 / 0.045 rounds up to 19 ticks, about 230 ms at the set
				// interval, before the timer stops.
				if(Opacity < 0.85)
				{
					Opacity+=opacitySize;
				}
				else
				{
					_timer.Stop();
				}
			}
			else
			{
				if(Opacity > 0.02)
				{
					Opacity-=opacitySize;
				}
				else
				{
					_timer.Stop();
					Close();
				}
			}
		}

		public void CloseSlow()
		{
			// Set before fading so the Close at the end of the fade-out is not cancelled.
			this._allowClose = true;
			this.SlowHide();
		}

		public bool IsShowing
		{
			get
			{
				return _isShowing;
			}
		}

		private void BaseForm_SizeChanged(object sender, EventArgs e)
		{
			writeToFile("zmianawielkosci od " + sender);
		}

		private void writeToFile(string even)
		{
		}
	}
}
