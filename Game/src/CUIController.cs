/*
 * Registers itself with the persistent logic controller in Awake, so other code reaches it there,
 * and listens for CoinsChanged, which redraws the counter from the saved coins. ShowRelifeMenu
 * must run before RelifeButtonTapped, because it sets the price that the tap then charges; giving
 * up leads to the game-over menu instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Lean;

/// <summary>
/// The scene's UI: the coin counter, the in-game buttons, the relife and game-over menus, the gift
/// page and the sound buttons.
/// </summary>
public class CUIController : MonoBehaviour
{
	public List<Transform> gameOtherUIs = new List<Transform>();
	public Transform relifeMenu;
	public Text relifePriceText;
	public CGameOverMenu gameOverMenu;
	public Transform giftPagePrefab;

	/// <summary>
	/// Set by ShowRelifeMenu and charged by RelifeButtonTapped; at zero the coins stay as they are.
	/// </summary>
	private int relifePrice;

	void Awake()
	{
		PersistentSingleton<CLogicController>.Instance.uiController = this;
		NotificationCenter.DefaultCenter.AddObserver(this, "CoinsChanged");
	}

	void Start()
	{
		UpdateCoinCountText();
	}

	void CoinsChanged()
	{
		UpdateCoinCountText();
	}

	public void UpdateCoinCountText()
	{
		// The counter is looked up by its object name on every call, and the empty string turns
		// the int into text.
		GameObject.Find("CoinCount").GetComponent<Text>().text = string.Empty + PersistentSingleton<CLogicController>.Instance.playerData.coins;
	}

	public void HideGameOtherUIs()
	{
		foreach (Transform ui in gameOtherUIs)
		{
			ui.gameObject.SetActive(false);
		}
	}

	public void ShowAndShakeImageForDuration(string imageName, float duration)
	{
		Transform image = transform.FindChild(imageName);
		image.gameObject.SetActive(true);
		// Shakes 20 units sideways over duration seconds, with 10 vibrations and elasticity 1,
		// then hides the image again.
		image.DOPunchPosition(new Vector3(20, 0, 0), duration, 10, 1).OnComplete(() => {
			image.gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// The price is coinsToRelife, or nothing with FREE_RELIFE_ONCE on the first death.
	/// </summary>
	public void ShowRelifeMenu()
	{
		CGameController gc = CGameController.Instance();
		relifePrice = gc.coinsToRelife;
		if (CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.FREE_RELIFE_ONCE && gc.deadTimes == 0)
		{
			relifePrice = 0;
		}
		// A price of zero shows the localized FREE word instead of 0.
		relifePriceText.text = relifePrice == 0 ? LeanLocalization.GetTranslationText("FREE") : string.Empty + relifePrice;
		relifeMenu.gameObject.SetActive(true);
	}

	public void RelifeButtonTapped()
	{
		// The shown price comes off the saved coins, then CoinsChanged is posted so the counter
		// redraws.
		PersistentSingleton<CLogicController>.Instance.playerData.coins -= relifePrice;
		NotificationCenter.DefaultCenter.PostNotification(this, "CoinsChanged");
		relifeMenu.gameObject.SetActive(false);
		CGameController.Instance().PrepareToRelifeCube();
	}

	public void GiveUpButtonTapped()
	{
		relifeMenu.gameObject.SetActive(false);
		ShowGameOverMenu();
	}

	public void ShowGameOverMenu()
	{
		gameOverMenu.gameObject.SetActive(true);
		gameOverMenu.UpdateInfos();
	}

	public void ReplayButtonTapped()
	{
		// The coroutine is started by name on the game controller, so it runs there and not on
		// this UI object.
		CGameController.Instance().StartCoroutine("ReplayScene");
	}

	public void ShowGiftPage()
	{
		Transform page = Instantiate(giftPagePrefab) as Transform;
		page.SetParent(transform);
	}

	public void MusicButtonTapped()
	{
		SettingsData settings = PersistentSingleton<CLogicController>.Instance.settingsData;
		// Flips the saved setting, then has the game controller apply both settings.
		settings.musicOn = !settings.musicOn;
		CGameController.Instance().UpdateMusicAndSound();
	}

	public void SoundButtonTapped()
	{
		SettingsData settings = PersistentSingleton<CLogicController>.Instance.settingsData;
		settings.soundOn = !settings.soundOn;
		CGameController.Instance().UpdateMusicAndSound();
	}
}
