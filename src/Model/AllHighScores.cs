using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using static Sudoku.Model.Utils;

namespace Sudoku.Model
{
    /// <summary>
    /// All high-score tables, one per board size and level, stored together in one XML file.
    /// </summary>
    [Serializable]
    public class AllHighScores
    {
        private static AllHighScores _instance;
        /// <summary>
        /// This is a relative name, so the file is read and written in the current working
        /// directory, not the program folder.
        /// </summary>
        private static string _fileName = "HighScores.xml";
        
        private HighScores[] _list = null;
        
        /// <summary>
        /// Builds 24 tables in this order: size 2 levels 1-3 at 0-2, size 3 levels 1-7 at 3-9, and
        /// size 4 levels 1-14 at 10-23. Actual relies on these offsets.
        /// </summary>
        private void fillList()
        {
            int counter = 0;

            _list = new HighScores[24];

            for(int level = 1; level < 4; level++)
            {
                _list[counter] = new HighScores(2,level);
                ++counter;
            }

            for(int level = 1; level < 8; level++)
            {
                _list[counter] = new HighScores(3,level);
                ++counter;
            }

            for(int level = 1; level < 15; level++)
            {
                _list[counter] = new HighScores(4,level);
                ++counter;
            }
            // Every slot starts as an empty registration with the maximum time, so any real time
            // ranks above it.
            foreach(HighScores high in _list)
            {
                for(int i = 0; i < high.Scores.Length; i++)
                {
                    high.Scores[i] = new ScoreRegistration();
                }
            }
        }

        /// <summary>
        /// Example: size 3 at level 4 gives 3 + 4 - 1 = 6. A size other than 2, 3 or 4 keeps offset
        /// 0.
        /// </summary>
        public HighScores Actual
        {
            get
            {
                int pos = 0;
                
                switch(Utils.MainForm.Sudoku.Size)
                {
                    case 2 :
                        pos = 0;
                        break;
                    case 3 :
                        pos = 3;
                        break;
                    case 4 :
                        pos = 10;
                        break;
                }
                pos += Utils.MainForm.Sudoku.Level - 1;
                return _list[pos];
            }
        }

        public HighScores[] List
        {
            get
            {
                return _list;
            }
            set
            {
                _list = value;
            }
        }

        /// <summary>
        /// Loaded from the file on first use. If the file is missing or unreadable, a fresh empty
        /// set is built, and nothing is written until Save is called.
        /// </summary>
        public static AllHighScores Instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = Load();
                    if(_instance == null)
                    {
                        _instance = new AllHighScores();
                        _instance.fillList();
                    }
                }
                return _instance;
            }
        }


        /// <summary>
        /// Returns null on any failure, including a missing file or malformed XML, so callers must
        /// handle null.
        /// </summary>
        public static AllHighScores Load()
        {
            AllHighScores all = null;

            XmlSerializer serializer;
            StreamReader reader = null;

            serializer = new XmlSerializer(typeof(AllHighScores));

            try
            {
                reader = File.OpenText(_fileName);
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are refused and no external resources are resolved while the file is read.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                all = (AllHighScores)serializer.Deserialize(XmlReader.Create(reader, settings));
            }
            catch (Exception)
            {
                
            }
            finally
            {
                if(reader!=null)
                    reader.Close();
            }

            return all;
        }

        public void Save()
        {
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            // CreateText truncates an existing file before the new content is written.
            StreamWriter writer = File.CreateText(_fileName);
            try
            {
                    serializer.Serialize(writer, this);
                    writer.Flush();
            }
            finally
            {
                writer.Close();
            }
        }
    }



    [Serializable]
    public class HighScores
    {
        private const int _NUMBER_OF_POSITIONS = 10;
        private int _size;
        private int _level;
        private ScoreRegistration[] _scores;

        /// <summary>
        /// The parameterless constructor is needed by XmlSerializer. Its slots stay null until they
        /// are filled or deserialized.
        /// </summary>
        public HighScores()
        {
            _scores = new ScoreRegistration[_NUMBER_OF_POSITIONS];
        }

        public HighScores(int size, int level): this()
        {
            _size = size;
            _level = level;
        }

        /// <summary>
        /// Keeps the list sorted by ascending time. The entry goes before the first slower one,
        /// later entries shift down and the last drops off, while equal times keep the older entry
        /// first. Example: with 10, 20, 30 and the rest empty, adding 15 gives 10, 15, 20, 30.
        /// Returns false when no slot is slower. Every slot must be non-null.
        /// </summary>
        public bool AddNewRegistration(ScoreRegistration reg)
        {
            for(int i=0; i<_NUMBER_OF_POSITIONS; i++)
            {
                if(_scores[i].Time > reg.Time)
                {
                    ScoreRegistration temp = _scores[i];
                    _scores[i] = reg;

                    for(int j=i+1; j<_NUMBER_OF_POSITIONS; j++)
                    {
                        ScoreRegistration tempForLoop = _scores[j];
                        _scores[j] = temp;
                        temp = tempForLoop;
                    }
                    return true;
                }
            }
            return false;
        }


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

        public ScoreRegistration[] Scores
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
    }
}
