using UnityEngine;

/// <summary>
/// The hacker level's wave comes down from above at a steady speed and ends the run when it reaches
/// the cube.
/// </summary>
public class CHackerWave : MonoBehaviour
{
    float speedY = 1f;

    void Start()
    {
        if (CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.SLOW_WATER_FLOOD_IN_BLACKHOLE)
        {
            speedY = 0.7f;
        }
    }

    void Update()
    {
        if (CGameController.Instance().state == "hacker")
        {
            Vector3 pos = transform.position;
            pos.y -= speedY * Time.deltaTime;
            transform.position = pos;
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Hero" && CGameController.Instance().state == "hacker")
        {
            CGameController.Instance().GameOver();
        }
    }
}
