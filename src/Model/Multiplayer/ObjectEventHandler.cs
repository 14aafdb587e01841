/*
 * Declares a callback that carries an untyped data payload and its sender.
 */
namespace Sudoku.Model.Multiplayer
{
    public delegate void ObjectEventHandler(object sender, object data);
}
