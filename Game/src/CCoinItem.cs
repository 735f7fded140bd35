/*
 * On any touch by the Hero, whatever the state, the coin is counted, shows its eat effect at its
 * place and is destroyed.
 */
using UnityEngine;

public class CCoinItem : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Hero")
        {
            CGameController.Instance().EatCoin(transform.position);
            CGameController.Instance().createCoinEatEffect(transform.position);
            Destroy(gameObject);
        }
    }
}
