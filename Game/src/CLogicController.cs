using UnityEngine;

/// <summary>
/// Game-wide state kept across scene loads: the saved player and settings data, and the scene's UI
/// controller, which registers itself here.
/// </summary>
public class CLogicController : PersistentSingleton<CLogicController>
{
	public PlayerData playerData = new PlayerData();
	public SettingsData settingsData = new SettingsData();
	public CUIController uiController;
	public int showGameHintTimes = 3;
	public bool DEBUG_GODLIKE = false;
	public int getGiftCoinBase = 100;
	public int giftTimeSecond = 1800;

	/// <summary>
	/// No ad network is linked into this program, so no rewarded video is ever ready.
	/// </summary>
	public bool HasVideoAds()
	{
		return false;
	}
}
