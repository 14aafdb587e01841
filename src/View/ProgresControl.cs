/*
 * Implements a horizontal slider whose small handle panel moves between pixel positions 10 and 164
 * and maps linearly onto an integer range from MinValue to MaxValue. While the left button is
 * held, mouse moves shift the handle and the label previews the value. Releasing the button
 * commits the value through ActualValue, which clamps it, snaps the handle to the value's exact
 * position and raises ValueChanged. Skin changes swap the background and handle images.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using static Sudoku.Model.Utils;

namespace Sudoku.View
{
    public class ProgresControl : UserControl
    {
        private string _title = "Position: ";
        private int _minValue = 1;
        private int _maxValue = 100;

        public ProgresControl()
        {
            InitializeComponent();
            // Needed before BackColor can be set to Transparent in the Load handler, because
            // WinForms rejects a transparent back color without this style.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // This is a static event, so Dispose must remove the handler or the event keeps the
            // control reachable.
            Model.Settings.SkinChanged += new EventHandler(SetActualSkin);
            _uiTextLabel.ForeColorChanged += new EventHandler(_uiTextLabel_ForeColorChanged);
            this.Load += new EventHandler(ProgresControl_Load);
            _uiHandlePanel.KeyDown += new KeyEventHandler(_uiHandlePanel_KeyDown);
        }

        void ProgresControl_Load(object sender, EventArgs e)
        {
            BackColor = Color.Transparent;
        }

        public void SetActualSkin(object sender, EventArgs e)
        {
            BackgroundImage = BitmapLoader.BitmapFactory.Instance.ProgressBackground;
            _uiHandlePanel.BackgroundImage = BitmapLoader.BitmapFactory.Instance.ProgressHandle;
        }

        void _uiTextLabel_ForeColorChanged(object sender, EventArgs e)
        {
            // Under the Japan skin the label is forced back to black whenever its fore color
            // changes; assigning the same color raises no further event, so this does not loop.
            if (Model.Utils.Settings.Skin == BitmapLoader.SkinEnum.Japan)
            {
                _uiTextLabel.ForeColor = Color.Black;
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Removing a new delegate works because it is equal to the one added in the
            // constructor, with the same instance and method.
            Model.Settings.SkinChanged -= new EventHandler(SetActualSkin);
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._uiHandlePanel = new System.Windows.Forms.Panel();
            this._uiTextLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _uiHandlePanel
            // 
            this._uiHandlePanel.Location = new System.Drawing.Point(10, 34);
            this._uiHandlePanel.Name = "_uiHandlePanel";
            this._uiHandlePanel.Size = new System.Drawing.Size(11, 18);
            this._uiHandlePanel.TabIndex = 0;
            this._uiHandlePanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this._uiHandlePanel_MouseUp);
            this._uiHandlePanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this._uiHandlePanel_MouseMove);
            this._uiHandlePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this._uiHandlePanel_MouseDown);
            // 
            // _uiTextLabel
            // 
            this._uiTextLabel.BackColor = System.Drawing.Color.Transparent;
            this._uiTextLabel.Font = new System.Drawing.Font("Impact", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._uiTextLabel.Location = new System.Drawing.Point(14, 7);
            this._uiTextLabel.Name = "_uiTextLabel";
            this._uiTextLabel.Size = new System.Drawing.Size(159, 24);
            this._uiTextLabel.TabIndex = 1;
            this._uiTextLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ProgresControl
            // 
            this.Controls.Add(this._uiTextLabel);
            this.Controls.Add(this._uiHandlePanel);
            this.Name = "ProgresControl";
            this.Size = new System.Drawing.Size(186, 60);
            this.ResumeLayout(false);

        }
        #endregion

        [Browsable(false)]
        public int ActualValue
        {
            get { return _actualValue; }
            set
            {
                // Clamps into MinValue..MaxValue, so with the default bounds an input of 150 is
                // stored as 100.
                _actualValue = value;
                if (_actualValue > _maxValue)
                {
                    _actualValue = _maxValue;
                }
                if (_actualValue < _minValue)
                {
                    _actualValue = _minValue;
                }
                // With the defaults, step is 154/99, about 1.556, so value 50 gives 10 + 1.556 *
                // 49 = 86.2, truncated to a Left of 86.
                _uiHandlePanel.Left = (int)(_minX + step * (_actualValue - _minValue));
                _uiTextLabel.Text = _title + _actualValue;
                // Fires on every assignment, even when the value is unchanged, and passes null
                // event args.
                if (ValueChanged != null)
                    ValueChanged(this, null);
            }
        }

        public event EventHandler ValueChanged;

        private Panel _uiHandlePanel;

        private int _actualValue;

        private double step
        {
            // Pixels per unit: the handle's travel width divided by the span of the value range.
            get { return (_maxX - _minX) / (double)(_maxValue - _minValue); }
        }

        [Browsable(true)]
        public int MinValue
        {
            get { return _minValue; }
            // The bounds are only stored; the handle and label keep their places until ActualValue
            // is next assigned.
            set { _minValue = value; }
        }

        [Browsable(true)]
        public int MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }

        [Browsable(true)]
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        private int _minX = 10;
        private int _maxX = 164;
        private int _mouseX;
        private bool _isHolded = false;
        private Label _uiTextLabel;
        /// <summary>
        /// Last value previewed while dragging; it is reset on each press so that the first move
        /// rewrites the label.
        /// </summary>
        private int _lastPropably = -100;

        private void _uiHandlePanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _isHolded = true;
                // Mouse coordinates are relative to the handle, so this is the grab point inside
                // it that later moves are measured against.
                _mouseX = e.X;
                _lastPropably = -100;
            }
        }

        private void _uiHandlePanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _isHolded)
            {
                // Because the handle follows the cursor, e.X minus the grab point is the distance
                // moved since the last event, and the result is clamped to the travel limits.
                int newPos = e.X - _mouseX;
                if (_uiHandlePanel.Left + newPos < _minX)
                {
                    _uiHandlePanel.Left = _minX;
                }
                else if (_uiHandlePanel.Left + newPos > _maxX)
                {
                    _uiHandlePanel.Left = _maxX;
                }
                else
                {
                    _uiHandlePanel.Left += newPos;
                }
                // Only the label previews the value here; ActualValue and ValueChanged wait for
                // the release.
                setPropablyValue(_uiHandlePanel.Left);
            }
        }

        private void _uiHandlePanel_MouseUp(object sender, MouseEventArgs e)
        {
            _isHolded = false;
            // Commits the dropped position, and ActualValue then snaps the handle from its dragged
            // pixel to the pixel of the whole value.
            setActualValue(_uiHandlePanel.Left);
        }

        private void setPropablyValue(int Xposition)
        {           
            // Inverts the ActualValue placement and truncates: with the defaults, Left 87 gives 77
            // / 1.556 = 49.5, plus 1 is 50.5, shown as 50.
            int value = (int)((Xposition - _minX) / step + _minValue);
            if (value != _lastPropably)
            {
                _uiTextLabel.Text = _title + value;
                _lastPropably = value;
            }
        }

        private void setActualValue(int Xposition)
        {
            int value = (int)((Xposition - _minX) / step + _minValue);
            ActualValue = value;
        }

        void _uiHandlePanel_KeyDown(object sender, KeyEventArgs e)
        {
            this.OnKeyDown(e);
        }
    }
}
