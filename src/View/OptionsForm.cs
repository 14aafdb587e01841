/*
 * Options dialog that builds its controls in code, loads the current Settings into them and writes
 * them back on accept. Clicking a size picture sets the level range and repaints the pictures so
 * the chosen one gets a frame. Accept records in RestartGame whether size or level changed, for
 * the caller to read after the form closes. It restarts the music only when the skin changed,
 * passes the suggestion setting to the running game and saves the profiles. The form listens to
 * the static SkinChanged event and removes that handler in Dispose.
 */
namespace Sudoku.View
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Sudoku.BitmapLoader;
	using Sudoku.Model;

	/// <summary>
	/// Opcje gry: wymiar, poziom, głośność, skórka i podpowiadanie ruchów
	/// </summary>
	public class OptionsForm : BaseForm
	{
		private Label _uiDimensionLabel;
		private PictureBox[] _uiSudokuPictureBoxes;
		private ProgresControl _uiLevelProgresControl;
		private ProgresControl _uiVolumeProgresControl;
		private Label _uiSceneryLabel;
		private RadioButton[] _uiSkinRadioButtons;
		private SudokuCheckBox _uiSuggestionCheckBox;
		private Label _uiChecBoxDescriptionLabel;
		private SudokuButton _uiAcceptButton;
		private SudokuButton _uiCancelButton;
		/// <summary>
		/// Najwyższy poziom dla wymiaru 2, 3 i 4
		/// </summary>
		private static readonly int[] _MAX_LEVEL = { 0, 0, 3, 7, 14 };
		private int _size;
		private bool _restartGame = false;

		public OptionsForm()
		{
			InitializeComponent();
			_uiDimensionLabel.Text = TxtFactory.Inst.Dimenision;
			_uiLevelProgresControl.Title = TxtFactory.Inst.LevelOnProgress + ": ";
			_uiVolumeProgresControl.Title = TxtFactory.Inst.VolumeOnProgress + ": ";
			_uiSceneryLabel.Text = TxtFactory.Inst.Scenery;
			_uiChecBoxDescriptionLabel.Text = TxtFactory.Inst.EnableSuggestMove;
			_uiAcceptButton.Text = TxtFactory.Inst.AcceptButtonName;
			_uiCancelButton.Text = TxtFactory.Inst.CancelButtonName;

			Settings settings = Utils.Settings;
			selectSize(settings.Size);
			_uiLevelProgresControl.ActualValue = settings.Level;
			_uiVolumeProgresControl.ActualValue = settings.SoundVolume;
			// The radio buttons are stored by the skin enum's integer value, which lets the saved
			// setting pick its button directly.
			_uiSkinRadioButtons[(int)settings.Skin].Checked = true;
			_uiSuggestionCheckBox.Checked = settings.SuggestMoveEnabled;

			Settings.SkinChanged += new EventHandler(setActualSkin);
			setActualSkin(this, null);
			_uiAcceptButton.KeyUp += new KeyEventHandler(_KeyUp);
			_uiCancelButton.KeyUp += new KeyEventHandler(_KeyUp);
		}

		private void setActualSkin(object sender, EventArgs e)
		{
			this.BackgroundImage = BitmapFactory.Instance.Window;
			FontFactory.Instance.SetFontOnControl(this);
			_uiLevelProgresControl.SetActualSkin(this, null);
			_uiVolumeProgresControl.SetActualSkin(this, null);
			_uiSudokuPictureBoxes[0].Image = BitmapFactory.Instance.SmallSudoku;
			_uiSudokuPictureBoxes[1].Image = BitmapFactory.Instance.MediumSudoku;
			_uiSudokuPictureBoxes[2].Image = BitmapFactory.Instance.BigSudoku;
		}

		protected override void Dispose(bool disposing)
		{
			// A new delegate for the same target and method equals the one added in the
			// constructor. This line therefore removes it, and the static event no longer holds
			// the form.
			Settings.SkinChanged -= new EventHandler(setActualSkin);
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this._uiDimensionLabel = new Label();
			this._uiLevelProgresControl = new ProgresControl();
			this._uiVolumeProgresControl = new ProgresControl();
			this._uiSceneryLabel = new Label();
			this._uiSuggestionCheckBox = new SudokuCheckBox();
			this._uiChecBoxDescriptionLabel = new Label();
			this._uiAcceptButton = new SudokuButton();
			this._uiCancelButton = new SudokuButton();
			this.SuspendLayout();

			this._uiDimensionLabel.BackColor = Color.Transparent;
			this._uiDimensionLabel.Location = new Point(24, 16);
			this._uiDimensionLabel.Size = new Size(264, 24);
			this._uiDimensionLabel.TextAlign = ContentAlignment.MiddleCenter;
			this.Controls.Add(this._uiDimensionLabel);

			this._uiSudokuPictureBoxes = new PictureBox[3];
			for (int i = 0; i < 3; i++)
			{
				PictureBox pictureBox = new PictureBox();
				pictureBox.Location = new Point(24 + i * 96, 44);
				pictureBox.Size = new Size(72, 72);
				pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
				pictureBox.Tag = i + 2;
				pictureBox.Click += new EventHandler(_pictureBox_Click);
				pictureBox.Paint += new PaintEventHandler(_pictureBox_Paint);
				this._uiSudokuPictureBoxes[i] = pictureBox;
				this.Controls.Add(pictureBox);
			}

			this._uiLevelProgresControl.BackColor = Color.Transparent;
			this._uiLevelProgresControl.Location = new Point(64, 128);
			this._uiLevelProgresControl.MinValue = 1;
			this.Controls.Add(this._uiLevelProgresControl);

			this._uiVolumeProgresControl.BackColor = Color.Transparent;
			this._uiVolumeProgresControl.Location = new Point(64, 200);
			this._uiVolumeProgresControl.MinValue = 0;
			this._uiVolumeProgresControl.MaxValue = 100;
			this.Controls.Add(this._uiVolumeProgresControl);

			this._uiSceneryLabel.BackColor = Color.Transparent;
			this._uiSceneryLabel.Location = new Point(320, 16);
			this._uiSceneryLabel.Size = new Size(160, 24);
			this.Controls.Add(this._uiSceneryLabel);

			this._uiSkinRadioButtons = new RadioButton[3];
			foreach (SkinEnum skin in Enum.GetValues(typeof(SkinEnum)))
			{
				RadioButton radioButton = new RadioButton();
				radioButton.BackColor = Color.Transparent;
				radioButton.Location = new Point(320, 44 + (int)skin * 28);
				radioButton.Size = new Size(160, 24);
				radioButton.Text = skin.ToString();
				radioButton.Tag = skin;
				this._uiSkinRadioButtons[(int)skin] = radioButton;
				this.Controls.Add(radioButton);
			}

			this._uiSuggestionCheckBox.BackColor = Color.Transparent;
			this._uiSuggestionCheckBox.Location = new Point(24, 283);
			this.Controls.Add(this._uiSuggestionCheckBox);

			this._uiChecBoxDescriptionLabel.BackColor = Color.Transparent;
			this._uiChecBoxDescriptionLabel.Location = new Point(56, 280);
			this._uiChecBoxDescriptionLabel.Size = new Size(300, 24);
			this._uiChecBoxDescriptionLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.Controls.Add(this._uiChecBoxDescriptionLabel);

			this._uiAcceptButton.BackColor = Color.Transparent;
			this._uiAcceptButton.Location = new Point(288, 352);
			this._uiAcceptButton.Size = new Size(96, 25);
			this._uiAcceptButton.Click += new EventHandler(_uiAcceptButton_Click);
			this.Controls.Add(this._uiAcceptButton);

			this._uiCancelButton.BackColor = Color.Transparent;
			this._uiCancelButton.Location = new Point(392, 352);
			this._uiCancelButton.Size = new Size(96, 25);
			this._uiCancelButton.Click += new EventHandler(_uiCancelButton_Click);
			this.Controls.Add(this._uiCancelButton);

			this.ClientSize = new Size(500, 390);
			this.Name = "OptionsForm";
			this.Opacity = 0.875;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Wybiera wymiar gry i dopasowuje zakres poziomu: 1-3, 1-7 lub 1-14
		/// </summary>
		private void selectSize(int size)
		{
			_size = size;
			// The picture box tags are 2, 3 and 4, so the size comes straight from a tag; for size
			// 4 the level bar runs up to 14.
			_uiLevelProgresControl.MaxValue = _MAX_LEVEL[size];
			_uiLevelProgresControl.ActualValue = _uiLevelProgresControl.ActualValue;
			foreach (PictureBox pictureBox in _uiSudokuPictureBoxes)
				pictureBox.Refresh();
		}

		private void _pictureBox_Click(object sender, EventArgs e)
		{
			selectSize((int)((PictureBox)sender).Tag);
		}

		private void _pictureBox_Paint(object sender, PaintEventArgs e)
		{
			// Only the box whose tag matches the selected size gets the 4-pixel frame, which is
			// why selectSize refreshes all three boxes.
			if ((int)((PictureBox)sender).Tag == _size)
				using (Pen pen = new Pen(FontFactory.Instance.FontColor, 4))
					e.Graphics.DrawRectangle(pen, 2, 2, 68, 68);
		}

		private void _uiAcceptButton_Click(object sender, EventArgs e)
		{
			if (!this.IsShowing)
				return;

			Settings settings = Utils.Settings;
			// This must be computed before the settings are overwritten. For example, changing
			// level 5 to 6 at size 3 sets it to true.
			_restartGame = settings.Size != _size || settings.Level != _uiLevelProgresControl.ActualValue;
			settings.Size = _size;
			settings.Level = _uiLevelProgresControl.ActualValue;
			settings.SuggestMoveEnabled = _uiSuggestionCheckBox.Checked;
			settings.SoundVolume = _uiVolumeProgresControl.ActualValue;
			foreach (RadioButton radioButton in _uiSkinRadioButtons)
			{
				// Music is stopped and restarted only when the checked skin differs from the
				// stored one, so accepting without a skin change leaves the music playing.
				if (radioButton.Checked && settings.Skin != (SkinEnum)radioButton.Tag)
				{
					settings.Skin = (SkinEnum)radioButton.Tag;
					SoundsFactory.Instance.StopPlaying();
					SoundsFactory.Instance.PlayProperMusic();
				}
			}
			SoundPlayer.Volume = settings.SoundVolume;
			Utils.MainForm.Sudoku.SuggestMoveEnabled = settings.SuggestMoveEnabled;
			ProfilesContainer.Instance.Save();
			this.CloseSlow();
		}

		private void _uiCancelButton_Click(object sender, EventArgs e)
		{
			if (!this.IsShowing)
				return;

			this.CloseSlow();
		}

		public bool RestartGame
		{
			get { return _restartGame; }
		}
	}
}
