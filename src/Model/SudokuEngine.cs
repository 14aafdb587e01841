using System;
using System.Drawing;

namespace Sudoku.Model
{
	[Serializable]
	public partial class SudokuEngine
	{
		public class WrongSudokuException :Exception
		{
			public WrongSudokuException() {}
		}

		//Pola prywatne 
		private int _size;    //wielkoœæ podsudoku, zwykle(i w tej implementacji) zawsze kwadratowy
		private int _length; //wymiar gry
		private int _level;   //poziom trudnoœci, liczba ukrytych komórek

		private int _scores;       //liczba zdobytych punktów
		private int[,] _generatedGameTable; //wylosowana, rozwi¹zana plansza
		private bool[,] _hiddenFieldsTable; //plansza z ukrytymi komórkami, wykorzystywana do wygenerowania ActualVersions, 
		private int[,] _actualVersion; //plansza, która zmienia siê w trakcie gry poprzez operacje na niej


		/// <summary>
		/// Read from the settings when the engine is created, not when it is used.
		/// </summary>
		private bool _suggestMoveEnabled = Utils.Settings.SuggestMoveEnabled;
		// one generator for all attempts: a new time-seeded one repeats the same draws within a tick
		private static Random _random = new Random();

		//konstruktor
		public SudokuEngine()
		{
		}

		public SudokuEngine(int size, int level)
		{
			// Allows boards of 4, 9 or 16 numbers. level is the number of hidden cells per box, so
			// it must be at most size*size.
			if(size<2 || size>4)
				throw new Exception("Za duża wielkość planszy");
			_size = size;
			_level = level;

			_length = size*size;
		}

		/// <summary>
		/// Makes up to 200 attempts to fill a solved board and discards each failed one. The cells
		/// are then hidden and the playing board is built from the solution.
		/// </summary>
		public void BuildNewGame()
		{
			int j = 0; //zmienna, któa zawiera liczbê niewykorzystanych prób rozwi¹zania Sudoku
			bool generated = false;
			int numberOfPossibleSolutions = 200;
			for(int i = 0; i < numberOfPossibleSolutions; i++)
			{
				try
				{
					generateGameTable();
					if(generated==false)
					{
						generated = true;
						break;
					}
				}
				catch(SudokuEngine.WrongSudokuException)
				{
					j++;
				}
				catch(Exception)
				{
					j++;
				} 
			} //po wyjœciu z pêtli, na planszy znajduje siê jakieœ rozwi¹zanie;
			if(!generated) // no attempt gave a solution: no game on a board of zeros
				throw new SudokuEngine.WrongSudokuException();
   
			generateHiddenFileds();
			generateActualVersion();
			
		}

