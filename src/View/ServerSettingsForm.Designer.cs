using System.Windows.Forms;
using System.Drawing;

namespace Sudoku.View
{
    partial class ServerSettingsForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Sudoku.Model.Settings.SkinChanged -= setActualSkin;
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._uiDimensionLabel = new System.Windows.Forms.Label();
            this._uiBigSudokuPictureBox = new System.Windows.Forms.PictureBox();
            this._uiMediumSudokuPictureBox = new System.Windows.Forms.PictureBox();
            this._uiSmallSudokuPictureBox = new System.Windows.Forms.PictureBox();
            this._uiLevelProgresControl = new Sudoku.View.ProgresControl();
            this._uiSuggestionCheckBox = new Sudoku.View.SudokuCheckBox();
            this._uiChecBoxDescriptionLabel = new System.Windows.Forms.Label();
            this._uiCancelSudokuButton = new Sudoku.View.SudokuButton();
            this._uiAcceptSudokuButton = new Sudoku.View.SudokuButton();
            this._uiPlayersLabel = new System.Windows.Forms.Label();
            this._uiPlayer2label = new System.Windows.Forms.Label();
            this._uiPlayer3label = new System.Windows.Forms.Label();
            this._uiPlayer4label = new System.Windows.Forms.Label();
            this._uiPlayer1label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _uiDimensionLabel
            // 
            this._uiDimensionLabel.BackColor = System.Drawing.Color.Transparent;
            this._uiDimensionLabel.Font = new System.Drawing.Font("Impact", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._uiDimensionLabel.Location = new Point(93, 8);
            this._uiDimensionLabel.Name = "_uiDimensionLabel";
            this._uiDimensionLabel.Size = new System.Drawing.Size(115, 24);
            this._uiDimensionLabel.TabIndex = 9;
            this._uiDimensionLabel.Text = "Dimension";
            this._uiDimensionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _uiBigSudokuPictureBox
            // 
            this._uiBigSudokuPictureBox.Location = new Point(202, 40);
            this._uiBigSudokuPictureBox.Name = "_uiBigSudokuPictureBox";
            this._uiBigSudokuPictureBox.Size = new System.Drawing.Size(72, 72);
            this._uiBigSudokuPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._uiBigSudokuPictureBox.TabIndex = 8;
            this._uiBigSudokuPictureBox.TabStop = false;
            this._uiBigSudokuPictureBox.Click += new System.EventHandler(this.selectSize);
            // 
            // _uiMediumSudokuPictureBox
            // 
            this._uiMediumSudokuPictureBox.Location = new Point(114, 40);
            this._uiMediumSudokuPictureBox.Name = "_uiMediumSudokuPictureBox";
            this._uiMediumSudokuPictureBox.Size = new System.Drawing.Size(72, 72);
            this._uiMediumSudokuPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._uiMediumSudokuPictureBox.TabIndex = 7;
            this._uiMediumSudokuPictureBox.TabStop = false;
            this._uiMediumSudokuPictureBox.Click += new System.EventHandler(this.selectSize);
            // 
            // _uiSmallSudokuPictureBox
            // 
            this._uiSmallSudokuPictureBox.Location = new Point(26, 40);
            this._uiSmallSudokuPictureBox.Name = "_uiSmallSudokuPictureBox";
            this._uiSmallSudokuPictureBox.Size = new System.Drawing.Size(72, 72);
            this._uiSmallSudokuPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._uiSmallSudokuPictureBox.TabIndex = 6;
            this._uiSmallSudokuPictureBox.TabStop = false;
            this._uiSmallSudokuPictureBox.Click += new System.EventHandler(this.selectSize);
            // 
            // _uiLevelProgresControl
            // 
            this._uiLevelProgresControl.ActualValue = 1;
            this._uiLevelProgresControl.BackColor = System.Drawing.Color.Transparent;
            this._uiLevelProgresControl.Location = new Point(57, 128);
            this._uiLevelProgresControl.MaxValue = 100;
            this._uiLevelProgresControl.MinValue = 1;
            this._uiLevelProgresControl.Name = "_uiLevelProgresControl";
            this._uiLevelProgresControl.Size = new System.Drawing.Size(186, 60);
            this._uiLevelProgresControl.TabIndex = 12;
            this._uiLevelProgresControl.Title = "Level:";
            // 
            // _uiSuggestionCheckBox
            // 
            this._uiSuggestionCheckBox.BackColor = System.Drawing.Color.Transparent;
            this._uiSuggestionCheckBox.Checked = false;
            this._uiSuggestionCheckBox.Location = new Point(24, 211);
            this._uiSuggestionCheckBox.Name = "_uiSuggestionCheckBox";
            this._uiSuggestionCheckBox.Readonly = false;
            this._uiSuggestionCheckBox.Size = new System.Drawing.Size(22, 19);
            this._uiSuggestionCheckBox.TabIndex = 15;
            // 
            // _uiChecBoxDescriptionLabel
            // 
            this._uiChecBoxDescriptionLabel.BackColor = System.Drawing.Color.Transparent;
            this._uiChecBoxDescriptionLabel.Location = new Point(64, 208);
            this._uiChecBoxDescriptionLabel.Name = "_uiChecBoxDescriptionLabel";
            this._uiChecBoxDescriptionLabel.Size = new System.Drawing.Size(208, 24);
            this._uiChecBoxDescriptionLabel.TabIndex = 14;
            this._uiChecBoxDescriptionLabel.Text = "Enable suggest move";
            this._uiChecBoxDescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _uiCancelSudokuButton
            // 
            this._uiCancelSudokuButton.BackColor = System.Drawing.Color.Transparent;
            this._uiCancelSudokuButton.IsEnabled = true;
            this._uiCancelSudokuButton.Location = new Point(176, 432);
            this._uiCancelSudokuButton.Name = "_uiCancelSudokuButton";
            this._uiCancelSudokuButton.Size = new System.Drawing.Size(104, 24);
            this._uiCancelSudokuButton.TabIndex = 17;
            this._uiCancelSudokuButton.Click += new System.EventHandler(this._uiCancelSudokuButton_Click);
            // 
            // _uiAcceptSudokuButton
            // 
            this._uiAcceptSudokuButton.BackColor = System.Drawing.Color.Transparent;
            this._uiAcceptSudokuButton.IsEnabled = true;
            this._uiAcceptSudokuButton.Location = new Point(24, 432);
            this._uiAcceptSudokuButton.Name = "_uiAcceptSudokuButton";
            this._uiAcceptSudokuButton.Size = new System.Drawing.Size(104, 24);
            this._uiAcceptSudokuButton.TabIndex = 16;
            this._uiAcceptSudokuButton.Click += new System.EventHandler(this._uiAcceptSudokuButton_Click);
            // 
            // _uiPlayersLabel
            // 
            this._uiPlayersLabel.Location = new Point(16, 256);
            this._uiPlayersLabel.Name = "_uiPlayersLabel";
            this._uiPlayersLabel.TabIndex = 0;
            this._uiPlayersLabel.Text = "Players";
            // 
            // _uiPlayer2label
            // 
            this._uiPlayer2label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._uiPlayer2label.Location = new Point(32, 318);
            this._uiPlayer2label.Name = "_uiPlayer2label";
            this._uiPlayer2label.Size = new System.Drawing.Size(240, 23);
            this._uiPlayer2label.TabIndex = 0;
            this._uiPlayer2label.Text = "[empty]";
            this._uiPlayer2label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _uiPlayer3label
            // 
            this._uiPlayer3label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._uiPlayer3label.Location = new Point(32, 350);
            this._uiPlayer3label.Name = "_uiPlayer3label";
            this._uiPlayer3label.Size = new System.Drawing.Size(240, 23);
            this._uiPlayer3label.TabIndex = 0;
            this._uiPlayer3label.Text = "[empty]";
            this._uiPlayer3label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _uiPlayer4label
            // 
            this._uiPlayer4label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._uiPlayer4label.Location = new Point(32, 382);
            this._uiPlayer4label.Name = "_uiPlayer4label";
            this._uiPlayer4label.Size = new System.Drawing.Size(240, 23);
            this._uiPlayer4label.TabIndex = 0;
            this._uiPlayer4label.Text = "[empty]";
            this._uiPlayer4label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _uiPlayer1label
            // 
            this._uiPlayer1label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._uiPlayer1label.Location = new Point(32, 286);
            this._uiPlayer1label.Name = "_uiPlayer1label";
            this._uiPlayer1label.Size = new System.Drawing.Size(240, 23);
            this._uiPlayer1label.TabIndex = 0;
            this._uiPlayer1label.Text = "[empty]";
            this._uiPlayer1label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ServerSettingsForm
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._uiCancelSudokuButton);
            this.Controls.Add(this._uiAcceptSudokuButton);
            this.Controls.Add(this._uiSuggestionCheckBox);
            this.Controls.Add(this._uiChecBoxDescriptionLabel);
            this.Controls.Add(this._uiLevelProgresControl);
            this.Controls.Add(this._uiDimensionLabel);
            this.Controls.Add(this._uiBigSudokuPictureBox);
            this.Controls.Add(this._uiMediumSudokuPictureBox);
            this.Controls.Add(this._uiSmallSudokuPictureBox);
            this.Controls.Add(this._uiPlayersLabel);
            this.Controls.Add(this._uiPlayer2label);
            this.Controls.Add(this._uiPlayer3label);
            this.Controls.Add(this._uiPlayer4label);
            this.Controls.Add(this._uiPlayer1label);
            this.Name = "ServerSettingsForm";
            this.Size = new System.Drawing.Size(300, 472);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label _uiDimensionLabel;
        private System.Windows.Forms.PictureBox _uiBigSudokuPictureBox;
        private System.Windows.Forms.PictureBox _uiMediumSudokuPictureBox;
        private System.Windows.Forms.PictureBox _uiSmallSudokuPictureBox;
        private ProgresControl _uiLevelProgresControl;
        private SudokuCheckBox _uiSuggestionCheckBox;
        private System.Windows.Forms.Label _uiChecBoxDescriptionLabel;
        private SudokuButton _uiCancelSudokuButton;
        private SudokuButton _uiAcceptSudokuButton;
        private Label _uiPlayersLabel;
        private Label _uiPlayer2label;
        private Label _uiPlayer3label;
        private Label _uiPlayer4label;
        private Label _uiPlayer1label;

    }
}
