/*
 * Declares a callback that reports a Client together with its sender.
 */
namespace Sudoku.Model.Multiplayer
{
    public delegate void ClientHandler(object sender, Client client);
}
