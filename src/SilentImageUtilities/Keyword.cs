using System;
using System.Globalization;

namespace SilentImageUtilities
{
	/// <summary>
	/// The kinds of keyword a picture can carry. The Keyword table's keyword_type column holds
	/// the member name as text, e.g. "EXIF_CAMERA_TEMP".
	/// </summary>
	public enum KeywordTypeEnum
	{
		/// <summary>A value picked from the keyword's possible values.</summary>
		Character,
		/// <summary>A value typed by the user, also kept as a possible value.</summary>
		Text,
		/// <summary>The camera's temperature read from the picture.</summary>
		EXIF_CAMERA_TEMP,
		/// <summary>The date and time the picture was taken.</summary>
		EXIF_IMAGE_DATETIME,
		/// <summary>The camera location named in the picture.</summary>
		EXIF_LOCATION
	}

	/// <summary>
	/// One possible value of a keyword, as shown in the lists.
	/// </summary>
	public struct PossibleValue
	{
		/// <summary>The value's text.</summary>
		public string ValueString;

		/// <summary>True when the value is hidden from the lists.</summary>
		public bool IsHidden;
	}

	/// <summary>
	/// A keyword definition: its name and its type.
	/// </summary>
	public class Keyword
	{
		#region Fields
		private string name = string.Empty;
		private KeywordTypeEnum keywordType = KeywordTypeEnum.Text;
		#endregion

		#region Properties
		/// <summary>
		/// The keyword's name.
		/// </summary>
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// The keyword's type.
		/// </summary>
		public KeywordTypeEnum KeywordType
		{
			get { return this.keywordType; }
			set { this.keywordType = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Reads a keyword_type column value (a member name of KeywordTypeEnum, case ignored).
		/// Text that names no member gives Text.
		/// </summary>
		public static KeywordTypeEnum KeywordTypeStringToEnum(string keywordType)
		{
			if (keywordType != null)
			{
				string trimmed = keywordType.Trim();
				foreach (string memberName in Enum.GetNames(typeof(KeywordTypeEnum)))
				{
					if (string.Compare(memberName, trimmed, true, CultureInfo.InvariantCulture) == 0)
					{
						return (KeywordTypeEnum)Enum.Parse(typeof(KeywordTypeEnum), memberName);
					}
				}
			}
			return KeywordTypeEnum.Text;
		}
		#endregion
	}
}
