/*
 * Serializable player profile that pairs a stable Guid and a display name with the player's own
 * Settings object. Setting Name also writes Settings.PlayerName, but assigning a new Settings
 * replaces the object without copying the name into it.
 */
using System;
using static Sudoku.Model.Utils;
using Sudoku.BitmapLoader;

namespace Sudoku.Model
{
    [Serializable]
    public class Profile
    {
        private Guid _id;
        private string _name;
        private Settings _settings;

        public Profile()
        {
            _id = Guid.NewGuid();
            _name = TxtFactory.Inst.DefaultUserName;
            _settings = new Settings();
        }

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set 
            { 
                _name = value; 
                _settings.PlayerName = value;
            }
        }

        public Settings Settings
        {
            get { return _settings; } 
            set { _settings = value; }
        }
    }
}
