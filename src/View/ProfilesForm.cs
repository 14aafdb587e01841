/*
 * Lists the player profiles held by ProfilesContainer as rows in a scrolling panel and lets the
 * user add, rename, delete and choose them. Each row is a label whose Tag is its Profile, plus a
 * read-only check box whose Tag is that label; the box is ticked only for the current profile.
 * Clicking a label selects it, and the selection setter enables or disables the edit, delete and
 * choose buttons. Renaming overlays a text box whose text is copied back into the label, and names
 * reach the profiles only when Close saves them all.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Sudoku.Model;
using Sudoku.BitmapLoader;

using Timer = System.Timers.Timer;

namespace Sudoku.View
{
  public class ProfilesForm : BaseForm
  {
    private Panel panel;

    private SudokuButton _uiNewButton;
    private SudokuButton _uiEditButton;
    private SudokuButton _uiDeleteButton;
    private SudokuButton _uiChooseButton;
    private SudokuButton _uiCloseButton;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Top of the next row in panel content coordinates. Each row adds the label height 26 plus the
    /// gap 5, so after three rows it is 1 + 3 × 31 = 94.
    /// </summary>
    private int _lastY = 1;

    private int _spaceBetween = 5;

    private Label __selected;

    private TextBox _edited;

    private Label _uiTitleLabel;

    public ProfilesForm()
    {
      InitializeComponent();

      // Starts the scroll area at the panel's own size; addProfile and removeProfile later set it
      // from _lastY.
      panel.AutoScrollMinSize = new Size(panel.Width, panel.Height);
      panel.AutoScroll = true;

      _uiNewButton.Text = TxtFactory.Inst.NewButtonName;
      _uiEditButton.Text = TxtFactory.Inst.EditButtonName;
      _uiDeleteButton.Text = TxtFactory.Inst.DeleteButtonName;
      _uiChooseButton.Text = TxtFactory.Inst.ChooseButtonName;
      _uiCloseButton.Text = TxtFactory.Inst.CloseButtonName;
      _uiTitleLabel.Text = TxtFactory.Inst.ProfilesTitle;

      Settings.SkinChanged += new EventHandler(setActualSkin);
      setActualSkin(this, null);

      setProfiles();

      _uiNewButton.KeyUp += new KeyEventHandler(_KeyUp);
      _uiEditButton.KeyUp += new KeyEventHandler(_KeyUp);
      _uiChooseButton.KeyUp += new KeyEventHandler(_KeyUp);
      _uiCloseButton.KeyUp += new KeyEventHandler(_KeyUp);

      this.Size = new Size(500, 390);
    }

    private void setActualSkin(object sender, EventArgs e)
    {
      this.BackgroundImage = BitmapFactory.Instance.Window;
      FontFactory.Instance.SetFontOnControl(this);
    }

    public void setProfiles()
    {
      foreach (Profile profile in ProfilesContainer.Instance.Profiles)
      {
        addProfile(profile);
      }
      setSelected(ProfilesContainer.Instance.CurrentID);
      setLoadedProfile();
    }

    private void setLoadedProfile()
    {
      foreach (Control control in panel.Controls)
      {
        if (control is SudokuCheckBox)
        {
          // Follows the check box's Tag to its label and the label's Tag to its profile to decide
          // the tick.
          if (((Profile)((Label)((SudokuCheckBox)control).Tag).Tag).Id == ProfilesContainer.Instance.CurrentID)
          {
            ((SudokuCheckBox)control).Checked = true;
          }
          else
          {
            ((SudokuCheckBox)control).Checked = false;
          }
        }
      }
    }

    public Label addProfile(Profile profile)
    {
      Label profileLabel = new Label();
      panel.Controls.Add(profileLabel);
      profileLabel.BackColor = Color.Gray;
      profileLabel.ForeColor = FontFactory.Instance.FontColor;
      profileLabel.BorderStyle = BorderStyle.FixedSingle;
      // AutoScrollPosition.Y is zero or negative when scrolled, so adding it turns the content
      // position into a display position. For example, with _lastY at 94 and the panel scrolled
      // down 40, the row appears at 54.
      profileLabel.Location = new Point(0, _lastY + panel.AutoScrollPosition.Y);
      profileLabel.Name = "profileLabel";
      profileLabel.Size = new Size(panel.Width - 42, 26);
      profileLabel.Font = FontFactory.Instance.CurrentFont;
      profileLabel.TabIndex = 0;
      profileLabel.Text = profile.Name;
      profileLabel.Tag = profile;
      profileLabel.TextAlign = ContentAlignment.MiddleCenter;
      profileLabel.Click += new EventHandler(profileLabel_Click);

      SudokuCheckBox checkBox = new SudokuCheckBox();
      panel.Controls.Add(checkBox);
      checkBox.BackColor = Color.Transparent;
      checkBox.Checked = false;
      // The box sits just right of the label and 2 pixels lower; removeProfile relies on this
      // offset.
      checkBox.Location = new Point(profileLabel.Width + 2, _lastY + 2 + panel.AutoScrollPosition.Y);
      checkBox.Name = "CheckBox";
      checkBox.Size = new Size(22, 19);
      checkBox.TabIndex = 13;
      checkBox.Tag = profileLabel;
      checkBox.Readonly = true;
      checkBox.KeyUp += new KeyEventHandler(_KeyUp);

      _lastY = _lastY + profileLabel.Size.Height + _spaceBetween;
      panel.AutoScrollMinSize = new Size(this.Width - 100, _lastY);

      return profileLabel;
    }

    private void profileLabel_Click(object sender, EventArgs e)
    {
      if (_selected != (Label)sender)
      {
        // Editing must end before the selection changes, because endEditing writes the text into
        // the currently selected label.
        if (_edited != null)
        {
          endEditing();
        }
        setSelected((Label)sender);
      }
    }

    private Label _selected
    {
      get
      {
        return __selected;
      }
      // Every assignment, including null, also updates the enabled state of the choose, delete and
      // edit buttons.
      set
      {
        __selected = value;
        bool b = _selected == null;
        _uiChooseButton.IsEnabled = !b;
        _uiDeleteButton.IsEnabled = !b;
        _uiEditButton.IsEnabled = !b;
      }
    }

    private void setSelected(Label label)
    {
      _selected = label;

      for (int i = 0; i < panel.Controls.Count; i++)
      {
        Label temp = panel.Controls[i] as Label;
        if (temp != null)
        {
          // Resets every label to plain gray before the selected one is highlighted; other
          // controls in the panel are skipped.
          temp.BackColor = Color.FromArgb(128, 128, 128);
        }
      }
      _selected.BackColor = Color.FromArgb(153, 156, 161);
    }

    /// <summary>
    /// Selects the label whose profile has the given id; if none matches, the selection is left
    /// unchanged.
    /// </summary>
    private void setSelected(Guid id)
    {
      for (int i = 0; i < panel.Controls.Count; i++)
      {
        if (panel.Controls[i] is Label)
        {
          Label label = (Label)panel.Controls[i];
          if (((Profile)label.Tag).Id == id)
          {
            setSelected(label);
            return;
          }
        }
      }
    }

    private void _uiNewButton_Click(object sender, EventArgs e)
    {
      if (!this.IsShowing) return;

      endEditing();
      addNewProfile();
    }

    private void _uiEditButton_Click(object sender, EventArgs e)
    {
      if (!this.IsShowing) return;

      endEditing();
      editSelected();

    }

    private void _uiDeleteButton_Click(object sender, EventArgs e)
    {
      if (!this.IsShowing) return;

      if (_selected == null) return;
      endEditing();
      removeProfile();

    }

    private void _uiChooseButton_Click(object sender, EventArgs e)
    {

      if (!this.IsShowing) return;

      endEditing();
      chooseProfile();

    }

    private void _uiCloseButton_Click(object sender, EventArgs e)
    {
      if (!this.IsShowing) return;

      endEditing();
      saveAll();

      this.CloseSlow();

    }

    private void addNewProfile()
    {
      // The new profile is stored, shown as a row, selected and opened for renaming in that order,
      // since editSelected works on the current selection.
      Profile profile = new Profile();
      ProfilesContainer.Instance.AddProfile(profile);
      addProfile(profile);
      setSelected(profile.Id);
      editSelected();
    }

    private void chooseProfile()
    {
      if (MessageForm.ShowFadeDialog(TxtFactory.Inst.LoadProfileQuestion) == DialogResult.Yes)
      {
        Profile profile = (Profile)_selected.Tag;
        // After confirmation, the chosen profile becomes current and its settings replace the
        // active ones. Music is then restarted at its volume, and the close handler saves names
        // and closes the form.
        ProfilesContainer.Instance.CurrentID = profile.Id;
        Utils.Settings = profile.Settings;
        SoundsFactory.Instance.StopPlaying();
        SoundPlayer.Volume = Utils.Settings.SoundVolume;
        SoundsFactory.Instance.PlayProperMusic();
        _uiCloseButton_Click(this, null);
      }
    }

    public void removeProfile()
    {
      // The current profile cannot be deleted; the user is told and nothing changes.
      if (((Profile)_selected.Tag).Id == ProfilesContainer.Instance.CurrentID)
      {
        MessageForm.ShowFadeDialog(TxtFactory.Inst.CantDeleteProfile, true);
        return;
      }
      panel.SuspendLayout();
      if (MessageForm.ShowFadeDialog(TxtFactory.Inst.AreYouSure) == DialogResult.Yes)
      {

        Control control = null;
        foreach (Control c in panel.Controls)
        {
          // Moves every control below the selected row up by one row height plus the gap. The
          // 4-pixel margin excludes the row's own check box, which sits 2 pixels lower: with the
          // label at 32, its box at 34 gives 30 > 32, which is false, while the next label at 63
          // gives 59 > 32.
          if (c.Top - 4 > _selected.Top)
          {
            if (c is SudokuCheckBox)
            {
              // Check boxes move by the label height 26, not their own height 19, so they stay
              // aligned with their labels.
              c.Top -= 26 + _spaceBetween;
            }
            else
            {
              c.Top -= c.Size.Height + _spaceBetween;
            }
          }
          // The selected row's check box is found by its Tag and removed after the loop, since
          // removing it inside the foreach would change the collection being enumerated.
          if (c.Tag == _selected)
          {
            control = c;
          }
        }
        panel.Controls.Remove(control);
        _lastY -= _selected.Size.Height + _spaceBetween;
        for (int i = 0; i < panel.Controls.Count; i++)
        {
          Label label = panel.Controls[i] as Label;
          if (label != null && label == _selected)
          {
            ProfilesContainer.Instance.RemoveProfile(((Profile)label.Tag).Id);
            panel.Controls.Remove(label);
            break;
          }
        }
        _selected = null;
      }
      panel.ResumeLayout();
      panel.AutoScrollMinSize = new Size(this.Width - 100, _lastY);
    }

    private void saveAll()
    {
      for (int i = 0; i < panel.Controls.Count; i++)
      {
        Label label = panel.Controls[i] as Label;
        if (label != null)
        {
          ((Profile)label.Tag).Name = label.Text;
        }
      }
      ProfilesContainer.Instance.Save();
    }

    private void editSelected()
    {
      if (_selected != null)
      {
        // The text box covers the selected label at its position and width and is brought to the
        // front. It is then focused and fully selected so typing replaces the name, and its text
        // is limited to 29 characters.
        TextBox _edit = new TextBox();
        _edit.Text = _selected.Text;
        _edit.Location = _selected.Location;
        _edit.Size = new Size(_selected.Width, _selected.Height - 6);
        _edit.BackColor = Color.FromArgb(153, 156, 161);
        _edit.ForeColor = FontFactory.Instance.FontColor;
        _edit.BorderStyle = BorderStyle.FixedSingle;
        _edit.Font = FontFactory.Instance.CurrentFont;
        _edit.Tag = _selected.Tag;
        _edit.TextAlign = HorizontalAlignment.Center;
        _edit.KeyUp += new KeyEventHandler(editedTextBox_KeyUp);
        _edit.MaxLength = 29;
        panel.Controls.Add(_edit);
        _edit.BringToFront();
        _edit.Focus();
        _edit.SelectAll();
        _edited = _edit;
      }
    }

    private void editedTextBox_KeyUp(object sender, KeyEventArgs e)
    {
      // Enter commits the edit; every other key goes on to the form's shared key handler.
      if (e.KeyData == Keys.Enter)
      {
        endEditing();
        return;
      }
      _KeyUp(sender, e);
    }

    private void endEditing()
    {
      if (_edited != null)
      {
        // The edited text goes into the selected label, not the profile; saveAll copies it on
        // close.
        _selected.Text = _edited.Text;
        panel.Controls.Remove(_edited);
        // disposed once its own KeyUp, which may end the editing, is over
        BeginInvoke(new MethodInvoker(_edited.Dispose));
        _edited = null;
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      Settings.SkinChanged -= new EventHandler(setActualSkin);

      _uiNewButton.KeyUp -= new KeyEventHandler(_KeyUp);
      _uiEditButton.KeyUp -= new KeyEventHandler(_KeyUp);
      _uiChooseButton.KeyUp -= new KeyEventHandler(_KeyUp);
      _uiCloseButton.KeyUp -= new KeyEventHandler(_KeyUp);

      _uiNewButton.Click -= new EventHandler(_uiNewButton_Click);
      _uiEditButton.Click -= new EventHandler(_uiEditButton_Click);
      _uiDeleteButton.Click -= new EventHandler(_uiDeleteButton_Click);
      _uiChooseButton.Click -= new EventHandler(_uiChooseButton_Click);
      _uiCloseButton.Click -= new EventHandler(_uiCloseButton_Click);

      if (disposing && (components != null))
      {
        components.Dispose();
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
      this.panel = new System.Windows.Forms.Panel();
      this._uiNewButton = new SudokuButton();
      this._uiEditButton = new SudokuButton();
      this._uiDeleteButton = new SudokuButton();
      this._uiChooseButton = new SudokuButton();
      this._uiCloseButton = new SudokuButton();
      this._uiTitleLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      this.panel.AutoScroll = true;
      this.panel.BackColor = System.Drawing.Color.Transparent;
      this.panel.Location = new System.Drawing.Point(16, 40);
      this.panel.Name = "panel";
      this.panel.Size = new System.Drawing.Size(464, 256);
      this.panel.TabIndex = 0;
      this._uiNewButton.BackColor = System.Drawing.Color.Transparent;
      this._uiNewButton.Location = new System.Drawing.Point(16, 312);
      this._uiNewButton.Name = "_uiNewButton";
      this._uiNewButton.Size = new System.Drawing.Size(104, 25);
      this._uiNewButton.TabIndex = 1;
      this._uiNewButton.Click += new EventHandler(this._uiNewButton_Click);
      this._uiEditButton.BackColor = System.Drawing.Color.Transparent;
      this._uiEditButton.Location = new System.Drawing.Point(136, 312);
      this._uiEditButton.Name = "_uiEditButton";
      this._uiEditButton.Size = new System.Drawing.Size(104, 25);
      this._uiEditButton.TabIndex = 2;
      this._uiEditButton.Click += new EventHandler(this._uiEditButton_Click);
      this._uiDeleteButton.BackColor = System.Drawing.Color.Transparent;
      this._uiDeleteButton.Location = new System.Drawing.Point(256, 312);
      this._uiDeleteButton.Name = "_uiDeleteButton";
      this._uiDeleteButton.Size = new System.Drawing.Size(104, 25);
      this._uiDeleteButton.TabIndex = 3;
      this._uiDeleteButton.Click += new EventHandler(this._uiDeleteButton_Click);
      this._uiChooseButton.BackColor = System.Drawing.Color.Transparent;
      this._uiChooseButton.Location = new System.Drawing.Point(376, 312);
      this._uiChooseButton.Name = "_uiChooseButton";
      this._uiChooseButton.Size = new System.Drawing.Size(104, 25);
      this._uiChooseButton.TabIndex = 4;
      this._uiChooseButton.Tag = "";
      this._uiChooseButton.Click += new EventHandler(this._uiChooseButton_Click);
      this._uiCloseButton.BackColor = System.Drawing.Color.Transparent;
      this._uiCloseButton.Location = new System.Drawing.Point(376, 352);
      this._uiCloseButton.Name = "_uiCloseButton";
      this._uiCloseButton.Size = new System.Drawing.Size(104, 25);
      this._uiCloseButton.TabIndex = 5;
      this._uiCloseButton.Click += new EventHandler(this._uiCloseButton_Click);
      this._uiTitleLabel.BackColor = System.Drawing.Color.Transparent;
      this._uiTitleLabel.Location = new System.Drawing.Point(200, 16);
      this._uiTitleLabel.Name = "_uiTitleLabel";
      this._uiTitleLabel.TabIndex = 6;
      this._uiTitleLabel.Text = "PROFILES";
      this._uiTitleLabel.TextAlign = ContentAlignment.MiddleCenter;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(500, 390);
      this.Controls.Add(this._uiTitleLabel);
      this.Controls.Add(this._uiCloseButton);
      this.Controls.Add(this._uiChooseButton);
      this.Controls.Add(this._uiDeleteButton);
      this.Controls.Add(this._uiEditButton);
      this.Controls.Add(this._uiNewButton);
      this.Controls.Add(this.panel);
      this.Name = "ProfilesForm";
      this.Opacity = 0.8750000000000002;
      this.Tag = "5";
      this.Text = "";
      this.ResumeLayout(false);
    }
    #endregion

  }

}
