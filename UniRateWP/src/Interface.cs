using System;
using System.Diagnostics;

namespace UniRateWP {
	public class Interface {
		public static string Test {
			get { 
				// Debug.WriteLine output appears only in Debug builds, so release builds log
				// nothing.
				Debug.WriteLine("In WP");
				return "Hello World";
			}
		}

		public static void Log(String msg) {
			Debug.WriteLine(msg);
		}

		/// <summary>
		/// Open the WP market.
		/// </summary>
		public static void OpenWPMarket() {
			// Only logs; no store page opens on this build.
			Log("This method is only available on a WP8 device.");
		}

		/// <summary>
		/// Show a UI prompt that includes the app's name for rating and optional button texts.
		/// </summary>
		/// <param name="title">Title.</param>
		/// <param name="msg">Message.</param>
		/// <param name="rateTitle">Button name that will open the rate page.</param>
		/// <param name="canceltitle">Button name that will cancel the event.</param>
		/// <param name="remindTitle">Button name that will remind the user at a later time.</param>
		public static void ShowPrompt(String title, String msg, String rateTitle, String canceltitle, 
            String remindTitle) {
            // Only logs here; no UI appears and PollResult stays at None.
            Log("This method is only available on a WP8 device.");
        }

		/// <summary>
		/// Polls the result of the prompted UI. Returns instantly.
		/// </summary>
		/// <returns>The result.</returns>
		public static UniRatePromptResult PollResult() {
            // Always None on this build, since no prompt is shown; callers polling until a
            // non-None value will never see one, so any polling loop needs its own exit.
            return UniRatePromptResult.None;
        }

		/// <summary>
		/// Gets the app name.
		/// </summary>
		/// <returns>The app name.</returns>
		public static String GetAppName() {
            // Empty string, not null, so callers can use the result without a null check.
            return "";
        }

		/// <summary>
		/// Gets the app version.
		/// </summary>
		/// <returns>The app version.</returns>
		public static String GetAppVersion() {
			// Empty string, not null, like GetAppName.
			return "";
		}
	}

	/// <summary>
	/// The user feedback type of the ShowPrompt() method. Also used to poll for the result.
	/// </summary>
	public enum UniRatePromptResult {
		/// <summary>
		/// The remind later option.
		/// </summary>
		Later = 3,
		/// <summary>
		/// The cancel option.
		/// </summary>
		Cancel = 2,
		/// <summary>
		/// The rate option.
		/// </summary>
		Rate = 1,
		/// <summary>
		/// The default state.
		/// </summary>
		None = 0
	}
}
