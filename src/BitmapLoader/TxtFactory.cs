/*
 * Gathers every user-visible English string into public fields of one shared instance, which UI
 * code reads through TxtFactory.Inst. Inst is readonly but its fields are not, so assigning a
 * field on Inst changes that text for every later reader.
 */
namespace Sudoku.BitmapLoader
{
    /// <summary>
    /// Ta klasa zawiera wszystkie napisy, które wyświetla aplikacja.
    /// </summary>
    public class TxtFactory
    {   // Jest potrzebne tylko, żeby w pozostałych klasach odwoływać się
        // do fabryki w prosty sposób, np.: 
        // TxtFactory.Inst.ApplicationName, zamiast za każdym razem
        // tworzyć nowy obiekt klasy!
        public static readonly TxtFactory Inst = new TxtFactory();

        public string MutliplayerOnMenu = "MULTIPLAYER";
        public string ClientRadioButton = "Client";
        public string ServerRadioButton = "Server";
        public string StartButtonName = "START";
        public string ListenButtonName = "LISTEN";
        public string ConnectButtonName = "CONNECT";
        public string PlayersLabelOnScoresTable = "Players";
        public string ScoresLabelOnScoresTable = "Scores";

        public string PassButtonText = "PASS";
        public string DisconectButtonTex = "DISCONNECT";
        
        public string ProgramResultionWrong = "Program must be ran in 1024 x 768 resolution at least";
        /// <summary>
        /// Ends with two newlines, so anything appended after it starts after a blank line.
        /// </summary>
        public string ErrorOccured = "An error has occured during runing an application. It's content has been saved in error.log file\n\n";

        public string DefaultUserName = "Anonymous";
        public string ApplicationName = "Sudoku";
        public string CloseButtonName = "CLOSE";
        public string Yes = "YES";
        public string No = "NO";
        public string Ok = "OK";
        public string MenuButtonText = "MENU";
        /// <summary>
        /// Has a trailing colon, unlike HeaderScore below, so a value can follow it directly as a
        /// label.
        /// </summary>
        public string Scores = "Score:";
        public string WinMessage = "You won!";
        public string NewGameOnMenu = "NEW GAME";
        public string RestartOnMenu = "RESTART";
        public string ProfilesOnMenu = "PROFILES";
        /// <summary>
        /// Has the same text as TopScoresName, but the two are separate fields and can be changed
        /// independently.
        /// </summary>
        public string TopScoresOnMenu = "HIGHSCORES";
        public string OptionsOnMenu = "OPTIONS";
        public string GameRulesOnMenu = "RULES";
        public string ExitOnMenu = "EXIT";
        public string BackToGameOnMenu = "BACK TO GAME";
        public string BossOnMenu = "BOSS";

        public string EndGameQuestion = "End game?";
        public string ExitQuestion = "Exit to Windows?";
        public string TopScoresName = "HIGHSCORES";
        /// <summary>
        /// Composite format string with two placeholders: string.Format(DimensionAndLevel, 9, 2)
        /// gives Dimension: 9, Level: 2.
        /// </summary>
        public string DimensionAndLevel = "Dimension: {0}, Level: {1}";

        public string HeaderName = "Name";
        public string HeaderTime = "Time";
        public string HeaderScore = "Score";

        /// <summary>
        /// Has the same text as Ok, but as a separate field it can be changed without affecting the
        /// other.
        /// </summary>
        public string AcceptButtonName = "OK";
        public string CancelButtonName = "CANCEL";

        public string LevelOnProgress = "Level";
        public string VolumeOnProgress = "Volume";

        public string Dimenision = "Dimension";

        public string Scenery = "Scenery";
        
        public string EnableSuggestMove = "Enable Suggest Move mode";

        public string PlayerName = "Player Name";
        public string ProfilesTitle = "PROFILES";

        public string NewButtonName = "NEW";
        public string EditButtonName = "EDIT";
        public string DeleteButtonName = "DELETE";
        public string ChooseButtonName = "CHOOSE";

        public string LoadProfileQuestion = "Load profile?";
        public string CantDeleteProfile = "You can't delete current profile!";
        public string AreYouSure = "Are you sure?";

        /// <summary>
        /// Paragraphs are split with \r\n\r\n, the Windows line-break pair, so multiline Windows
        /// Forms text controls show a blank line between them.
        /// </summary>
        public string RulesDescription = "The standard board's dimesion is 9x9 squares (there are also available 4x4 and 16x16 boards) and it is divided to smaller 3x3 fields (or respectively 2x2 and 4x4). In each of the smaller squares you can put a digit from 1 to 9 (1-4, 1-16). At the begining of the game some of the digits is being placed randomly. Player has to fill the rest of remaining fields, so that digits would not repeat in the square and line. Task must be completed as fast as possible.\r\n\r\nTo put a digit in a square, you must R-click on the field, and choose number from the context menu. You can also drag number from one field to another."; 

        public string DemoVersionLabel = "DEMO VERSION";
        /// <summary>
        /// The trailing space separates the label from the value appended after it, for example
        /// Time left: 5.
        /// </summary>
        public string RemainingTimeLabel = "Time left: "; 
        public string DemoInfo = "Your time is up. If you want to play without time-limit, buy full version of the programe."; 
    }
}
