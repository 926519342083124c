/*
 * Converts any value to a bool. Null is false and a bool stays itself. Numeric text is true unless
 * zero; any other text is true only when it reads "true", ignoring case.
 */
using System;

[Serializable]
public class Caster
{
	public static bool toBoolean(object p_value)
	{
		if (p_value == null)
			return false;
		if (p_value is bool)
			return (bool)p_value;
		string text = p_value.ToString();
		double number;
		// Invariant culture, so "0.0" and "1e3" parse the same on any device locale.
		if (double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
			return number != 0;
		return string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
	}
}
