/*
 * Shows the high-score table for the currently selected size and level as a grid of labels, one
 * header row and then one row per score entry. The constructor fills the title and button texts,
 * builds the grid from the static high-score store, applies the skin and subscribes to skin
 * changes. Each row is three labels added in order to the table panel, and SelectScoreRegistration
 * relies on that order to find and highlight a row by index. Dispose removes the event handlers
 * added here.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Sudoku.BitmapLoader;
using Sudoku.Model;

namespace Sudoku.View
{
	/// <summary>
	/// Summary description for HighScoresForm.
	/// </summary>
	public class HighScoresForm : BaseForm
	{
		private const int _innerBorderTable = 2;
		private const int MAX_LENGTH = 1220;
		private System.Windows.Forms.Panel _uiTableBackgroundPanel;
		private SudokuButton _uiCloseButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private int _labelHeight = 24;
		private System.Windows.Forms.Label _uiTitleLabel;
		private int _lastY;
		private System.Windows.Forms.Label _uiLevelAndSizeLabel;

		public HighScoresForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this._uiTitleLabel.Text = TxtFactory.Inst.TopScoresName;
			this._uiCloseButton.Text = TxtFactory.Inst.CloseButtonName;

			Settings.SkinChanged +=new EventHandler(setActualSkin);


			// The wait cursor covers the grid build, which creates and measures one label per
			// cell.
			Cursor.Current = Cursors.WaitCursor;
			buildTable();
			setActualSkin( this,null );
			// The size is squared for display, so a stored size of 3 is shown as 9.
			int sizeNumber = AllHighScores.Instance.Actual.Size*AllHighScores.Instance.Actual.Size;
			int levelNumber = AllHighScores.Instance.Actual.Level;


			this._uiLevelAndSizeLabel.Text = string.Format(
				TxtFactory.Inst.DimensionAndLevel,
				sizeNumber, 
				levelNumber );

			Cursor.Current = Cursors.Default;

			this.KeyUp +=new KeyEventHandler(_KeyUp);
			this._uiCloseButton.KeyUp +=new KeyEventHandler(_KeyUp);
		}


		/// <summary>
		/// Called once from the constructor and again on every skin change, so the background,
		/// fonts and form size always follow the current window bitmap.
		/// </summary>
		private void setActualSkin( object sender, EventArgs e )
		{
			
			this.BackgroundImage = BitmapFactory.Instance.Window;
			FontFactory.Instance.SetFontOnControl( this );
			this.Size = BitmapFactory.Instance.Window.Size;

		}

		private void buildTable()
		{

			_lastY = 0;
			int nameWidth = 220;
			// The two score columns split what the name column and two gaps leave; with the
			// designer width of 408 this is (408 - 220 - 4) / 2 = 92.
			int scoreWidth = (_uiTableBackgroundPanel.Width - nameWidth - 2*_innerBorderTable )/2;

			_uiTableBackgroundPanel.SuspendLayout();

			//cabeçalho
			int left = 0;
			insertHeaderLabel( TxtFactory.Inst.HeaderName, left, nameWidth );
			left+= nameWidth + _innerBorderTable;

			insertHeaderLabel( TxtFactory.Inst.HeaderTime, left, scoreWidth );
			left+= scoreWidth +_innerBorderTable;
			
			insertHeaderLabel( TxtFactory.Inst.HeaderScore, left, scoreWidth );

			
			// Each row is one label height plus a 2 pixel gap, so rows sit 26 pixels apart.
			_lastY+= this._labelHeight+2;
			
			//Registros
			foreach( ScoreRegistration registration in AllHighScores.Instance.Actual.Scores)
			{
				left = 0;
				insertLabel( registration.PlayerName, left, nameWidth );
				left+= nameWidth + _innerBorderTable;

				// TimeSpan.MaxValue is treated as no time and a score of zero as no score; both
				// show as an empty cell.
				if( registration.Time != TimeSpan.MaxValue )
					insertLabel( registration.Time.ToString(), left, scoreWidth );
				else
					insertLabel( "", left, scoreWidth );
				left+= scoreWidth +_innerBorderTable;

				if( registration.Scores != 0 )
					insertLabel( registration.Scores.ToString(), left, scoreWidth );
				else
					insertLabel( "", left, scoreWidth);

				_lastY+= this._labelHeight+2;
			}

			// The panel shrinks or grows to exactly fit the rows just added.
			this._uiTableBackgroundPanel.Height = _lastY;
			this._uiTableBackgroundPanel.ResumeLayout( false );
		}

		private void insertHeaderLabel( string text, int left, int width )
		{
			insertLabel( text, left, width, Color.FromArgb( 115,115,115 ) );
		}

		private void insertLabel( string text, int left, int width )
		{
			insertLabel( text, left, width, Color.FromArgb( 160,160,164 ) );
		}

		private void insertLabel( string text, int left, int width, Color backColor )
		{
			Label label = new Label();			
			// Labels are added to the panel in creation order, which fixes the index of every
			// cell: header at 0 to 2, row n at 3n+3 to 3n+5.
			this._uiTableBackgroundPanel.Controls.Add( label );
			label.BackColor = backColor;
			label.Location = new Point( left, this._lastY );
			label.Name = "label";
			label.TabIndex = 0;
			label.Text = text;
			label.TextAlign = ContentAlignment.MiddleLeft;
			label.Font = FontFactory.Instance.CurrentFont;
			label.Size = new Size( width, this._labelHeight );

			setLebelPrefferedSize( label );
		}

		/// <summary>
		/// Shortens the label text until it fits the label width. The first failed measure appends
		/// "..." and then trims, so "abcd" becomes "abc...", then "ab...", one character per pass.
		/// </summary>
		private void setLebelPrefferedSize( Label label )
		{

			Graphics g = label.CreateGraphics();
			SizeF size;
			bool firstInteration = true;
			while(true)
			{
				// Height is capped at 20 with a wide width, so the measure stays on one line.
				size = g.MeasureString( label.Text , label.Font, new SizeF( HighScoresForm.MAX_LENGTH, 20 ) );
				if( size.Width < label.Width )
				{
					g.Dispose();
					return;
				}
				
				if( firstInteration )
				{
					label.Text+= "...";
					firstInteration = false;
				}
				label.Text = label.Text.Substring(0, label.Text.Length - 4 ) + "...";
			}
			
		}

		/// <summary>
		/// Finds the entry by matching score, name and ticks among the first ten entries; if none
		/// matches, i ends at 10 and nothing is highlighted.
		/// </summary>
		public void SelectScoreRegistration( ScoreRegistration registration )
		{
			int i;
			for( i = 0; i< 10; i++ )
			{
				ScoreRegistration comparing = AllHighScores.Instance.Actual.Scores[ i ];
				if( (comparing.Scores == registration.Scores) && (comparing.PlayerName == registration.PlayerName) && (comparing.Ticks == registration.Ticks ) )
					break;
			}

			if( i < 10 )
			{
				// Header labels take indices 0 to 2, so the entry at i = 0 starts at index 3.
				int registrationFirstLabelIndex = ((i+1)*3);
				this._uiTableBackgroundPanel.Controls[ registrationFirstLabelIndex ].BackColor = Color.FromArgb( 178, 180, 192 );
				this._uiTableBackgroundPanel.Controls[ registrationFirstLabelIndex + 1 ].BackColor = Color.FromArgb( 178, 180, 192 );
				this._uiTableBackgroundPanel.Controls[ registrationFirstLabelIndex + 2 ].BackColor = Color.FromArgb( 178, 180, 192 );
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			Settings.SkinChanged -=new EventHandler(setActualSkin);
			this.KeyUp -= new KeyEventHandler(_KeyUp);
			this._uiCloseButton.KeyUp -= new KeyEventHandler(_KeyUp);
			this._uiCloseButton.Click -= new EventHandler(_uiCloseButton_Click);
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._uiCloseButton = new SudokuButton();
			this._uiTableBackgroundPanel = new System.Windows.Forms.Panel();
			this._uiTitleLabel = new System.Windows.Forms.Label();
			this._uiLevelAndSizeLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _uiCloseButton
			// 
			this._uiCloseButton.BackColor = System.Drawing.Color.Transparent;
			this._uiCloseButton.IsEnabled = true;
			this._uiCloseButton.Location = new System.Drawing.Point(400, 352);
			this._uiCloseButton.Name = "_uiCloseButton";
			this._uiCloseButton.Size = new System.Drawing.Size(88, 25);
			this._uiCloseButton.TabIndex = 1;
			this._uiCloseButton.Click += new System.EventHandler(this._uiCloseButton_Click);
			// 
			// _uiTableBackgroundPanel
			// 
			this._uiTableBackgroundPanel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(191)));
			this._uiTableBackgroundPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._uiTableBackgroundPanel.Location = new System.Drawing.Point(46, 63);
			this._uiTableBackgroundPanel.Name = "_uiTableBackgroundPanel";
			this._uiTableBackgroundPanel.Size = new System.Drawing.Size(408, 273);
			this._uiTableBackgroundPanel.TabIndex = 2;
			// 
			// _uiTitleLabel
			// 
			this._uiTitleLabel.BackColor = System.Drawing.Color.Transparent;
			this._uiTitleLabel.Location = new System.Drawing.Point(154, 8);
			this._uiTitleLabel.Name = "_uiTitleLabel";
			this._uiTitleLabel.Size = new System.Drawing.Size(192, 24);
			this._uiTitleLabel.TabIndex = 3;
			this._uiTitleLabel.Text = "TOP SCORES";
			this._uiTitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _uiLevelAndSizeLabel
			// 
			this._uiLevelAndSizeLabel.BackColor = System.Drawing.Color.Transparent;
			this._uiLevelAndSizeLabel.Location = new System.Drawing.Point(66, 32);
			this._uiLevelAndSizeLabel.Name = "_uiLevelAndSizeLabel";
			this._uiLevelAndSizeLabel.Size = new System.Drawing.Size(368, 24);
			this._uiLevelAndSizeLabel.TabIndex = 3;
			this._uiLevelAndSizeLabel.Text = "Top Scores";
			this._uiLevelAndSizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// HighScoresForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(500, 390);
			this.Controls.Add(this._uiTitleLabel);
			this.Controls.Add(this._uiTableBackgroundPanel);
			this.Controls.Add(this._uiCloseButton);
			this.Controls.Add(this._uiLevelAndSizeLabel);
			this.Name = "HighScoresForm";
			this.Opacity = 0.875;
			this.Text = "HighScoresForm";
			this.ResumeLayout(false);

		}

		#endregion

		private void _uiCloseButton_Click(object sender, System.EventArgs e)
		{
			// Clicks arriving while the form is not showing are ignored.
			if( !this.IsShowing )
				return;
			
			this.CloseSlow();
		}
	}
}
