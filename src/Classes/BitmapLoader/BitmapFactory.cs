namespace Sudoku.BitmapLoader
{
    #region SKIN ENUM
    /// <summary>
    /// This enum have all skins that exists in program
    /// </summary>
    public enum SkinEnum
    {
        ScienceFiction,
        OldEnglish,
        Japan
    }
    #endregion
}
