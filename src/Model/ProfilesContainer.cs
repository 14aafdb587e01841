/*
 * Keeps user profiles keyed by Guid and persists them as XML in Settings.xml, a path resolved
 * against the current working directory. The serializer writes only ProfilesTable and CurrentID,
 * and when reading, the ProfilesTable setter rebuilds the table. Instance loads the file once and
 * falls back to a new container with one default profile when loading fails. It adds a default
 * profile when the file held none.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml.Serialization;
using System.Xml;

namespace Sudoku.Model
{
	[Serializable]
	public class ProfilesContainer
	{
		static string _fileName = "Settings.xml";
		Guid _currentID;
		Hashtable _list;

		/// <summary>
		/// Tworzy filesContainer z domyœlnymi wartoœciami
		/// </summary>
		private void createNewContainer()
		{
			_list = new Hashtable();
			Profile p = new Profile();
			AddProfile(p);
			CurrentID = p.Id;
		}

		public void AddProfile(Profile profile)
		{
			// Hashtable.Add throws ArgumentException if a profile with the same Id is already
			// present.
			_list.Add(profile.Id, profile);
		}

		public void RemoveProfile(Guid id)
		{
			_list.Remove(id);
		}

		[XmlIgnore]
			public Profile CurrentProfile
		{
			// Returns null when CurrentID matches no stored profile.
			get { return (Profile)_list[_currentID]; }
		}

		public Profile[] ProfilesTable
		{
			get
			{
				// The order of the returned array follows the Hashtable and is not defined.
				Profile[] p = new Profile[_list.Count];
				int i = 0;
				foreach(DictionaryEntry d in _list)
				{
					p[i++] = (Profile)d.Value;
				}

				return p;
			}

			set
			{
				// A duplicate Id in the array throws here; during Load that exception is caught
				// and the whole file is ignored.
				_list = new Hashtable(value.Length);
				foreach(Profile p in value)
				{
					_list.Add(p.Id, p);
				}
			}
		}

		public Guid CurrentID
		{
			get
			{
				return _currentID;
			}
			set
			{
				_currentID = value;
			}
		}

		private static ProfilesContainer _instance;
		public static ProfilesContainer Instance
		{
			get
			{
				if (_instance == null)
				{

					_instance = Load();

					if(_instance == null)
					{
						_instance = new ProfilesContainer();
						_instance.createNewContainer();
					}
					else
					{
						if(((ArrayList)_instance.Profiles).Count==0)
						{
							Profile profile = new Profile();
							_instance.AddProfile(profile);
							_instance.CurrentID = profile.Id;
						}
					}
				}

				return _instance;
			}
		}

		[XmlIgnore]
			public System.Collections.IEnumerable Profiles
		{
			get
			{
				ArrayList p = new ArrayList(_list.Count);
				foreach(DictionaryEntry d in _list)
				{
					p.Add(d.Value);
				}

				return p;
			}
		}

		/// <summary>
		/// Returns null on any failure, whether a missing file, bad XML or a throwing setter, so
		/// callers treat null as having no saved data.
		/// </summary>
		public static ProfilesContainer Load()
		{ 
			ProfilesContainer ret = null; 

			XmlSerializer s = new XmlSerializer(typeof(ProfilesContainer)); 
			StreamReader stream= null;

			try
			{ 
				stream = File.OpenText(_fileName); 
				XmlReaderSettings readerSettings = new XmlReaderSettings();
				readerSettings.DtdProcessing = DtdProcessing.Prohibit;
				readerSettings.XmlResolver = null;
				ret = (ProfilesContainer)s.Deserialize(XmlReader.Create(stream, readerSettings)); 
			}
			catch(Exception ex) 
			{ 
				// There was a problem loading, most likley because
				// the file didn't exist.  No need to show the user, continue as normal.
			} 
			finally
			{
				if (stream != null)
					stream.Close(); 
			}

			return ret; 
		}		

		public void Save()
		{
			XmlSerializer s = new XmlSerializer(this.GetType());
			// CreateText overwrites any earlier file.
			StreamWriter sw = File.CreateText(_fileName);
			try
			{
				s.Serialize(sw, this);
				sw.Flush();  
			}
			finally
			{
				sw.Close();
			}
		}
	}
}
