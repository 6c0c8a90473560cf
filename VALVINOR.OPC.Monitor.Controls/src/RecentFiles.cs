using System;
using System.Text;
using MIVEZA.Docking.Menus;
using System.IO;
using System.ComponentModel;

namespace VALVINOR.OPC.Monitor.Controls
{
	/// <summary>
	/// Class manages recent files in file sub menu
	/// </summary>
	public static class RecentFiles
	{
		/// <summary>
		/// Initialize menu entries for recent files.
		/// </summary>
		/// <param name="RecentFilesMenu">The parent MenuCommand in which the MenuCommand.MenuCommands shall be added.</param>
		public static void Init(MenuCommand RecentFilesMenu)
		{
			recentFilesMenu = RecentFilesMenu;
			for (int i = 0; i < RECENT_FILES_COUNT; i++)
			{
				// Settings keys are "RecentFile1" to "RecentFile5", so index 0 maps to
				// "RecentFile1"; a missing or non-string entry becomes null.
				files[i] = Properties.Settings.Default["RecentFile" + (i + 1).ToString()] as string;
			}

			actFileCount = 0;
			for (int i = 0; i < RECENT_FILES_COUNT; i++)
			{
				// Compacts in place: kept entries shift toward index 0 in their old order. Null
				// passes the first test and File.Exists returns false for it, so it is dropped
				// too.
				if (files[i] != "" && File.Exists(files[i]))
				{
					files[actFileCount] = files[i];
					actFileCount++;
				}
			}
			// Slots past the kept entries are cleared to "" so later code only sees paths or empty
			// strings.
			for (int i = actFileCount; i < RECENT_FILES_COUNT; i++)
			{
				files[i] = "";
			}
			// Init must run before AddFile, since CreateMenu uses recentFilesMenu.
			CreateMenu();
		}


		/// <summary>
		/// Create the menu entries for the recent files
		/// </summary>
		private static void CreateMenu()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Properties.Resources));

			// The menu is rebuilt from scratch each time, so old entries never remain.
			recentFilesMenu.MenuCommands.Clear();
			if (actFileCount == 0)
			{
				MenuCommand fileMenuItemEmpty;
				// With no files, a single disabled placeholder keeps the submenu from being empty;
				// its empty Tag tells it apart from a file entry.
				fileMenuItemEmpty = new MenuCommand(resources.GetString("RecentFilesEmpty"));
				fileMenuItemEmpty.Tag = "";
				fileMenuItemEmpty.Enabled = false;
				recentFilesMenu.MenuCommands.Add(fileMenuItemEmpty);
			}
			else
			{
				for (int i = 0; i < actFileCount; i++)
				{
					MenuCommand fileMenuItem;
					// "&1" to "&5" make the number the access key, so the first file is opened
					// with 1.
					fileMenuItem = new MenuCommand("&" + (i + 1).ToString() + "  " + files[i]);
					fileMenuItem.Description =
						resources.GetString("MenuFileRecentFile_Tooltip").Trim() + " " + files[i];
					// The Tag holds the full path for the handler that opens the file.
					fileMenuItem.Tag = files[i];
					fileMenuItem.Enabled = true;
					recentFilesMenu.MenuCommands.Add(fileMenuItem);
				}
			}
		}

		/// <summary>
		/// Add file to recent file list
		/// </summary>
		/// <param name="FileName">File name to be added.</param>
		/// <returns>True for success, false otherwise.</returns>
		public static bool AddFile(string FileName)
		{
			// A file that no longer exists is refused, and the stored list stays unchanged.
			if (!File.Exists(FileName))
				return false;
			string[] newFiles = new string[RECENT_FILES_COUNT];
			// The new file always goes first; older entries follow in their previous order.
			newFiles[0] = FileName;
			actFileCount = 1;
			for (int i = 0; i < RECENT_FILES_COUNT; i++)
			{
				// At most four old entries are kept after the new one, so the oldest falls off a
				// full list.
				if (actFileCount >= RECENT_FILES_COUNT)
					break;
				// Drops the new file if it is already listed, so it moves to the top rather than
				// appearing twice, and drops entries whose files have vanished. Example: list
				// A,B,C,D,E, add C, result is C,A,B,D,E.
				if (files[i] != FileName && File.Exists(files[i]))
				{
					newFiles[actFileCount] = files[i];
					actFileCount++;
				}
			}
			for (int i = 0; i < RECENT_FILES_COUNT; i++)
			{
				files[i] = i < actFileCount ? newFiles[i] : "";
			}
			CreateMenu();

			for (int i = 0; i < RECENT_FILES_COUNT; i++)
			{
				// The whole list is written back, including cleared slots as "", so a saved list
				// never holds gaps or stale paths.
				Properties.Settings.Default["RecentFile" + (i + 1).ToString()] = files[i];
			}
			Properties.Settings.Default.Save();
			return true;
		}

		/// <summary>
		/// Recent file names
		/// </summary>
		static string[] files = new string[RECENT_FILES_COUNT];

		/// <summary>
		/// Number of recent files
		/// </summary>
		static int actFileCount = 0;

		/// <summary>
		/// Number of entries in recent file list 
		/// </summary>
		const int RECENT_FILES_COUNT = 5;

		/// <summary>
		/// The parent MenuCommand in which the MenuCommand.MenuCommands shall be added.
		/// </summary>
		static MenuCommand recentFilesMenu;
	}
}
