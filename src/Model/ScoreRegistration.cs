/*
 * A serializable score entry holding points, player name and time. The time is stored through
 * Ticks because Time is excluded from XML. An entry built without arguments has an empty name and
 * TimeSpan.MaxValue as its time.
 */
using System;
using System.Xml.Serialization;

namespace Sudoku.Model
{

	[Serializable]
	public class ScoreRegistration
	{
		private int _scores = 0;
        
		public ScoreRegistration() {} 
		public ScoreRegistration(int scores, string playerName, TimeSpan time)
		{
			_scores = scores;
			_playerName = playerName;
			_time = time;
		}

		private string  _playerName = "";
        
		public int Scores
		{
			get
			{
				return _scores;
			}
			set
			{
				_scores = value;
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

		private TimeSpan _time = TimeSpan.MaxValue;
		
        public long Ticks
        {
            get {return _time.Ticks;}
            set {_time = new TimeSpan(value);}
        }
		
		[XmlIgnore]
		public TimeSpan Time
		{
			get
			{
				return _time;
			}
			set
			{
				_time = value;
			}
		}
	}
}