		/// <summary>
		/// Fills the board using candidate bitmasks. Each step places a number that has one
		/// possible cell left in some box or line. If none has, it places a random candidate in the
		/// empty cell with the fewest. Throws when an empty cell has no candidate left.
		/// </summary>
		private void generateGameTable()
		{
			//generuje wartoœci nierozwi¹zanej planszy, i tkj jakoœ nie, w zwi¹zku z losowego generacja, nie zawsze daje szybkie rozwi¹zania
			_generatedGameTable = new int[_length, _length];
			//zerowanie planszy
			int i, j;
			for(i = 0; i < _length; i++)
			{
				for(j = 0; j < _length; j++)
				{
					_generatedGameTable[i, j] = 0;
				}
			}

			//generowanie planszy zawieraj¹cej liczby z której algorytm dokonuje wyboru podczas generacji
			int[,] numberList = new int[_length, _length];
			for(int ii = 0; ii < _length; ii++)
			{
				for(int jj = 0; jj < _length; jj++)
				{
					// Every number is allowed at first: for length 9 this is 0x1FF, with bit n-1
					// standing for number n.
					numberList[ii, jj] = (1 <<_length) - 1;
				}
			}
			//sprawdza planszê w poszukiwaniu miejsca, gdzie mo¿na wrzuciæ liczbê
			do
			{
				int x; //wspó³rzedna x, z której jest usówana liczba z helpera
				bool itIsDone = false;
				for(int n = 1; n < (_length + 1); n++)
				{
					int value = 1 << (n - 1);
					for(int ii = 0; ii < _length; ii++)
					{
						for(int jj = 0; jj < _length; jj++)
						{
							if(_generatedGameTable[ii, jj] == 0 && (numberList[ii, jj] & value)>0)
							{
								//szuka w³asciwego kwadranta, i sprawdza czy zosta³ ju¿ rozwi¹zany
								x = 0;
								int i1 = (ii/_size)*_size;
								int j1 = (jj/_size)*_size;
								for(int i2 = i1; i2 < i1 + _size; i2++)
								{
									for(int j2 = j1; j2 < j1 + _size; j2++)
									{
										// Filled cells have a mask of 0, so only empty cells that
										// still allow n are counted.
										if((numberList[i2, j2] & value) >0)
											x++;
									}
								}
								if(x == 1)
								{ //stwierdzi³, ¿e w danej pod tablicy zosta³a tylko jedna wolna pozycja, na któr¹ mo¿na wstawiæ liczbê
									putNumberAtPositionAndDeleteFromHelper(ii, jj, n, numberList);
									itIsDone = true;
									break;
								}

								//sprawdza czy ju¿ nie rozwi¹zano kolumny
								x = 0;
								for(int i2 = 0; i2 < _length; i2++)
								{
									if((numberList[ii, i2] & value)>0)
										x++;
								}
								if(x == 1)
								{ //stwierdzi³, ¿e w danej kolumnie zosta³a tylko jedna wolna pozycja, na któr¹ mo¿na wstawiæ liczbê
									putNumberAtPositionAndDeleteFromHelper(ii, jj, n, numberList);
									itIsDone = true;
									break;
								}

								//sprawdza czy ju¿ nie rozwi¹zano wiersza
								x = 0;
								for(int j2 = 0; j2 < _length; j2++)
								{
									if((numberList[j2, jj] & value)>0)
										x++;
								}
								if(x == 1)
								{ //stwierdzi³, ¿e w danym wierszu zosta³a tylko jedna wolna pozycja, na któr¹ mo¿na wstawiæ liczbê
									putNumberAtPositionAndDeleteFromHelper(ii, jj, n, numberList);
									itIsDone = true;
									break;
								}
							} 
						}
						if(itIsDone)
							break;
					}
					if(itIsDone)
						break;
				}
				if(!itIsDone) //nie znalaz³ miejsca, na które moglby wstawiæ liczbê, jakaœ okolica nie ma ju¿ miejsca na wstawienie jakiejkolwiek cyfry
				{
					//wstawia w miejsce o najmniejszych mo¿liwoœciach
					int optimumX = 0;
					int optimumY = 0;
					int draw;
					// 1000 is above any candidate count, at most 16, so the first empty cell
					// always becomes the first choice.
					int current = 1000;
					for(int ii = 0; ii < _length; ii++)
					{
						for(int jj = 0; jj < _length; jj++)
						{
							if(_generatedGameTable[ii, jj] == 0)
							{
								int value = countNumbers(numberList[ii, jj]);
								if(value<current)
								{
									current = value;
									optimumX = ii;
									optimumY = jj;
								}
								if(value==_length)
									break;
							}
						}
					}
					// current is 0 when some empty cell has no candidate left, and the attempt
					// cannot go on.
					if(current>0)
					{
						// draw selects the draw-th set bit of the cell's mask. Example: mask
						// 0b10110 with draw 2 gives number 3.
						draw = _random.Next(1, current + 1);
						putNumberAtPositionAndDeleteFromHelper(optimumX, optimumY, GetNumberOnPosition(numberList[optimumX, optimumY], draw), numberList);
					}
					else
					{
						throw new SudokuEngine.WrongSudokuException();
					}
			
				}
		
			} while(!tableSolved(_generatedGameTable)); //sprawdza tablicê w poszukiwaniu niewype³nionego pola
		}


		/// <summary>
		/// Counts the set bits among the lowest _length + 1 bits, which covers every candidate mask
		/// used here.
		/// </summary>
		private int countNumbers(int number)
		{
			int result = 0;
			for(int i = 1; i < (_length + 2); i++)
			{
				if((number & 1)>0)
					result++;
				number >>= 1;
			}
			return result;
		}

