/*
 * Number conversions for text read from tables, button indexes and SDK strings. They never
 * throw: missing or empty text gives 0, surrounding blanks are ignored, and text that starts
 * with a number followed by other characters ("100%", "12abc") gives that leading number. Text
 * with no leading number gives 0. Numbers are read with the invariant culture ('.' decimals).
 */
using System;
using System.Globalization;

public static class MyConvert_Convert
{
	public static int ToInt32(string value)
	{
		double number = ParseNumber(value);
		if (number >= int.MaxValue)
		{
			return int.MaxValue;
		}
		if (number <= int.MinValue)
		{
			return int.MinValue;
		}
		return (int)number;
	}

	public static byte ToByte(string value)
	{
		int number = ToInt32(value);
		if (number < byte.MinValue)
		{
			return byte.MinValue;
		}
		if (number > byte.MaxValue)
		{
			return byte.MaxValue;
		}
		return (byte)number;
	}

	public static float ToSingle(string value)
	{
		return (float)ParseNumber(value);
	}

	public static string ToString(string value)
	{
		return value == null ? string.Empty : value;
	}

	// Reads the whole text as a number, or else its longest leading part that is one.
	private static double ParseNumber(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return 0;
		}
		string text = value.Trim();
		double number;
		if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
		{
			return double.IsNaN(number) ? 0 : number;
		}
		int end = 0;
		if (end < text.Length && (text[end] == '-' || text[end] == '+'))
		{
			end++;
		}
		bool hasDigit = false;
		bool hasPoint = false;
		while (end < text.Length)
		{
			char c = text[end];
			if (c >= '0' && c <= '9')
			{
				hasDigit = true;
			}
			else if (c == '.' && !hasPoint)
			{
				hasPoint = true;
			}
			else
			{
				break;
			}
			end++;
		}
		if (!hasDigit)
		{
			return 0;
		}
		double.TryParse(text.Substring(0, end), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		return number;
	}
}
