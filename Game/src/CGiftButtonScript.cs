/*
 * Switches between a tappable gift button and a countdown button by comparing the stored next gift
 * time with ROHelper.MyTime(), which the code treats as seconds. UpdateButtons runs once in Start
 * and then every second from a coroutine, so the countdown text refreshes about once a second.
 * Tapping pushes the next gift time forward by the configured delay and opens the gift page. It
 * then refreshes at once, so the countdown appears without waiting for the next tick.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CGiftButtonScript : MonoBehaviour
{
    public Button giftButton;
    public Button giftButtonCountDown;
    public Text countDownText;

    void Start()
    {
        UpdateButtons();
        StartCoroutine(GiftTimeUpdate());
    }
    void Update()
    {
    }
    IEnumerator GiftTimeUpdate()
    {
        while (true)
        {
            UpdateButtons();
            yield return new WaitForSeconds(1f);
        }
    }

    public void GiftButtonTapped()
    {
        int time_now = ROHelper.MyTime();
        PersistentSingleton<CLogicController>.Instance.playerData.nextGiftTime = time_now + PersistentSingleton<CLogicController>.Instance.giftTimeSecond;
        PersistentSingleton<CLogicController>.Instance.uiController.ShowGiftPage();
        UpdateButtons();
    }
    void UpdateButtons()
    {
        int time_now = ROHelper.MyTime();

        // The test is strictly less-than, so when the time now equals nextGiftTime the countdown
        // branch runs and shows "0:00".
        if (PersistentSingleton<CLogicController>.Instance.playerData.nextGiftTime < time_now)
        {
            if (giftButton.gameObject.activeSelf == false)
            {
                giftButton.gameObject.SetActive(true);
            }

            if (giftButtonCountDown.gameObject.activeSelf == true)
            {
                giftButtonCountDown.gameObject.SetActive(false);
            }
        }
        else
        {
            int time_left = PersistentSingleton<CLogicController>.Instance.playerData.nextGiftTime - time_now;
            // For example, 125 seconds left gives minute 2 and second 5, which is padded to
            // "2:05". Minutes never roll into hours, so 3700 seconds shows "61:40".
            int minute = time_left / 60;
            int second = time_left % 60;
            string time_string;

            if (second < 10)
            {
                time_string = minute + ":0" + second;
            }
            else
            {
                time_string = minute + ":" + second;
            }

            if (giftButton.gameObject.activeSelf == true)
            {
                giftButton.gameObject.SetActive(false);
            }

            if (giftButtonCountDown.gameObject.activeSelf == false)
            {
                giftButtonCountDown.gameObject.SetActive(true);
            }

            countDownText.text = time_string;
        }
    }
}