		/// <summary>
		/// Returns the 1-based index of the position-th set bit, counting from bit 0. position must
		/// run from 1 to the number of set bits.
		/// </summary>
		public static int GetNumberOnPosition(int number, int position)
		{
			int value = 0;
			do
			{
				value++;
				if((number & 1)>0)
					position--;

				number >>= 1;
			} while(position>0);
			return value;
		}

		/// <summary>
		/// The box check does not skip (x, y) itself, so a cell that already holds number reports
		/// false.
		/// </summary>
		private bool isPosibleToPlace(int x, int y, int number, int[,] table)
		{
			int x1 = (x/_size)*_size;
			int y1 = (y/_size)*_size;
			//sprawdzanie ogólnie i krycie jednoliterowych pól

			for(int i = x1; i < x1 + _size; i++)
			{
				for(int j = y1; j < y1 + _size; j++)
				{
					if(table[i, j]==number)
						return false; 
				}
			}
			for(int i = 0; i < _length; i++)
			{
				if(table[x, i] == number && i!=y)
					return false;
			}
			for(int i = 0; i < _length; i++)
			{
				if(table[i, y] == number && i!=x)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Hides exactly _level distinct cells in each box, chosen at random. Example: size 3 at
		/// level 4 hides 4 of 9 per box, 36 in all.
		/// </summary>
		private void generateHiddenFileds()
		{
			_hiddenFieldsTable = new bool[_length, _length];
			//zerowanie planszy 
			for(int i = 0; i < _length; i++)
			{
				for(int j = 0; j < _length; j++)
				{
					_hiddenFieldsTable[i, j] = false;
				}
			}

			Random rnd = new Random();
			for(int i = 0; i < _size; i++)
			{
				for(int j = 0; j < _size; j++)
				{
					int n=0;
					while(n<_level)
					{
						int dx = rnd.Next(0, _size);
						int dy = rnd.Next(0, _size);
                    // i and j pick the box, and dx and dy the cell inside it.
                    if(_hiddenFieldsTable[_size*i+dx, _size*j+dy]==false)
						{
                        _hiddenFieldsTable[_size*i+dx, _size*j+dy] = true;
							n++;
						}
					}
				}
			}
		} 

		/// <summary>
		/// Builds the playing board, with hidden cells set to 0 and the rest to the solution, and
		/// resets the score. RestartGame relies on both.
		/// </summary>
		private void generateActualVersion()
		{
			_scores = 0;
			_actualVersion = new int[_length, _length];
			for(int x = 0; x < _length; x++)
			{
				for(int y = 0; y < _length; y++)
				{
					if(_hiddenFieldsTable[x, y])
					{
						_actualVersion[x, y] = 0;
					}
					else 
					{
						_actualVersion[x, y] = _generatedGameTable[x, y];
					}
				}
			}
		}
        

		public bool DropIn(int number, Point point, bool countScores)
		{
			// Accepts only an empty cell and a number not yet in its row, column or box. The
			// number is never compared with the solution.
			if(_actualVersion[point.X, point.Y] == 0 && isPosibleToPlace(point.X, point.Y, number, _actualVersion))
			{
				_actualVersion[point.X, point.Y] = number;
				if (countScores)
				{
					// Scored after placing, so the new number counts in its own sums.
					setScores(point, true);
					if (Utils.IsMultiplayerMode)
						Utils.Client.Scores = _scores;
				}
				return true;
			}
					   
			return false;
		}

        /// <summary>
        /// Przeprowadzenie operacji na liczniku punktów
        /// </summary>
        /// <param name="point">pozycja na której zmieniono liczbê</param>
        /// <param name="isAdding">czy nale¿y zsumowaæ, czy odj¹æ</param>
        private void setScores(Point point, bool isAdding)
        {
            // The points are the sums of the box, the row and the column of point. Cells shared by
            // two of them count twice and point itself three times. Example: a 5 on an otherwise
            // empty board gives 15. The total never goes below 0.
            int addscores = 0; 
            int px = (point.X / _size) * _size;
            int py = (point.Y / _size) * _size;
            for (int x = px; x < px + _size; x++)
                for (int y = py; y < py + _size; y++)
                    addscores += _actualVersion[x,y];

            for (int j = 0; j < _length; j++)
                addscores += _actualVersion[point.X, j];

            for (int i = 0; i < _length; i++)
                addscores += _actualVersion[i, point.Y];

            if (isAdding)
                _scores += addscores;
            else
                _scores -= addscores;

            if (_scores < 0)
                _scores = 0;
        }

		public void RemovePiece(Point position)
		{
            //liczenie punktów przed usuniêciem figury z planszy
            setScores(position, false);
			if (Utils.IsMultiplayerMode)
				Utils.Client.Scores = _scores;
			_actualVersion[position.X, position.Y] = 0;
		}

		public bool IsPlaceFree(Point position)
		{
			// Positions off the board count as not free instead of throwing.
			if(position.X >= Length || position.Y >= Length || position.X < 0 || position.Y < 0 )
				return false;
			return (_actualVersion[position.X, position.Y] == 0);
		}

		/// <summary>
		/// Sprawdza, które figury Sudoku znajduj¹ siê w ukrytych miejscach na planszy gry.
		/// </summary>
		/// <returns>Tablica wartoœci bool, ka¿dy element responduje elementowi planszy(tam, gdzie true -> znajduje siê œlad). 
		/// </returns>
		public bool[] GetWhichIsOnContext()
		{
			int[] tabHelper = HowManyHidden();
			bool[] table = new bool[_length];
			for(int i = 0; i < tabHelper.Length; i++)
			{
				// A negative count also gives true.
				table[i] = (tabHelper[i] != 0)? true:false;
			}
			return table;
		}

		/// <returns>Tablica bool, odpowiadaj¹cy figurom na planszy, do wyboru</returns>
		public bool[] GetWhichIsPossibleOnContext(Point position)
		{
			bool[] retTable = new bool[_length]; 
			for(int i = 0; i < retTable.Length; i++)
			{
				retTable[i] = false;
			}
			for(int i = 1; i < _length + 1; i++)
			{
				// The number on an occupied cell reports false, so a filled cell lists none of its
				// own number.
				if(isPosibleToPlace(position.X, position.Y, i, _actualVersion))
				{
					retTable[i - 1] = true;
				}
			}
			
			return retTable;
		}

		public bool GameIsEnded()
		{
			// Ends when every cell is filled. DropIn keeps rows, columns and boxes distinct, but
			// nothing is compared with the solution.
			return tableSolved(_actualVersion);
		}

		private bool tableSolved(int[,] table)
		{
			for(int i = 0; i < _length; i++) 
			{
				for(int j = 0; j < _length; j++)
				{
					if(table[i, j] == 0)
						return false;
				}
			}
			return true;
		}
		#region Aksesory
		/// <summary>
		/// Wielkoœæ podsudoku, zwykle(i w tej implementacji) zawsze kwadratowy
		/// </summary>
		public int Size
		{
			get
			{
				return _size;
			}
			set
			{
				_size = value;
			}
		}
		/// <summary>
		/// Czynnik opisuj¹cy wymiar gry. (Gra zwykle kwadratowa)
		/// </summary>
		public int Length
		{
			get
			{
				return _length;
			}
			set
			{
				_length = value;
			}
		}
		/// <summary>
		/// Poziom trudnoœci, liczba ukrytych komórek
		/// </summary>
		public int Level
		{
			get
			{
				return _level;
			}
			set
			{
				_level = value;
			}
		}
        

		public bool[,] HiddenFieldsTable
		{
			get
			{
				return _hiddenFieldsTable;
			}
			set
			{
				_hiddenFieldsTable = value;
			}
		}
		public int[,] ActualVersion
		{
			get
			{
				return _actualVersion;
			}
			set
			{
				_actualVersion = value;
			}
		}
		public int[,] GeneratedGameTable
		{
			get
			{
				return _generatedGameTable;
			}
			set
			{
				_generatedGameTable = value;
			}
		}
		
		public int Scores
		{
            get { return _scores; }
		}

		public bool SuggestMoveEnabled
		{
			get
			{
				return _suggestMoveEnabled;
			}
			set
			{
				_suggestMoveEnabled = value;
			}
		}
		#endregion Aksesory

		/// <summary>
		/// Keeps the solution and the hidden cells, and clears the player's pieces and the score.
		/// </summary>
		public void RestartGame()
		{
			generateActualVersion();
		}
	}
}
