using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace SilentImageUtilities
{
	/// <summary>
	/// Memory card functions. The card is the folder named by the user pref MEMORYCARDFOLDER when
	/// it is set (it plays the card's drive); otherwise the removable drives are looked at.
	/// </summary>
	public partial class GlobalFunctions
	{
		#region Constants
		/// <summary>User pref naming the folder that plays the memory card.</summary>
		public const string MEMORY_CARD_FOLDER_PREF = "MEMORYCARDFOLDER";

		/// <summary>The card's picture folder, under the card's root.</summary>
		private const string CARD_IMAGES_FOLDER = "DCIM";

		/// <summary>GetDriveType's value for removable media.</summary>
		private const int DRIVE_REMOVABLE = 2;
		#endregion

		#region Memory card
		/// <summary>
		/// Looks for the memory card. cardPath is the card's root (with a trailing separator),
		/// imagesPath its picture folder (&lt;card&gt;DCIM). Unless anyCard is set the card must hold
		/// that picture folder (anyCard is for erasing or formatting a card). Unless silent, says so
		/// when no card is found.
		/// </summary>
		public static bool DetectCFCard(out string cardPath, out string imagesPath, bool anyCard, bool silent)
		{
			cardPath = string.Empty;
			imagesPath = string.Empty;

			foreach (string root in GetCardRoots())
			{
				string images = root + CARD_IMAGES_FOLDER;
				if (anyCard || Directory.Exists(images))
				{
					cardPath = root;
					imagesPath = images;
					return true;
				}
			}

			if (!silent)
			{
				MessageBox.Show("No memory card found.\n\nInsert the camera's memory card and try again.",
					MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			return false;
		}

		/// <summary>
		/// Gives path itself when no such file exists, otherwise the first free name made by adding
		/// _1, _2 ... before the extension.
		/// </summary>
		public static string CreateValidUniqueImageName(string path)
		{
			if (!File.Exists(path))
			{
				return path;
			}

			int separator = path.LastIndexOfAny(new char[] { '\\', '/' });
			int dot = path.LastIndexOf('.');
			string stem = dot > separator ? path.Substring(0, dot) : path;
			string extension = dot > separator ? path.Substring(dot) : string.Empty;
			for (int number = 1; ; number++)
			{
				string candidate = string.Format(CultureInfo.InvariantCulture, "{0}_{1}{2}", stem, number, extension);
				if (!File.Exists(candidate))
				{
					return candidate;
				}
			}
		}

		/// <summary>
		/// The volume label of the drive at root (for the card folder, the folder's name).
		/// </summary>
		public static string GetVolumeLabel(string root)
		{
			string folder = GetCardFolder();
			if (folder.Length > 0 && PathsOverlap(folder, root))
			{
				return LastFolderName(folder);
			}
			foreach (DriveInfo drive in DriveInfo.GetDrives())
			{
				if (drive.IsReady && PathsOverlap(drive.RootDirectory.FullName, root))
				{
					return drive.VolumeLabel;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// The type of the drive at root, as the Windows drive type numbers (2 removable, 3 fixed
		/// ...). The card folder counts as removable.
		/// </summary>
		public static int GetDriveType(string root)
		{
			foreach (string cardRoot in GetCardRoots())
			{
				if (PathsOverlap(cardRoot, root))
				{
					return DRIVE_REMOVABLE;
				}
			}
			try
			{
				return (int)new DriveInfo(root).DriveType;
			}
			catch (ArgumentException)
			{
				return (int)DriveType.Unknown;
			}
		}

		/// <summary>
		/// Erases everything on the memory card that holds path (all its files and folders).
		/// </summary>
		public static void FormatDrive(string path)
		{
			string cardRoot = null;
			foreach (string root in GetCardRoots())
			{
				if (PathsOverlap(root, path))
				{
					cardRoot = root;
					break;
				}
			}
			if (cardRoot == null)
			{
				MessageBox.Show("Drive is not removable media. Card cannot be erased.", MapViewConstants.APPNAME,
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}

			foreach (string file in Directory.GetFiles(cardRoot))
			{
				File.SetAttributes(file, FileAttributes.Normal);
				File.Delete(file);
			}
			foreach (string directory in Directory.GetDirectories(cardRoot))
			{
				Directory.Delete(directory, true);
			}
		}
		#endregion

		#region Card helpers
		/// <summary>
		/// The card folder pref, or an empty string.
		/// </summary>
		private static string GetCardFolder()
		{
			return UserPrefs.GetInstance().Get(MEMORY_CARD_FOLDER_PREF, string.Empty) ?? string.Empty;
		}

		/// <summary>
		/// Roots (with trailing separator) of the cards present: the card folder when the pref is
		/// set and the folder exists, otherwise every ready removable drive.
		/// </summary>
		private static List<string> GetCardRoots()
		{
			List<string> roots = new List<string>();
			string folder = GetCardFolder();
			if (folder.Length > 0)
			{
				if (Directory.Exists(folder))
				{
					roots.Add(WithTrailingSeparator(folder));
				}
				return roots;
			}
			foreach (DriveInfo drive in DriveInfo.GetDrives())
			{
				if (drive.DriveType == DriveType.Removable && drive.IsReady)
				{
					roots.Add(WithTrailingSeparator(drive.RootDirectory.FullName));
				}
			}
			return roots;
		}

		private static string WithTrailingSeparator(string path)
		{
			if (path.EndsWith("\\", StringComparison.Ordinal) || path.EndsWith("/", StringComparison.Ordinal))
			{
				return path;
			}
			return path + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// True when one path starts with the other (either separator, case ignored). Callers may
		/// hand a cut drive root such as the first three characters of a folder path.
		/// </summary>
		private static bool PathsOverlap(string first, string second)
		{
			string a = first.Replace('\\', '/').TrimEnd('/');
			string b = second.Replace('\\', '/').TrimEnd('/');
			if (a.Length == 0 || b.Length == 0)
			{
				return a.Length == b.Length;
			}
			return a.StartsWith(b, StringComparison.OrdinalIgnoreCase) || b.StartsWith(a, StringComparison.OrdinalIgnoreCase);
		}

		private static string LastFolderName(string path)
		{
			string trimmed = path.TrimEnd('\\', '/');
			return trimmed.Substring(trimmed.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
		}
		#endregion
	}
}
