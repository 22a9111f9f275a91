using UnityEngine;
using System.Collections.Generic;

namespace Localization
{
	/// <summary>
	/// The screens' texts in the system language: Japanese, Chinese, or English for any other.
	/// </summary>
	public static class LocalizeLanguage
	{
		// key: English, Japanese, Chinese
		private static Dictionary<string, string[]> texts = new Dictionary<string, string[]> {
			{ "start", new string[] { "Start", "スタート", "开始" } },
			{ "achievement", new string[] { "Achievements", "実績", "成就" } },
			{ "tap", new string[] { "Tap now!", "今タップ！", "现在点击！" } },
			{ "clear", new string[] { "Clear!", "クリア！", "过关！" } },
			{ "clear_message", new string[] { "I cleared stage {0}!", "ステージ{0}をクリアしました！", "我通过了第{0}关！" } },
		};

		/// <summary>The text for key, or the key itself when there is none.</summary>
		public static string Get(string key)
		{
			string[] text;
			if (!texts.TryGetValue (key, out text)) {
				return key;
			}
			switch (Application.systemLanguage) {
			case SystemLanguage.Japanese:
				return text [1];
			case SystemLanguage.Chinese:
				return text [2];
			default:
				return text [0];
			}
		}
	}
}
