/*
 * Sets up a mode where the player's cube starts at a fixed point and platforms are scattered
 * across the view. StartTheMode moves the cube, calls ShuffleLevel and turns off the follow
 * camera's lowest-point setting. ShuffleLevel gives each child of level a random x inside the
 * current view bounds and places a coin above it, parented to this object. Start tweens codeText
 * from an empty string up to its current text over ten seconds.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;

public class CHackerModeControl : MonoBehaviour {

    public Camera hackerCam;

    public Transform startPoint;
    public Transform deadWave;
    public Transform level;
    public Text codeText;
    // Use this for initialization
    void Start () {
        DOTween.To(() => codeText.text, x => codeText.text = x, "", 10).From();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void StartTheMode()
    {
        CGameController.Instance().cube.transform.position = startPoint.position;
        ShuffleLevel();
        Camera.main.GetComponent<CCamFollow>().hasLowestPoint = false;
    }

    public void ShuffleLevel()
    {
        Bounds view_bounds = ROHelper.ViewPortInCamWorldBounds(null);

        for (int i = 0; i < level.childCount; i++)
        {
            Transform platform = level.GetChild(i);
            Vector3 platform_pos = platform.position;

            // Even children go left of centre and odd ones right of it, unless a coin flip turns
            // them into type 2, which can land anywhere across the view. Every type stays at least
            // 1 unit inside the view edges, and types 0 and 1 also stay 1 unit from the centre.
            int type = i % 2;
            {
                if (Random.Range(0, 2) == 1)
                {
                    type = 2;
                }
            }


    
            if (type == 0)
            {
                platform_pos.x = Random.Range(view_bounds.min.x + 1.0f, view_bounds.center.x - 1.0f);
            }
            else if (type == 1) 
            {
                platform_pos.x = Random.Range(view_bounds.center.x + 1.0f, view_bounds.max.x - 1.0f);
            }
            else
            {
                platform_pos.x = Random.Range(view_bounds.min.x + 1.0f, view_bounds.max.x - 1.0f);
            }

            platform.position = platform_pos;


            // The coin goes 0.5 units above the platform's new position, with the platform's z
            // kept.
            platform_pos.y += 0.5f;
            Transform coin = Instantiate(CGameController.Instance().coinPrefab, platform_pos, Quaternion.identity) as Transform;
            // Coins become children of this object, not of the platform they sit on.
            coin.parent = transform;
        }

    }
}
