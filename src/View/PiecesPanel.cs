/*
 * Draws the piece basket, taking its background and size from the current skin's basket bitmap and
 * refreshing them on each skin change. Double buffering is turned on for redraws, and
 * MouseIsMoving lets other code raise this panel's MouseMove event with given arguments.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.Timers;

using Sudoku.Model;
using Sudoku.BitmapLoader;

using Timer = System.Timers.Timer;

namespace Sudoku.View
{
  public class PiecesPanel : UserControl
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public PiecesPanel()
    {
      InitializeComponent();

      setActualSkin(this, null);
      this.Size = BitmapFactory.Instance.PiecesBasket.Size;

      Settings.SkinChanged += new EventHandler(setActualSkin);
      SetStyle(ControlStyles.DoubleBuffer, true);
    }

    private void setActualSkin(object sender, EventArgs e)
    {
      this.BackgroundImage = BitmapFactory.Instance.PiecesBasket;
    }

    public void MouseIsMoving(MouseEventArgs args)
    {
      // Raises MouseMove as if the panel itself received it; the coordinates in the arguments are
      // passed through unchanged.
      this.OnMouseMove(args);
    }

    protected override void Dispose(bool disposing)
    {
      Settings.SkinChanged -= new EventHandler(setActualSkin);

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
      this.components = new System.ComponentModel.Container();
    }
    #endregion
  }
}
