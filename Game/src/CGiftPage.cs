/*
 * Plays out a gift claim. Tapping the gift disables its button, plays a sound and starts GetGift.
 * GetGift dismisses the menu, adds a randomized coin reward to player data, refreshes the coin
 * counter and flies ten coin copies toward the "CoinCount" object. It then spawns a reward window
 * that counts the base and the total up to their final values over 2.5 seconds. Finally the close
 * button scales in, and when that tween ends CloseButtonTapped destroys the reward window and
 * dismisses the menu again.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using Lean;

public class CGiftPage : MonoBehaviour
{
    public Transform gift;
    public Transform closeButton;
    public Transform getCoinsText;
    public Transform RewardPagePrefab;
    public Transform coinsPrefab;
    private Transform rewardWindow;

    void Start()
    {
    }

    void Update()
    {
    }

    public void GiftTapped()
    {
        // Disabling the button keeps a second tap from starting another GetGift and paying out
        // twice.
        gift.GetComponent<Button>().enabled = false;
        AudioSource.PlayClipAtPoint(PersistentSingleton<CLogicController>.Instance.uiController.GetComponent<CAudioManager>().getGift, transform.position);
        StartCoroutine(GetGift());
    }
    IEnumerator GetGift()
    {
        ROWindowsHelper.getInstance().DismissMenuAndLayBlackLayerNoAnimation(transform,false);
        int base_coin_value = PersistentSingleton<CLogicController>.Instance.getGiftCoinBase;
        // Integer Random.Range excludes its upper bound, so a base of 100 gives a bonus of 0 to 49
        // and a gain of 100 to 149, while a base of 1 always gives a bonus of 0.
        int real_gain_coins = base_coin_value + Random.Range(0, base_coin_value / 2);
        // Coins are credited before any animation plays, so the reward stays even if the coroutine
        // stops early.
        PersistentSingleton<CLogicController>.Instance.playerData.coins += real_gain_coins;


        gift.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        PersistentSingleton<CLogicController>.Instance.uiController.UpdateCoinCountText();

        Camera guiCam = ROHelper.getInstance().GetGUILayerCamera();
        // Uses the counter's RectTransform position as the world target for the flying coins, so
        // an object named "CoinCount" must be found in the scene.
        Vector3 screenpoint = GameObject.Find("CoinCount").GetComponent<RectTransform>().position;

        for (int i = 0; i < 10; ++i)
        {
            // Each coin starts at a random point near the horizontal middle of the screen and low
            // on it, 2 units in front of the GUI camera.
            Vector3 viewportpoint = new Vector3(Random.Range(0.45f, 0.55f), Random.Range(0.2f, 0.4f), 2f);

            Transform coin = Instantiate(coinsPrefab, guiCam.ViewportToWorldPoint(viewportpoint), Quaternion.identity) as Transform;
            // The delay grows by 0.016 s per coin, so all ten coins set off within about 0.15 s,
            // and the snapping flag rounds positions to whole units.
            coin.DOMove(screenpoint, 0.5f, true).SetDelay(0.016f * i);
            coin.gameObject.SetActive(true);

            // The two end-of-frame waits space each coin's spawn two frames apart.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
        }

        {
            rewardWindow = Instantiate(RewardPagePrefab, RewardPagePrefab.position, Quaternion.identity) as Transform;


            Text coin_amount = rewardWindow.GetComponent<CRewardWindow>().rewardAmount;
            Text coin_base_amount = rewardWindow.GetComponent<CRewardWindow>().rewardBaseAmount;
            Text title = rewardWindow.GetComponent<CRewardWindow>().rewardTitle;
            rewardWindow.gameObject.SetActive(true);

            // The counter animation runs 20 steps over 2.5 seconds, which is 0.125 s per step.
            float time_count = 2.5f;
            int step_freq = 20;
            float step = real_gain_coins * 1f / step_freq;
            int cur_base_coin = 0;
            int cur_coin = 0;

            if (!ROHelper.isEnglish())
            {
                coin_amount.font = ROHelper.getInstance().p_uifont_cn;
                coin_base_amount.font = ROHelper.getInstance().p_uifont_cn;
                title.font = ROHelper.getInstance().p_uifont_cn;
            }

            coin_amount.GetComponent<RectTransform>().localScale = Vector3.one * 0.6f;
            coin_base_amount.GetComponent<RectTransform>().localScale = Vector3.one * 0.4f;
            title.GetComponent<RectTransform>().localScale = Vector3.one * 0.8f;
            title.text = LeanLocalization.GetTranslationText("Get");
            coin_base_amount.text = LeanLocalization.GetTranslationText("Base") + ":" + 0;
            Vector2 oldpos = rewardWindow.GetComponent<CRewardWindow>().rewardCoins.GetComponent<RectTransform>().anchoredPosition;
            coin_amount.text = string.Empty + 0;
            // The coin graphic sits at y 0 while the numbers count up, then moves to -65
            // afterward, with x kept from its old position.
            rewardWindow.GetComponent<CRewardWindow>().rewardCoins.GetComponent<RectTransform>().anchoredPosition = new Vector2(oldpos.x, 0);

            for (int i = 0; i < step_freq; i++)
            {
                // Multiplying before dividing keeps the last step exact: with a base of 100, step
                // 1 shows 5 and step 20 shows 100.
                cur_base_coin = (i + 1) * base_coin_value / step_freq;
                // With a gain of 130, step is 6.5, so step 1 truncates to 6 and step 20 reaches
                // exactly 130.
                cur_coin = (int)((i + 1) * step);
                coin_base_amount.text = LeanLocalization.GetTranslationText("Base") +  ":" + cur_base_coin;
                coin_amount.text = string.Empty + cur_coin;
                yield return new WaitForSeconds(time_count / step_freq);
            }

            rewardWindow.GetComponent<CRewardWindow>().rewardCoins.GetComponent<RectTransform>().anchoredPosition = new Vector2(oldpos.x, -65f);


            Vector3 scale = closeButton.GetComponent<RectTransform>().localScale;
            // The close button starts at a negative, flipped scale and tweens back to its saved
            // scale with an overshoot ease.
            closeButton.GetComponent<RectTransform>().localScale = new Vector3(-0.75f, -0.75f, 1f);
            closeButton.gameObject.SetActive(true);

            // OnComplete closes the reward window as soon as the scale tween ends, without waiting
            // for a tap.
            closeButton.DOScale(scale,0.5f)
                        .SetEase(Ease.OutBack)
                        .OnComplete(() =>
                        {
                CloseButtonTapped();
                        });
        }
    }
    /// <summary>
    /// rewardWindow is set only once GetGift reaches the reward window, so this needs that window to exist.
    /// </summary>
    public void CloseButtonTapped()
    {
        Destroy(rewardWindow.gameObject);
        ROWindowsHelper.getInstance().DismissMenuAndLayBlackLayerNoAnimation(transform, false);
    }
}
