/*
 * Keeps every save value as a string in one dictionary, so each typed getter parses on read and
 * falls back to its default when the key is missing or the text does not parse. A setter
 * overwrites whatever was under its key, whatever type wrote it. ToText and ReadText turn the
 * whole store into escaped "key<TAB>value" lines and back, and ReadText replaces the contents
 * rather than merging.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// The game's typed save store: values kept as strings under their keys, with a plain text form
/// (one "key<TAB>value" line per entry) for writing to and reading from a file.
/// </summary>
public class PTKeyValueStore
{
	protected Dictionary<string, string> m_values = new Dictionary<string, string>();

	public bool ContainsKey(string key)
	{
		return m_values.ContainsKey(key);
	}

	public void Remove(string key)
	{
		m_values.Remove(key);
	}

	public bool GetBool(string key, bool defaultValue)
	{
		string value;
		bool result;
		return (m_values.TryGetValue(key, out value) && bool.TryParse(value, out result)) ? result : defaultValue;
	}

	public void SetBool(string key, bool value)
	{
		m_values[key] = value.ToString();
	}

	/// <summary>
	/// Kept as UTC ticks.
	/// </summary>
	public DateTime GetDateTime(string key, DateTime defaultValue)
	{
		string value;
		long ticks;
		// The stored ticks always come back marked as UTC, whatever kind the DateTime given to
		// SetDateTime had.
		return (m_values.TryGetValue(key, out value) && long.TryParse(value, out ticks)) ? new DateTime(ticks, DateTimeKind.Utc) : defaultValue;
	}

	public void SetDateTime(string key, DateTime value)
	{
		m_values[key] = value.Ticks.ToString();
	}

	public T GetEnum<T>(string key, T defaultValue) where T : struct
	{
		string value;
		T result;
		return (m_values.TryGetValue(key, out value) && Enum.TryParse(value, out result)) ? result : defaultValue;
	}

	public void SetEnum<T>(string key, T value) where T : struct
	{
		m_values[key] = value.ToString();
	}

	public int GetInt(string key, int defaultValue)
	{
		string value;
		int result;
		return (m_values.TryGetValue(key, out value) && int.TryParse(value, out result)) ? result : defaultValue;
	}

	public void SetInt(string key, int value)
	{
		m_values[key] = value.ToString();
	}

	public float GetFloat(string key, float defaultValue)
	{
		string value;
		float result;
		return (m_values.TryGetValue(key, out value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result)) ? result : defaultValue;
	}

	public void SetFloat(string key, float value)
	{
		// Invariant culture on write and read keeps a decimal point rather than a comma, and "R"
		// writes enough digits to parse back to the same float.
		m_values[key] = value.ToString("R", CultureInfo.InvariantCulture);
	}

	public string GetString(string key, string defaultValue)
	{
		string value;
		return m_values.TryGetValue(key, out value) ? value : defaultValue;
	}

	public void SetString(string key, string value)
	{
		m_values[key] = value;
	}

	//###################################################################

	/// <summary>
	/// A list kept as its count and each string under the key with its index.
	/// </summary>
	public List<string> GetStringList(string key)
	{
		List<string> list = new List<string>();
		// For key "Items" holding a, b: "Items.Count" is 2, "Items.0" is a, "Items.1" is b; a
		// missing index entry reads as an empty string.
		int count = GetInt(key + ".Count", 0);
		for (int i = 0; i < count; i++)
		{
			list.Add(GetString(key + "." + i, string.Empty));
		}
		return list;
	}

	public void SetStringList(string key, List<string> list)
	{
		// Entries past the count left by a longer earlier list stay in the store but are not read
		// back.
		SetInt(key + ".Count", list.Count);
		for (int i = 0; i < list.Count; i++)
		{
			SetString(key + "." + i, list[i]);
		}
	}

	public string ToText()
	{
		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<string, string> pair in m_values)
		{
			sb.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
		}
		return sb.ToString();
	}

	/// <summary>
	/// Replaces the values with those of a text form.
	/// </summary>
	public void ReadText(string text)
	{
		m_values.Clear();
		foreach (string line in text.Split('\n'))
		{
			int tab = line.IndexOf('\t');
			// A line with no tab or with the tab first (an empty key) is skipped, as is the empty
			// piece after the final newline.
			if (tab > 0)
			{
				m_values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
			}
		}
	}

	static string Escape(string s)
	{
		// Backslashes are doubled first so the ones added for tab, newline and carriage return are
		// not doubled again; null writes as empty.
		return (s ?? string.Empty).Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
	}

	static string Unescape(string s)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < s.Length; i++)
		{
			// A backslash before t, n or r gives that control character, before anything else
			// gives that character, and a lone trailing backslash stays as is.
			if (s[i] == '\\' && i + 1 < s.Length)
			{
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			else
			{
				sb.Append(s[i]);
			}
		}
		return sb.ToString();
	}
}
