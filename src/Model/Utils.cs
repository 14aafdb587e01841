/*
 * Holds static, application-wide state: the main form, the active Settings, the multiplayer flag
 * and the network client.
 */
using System;
using System.Windows.Forms;
using Sudoku.Model.Multiplayer; 
using Sudoku.BitmapLoader;
using Sudoku.View;

namespace Sudoku.Model
{
	/// <summary>
	/// Summary description for Utils.
	/// </summary>
	public class Utils
	{
		private static MainForm _mainForm;
		public static string ApplicationName
		{
			get { return TxtFactory.Inst.ApplicationName; }
		}

		public static MainForm MainForm
		{
			get
			{ 
				return _mainForm;
			}
			set
			{ 
				_mainForm = value;
			}
		}
		
		public static Settings Settings
		{
			get
			{
				if (_settings == null)
				{
					// Read lazily from the current profile on first access, so
					// ProfilesContainer.Instance loads the settings file at that moment.
					_settings = ProfilesContainer.Instance.CurrentProfile.Settings;
				}

				return _settings;
			}
			set
			{
				_settings = value;

				// ReloadSkin refreshes skin resources and raises SkinChanged only once it has
				// subscribers; a null value throws here.
				_settings.ReloadSkin(); //to zmusi UI nawidoku do przeniciowania
			}
		}

		private static Settings _settings = null;
		private static bool _isMultiplayerMode = false;  
		private static Client _client;

		public static bool IsMultiplayerMode
		{
			get
			{
				return _isMultiplayerMode;
			}
			set
			{
				_isMultiplayerMode = value;
			}
		}

		public static Client Client 
		{
			get
			{
				return _client;
			}
			set
			{
				_client = value;
			}
		}

		public static bool IsWin98
		{
			get
			{
				// Win32Windows is the platform id of the Windows 95/98/Me family.
				return (System.Environment.OSVersion.Platform == PlatformID.Win32Windows);
			}
		}

		public static void CloseApplication()
		{
			// Both timers are stopped first so no tick handler runs during shutdown; MainForm must
			// already be set.
			MainForm.DemoTimer.Stop();
			MainForm.GamePanel.Timer.Stop();

			// Without a running message loop the process is ended directly with exit code 1.
			if(Application.MessageLoop)
			{
				Application.Exit();
			}
			else
			{
				Environment.Exit(1);
			}
		}
	}
}
