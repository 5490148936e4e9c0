using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Globalization;
using System.IO;
using System.Text;
using CalbemexData;

namespace SilentImageUtilities
{
	/// <summary>
	/// One user-defined field (a tag name and its value) kept in a picture.
	/// </summary>
	public struct UserField
	{
		/// <summary>The field's name.</summary>
		public string name;

		/// <summary>The field's value.</summary>
		public string val;
	}

	/// <summary>
	/// Reads and writes the data MapView keeps in a picture file, names pictures on import and
	/// records them in the database.
	/// </summary>
	/// <remarks>
	/// What a picture is expected to hold: a JPEG taken by the camera carries one JPEG comment
	/// (COM) segment written by the camera, ASCII text such as
	/// <c>CALBEMEX;v=1;dt=2024-05-17 06:31:12;temp=54F</c>: the word CALBEMEX, then
	/// <c>key=value</c> pairs separated by ';' -- v the layout version (only 1 is read), dt the
	/// time the picture was taken (yyyy-MM-dd HH:mm:ss, camera clock), temp the camera temperature
	/// in whole degrees Fahrenheit (may be left out). Nothing else in the file is read. MapView
	/// keeps the user's notes and tags in a second COM segment of its own,
	/// <c>CALBEMEX-USER;comment=&lt;text&gt;;field=&lt;name&gt;=&lt;value&gt;...</c> (UTF-8, every
	/// text URI-escaped). Videos carry nothing: their file time stands for the time taken.
	/// </remarks>
	public class Metadata
	{
		#region Constants
		/// <summary>Returned by GenerateFilenameForImport for a JPEG without the camera's comment.</summary>
		public const string NOT_CAMERA_IMAGE = "Image was not taken with a CALBEMEX Camera, JPG comment not found.";

		/// <summary>Returned by GenerateFilenameForImport for a camera comment of a version not read here.</summary>
		public const string VERSION_INCOMPATIBLE = "Image could not be loaded due to version incompatibility.";

		private const string CAMERA_TAG = "CALBEMEX";
		private const string USER_TAG = "CALBEMEX-USER";
		private const string CAMERA_VERSION = "1";
		private const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";
		private const byte MARKER_SOI = 0xD8;
		private const byte MARKER_EOI = 0xD9;
		private const byte MARKER_SOS = 0xDA;
		private const byte MARKER_COM = 0xFE;
		private const int MAX_SEGMENT_PAYLOAD = 65533;
		#endregion

		#region Fields
		private string path;
		private string userComment = string.Empty;
		private List<UserField> userDefinedData = new List<UserField>();
		#endregion

