/*
 * Moves the deadly water up the screen. While following, it rises speedY units a second. When the
 * score stalls it jumps up to five units under the camera's bottom edge every half second, and its
 * top is never left below the controller's removeBelowY. GoDown lowers it for about a second, and
 * touching the hero during play ends the game.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

// dead wave controller
public class CDeadFollow : MonoBehaviour
{
	
    bool isGoingDown;
    public bool isFollowing;

    private float baseY;

    /// <summary>
    /// Rise per second while following; SLOW_WATER lowers it to 0.7.
    /// </summary>
    private float speedY = 1f;

    private float tarDur = 0.5f;

    private float timer;

    private float goDownTimer = 1f;

    private int lastScore;

    /// <summary>
    /// While this is at or above zero, Update counts it down and returns early, freezing every
    /// movement below.
    /// </summary>
    public float slowDownTimer;

    void Start()
    {
		NotificationCenter.DefaultCenter.AddObserver(this, "BackgroundTypeChanged");
		
		if (CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.SLOW_WATER)
		{
			speedY = 0.7f;
		}
    }

    void Update()
    {
        if (slowDownTimer >= 0f)
        {
            slowDownTimer -= Time.deltaTime;
            return;
        }

        if (CGameController.Instance().state == "game" && isGoingDown == false)
        {
            int score = CGameController.Instance().gameScore;
            // Score is compared frame to frame, so gaining less than 2 per frame counts as
            // stalled. The timer then fills, and every 0.5 seconds the water catches up, moving
            // only upward.
            if (score - lastScore < 2)
            {
                timer += Time.deltaTime;
                if (timer >= tarDur)
                {
                    timer = 0f;
                    Bounds camBounds = ROHelper.ViewPortInCamWorldBounds(Camera.main);
                    float tarY = camBounds.min.y - 5f;
                    if (tarY > transform.position.y)
                    {
                        ROHelper.SetTransformPositionY(transform , tarY);
                    }
                }
            } else
            {
                timer = 0f;
            }

            lastScore = score;
        }
        else
        {
            timer = 0f;
        }

        Bounds bounds = GetComponent< BoxCollider2D >().bounds;
        // Lifts the water by the gap so its top edge sits exactly at removeBelowY.
        if (bounds.max.y < CGameController.Instance().removeBelowY)
        {
            float dis = CGameController.Instance().removeBelowY - bounds.max.y;
            Vector3 pos = transform.position;
            pos.y += dis;
            transform.position = pos;
        }

        if (isFollowing && CGameController.Instance().state != "over")
        {
            Vector3 tPos = transform.position;

            if (slowDownTimer <= 0f)
            {
                tPos.y += speedY * Time.deltaTime;
            }

            transform.position = tPos;
        }
    }

    public void GoDown()
    {
        goDownTimer = 1f;
        StartCoroutine( MoveWaveDown() );
    }
    /// <summary>
    /// Drops the water by speedY*4 per frame, not per second, for about one second: 4 units a frame
    /// at speed 1. The score catch-up pauses meanwhile.
    /// </summary>
    IEnumerator MoveWaveDown()
    {
        isGoingDown = true;

        while (goDownTimer > 0)
        {
            goDownTimer -= Time.deltaTime;
            Vector3 v = transform.position;
            v.y -= speedY * 4;
            transform.position = v;

            yield return null;
        }
        isGoingDown = false;
    }


    void OnCollisionEnter2D(Collision2D other)
    {
        // Hides the hero by scaling it to zero, plays the fall sound and calls GameOver. Disabling
        // the component stops its Update, so the water stops moving.
        if (other.collider.tag == "Hero" && CGameController.Instance().state == "game")
        {
            GameObject main = GameObject.FindGameObjectWithTag("MainCamera");
            CGameController gameCon = main.GetComponent<CGameController>();
            gameCon.cube.transform.localScale = Vector2.zero;

            AudioSource.PlayClipAtPoint(PersistentSingleton< CLogicController >.Instance.uiController.GetComponent< CAudioManager >().fallWater , transform.position);
            gameCon.GameOver();
            this.enabled = false;
        }
    }
}
