/*
 * When the Hero touches it while the state is "game", the hole starts hacker mode and removes
 * itself.
 */
using UnityEngine;

public class CBlackholeItem : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Hero" && CGameController.Instance().state == "game")
        {
            CGameController.Instance().EnterHackerMode();
            Destroy(gameObject);
        }
    }
}
