// Stand-in for UnityEngine.PlayerPrefs: values in memory, also kept in a key=value text file that
// the host names, so that they survive a restart. A missing key reads 0. Not Unity's code.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string filePath;

		// The host's part: the file to read now and to write on every change.
		public static void UseFile(string path)
		{
			filePath = path;
			values.Clear();
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					int split = line.IndexOf('=');
					if (split > 0)
					{
						values[line.Substring(0, split)] = line.Substring(split + 1);
					}
				}
			}
		}

		public static int GetInt(string key)
		{
			return values.TryGetValue(key, out string value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : 0;
		}

		public static float GetFloat(string key)
		{
			return values.TryGetValue(key, out string value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float result) ? result : 0f;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		static void Set(string key, string value)
		{
			values[key] = value;
			if (filePath != null)
			{
				File.WriteAllLines(filePath, values.Select(pair => pair.Key + "=" + pair.Value));
			}
		}
	}
}
