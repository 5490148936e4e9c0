using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Security;

namespace SilentImageUtilities
{
	/// <summary>
	/// The pictures found by a keyword value search, kept for the pattern map's timeline: when
	/// each was taken, at which site, and its path. Dates go out as "MMM dd yyyy HH:mm:ss GMT"
	/// (invariant culture), the form the timeline page reads.
	/// </summary>
	public class TimelineInfo
	{
		#region Fields
		private const string DateFormat = "MMM dd yyyy HH:mm:ss 'GMT'";

		private readonly List<DateTime> takenTimes = new List<DateTime>();
		private readonly List<string> imagePaths = new List<string>();
		private readonly Dictionary<string, string> siteIds = new Dictionary<string, string>();
		#endregion

		#region Methods
		/// <summary>
		/// Adds one picture: when it was taken, its site and its full path. A picture with no
		/// date counts only for its site.
		/// </summary>
		internal void AddImage(DateTime? taken, string siteId, string imagePath)
		{
			if (taken.HasValue)
			{
				this.takenTimes.Add(taken.Value);
				this.imagePaths.Add(imagePath ?? string.Empty);
			}
			if (!string.IsNullOrEmpty(siteId) && !this.siteIds.ContainsKey(siteId))
			{
				this.siteIds.Add(siteId, siteId);
			}
		}

		/// <summary>
		/// The timeline events, each the inside of one event element without its ends, so that
		/// "&lt;event " + item + "/event&gt;" is a whole element, e.g.
		/// <c>start="Jan 05 2020 10:00:00 GMT" title="IMG1.jpg"&gt;C:\Site\Loc\IMG1.jpg&lt;</c>.
		/// With oneEventPerImage each picture is an event titled with its file name; otherwise the
		/// pictures are counted per day, or per hour when hourly is set, each group an event from
		/// the start to the end of its day or hour titled "N pics/vids".
		/// </summary>
		public ArrayList getXml(bool oneEventPerImage, bool hourly)
		{
			ArrayList events = new ArrayList();
			if (oneEventPerImage)
			{
				List<int> order = this.GetOrderByTime();
				foreach (int index in order)
				{
					string path = this.imagePaths[index];
					string fileName = path.Substring(path.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
					events.Add(string.Format(CultureInfo.InvariantCulture, "start=\"{0}\" title=\"{1}\">{2}<",
						FormatDate(this.takenTimes[index]), SecurityElement.Escape(fileName), SecurityElement.Escape(path)));
				}
			}
			else
			{
				SortedDictionary<DateTime, int> counts = new SortedDictionary<DateTime, int>();
				foreach (DateTime taken in this.takenTimes)
				{
					DateTime bucket = hourly ? new DateTime(taken.Year, taken.Month, taken.Day, taken.Hour, 0, 0) : taken.Date;
					int count;
					counts.TryGetValue(bucket, out count);
					counts[bucket] = count + 1;
				}
				foreach (KeyValuePair<DateTime, int> pair in counts)
				{
					DateTime end = hourly ? pair.Key.AddHours(1) : pair.Key.AddDays(1);
					events.Add(string.Format(CultureInfo.InvariantCulture, "start=\"{0}\" end=\"{1}\" title=\"{2} pics/vids\">{2} pics/vids<",
						FormatDate(pair.Key), FormatDate(end), pair.Value));
				}
			}
			return events;
		}

		/// <summary>
		/// When the earliest picture was taken, or "" with no pictures.
		/// </summary>
		public string getMinDate()
		{
			if (this.takenTimes.Count == 0)
			{
				return string.Empty;
			}
			DateTime min = DateTime.MaxValue;
			foreach (DateTime taken in this.takenTimes)
			{
				if (taken < min)
				{
					min = taken;
				}
			}
			return FormatDate(min);
		}

		/// <summary>
		/// When the latest picture was taken, or "" with no pictures.
		/// </summary>
		public string getMaxDate()
		{
			if (this.takenTimes.Count == 0)
			{
				return string.Empty;
			}
			DateTime max = DateTime.MinValue;
			foreach (DateTime taken in this.takenTimes)
			{
				if (taken > max)
				{
					max = taken;
				}
			}
			return FormatDate(max);
		}

		/// <summary>
		/// The ids of the sites the pictures are in, each as both key and value.
		/// </summary>
		public Dictionary<string, string> getSites()
		{
			return new Dictionary<string, string>(this.siteIds);
		}

		private List<int> GetOrderByTime()
		{
			List<int> order = new List<int>();
			for (int i = 0; i < this.takenTimes.Count; i++)
			{
				order.Add(i);
			}
			// Ties keep the order the pictures were added in.
			order.Sort(delegate(int a, int b)
			{
				int result = this.takenTimes[a].CompareTo(this.takenTimes[b]);
				return result != 0 ? result : a.CompareTo(b);
			});
			return order;
		}

		private static string FormatDate(DateTime value)
		{
			return value.ToString(DateFormat, CultureInfo.InvariantCulture);
		}
		#endregion
	}
}
