/*
 * Holds one skin-dependent text style, made of a font plus text and chat colours, and applies it
 * to WinForms controls. The shared Instance is built on first use of the class and takes its style
 * from Settings.Skin at that moment. After the skin changes, SetStyle must be called again before
 * SetFontOnControl for controls to get the new look. The chat colours are only exposed through
 * properties; SetFontOnControl does not apply them.
 */
using System.Drawing;
using System.Windows.Forms;
using static Sudoku.Model.Utils;

namespace Sudoku.BitmapLoader
{
    public class FontFactory
    {
        private Font _currentFont;
        private Color _fontColor;
        private Color _chatColor;
        private Color _chatBackColor;
        private SkinEnum _skin;

        public FontFactory()
        {
            SetStyle(Settings.Skin);
        }

        /// <summary>
        /// Each case sets all four values together, and a SkinEnum value with no case leaves the
        /// previous font and colours as they were. Font sizes are given in pixels, not points.
        /// </summary>
        public void SetStyle(SkinEnum skin)
        {
            _skin = skin;

            switch (_skin)
            {
                case SkinEnum.ScienceFiction :
                    _currentFont = new Font("Verdana",13, FontStyle.Bold,GraphicsUnit.Pixel);
                    _fontColor = Color.FromArgb(214,213,203);
                    _chatColor = Color.White;
                    _chatBackColor = Color.FromArgb(56,84,110);
                    break;

                case SkinEnum.OldEnglish :
                    _currentFont = new Font("Times New Roman",13, FontStyle.Bold,GraphicsUnit.Pixel);
                    _fontColor = Color.FromArgb(235,209,178);
                    _chatColor = Color.FromArgb(147,147,147);
                    _chatBackColor = Color.FromArgb(60,29,8);
                    break;

                case SkinEnum.Japan :
                    _currentFont = new Font("Tahoma",13, FontStyle.Bold,GraphicsUnit.Pixel);
                    _fontColor = Color.FromArgb(96,0,0);
                    _chatColor = Color.FromArgb(121,53,18);
                    _chatBackColor = Color.FromArgb(220,210,175);
                    break;
            }
        }

        //singleton
        private static readonly FontFactory _instance = new FontFactory();
        public static FontFactory Instance
        {
            get{ return _instance; }
        }

        public Color FontColor
        {
            get{ return _fontColor; }
        }

        public System.Drawing.Font CurrentFont
        {
            get{ return _currentFont; }
        }

        public Color ChatColor
        {
            get{ return _chatColor; }
        }

        public Color ChatBackColor
        {
            get{ return _chatBackColor; }
        }

        /// <summary>
        /// Recurses through the whole child tree, so calling it on a form styles every nested
        /// Label, TextBox, RadioButton and ComboBox. Containers and other control types are
        /// searched but not restyled. Every styled control gets the same Font object that this
        /// factory holds.
        /// </summary>
        public void SetFontOnControl(Control control)
        {
            if(control is Label || control is TextBox || control is RadioButton || control is ComboBox)
            {
                control.ForeColor = _fontColor;
                control.Font = _currentFont;
            }
            foreach(Control cntr in control.Controls)
                SetFontOnControl(cntr);
        }
        
    }
}
