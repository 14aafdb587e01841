/*
 * Loads every image of one visual skin from PNG files under data/skins/<skin name>, next to the
 * running assembly, and exposes them as read-only properties. The first access to Instance creates
 * the single object and loads the skin and board size from Utils.Settings. Later calls to
 * SetActiveSkin reload every image and replace the earlier ones. The board size picks the table
 * image and how many piece images are loaded: size*size of each kind.
 */
using System.Drawing;
using System.IO;
using Sudoku.Model;

namespace Sudoku.BitmapLoader
{
    #region SKIN ENUM
    /// <summary>
    /// This enum have all skins that exists in program
    /// </summary>
    public enum SkinEnum
    {
        /// <summary>
        /// Each member's name, through ToString, is the folder under data/skins that SetActiveSkin
        /// reads from, so renaming a member changes which folder is used.
        /// </summary>
        ScienceFiction,
        OldEnglish,
        Japan
    }
    #endregion

    /// <summary>
    /// Loads the images of one skin from data/skins/&lt;skin&gt;/ beside the program
    /// </summary>
    public class BitmapFactory
    {
        //singleton
        private static BitmapFactory _instance;
        public static BitmapFactory Instance
        {
            get
            {
                // Created lazily, and the skin is loaded before the instance is first returned, so
                // callers never need to call SetActiveSkin themselves to get images.
                if (_instance == null)
                {
                    _instance = new BitmapFactory();
                    _instance.SetActiveSkin(Utils.Settings.Skin, Utils.Settings.Size);
                }
                return _instance;
            }
        }

        /// <summary>
        /// Skin folder set by SetActiveSkin and read by load, so it must be assigned before any
        /// image is loaded.
        /// </summary>
        private string _directory;

        public Image Chat { get; private set; }
        public Image MenuBackground { get; private set; }
        public Image Window { get; private set; }
        public Image Message { get; private set; }
        public Image ProgressBackground { get; private set; }
        public Image ProgressHandle { get; private set; }
        public Image SmallSudoku { get; private set; }
        public Image MediumSudoku { get; private set; }
        public Image BigSudoku { get; private set; }
        public Image GamePanelBackground { get; private set; }
        public Image GameSudokuTableBackground { get; private set; }
        public Image PiecesBasket { get; private set; }
        public Image ButtonNormal { get; private set; }
        public Image ButtonDown { get; private set; }
        public Image CheckBoxChecked { get; private set; }
        public Image CheckBoxUnChecked { get; private set; }
        /// <summary>Pieces of the numbers 1..size*size, at index number-1</summary>
        public Image[] StaticPieces { get; private set; }
        /// <summary>
        /// Indexed like StaticPieces: the image for number n sits at index n-1.
        /// </summary>
        public Image[] DynamicPieces { get; private set; }

        /// <summary>
        /// Loads the skin, with the table and pieces for the board size (2, 3 or 4)
        /// </summary>
        public void SetActiveSkin(SkinEnum skin, int size)
        {
            // the program's folder (Application.StartupPath of Sudoku.exe, also under a test host)
            string startupPath = Path.GetDirectoryName(typeof(BitmapFactory).Assembly.Location);
            // For the Japan skin this gives <program folder>/data/skins/Japan.
            _directory = Path.Combine(Path.Combine(Path.Combine(startupPath, "data"), "skins"), skin.ToString());
            Chat = load("Chat");
            MenuBackground = load("Menu");
            Window = load("Window");
            Message = load("Message");
            ProgressBackground = load("Progress");
            ProgressHandle = load("ProgressHandle");
            SmallSudoku = load("SmallSudoku");
            MediumSudoku = load("MediumSudoku");
            BigSudoku = load("BigSudoku");
            GamePanelBackground = load("GamePanel");
            // For size 3 this loads Table3.png.
            GameSudokuTableBackground = load("Table" + size);
            PiecesBasket = load("Basket");
            ButtonNormal = load("ButtonNormal");
            ButtonDown = load("ButtonDown");
            CheckBoxChecked = load("CheckBoxChecked");
            CheckBoxUnChecked = load("CheckBoxUnChecked");
            // For size 3 each array holds 9 images, named Static3_1 to Static3_9 and Dynamic3_1 to
            // Dynamic3_9.
            StaticPieces = new Image[size * size];
            DynamicPieces = new Image[size * size];
            for (int i = 0; i < size * size; i++)
            {
                StaticPieces[i] = load("Static" + size + "_" + (i + 1));
                DynamicPieces[i] = load("Dynamic" + size + "_" + (i + 1));
            }
        }

        /// <summary>
        /// Appends .png to the name and opens it from the current skin folder. A missing or
        /// unreadable file makes the Bitmap constructor throw, which stops SetActiveSkin partway
        /// with the earlier properties already replaced.
        /// </summary>
        private Image load(string name)
        {
            return new Bitmap(Path.Combine(_directory, name + ".png"));
        }
    }
}
