using UnityEngine;

public class CHackerExitHole : MonoBehaviour
{
    bool hasEntered;

    void OnTriggerEnter2D(Collider2D coll)
    {
        // hasEntered makes the hole fire once, though the shrinking cube may touch it again.
        if (!hasEntered && coll.tag == "Hero" && CGameController.Instance().state == "hacker")
        {
            hasEntered = true;
            CGameController.Instance().BackFromHacker(transform);
        }
    }
}
