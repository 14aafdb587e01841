/*
 * Declares the callback shape for multiplayer actions: an Actions value paired with an untyped
 * payload object.
 */
namespace Sudoku.Model.Multiplayer
{
    public delegate void ActionObjectHandler(Actions action, object obj);

    #region ACTIONS ENUM

    public enum Actions
    {
        NewClientSubscribed,
        Whatever,
        StartSudoku,
        ChatMessage,
        MovePiece,
        SelectTurn,
        Pass
    }

    #endregion
}
