/*
 * Immutable holder for a board size, a level and a suggest-move flag, set once by the constructor
 * and read back through get-only properties.
 */
using System;

namespace Sudoku.View
{
    public class StartingServerArguments
    {
        private readonly Int32 _size;
        private readonly Int32 _level;
        private readonly Boolean _suggestMoveEnabled;

        /// <summary>
        /// No range or validity checks are made; each value is stored exactly as passed.
        /// </summary>
        public StartingServerArguments(Int32 size, Int32 level, Boolean suggestMoveEnabled)
        {
            _size = size;
            _level = level;
            _suggestMoveEnabled = suggestMoveEnabled;
        }

        public Int32 Size { get { return _size; } }
        public Int32 Level { get { return _level; } }
        public Boolean SuggestMoveEnabled { get { return _suggestMoveEnabled; } }
    }
}
