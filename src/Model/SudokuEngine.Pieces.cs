namespace Sudoku.Model
{
	public partial class SudokuEngine
	{
		/// <summary>
		/// Wstawia n na (x, y) i usuwa bit n z helpera w wierszu, kolumnie i kwadracie; helper pola staje się 0
		/// </summary>
		private void putNumberAtPositionAndDeleteFromHelper(int x, int y, int n, int[,] numberList)
		{
			_generatedGameTable[x, y] = n;
			// Example: n = 3 gives a mask with every bit set except bit 2, which clears candidate
			// 3.
			int mask = ~(1 << (n - 1));
			int x1 = (x / _size) * _size;
			int y1 = (y / _size) * _size;
			for (int i = 0; i < _length; i++)
			{
				numberList[x, i] &= mask;
				numberList[i, y] &= mask;
				// i also walks the cells of the box. For size 3, i = 5 gives offsets 1 and 2 from
				// the box corner.
				numberList[x1 + i / _size, y1 + i % _size] &= mask;
			}
			numberList[x, y] = 0;
		}

		/// <summary>
		/// Dla każdej liczby 1..Length: ile jej figur nie ma na planszy
		/// </summary>
		public int[] HowManyHidden()
		{
			int[] result = new int[_length];
			for (int x = 0; x < _length; x++)
			{
				for (int y = 0; y < _length; y++)
				{
					if (_hiddenFieldsTable[x, y])
					{
						// A hidden cell counts its solution number. A piece placed there is
						// subtracted under its own number, which can differ from the solution.
						result[_generatedGameTable[x, y] - 1]++;
						if (_actualVersion[x, y] != 0)
							result[_actualVersion[x, y] - 1]--;
					}
				}
			}
			return result;
		}
	}
}
