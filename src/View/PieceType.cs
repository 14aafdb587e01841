namespace Sudoku.View
{
    /// <summary>
    /// Enum represents type of piece, static and movable
    /// </summary>
    public enum PieceType
    {
        /// <summary>
        /// The piece is static
        /// </summary>
        Static,
        /// <summary>
        /// The piece is dynamic
        /// </summary>
        Dynamic
    }
}
