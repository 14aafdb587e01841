/*
 * Serializable record of one move: the digit placed, its board position and the Client that made
 * it, sent to every client in a MovePiece broadcast. Because Client derives from
 * MarshalByRefObject, the client field travels as a remote reference, and receivers compare its Id
 * with their own to skip their own moves.
 */
using System;
using System.Drawing;

namespace Sudoku.Model
{
    [Serializable]
    public class MovingPiece
    {
        private int _number;
        private Point _position;
        private Sudoku.Model.Multiplayer.Client _client;

        public MovingPiece (int number, Point position, Sudoku.Model.Multiplayer.Client client)
        {
            _number   = number;
            _position = position;
            _client   = client;
        }

        public int Number
        {
            get {return _number;}
        }

        public Point Position
        {
            get {return _position;}
        }

        public Sudoku.Model.Multiplayer.Client Client
        {
            get{ return _client; }
        }
    }
}
