/*
 * Holds the UI texts as mutable static strings that start out English. toEng and toRus overwrite
 * the whole set in place, and readers pick up the change only when they next read a field.
 * getColorName maps a colors value to its name in the current language.
 */
using UnityEngine;

public static class Language {
	public static string rules = "You think this is easy?\r\nColor - click to color of the word\r\nWord - click to meaning";
	public static string color = "Color";
	public static string word = "Word";
	public static string promo = "for the defeat\r\ni will punish you this ad XD";
	public static string resetStat = "Reset\r\nStatistics?";
	public static string reset = "Reset";
	public static string No = "No";
	public static string wordMeen = "meaning of the word";
	public static string colorMeen = "color of the word";
	public static string loose = "defeat :( \r\n Try again!\r\n";
	/// <summary>
	/// Game appends calcStat's min and avg summary directly after win and loose.
	/// </summary>
	public static string win = "Win!\r\n Time: ";
	public static string cRed = "Red";
	public static string cOrange = "Orange";
	public static string cYellow = "Yellow";
	public static string cGreen = "Green";
	public static string cAzure = "Azure";
	public static string cBlue = "Blue";
	
	/// <summary>
	/// Restores exactly the initial English values, so switching back and forth leaves no Russian
	/// text behind.
	/// </summary>
	public static void toEng() 
	{
		rules = "You think this is easy?\r\nColor - click to color of the word\r\nWord - click to meaning";
		color = "Color";
		word = "Word";
		promo = "for the defeat\r\ni will punish you this ad XD";
		resetStat = "Reset\r\nStatistics?";
		reset = "Reset";
		No = "No";
		wordMeen = "meaning of the word";
		colorMeen = "color of the word";
		loose = "defeat :( \r\n Try again!\r\n";
		win = "Win!\r\n Time: ";
		cRed = "Red";
		cOrange = "Orange";
		cYellow = "Yellow";
		cGreen = "Green";
		cAzure = "Azure";
		cBlue = "Blue";
	}
	/// <summary>
	/// Replaces every field, so a text added to one set must be added to the other as well.
	/// </summary>
	public static void toRus() 
	{
		rules = "Думаешь это так просто?\r\nЦвет - кликни на цвет слова\r\nСлово - Кликни на значение";
		color = "Цвет";
		word = "Слово";
		promo = "За поражение\r\nя буду наказывать тебя\r\nэтой рекламой XD";
		resetStat = "Сбросить\r\nСтатистику?";
		reset = "Сброс";
		No = "Нет";
		wordMeen = "Значение слова";
		colorMeen = "Цвет слова";
		loose = "Поражение :( \r\n Попробуйте снова!\r\n";
		win = "Победа!\r\n Время: ";
		cRed = "Красный";
		cOrange = "Оранжевый";
		cYellow = "Жёлтый";
		cGreen = "Зелёный";
		cAzure = "Голубой";
		cBlue = "Синий";
	}
	
	/// <summary>
	/// Values outside RED to BLUE, such as the default 0, map to an empty string.
	/// </summary>
	public static string getColorName(colors pColor)
	{
		string res = string.Empty;
		switch (pColor) {
			case colors.RED:
				res = cRed;
				break;
			case colors.ORANGE:
				res = cOrange;
				break;
			case colors.YELLOW:
				res = cYellow;
				break;
			case colors.GREEN:
				res = cGreen;
				break;
			case colors.AZURE:
				res = cAzure;
				break;
			case colors.BLUE:
				res = cBlue;
				break;
			default:
				res = string.Empty;
				break;
		}
		return res;
	}
}
