using System.Globalization;

/**
 * @brief 공용 도우미.
 */
public class Util {
	/* METHODS */

	// 1234567 gives "1,234,567" whatever the culture.
	public static string GetCommaNumber(int number_p) {
		return number_p.ToString("N0", CultureInfo.InvariantCulture);
	}
}
