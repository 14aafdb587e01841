using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Sudoku.Model;
using System.Threading;
using Sudoku.Model.Multiplayer;

namespace Sudoku.View
{
    public partial class ServerSettingsForm : UserControl
    {
        private Label[] _playersLabels;
        private bool _isListening=false;
        private Server _server;

        public ServerSettingsForm()
        {
            InitializeComponent();
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            _uiAcceptSudokuButton.Text=BitmapLoader.TxtFactory.Inst.ListenButtonName;
            _uiCancelSudokuButton.Text = BitmapLoader.TxtFactory.Inst.CancelButtonName;
            if (Utils.Settings.Skin == BitmapLoader.SkinEnum.Japan)
            {
                _uiDimensionLabel.ForeColor = Color.Black;
                _uiChecBoxDescriptionLabel.ForeColor = Color.Black;
            }

            // selectSize gives all three picture boxes a Boolean Tag. _pictureBox_Paint and
            // getSudokuSize unbox Tag, so this has to run before they can. The level range is also
            // set before the stored level is assigned.
            getSettings();
            _uiLevelProgresControl.SetActualSkin(this,null);
            this._uiLevelProgresControl.KeyUp +=_KeyUp;
                        this._uiAcceptSudokuButton.KeyUp += _KeyUp;
            this._uiCancelSudokuButton.KeyUp += _KeyUp;

            _uiSmallSudokuPictureBox.Paint += _pictureBox_Paint;
            _uiMediumSudokuPictureBox.Paint += _pictureBox_Paint;
            _uiBigSudokuPictureBox.Paint += _pictureBox_Paint;

            _uiSmallSudokuPictureBox.Image = BitmapLoader.BitmapFactory.Instance.SmallSudoku;
            _uiMediumSudokuPictureBox.Image = BitmapLoader.BitmapFactory.Instance.MediumSudoku;
            _uiBigSudokuPictureBox.Image = BitmapLoader.BitmapFactory.Instance.BigSudoku;

            // Ordered top to bottom on screen (y 286, 318, 350, 382). OnNewClientSubscribed fills
            // the first label with a null Tag, so players appear in join order.
            _playersLabels = new Label[] {_uiPlayer1label, _uiPlayer2label, _uiPlayer3label, _uiPlayer4label};

            Settings.SkinChanged += setActualSkin;
            setActualSkin(this, null);
        }

