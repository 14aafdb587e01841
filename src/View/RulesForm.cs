/*
 * Shows the rules text in a skinned dialog that holds only that text and a close button. The skin
 * is applied once at construction and again on each SkinChanged, and Dispose detaches that static
 * subscription.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Sudoku.BitmapLoader;
using static Sudoku.Model.Utils;

namespace Sudoku.View
{
    /// <summary>
    /// Dialog showing the game rules.
    /// </summary>
    public class RulesForm : BaseForm
    {
        private SudokuButton _uiCloseButton;
        private System.Windows.Forms.Label _uiTextLabel;
        /// <summary>
        /// Read once when the form is created; the constructor then copies it into the label.
        /// </summary>
        private string _ruleTxt = TxtFactory.Inst.RulesDescription;

        public RulesForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this._uiCloseButton.Text = TxtFactory.Inst.CloseButtonName;
            // Applies the current skin immediately, because the subscription below only reacts to
            // later changes.
            setActualSkin(this, null);
            Model.Settings.SkinChanged += new EventHandler(setActualSkin);
            this._uiTextLabel.Text = _ruleTxt;
            this._uiCloseButton.KeyUp += new KeyEventHandler(_KeyUp);
            this.Size = new Size(500, 390);
        }

        private void setActualSkin(object sender, EventArgs e)
        {
            this.BackgroundImage = BitmapFactory.Instance.Window;
            FontFactory.Instance.SetFontOnControl(this);
        }

        /// <summary>
        /// Vyčistí všechny použité prostředky.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Detaches the static subscription so that Settings does not keep the closed form
            // alive.
            Model.Settings.SkinChanged -= new EventHandler(setActualSkin);
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private void InitializeComponent()
        {
            this._uiCloseButton = new SudokuButton();
            this._uiTextLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _uiCloseButton
            // 
            this._uiCloseButton.BackColor = System.Drawing.Color.Transparent;
            this._uiCloseButton.Location = new System.Drawing.Point(408, 352);
            this._uiCloseButton.Name = "_uiCloseButton";
            this._uiCloseButton.Size = new System.Drawing.Size(80, 25);
            this._uiCloseButton.TabIndex = 0;
            this._uiCloseButton.Click += new System.EventHandler(this._uiCloseButton_Click);
            // 
            // _uiTextLabel
            // 
            this._uiTextLabel.BackColor = System.Drawing.Color.Transparent;
            this._uiTextLabel.Location = new System.Drawing.Point(23, 18);
            this._uiTextLabel.Name = "_uiTextLabel";
            this._uiTextLabel.Size = new System.Drawing.Size(465, 318);
            this._uiTextLabel.TabIndex = 1;
            // 
            // RulesForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(500, 390);
            this.Controls.Add(this._uiTextLabel);
            this.Controls.Add(this._uiCloseButton);
            this.Name = "RulesForm";
            this.Opacity = 0.8750000000000002D;
            this.ResumeLayout(false);
        }

        #region BaseForm methods

        private void _uiCloseButton_Click(object sender, EventArgs e)
        {
            // Ignores clicks unless IsShowing is true, then closes through CloseSlow rather than
            // Close.
            if (!IsShowing) return;            
            this.CloseSlow();
        }
        #endregion
    }
}
