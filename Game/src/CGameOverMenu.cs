/*
 * Fills in the game-over screen. UpdateInfos reads the run's score from CGameController and
 * compares it with the stored best in CLogicController's player data. When the best is beaten, it
 * raises the best and starts a coroutine that moves the label and flips it between two sprites. It
 * also submits the score, but only while the game service is connected. It then writes the score,
 * best and coin texts. Start only scales and places the "Base" and "GiftButtonLayer" children by
 * screen ratio.
 */
using UnityEngine;
using System.Collections;
using Lean;

public class CGameOverMenu : MonoBehaviour {

    public tk2dTextMesh scoreText;
    public UnityEngine.UI.Text bestText;
    public UnityEngine.UI.Text coinText;
    public UnityEngine.UI.Image gameoverLabel;
    public Sprite[] newRecImages; 
    public Sprite[] cn_newRecImages; 

    void Start () {

        Transform baseBackTrans   = transform.FindChild("Base");
        Transform giftButtonTrans = transform.FindChild("GiftButtonLayer");

        ROHelper.ScaleByScreenRatio(baseBackTrans);
        ROHelper.ScaleByScreenRatio(giftButtonTrans);


        ROHelper.PlaceByScreenRatio(baseBackTrans.GetComponent<RectTransform>());
        ROHelper.PlaceByScreenRatio(giftButtonTrans.GetComponent<RectTransform>());



    }

    IEnumerator AnimateNewRecord()
    {
        RectTransform new_record_rect = gameoverLabel.GetComponent<RectTransform>();
        // The label is moved to this fixed anchored position before it starts blinking, and
        // nothing here moves it back.
        new_record_rect.anchoredPosition = new Vector2(6, 907);

        // Runs until the coroutine is stopped or its object goes away, and needs at least two
        // sprites in newRecImages.
        while (true)
        {
            gameoverLabel.sprite = newRecImages[0];
            yield return new WaitForSeconds(0.5f);
            gameoverLabel.sprite = newRecImages[1];
            yield return new WaitForSeconds(0.5f);
        }
    }

    void Update () {
	
	}

    public void UpdateInfos()
    {
        scoreText.text = string.Empty + CGameController.Instance().gameScore + "M";

        // The test is strictly greater, so a score of 120 against a best of 120 neither changes
        // the best nor starts the animation.
        if (PersistentSingleton<CLogicController>.Instance.playerData.bestScore < CGameController.Instance().gameScore)
        {
            PersistentSingleton<CLogicController>.Instance.playerData.bestScore = CGameController.Instance().gameScore;
            //new record update
            if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
            {

                UM_GameServiceManager.instance.SubmitScore("best", CGameController.Instance().gameScore);
            }

			StartCoroutine(AnimateNewRecord());

        }

        // This runs after the comparison, so it already shows a best that was just raised.
        bestText.text = LeanLocalization.GetTranslationText("BEST") + "  " + PersistentSingleton<CLogicController>.Instance.playerData.bestScore;

        coinText.text = string.Empty + PersistentSingleton<CLogicController>.Instance.playerData.coins;
    }
}
