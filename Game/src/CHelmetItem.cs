using UnityEngine;

public class CHelmetItem : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D coll)
    {
        // As the jetpack skill does, the helmet gives one hit, replacing any count held.
        if (coll.tag == "Hero" && CGameController.Instance().state == "game")
        {
            CGameController.Instance().cube.helmetProtectionNum = 1;
            AudioSource.PlayClipAtPoint(PersistentSingleton< CLogicController >.Instance.uiController.GetComponent< CAudioManager >().getHelmet , transform.position);
            Destroy(gameObject);
        }
    }
}