		#region Construction
		/// <summary>
		/// Reads the user's notes and tags from the picture at path (a file without them, or a
		/// video, gives an empty comment and no fields).
		/// </summary>
		public Metadata(string path)
		{
			this.path = path;
			if (IsJpeg(path))
			{
				foreach (string text in ReadComments(path))
				{
					if (text.StartsWith(USER_TAG + ";", StringComparison.Ordinal) || text == USER_TAG)
					{
						this.ParseUserComment(text);
					}
				}
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// The user's notes on the picture (never null).
		/// </summary>
		public string UserComment
		{
			get { return this.userComment; }
			set { this.userComment = value ?? string.Empty; }
		}

		/// <summary>
		/// The user's tags on the picture.
		/// </summary>
		public List<UserField> UserDefinedData
		{
			get { return this.userDefinedData; }
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Writes UserComment and UserDefinedData back into the JPEG, replacing what MapView
		/// wrote there before. Throws System.Data.ReadOnlyException for a read-only file.
		/// </summary>
		public void WriteMetadata()
		{
			if ((File.GetAttributes(this.path) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
			{
				throw new ReadOnlyException(string.Format(CultureInfo.CurrentCulture, "{0} is read only.", this.path));
			}

			byte[] data = File.ReadAllBytes(this.path);
			if (data.Length < 2 || data[0] != 0xFF || data[1] != MARKER_SOI)
			{
				throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, "{0} is not a JPEG picture.", this.path));
			}

			byte[] userSegment = null;
			if (this.userComment.Length > 0 || this.userDefinedData.Count > 0)
			{
				userSegment = Encoding.UTF8.GetBytes(this.BuildUserComment());
				if (userSegment.Length > MAX_SEGMENT_PAYLOAD)
				{
					throw new InvalidOperationException("The notes and tags are too long to be kept in the picture.");
				}
			}

			using (MemoryStream output = new MemoryStream(data.Length + (userSegment == null ? 0 : userSegment.Length + 4)))
			{
				output.WriteByte(0xFF);
				output.WriteByte(MARKER_SOI);
				bool userWritten = false;
				int pos = 2;
				while (pos + 1 < data.Length && data[pos] == 0xFF)
				{
					byte marker = data[pos + 1];
					if (marker == 0xFF)
					{
						pos++;
						continue;
					}
					if (marker == MARKER_SOS || marker == MARKER_EOI || pos + 3 >= data.Length)
					{
						break;
					}
					int length = (data[pos + 2] << 8) | data[pos + 3];
					bool isHeaderSegment = (marker >= 0xE0 && marker <= 0xEF) || marker == MARKER_COM;
					// The user's segment goes after the APPn and comment segments that open the file.
					if (!isHeaderSegment && !userWritten)
					{
						WriteComment(output, userSegment);
						userWritten = true;
					}
					bool oldUserSegment = marker == MARKER_COM
						&& IsUserComment(Encoding.UTF8.GetString(data, pos + 4, Math.Max(0, Math.Min(length - 2, data.Length - pos - 4))));
					if (!oldUserSegment)
					{
						output.Write(data, pos, Math.Min(length + 2, data.Length - pos));
					}
					pos += length + 2;
				}
				if (!userWritten)
				{
					WriteComment(output, userSegment);
				}
				if (pos < data.Length)
				{
					output.Write(data, pos, data.Length - pos);
				}
				File.WriteAllBytes(this.path, output.ToArray());
			}
		}

		/// <summary>
		/// Splits a picture path <c>&lt;images folder&gt;&lt;site&gt;\&lt;location&gt;\&lt;file&gt;</c>
		/// (either separator, doubled separators allowed) into the site and location folder names and
		/// imagesFolder, the images folder with its trailing separator as written in path.
		/// </summary>
		public static void GetSiteAndLocationFromImagePath(string path, out string site, out string location, out string imagesFolder)
		{
			// drop the file name, then take the two folder names before it
			int end = TrimTrailingSeparators(path, LastSeparator(path, path.Length));
			int locationStart = LastSeparator(path, end) + 1;
			location = path.Substring(locationStart, end - locationStart);
			end = TrimTrailingSeparators(path, Math.Max(0, locationStart - 1));
			int siteStart = LastSeparator(path, end) + 1;
			site = path.Substring(siteStart, end - siteStart);
			imagesFolder = path.Substring(0, siteStart);
		}

		/// <summary>
		/// Gives the name a picture gets when it is loaded: the time it was taken
		/// (yyyyMMdd_HHmmss) and its original name, e.g. 20240517_063112_IMG_0001.JPG. For a JPEG
		/// it cannot load it returns NOT_CAMERA_IMAGE or VERSION_INCOMPATIBLE instead.
		/// </summary>
		public static string GenerateFilenameForImport(string path)
		{
			DateTime taken;
			if (IsJpeg(path))
			{
				Dictionary<string, string> camera = ReadCameraComment(path);
				if (camera == null)
				{
					return NOT_CAMERA_IMAGE;
				}
				string version;
				if (!camera.TryGetValue("v", out version) || version != CAMERA_VERSION)
				{
					return VERSION_INCOMPATIBLE;
				}
				taken = ReadDateTaken(camera, path);
			}
			else
			{
				taken = File.GetLastWriteTime(path);
			}

			return string.Format(CultureInfo.InvariantCulture, "{0}_{1}",
				taken.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture), FileNameOf(path));
		}

		/// <summary>
		/// Adds the picture at fullPath (a file of the location locationId) to ds: its Image row
		/// and its rows for the camera temperature, time of day and camera location keywords (a
		/// keyword value the database lacks is added to it through conn). The caller saves ds.
		/// With checkDatabase the database is first asked (through conn) for the picture: a row
		/// whose file_modified matches the file is left as it is unless forceRefresh is set;
		/// otherwise its rows are deleted and written afresh under the same image_id. Without
		/// checkDatabase the picture is taken to be new to the database.
		/// </summary>
		public static void EnsureLatestImageDataIsInDatabase(string locationId, string fullPath, CalbemexMapViewDataSet ds, SqlCeConnection conn, bool checkDatabase, bool forceRefresh)
		{
			string fileName = FileNameOf(fullPath);
			DateTime fileModified = File.GetLastWriteTime(fullPath);
			string imageId = null;

			if (checkDatabase)
			{
				OpenConnection(conn);
				object storedModified = null;
				using (SqlCeCommand command = new SqlCeCommand(
					"SELECT image_id, file_modified FROM Image WHERE location_id = @location_id AND file_name = @file_name", conn))
				{
					command.Parameters.AddWithValue("@location_id", locationId);
					command.Parameters.AddWithValue("@file_name", fileName);
					using (SqlCeDataReader reader = command.ExecuteReader())
					{
						if (reader.Read())
						{
							imageId = reader.GetValue(0).ToString();
							storedModified = reader.IsDBNull(1) ? null : reader.GetValue(1);
						}
					}
				}

				if (imageId != null)
				{
					if (!forceRefresh && IsSameTime(storedModified, fileModified))
					{
						return;
					}
					DeleteImageFromDatabase(imageId, conn);
				}
			}

			RemoveImageFromDataSet(ds, locationId, fileName);

			// the time taken and the camera temperature, from the camera's comment when there is one
			DateTime taken = fileModified;
			string temperatureValue = null;
			if (IsJpeg(fullPath))
			{
				Dictionary<string, string> camera = ReadCameraComment(fullPath);
				if (camera != null && camera.ContainsKey("v") && camera["v"] == CAMERA_VERSION)
				{
					taken = ReadDateTaken(camera, fullPath);
					string temperature;
					if (camera.TryGetValue("temp", out temperature))
					{
						temperatureValue = TemperatureRange(ParseFahrenheit(temperature, fullPath));
					}
				}
			}

			string site, location, imagesFolder;
			GetSiteAndLocationFromImagePath(fullPath, out site, out location, out imagesFolder);

			CalbemexMapViewDataSet.ImageRow imageRow = ds.Image.NewImageRow();
			imageRow.image_id = imageId ?? Guid.NewGuid().ToString();
			imageRow.location_id = locationId;
			imageRow.file_name = fileName;
			imageRow.image_datetime = taken;
			imageRow.file_modified = fileModified;
			ds.Image.AddImageRow(imageRow);

			if (ds.Keyword.Rows.Count == 0)
			{
				ds.LoadKeywordDefinitions();
			}
			AddKeywordValue(ds, conn, imageRow.image_id, KeywordTypeEnum.EXIF_CAMERA_TEMP, temperatureValue);
			AddKeywordValue(ds, conn, imageRow.image_id, KeywordTypeEnum.EXIF_IMAGE_DATETIME, TimeOfDay(taken));
			AddKeywordValue(ds, conn, imageRow.image_id, KeywordTypeEnum.EXIF_LOCATION, location);
		}
		#endregion

		#region Keyword values
		/// <summary>
		/// The camera temperature keyword's value for a temperature in degrees Fahrenheit.
		/// </summary>
		private static string TemperatureRange(int fahrenheit)
		{
			if (fahrenheit < 32)
			{
				return "Below 32°F";
			}
			if (fahrenheit < 50)
			{
				return "32-49°F";
			}
			if (fahrenheit < 70)
			{
				return "50-69°F";
			}
			return "70°F and above";
		}

		/// <summary>
		/// The time of day keyword's value: Morning 5-10, Midday 11-15, Evening 16-20, Night 21-4 o'clock.
		/// </summary>
		private static string TimeOfDay(DateTime taken)
		{
			if (taken.Hour >= 5 && taken.Hour < 11)
			{
				return "Morning";
			}
			if (taken.Hour >= 11 && taken.Hour < 16)
			{
				return "Midday";
			}
			if (taken.Hour >= 16 && taken.Hour < 21)
			{
				return "Evening";
			}
			return "Night";
		}

		/// <summary>
		/// Gives the image the value of the keyword of the given type; the possible value is
		/// added (to the database and ds) when the keyword lacks it. Nothing is done when value is
		/// null or no keyword of that type is defined.
		/// </summary>
		private static void AddKeywordValue(CalbemexMapViewDataSet ds, SqlCeConnection conn, string imageId, KeywordTypeEnum type, string value)
		{
			if (value == null)
			{
				return;
			}

			CalbemexMapViewDataSet.KeywordRow keyword = null;
			foreach (CalbemexMapViewDataSet.KeywordRow row in ds.Keyword)
			{
				if (row.RowState != DataRowState.Deleted && Keyword.KeywordTypeStringToEnum(row.keyword_type) == type)
				{
					keyword = row;
					break;
				}
			}
			if (keyword == null)
			{
				return;
			}

			CalbemexMapViewDataSet.Keyword_Possible_ValueRow possibleValue = null;
			int lastSortOrder = 0;
			foreach (CalbemexMapViewDataSet.Keyword_Possible_ValueRow row in ds.Keyword_Possible_Value)
			{
				if (row.RowState == DataRowState.Deleted || row.keyword_id != keyword.keyword_id)
				{
					continue;
				}
				lastSortOrder = Math.Max(lastSortOrder, row.sort_order);
				if (string.Compare(row.possible_value, value, true, CultureInfo.CurrentCulture) == 0)
				{
					possibleValue = row;
				}
			}
			if (possibleValue == null)
			{
				possibleValue = AddPossibleValue(ds, conn, keyword.keyword_id, value, lastSortOrder + 1);
			}

			CalbemexMapViewDataSet.Image_KeywordRow imageKeyword = ds.Image_Keyword.NewImage_KeywordRow();
			imageKeyword.image_keyword_id = Guid.NewGuid().ToString();
			imageKeyword.image_id = imageId;
			imageKeyword.keyword_id = keyword.keyword_id;
			ds.Image_Keyword.AddImage_KeywordRow(imageKeyword);

			CalbemexMapViewDataSet.Image_Keyword_Chosen_ValueRow chosenValue = ds.Image_Keyword_Chosen_Value.NewImage_Keyword_Chosen_ValueRow();
			chosenValue.image_keyword_chosen_value_id = Guid.NewGuid().ToString();
			chosenValue.image_keyword_id = imageKeyword.image_keyword_id;
			chosenValue.keyword_possible_value_id = possibleValue.keyword_possible_value_id;
			ds.Image_Keyword_Chosen_Value.AddImage_Keyword_Chosen_ValueRow(chosenValue);
		}

		/// <summary>
		/// Stores a new possible value of a keyword in the database and in ds.
		/// </summary>
		private static CalbemexMapViewDataSet.Keyword_Possible_ValueRow AddPossibleValue(CalbemexMapViewDataSet ds, SqlCeConnection conn, string keywordId, string value, int sortOrder)
		{
			CalbemexMapViewDataSet.Keyword_Possible_ValueRow row = ds.Keyword_Possible_Value.NewKeyword_Possible_ValueRow();
			row.keyword_possible_value_id = Guid.NewGuid().ToString();
			row.keyword_id = keywordId;
			row.possible_value = value;
			row.sort_order = sortOrder;
			row.hidden = false;

			OpenConnection(conn);
			using (SqlCeCommand command = new SqlCeCommand(
				"INSERT INTO Keyword_Possible_Value (keyword_possible_value_id, keyword_id, possible_value, sort_order, hidden) " +
				"VALUES (@keyword_possible_value_id, @keyword_id, @possible_value, @sort_order, @hidden)", conn))
			{
				command.Parameters.AddWithValue("@keyword_possible_value_id", row.keyword_possible_value_id);
				command.Parameters.AddWithValue("@keyword_id", keywordId);
				command.Parameters.AddWithValue("@possible_value", value);
				command.Parameters.AddWithValue("@sort_order", sortOrder);
				command.Parameters.AddWithValue("@hidden", 0);
				command.ExecuteNonQuery();
			}

			ds.Keyword_Possible_Value.AddKeyword_Possible_ValueRow(row);
			// already stored: the dataset's own saves must not store it again
			row.AcceptChanges();
			return row;
		}
		#endregion

		#region Database helpers
		private static void OpenConnection(SqlCeConnection conn)
		{
			if (conn.State != ConnectionState.Open)
			{
				conn.Open();
			}
		}

		/// <summary>
		/// True when the file_modified read from the database is the file's time (to the second).
		/// </summary>
		private static bool IsSameTime(object stored, DateTime fileModified)
		{
			DateTime storedTime;
			if (stored is DateTime)
			{
				storedTime = (DateTime)stored;
			}
			else if (stored == null || !DateTime.TryParse(Convert.ToString(stored, CultureInfo.InvariantCulture),
				CultureInfo.InvariantCulture, DateTimeStyles.None, out storedTime))
			{
				return false;
			}
			return Math.Abs((storedTime - fileModified).TotalSeconds) < 1;
		}

		private static void DeleteImageFromDatabase(string imageId, SqlCeConnection conn)
		{
			string[] statements = new string[]
			{
				"DELETE FROM Image_Keyword_Chosen_Value WHERE image_keyword_id IN (SELECT image_keyword_id FROM Image_Keyword WHERE image_id = @image_id)",
				"DELETE FROM Image_Keyword WHERE image_id = @image_id",
				"DELETE FROM Image WHERE image_id = @image_id"
			};
			foreach (string sql in statements)
			{
				using (SqlCeCommand command = new SqlCeCommand(sql, conn))
				{
					command.Parameters.AddWithValue("@image_id", imageId);
					command.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Drops from ds (not from the database) any rows already added for this picture.
		/// </summary>
		private static void RemoveImageFromDataSet(CalbemexMapViewDataSet ds, string locationId, string fileName)
		{
			List<CalbemexMapViewDataSet.ImageRow> images = new List<CalbemexMapViewDataSet.ImageRow>();
			foreach (CalbemexMapViewDataSet.ImageRow row in ds.Image)
			{
				if (row.RowState != DataRowState.Deleted && row.location_id == locationId && row.file_name == fileName)
				{
					images.Add(row);
				}
			}
			foreach (CalbemexMapViewDataSet.ImageRow image in images)
			{
				List<CalbemexMapViewDataSet.Image_KeywordRow> imageKeywords = new List<CalbemexMapViewDataSet.Image_KeywordRow>();
				foreach (CalbemexMapViewDataSet.Image_KeywordRow row in ds.Image_Keyword)
				{
					if (row.RowState != DataRowState.Deleted && row.image_id == image.image_id)
					{
						imageKeywords.Add(row);
					}
				}
				foreach (CalbemexMapViewDataSet.Image_KeywordRow imageKeyword in imageKeywords)
				{
					List<CalbemexMapViewDataSet.Image_Keyword_Chosen_ValueRow> chosen = new List<CalbemexMapViewDataSet.Image_Keyword_Chosen_ValueRow>();
					foreach (CalbemexMapViewDataSet.Image_Keyword_Chosen_ValueRow row in ds.Image_Keyword_Chosen_Value)
					{
						if (row.RowState != DataRowState.Deleted && row.image_keyword_id == imageKeyword.image_keyword_id)
						{
							chosen.Add(row);
						}
					}
					foreach (CalbemexMapViewDataSet.Image_Keyword_Chosen_ValueRow row in chosen)
					{
						ds.Image_Keyword_Chosen_Value.Rows.Remove(row);
					}
					ds.Image_Keyword.Rows.Remove(imageKeyword);
				}
				ds.Image.Rows.Remove(image);
			}
		}
		#endregion

		#region JPEG reading
		private static bool IsJpeg(string path)
		{
			string name = FileNameOf(path);
			int dot = name.LastIndexOf('.');
			string extension = dot < 0 ? string.Empty : name.Substring(dot).ToLowerInvariant();
			return extension == ".jpg" || extension == ".jpeg";
		}

		/// <summary>
		/// The texts of the JPEG's comment segments, read up to the start of the picture data.
		/// </summary>
		private static List<string> ReadComments(string path)
		{
			List<string> comments = new List<string>();
			using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				if (stream.ReadByte() != 0xFF || stream.ReadByte() != MARKER_SOI)
				{
					return comments;
				}
				while (true)
				{
					int prefix = stream.ReadByte();
					int marker = stream.ReadByte();
					while (marker == 0xFF)
					{
						marker = stream.ReadByte();
					}
					if (prefix != 0xFF || marker < 0 || marker == MARKER_SOS || marker == MARKER_EOI)
					{
						break;
					}
					int high = stream.ReadByte();
					int low = stream.ReadByte();
					if (high < 0 || low < 0)
					{
						break;
					}
					int length = ((high << 8) | low) - 2;
					if (marker == MARKER_COM)
					{
						byte[] payload = new byte[Math.Max(0, length)];
						int read = 0;
						while (read < payload.Length)
						{
							int n = stream.Read(payload, read, payload.Length - read);
							if (n <= 0)
							{
								break;
							}
							read += n;
						}
						comments.Add(Encoding.UTF8.GetString(payload, 0, read).TrimEnd('\0'));
					}
					else
					{
						stream.Seek(Math.Max(0, length), SeekOrigin.Current);
					}
				}
			}
			return comments;
		}

		/// <summary>
		/// The key=value pairs of the camera's comment, or null when the JPEG has none.
		/// </summary>
		private static Dictionary<string, string> ReadCameraComment(string path)
		{
			foreach (string text in ReadComments(path))
			{
				string[] parts = text.Split(';');
				if (parts[0].Trim() != CAMERA_TAG)
				{
					continue;
				}
				Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				for (int i = 1; i < parts.Length; i++)
				{
					int equals = parts[i].IndexOf('=');
					if (equals > 0)
					{
						values[parts[i].Substring(0, equals).Trim()] = parts[i].Substring(equals + 1).Trim();
					}
				}
				return values;
			}
			return null;
		}

		private static DateTime ReadDateTaken(Dictionary<string, string> camera, string path)
		{
			string text;
			DateTime taken;
			if (!camera.TryGetValue("dt", out text)
				|| !DateTime.TryParseExact(text, DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out taken))
			{
				throw new FormatException(string.Format(CultureInfo.CurrentCulture,
					"The camera comment of {0} has no valid date/time (dt={1}).", path, DATE_FORMAT));
			}
			return taken;
		}

		private static int ParseFahrenheit(string text, string path)
		{
			int degrees;
			if (!text.EndsWith("F", StringComparison.OrdinalIgnoreCase)
				|| !int.TryParse(text.Substring(0, text.Length - 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out degrees))
			{
				throw new FormatException(string.Format(CultureInfo.CurrentCulture,
					"The camera comment of {0} has an invalid temperature: {1}", path, text));
			}
			return degrees;
		}
		#endregion

		#region User comment segment
		private static bool IsUserComment(string text)
		{
			text = text.TrimEnd('\0');
			return text == USER_TAG || text.StartsWith(USER_TAG + ";", StringComparison.Ordinal);
		}

		private void ParseUserComment(string text)
		{
			string[] parts = text.Split(';');
			for (int i = 1; i < parts.Length; i++)
			{
				if (parts[i].StartsWith("comment=", StringComparison.Ordinal))
				{
					this.userComment = Uri.UnescapeDataString(parts[i].Substring("comment=".Length));
				}
				else if (parts[i].StartsWith("field=", StringComparison.Ordinal))
				{
					string[] nameAndValue = parts[i].Substring("field=".Length).Split('=');
					UserField field;
					field.name = Uri.UnescapeDataString(nameAndValue[0]);
					field.val = nameAndValue.Length > 1 ? Uri.UnescapeDataString(nameAndValue[1]) : string.Empty;
					this.userDefinedData.Add(field);
				}
			}
		}

		private string BuildUserComment()
		{
			StringBuilder text = new StringBuilder(USER_TAG);
			text.Append(";comment=").Append(Uri.EscapeDataString(this.userComment));
			foreach (UserField field in this.userDefinedData)
			{
				text.Append(";field=").Append(Uri.EscapeDataString(field.name ?? string.Empty))
					.Append('=').Append(Uri.EscapeDataString(field.val ?? string.Empty));
			}
			return text.ToString();
		}

		private static void WriteComment(Stream output, byte[] payload)
		{
			if (payload == null)
			{
				return;
			}
			int length = payload.Length + 2;
			output.WriteByte(0xFF);
			output.WriteByte(MARKER_COM);
			output.WriteByte((byte)(length >> 8));
			output.WriteByte((byte)(length & 0xFF));
			output.Write(payload, 0, payload.Length);
		}
		#endregion

		#region Path helpers
		/// <summary>
		/// The file name part of a path written with '\' or '/'.
		/// </summary>
		private static string FileNameOf(string path)
		{
			return path.Substring(LastSeparator(path, path.Length) + 1);
		}

		/// <summary>
		/// Index of the last '\' or '/' before end, or -1.
		/// </summary>
		private static int LastSeparator(string path, int end)
		{
			if (end <= 0)
			{
				return -1;
			}
			return path.LastIndexOfAny(new char[] { '\\', '/' }, end - 1);
		}

		/// <summary>
		/// Moves end back over the separators just before it.
		/// </summary>
		private static int TrimTrailingSeparators(string path, int end)
		{
			while (end > 0 && (path[end - 1] == '\\' || path[end - 1] == '/'))
			{
				end--;
			}
			return end;
		}
		#endregion
	}
}
