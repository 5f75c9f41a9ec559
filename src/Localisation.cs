/*
 * Turns a menu key into the text for the chosen language: GetString picks the table for
 * CurrentLanguage on each call and looks the key up there, so switching the language needs no
 * other step and affects every later lookup.
 */
using System.Collections.Generic;

public enum Languages { English, Chinese }

/// <summary>
/// Menu texts by key, one table per language. An unknown key comes back as the key itself.
/// </summary>
public static class Localisation
{
	public static Languages CurrentLanguage { get; set; } = Languages.English;

	/// <summary>
	/// Both tables carry the same twenty keys, matched case-sensitively, so "bigButtons" needs its
	/// lower-case b; a bonus label is one above its key, "Bonus1" showing "Bonus 2".
	/// </summary>
	static readonly Dictionary<Languages, Dictionary<string, string>> tables = new Dictionary<Languages, Dictionary<string, string>>
	{
		[Languages.English] = new Dictionary<string, string>
		{
			["ClassicLevels"] = "Classic levels",
			["Bonus1"] = "Bonus 2",
			["Bonus2"] = "Bonus 3",
			["Bonus3"] = "Bonus 4",
			["Bonus4"] = "Bonus 5",
			["Menu"] = "Menu",
			["Resume"] = "Resume",
			["PlayAgain"] = "Play again",
			["SelectLevel"] = "Select level",
			["CloseGame"] = "Close game",
			["SelectAnotherWorld"] = "Select another world",
			["ExitToMenu"] = "Exit to the menu?",
			["Yes"] = "Yes",
			["No"] = "No",
			["bigButtons"] = "Big buttons",
			["On"] = "on",
			["Off"] = "off",
			["Passed"] = "Passed",
			["Score"] = "Record",
			["SelectCartridge"] = "Select a cartridge",
		},
		[Languages.Chinese] = new Dictionary<string, string>
		{
			["ClassicLevels"] = "经典关卡",
			["Bonus1"] = "奖励 2",
			["Bonus2"] = "奖励 3",
			["Bonus3"] = "奖励 4",
			["Bonus4"] = "奖励 5",
			["Menu"] = "菜单",
			["Resume"] = "继续",
			["PlayAgain"] = "重玩",
			["SelectLevel"] = "选择关卡",
			["CloseGame"] = "关闭游戏",
			["SelectAnotherWorld"] = "选择其他世界",
			["ExitToMenu"] = "返回菜单？",
			["Yes"] = "是",
			["No"] = "否",
			["bigButtons"] = "大按钮",
			["On"] = "开",
			["Off"] = "关",
			["Passed"] = "已通过",
			["Score"] = "最高分",
			["SelectCartridge"] = "选择卡带",
		},
	};

	/// <summary>
	/// A null key throws ArgumentNullException from TryGetValue instead of coming back as itself.
	/// </summary>
	public static string GetString(string key) =>
		tables[CurrentLanguage].TryGetValue(key, out var text) ? text : key;
}
