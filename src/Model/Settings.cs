using System;
using Sudoku.BitmapLoader;

namespace Sudoku.Model
{
	/// <summary>
	/// Summary description for Settings.
	/// </summary>
	/// 
	[Serializable]
	public class Settings
	{
		private int _size = 3; //wielkoœæ, Sudoku ma zawsze rozmiary odpowiadaj¹ce kwadratowi liczby, royslonej o wielkooœæ
		private int _level = 3; //poziom trudnoœci, liczba ukrytych komórek(input)
		private SkinEnum _skin = SkinEnum.Japan; //wygl¹d gry (wykorzystanie modu³u ³aduj¹cego bitmapy)
		private bool _suggestMoveEnabled = false; //czy nale¿y zaznaczaæ dostêpne pola
		private string  _playerName = TxtFactory.Inst.DefaultUserName; //nazwa gracza
		private int _soundVolume = 50;
        
        
		public Settings()
		{
		}

		public int Size
		{
			get
			{
				return _size;
			}
			set
			{
				// Only 2 to 4 is accepted; anything else throws and leaves the size unchanged.
				if(value < 2 || value>4)
					throw new Exception("Nieprawidłowa wartość");
				_size = value;
			}
		}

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
        
		public string PlayerName
		{
			get
			{
				return _playerName;
			}
			set
			{
				_playerName = value;
			}
		}
		public SkinEnum Skin
		{
			get
			{
				return _skin;
			}
			set
			{
				//jesli skiny nie s¹ te same, czyli zmieniamy je 
				if(value!=_skin) 
				{
					_skin = value;
					// With no subscribers only the field changes. Bitmaps and fonts are switched
					// before the event so handlers redraw with the new skin.
					if (SkinChanged != null) // i robimy to tylko wtedy, jesli pole nie jest puste, czyli gdy nast¹pi³o ju¿ zainicjowanie
					{
						BitmapFactory.Instance.SetActiveSkin(_skin, Utils.MainForm.Sudoku.Size);
						FontFactory.Instance.SetStyle(_skin);
						SkinChanged(this, null); //metoda "rzucaj¹ca zdarzenie" w celu odwie¿enia interfejsu
					}
				}
			}
		}

		public int SoundVolume
		{
			get
			{
				return _soundVolume;
			}
			set
			{
				_soundVolume = value;
			}
		}

		/// <summary>
		/// This is static, so one subscription list is shared by all Settings instances.
		/// </summary>
		public static event EventHandler SkinChanged;
		/// <summary>
		/// This reapplies the current skin like the Skin setter does, but even when the skin has
		/// not changed.
		/// </summary>
		public void ReloadSkin()
		{
			if (SkinChanged != null) // i robimy to tylko wtedy, jesli pole nie jest puste, czyli gdy nast¹pi³o ju¿ zainicjowanie
			{
				BitmapFactory.Instance.SetActiveSkin(_skin, Utils.MainForm.Sudoku.Size);
				FontFactory.Instance.SetStyle(_skin);
				SkinChanged(this, null); //metoda "rzucaj¹ca zdarzenie" w celu odwie¿enia interfejsu
			}
		}

	}
}