        private void setActualSkin(Object sender, EventArgs e)
        {
            BitmapLoader.FontFactory.Instance.SetFontOnControl(this);
            if (Utils.Settings.Skin == BitmapLoader.SkinEnum.Japan)
            {
                _uiChecBoxDescriptionLabel.ForeColor = Color.Black;
                _uiDimensionLabel.ForeColor = Color.Black;
                _uiPlayer1label.ForeColor = Color.Black;
                _uiPlayer2label.ForeColor = Color.Black;
                _uiPlayer3label.ForeColor = Color.Black;
                _uiPlayer4label.ForeColor = Color.Black;
                _uiPlayersLabel.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Key presses go to the hosting MultiplayerForm; this assumes Parent is one.
        /// </summary>
        private void _KeyUp(Object sender, KeyEventArgs e)
        {
            (Parent as MultiplayerForm)._KeyUp(sender, e);
        }

        private void getSettings()
        {
            setSudokuSize(Utils.Settings.Size);
            setProperLevel();
            _uiLevelProgresControl.ActualValue = Utils.Settings.Level;
            _uiSuggestionCheckBox.Checked = Utils.Settings.SuggestMoveEnabled;
        }

        private void _pictureBox_Paint(Object sender, PaintEventArgs e)
        {
            PictureBox pictureBox = sender as PictureBox;
            // Tag is the selection flag, so only the selected size gets a frame.
            if ((Boolean)pictureBox.Tag)
            {

                Graphics graphics = e.Graphics;

                //About Brush
                PathGradientBrush p = new PathGradientBrush(new[]{new Point(0,0),
                                                                  new Point(0,pictureBox.Width-1),
                                                                  new Point(pictureBox.Height-1 , pictureBox.Width-1) , 
                                                                  new Point(pictureBox.Height-1 , 0)});
                // The inner 86% of the path is light pink, fading to red at the edge.
                p.FocusScales = new PointF(0.86f, 0.86f);
                p.CenterColor = Color.LightPink;
                p.SurroundColors = new Color[] { Color.Red };

                //About Pen
                Pen pen = new Pen(p, 4.0F);

                // A 4 px pen centred on a 2..70 rectangle covers pixels 0 to 4 and 68 to 72, the
                // outer ring of the 72 px box.
                graphics.DrawRectangle(pen, 2, 2, 68, 68);
                // Brush and pen are created on every paint, so they are released here each time.
                pen.Dispose();
                p.Dispose();
            }
        }

        private void selectNoneSudokuSize()
        {
            _uiSmallSudokuPictureBox.Tag = false;
            _uiMediumSudokuPictureBox.Tag = false;
            _uiBigSudokuPictureBox.Tag = false;
        }

        private void selectSize(Object sender, EventArgs e)
        {
            // Clearing all three flags first leaves exactly one box selected.
            selectNoneSudokuSize();
            (sender as PictureBox).Tag = true;

            // The boxes repaint at once, so the old frame is erased and the new one drawn.
            selectPictureBox(_uiSmallSudokuPictureBox);
            selectPictureBox(_uiMediumSudokuPictureBox);
            selectPictureBox(_uiBigSudokuPictureBox);

            setProperLevel();
        }

        private void selectPictureBox(PictureBox pictureBox)
        {
            pictureBox.Refresh();
        }

        private void setProperLevel()
        {
            // Size 2 allows levels 1 to 3, size 3 allows 1 to 7, size 4 allows 1 to 14. With -1
            // (nothing selected) the range is left as it was.
            switch (getSudokuSize())
            {
                case 2:
                    _uiLevelProgresControl.MinValue = 1;
                    _uiLevelProgresControl.MaxValue = 3;
                    break;
                case 3:
                    _uiLevelProgresControl.MinValue = 1;
                    _uiLevelProgresControl.MaxValue = 7;
                    break;
                case 4:
                    _uiLevelProgresControl.MinValue = 1;
                    _uiLevelProgresControl.MaxValue = 14;
                    break;
            }
            // Assigning ActualValue to itself runs its setter again under the new MinValue and
            // MaxValue.
            _uiLevelProgresControl.ActualValue = _uiLevelProgresControl.ActualValue;
        }

        private int getSudokuSize()
        {
            //small
            if ((Boolean)_uiSmallSudokuPictureBox.Tag)
                return 2;

            //medium
            if ((Boolean)_uiMediumSudokuPictureBox.Tag)
                return 3;

            //big
            if ((Boolean)_uiBigSudokuPictureBox.Tag)
                return 4;

            return -1;
        }

        private void setSudokuSize(int size)
        {
            // Sizes other than 2, 3 and 4 select no box.
            switch (size)
            {
                case 2:
                    selectSize(_uiSmallSudokuPictureBox, null);
                    break;
                case 3:
                    selectSize(_uiMediumSudokuPictureBox, null);
                    break;
                case 4:
                    selectSize(_uiBigSudokuPictureBox, null);
                    break;
            }
        }

        /// <summary>
        /// The first click starts listening, locks size, level and suggestion, and turns the button
        /// into Start. Every later click starts the game with those locked values.
        /// </summary>
        private void _uiAcceptSudokuButton_Click(Object sender, EventArgs e)
        { 
            Cursor.Current=Cursors.WaitCursor;

            if (!_isListening)
            {
                _uiAcceptSudokuButton.Text = BitmapLoader.TxtFactory.Inst.StartButtonName;
                _uiBigSudokuPictureBox.Enabled = false;
                _uiMediumSudokuPictureBox.Enabled = false;
                _uiSmallSudokuPictureBox.Enabled = false;
                _uiLevelProgresControl.Enabled = false;
                _uiSuggestionCheckBox.Enabled = false;
                startServer();
                _isListening = true;
            }
            else{
                startGame();
            }
            Cursor.Current = Cursors.Default;
        }

        private void startServer()
        {
            Server.RegisterServer();
            // The host joins its own server as a client on localhost. The handlers are attached
            // before Subscribe, so events raised during it reach this form.
            Utils.Client = new Client("localhost", true, Utils.Settings.PlayerName);
            Utils.Client.NewClientSubscribed += OnNewClientSubscribed;
            Utils.Client.CloseAllForStarting +=serverEngine_CloseAllForStarting;
            _server = Utils.Client.Server;
            _server.Reset();
            Utils.Client.Subscribe();
        }

        private void startGame()
        {
            SudokuEngine engine = new SudokuEngine(getSudokuSize(), _uiLevelProgresControl.ActualValue);
            engine.BuildNewGame();
            engine.SuggestMoveEnabled=_uiSuggestionCheckBox.Checked;
            // Subscription is closed before the game is broadcast, so nobody joins after receiving
            // the start.
            _server.AllowSubscribe = false;
            _server.SendObjectToAll(Actions.StartSudoku, engine);
            // Blocks the UI thread for 1.2 s between sending the game and drawing the first turn.
            Thread.Sleep(1200);
            _server.DrawTurn();
            _server.GiveNextTurn();
        }

        private void OnNewClientSubscribed(Object sender, Client client)
        {
            // Can be called off the UI thread. BeginInvoke queues the call onto the UI thread
            // without blocking the caller. Once all four labels are taken, a further client gets
            // no label.
            if (!InvokeRequired)
            {
                //znajdz w labelach pierwszy label bez Tag'a i ustaw mu name i Tag na client
                for (int i = 0; i < _playersLabels.Length; i++)
                {
                    Label l = _playersLabels[i];
                    if (l.Tag == null)
                    {
                        l.Tag = client;
                        l.Text = client.Name;
                        break;
                    }
                }
            }
            else
                BeginInvoke(new ClientHandler(OnNewClientSubscribed), sender, client);
        }

        private void _uiCancelSudokuButton_Click(Object sender, EventArgs e)
        {
            // _server is only set by startServer, so a disconnect happens only after listening
            // began.
            if (_server != null)
                Utils.Client.Disconnect();
            (Parent as MultiplayerForm).CloseSlow();
        }

        private void serverEngine_CloseAllForStarting(object sender, Object data)
        {
            // Same marshalling as OnNewClientSubscribed. CloseAll is set before CloseSlow, and
            // multiplayer mode is set before NewGame receives the engine.
            if (!InvokeRequired)
            {
                var par = Parent as MultiplayerForm;
                par.CloseAll = true;
                par.CloseSlow();
                Utils.IsMultiplayerMode = true;
                Utils.MainForm.NewGame(data as SudokuEngine);
            }
            else
            {
                BeginInvoke(new ObjectEventHandler(this.serverEngine_CloseAllForStarting), sender, data);
            }
        }
    }
}
