/*
 * A one-time trigger that puts the game into fly mode when the hero enters it during play. Under
 * the GET_JETPACK_WITH_HELMET skill it also grants one helmet hit, and it then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class CFlyHole : MonoBehaviour
{

    bool hasEntered;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (!hasEntered && coll.tag == "Hero")
        {
            if (CGameController.Instance().state == "game")
            {
                CGameController.Instance().EnterFlyMode();
                if (CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.GET_JETPACK_WITH_HELMET)
                {
                    CGameController.Instance().cube.helmetProtectionNum = 1;
                    AudioSource.PlayClipAtPoint(PersistentSingleton< CLogicController >.Instance.uiController.GetComponent< CAudioManager >().getHelmet , transform.position);
                }
                Destroy(gameObject);
            }

            // Set even outside the "game" state, so a touch at any other time uses up the hole
            // without effect.
            hasEntered = true;
        }
    }

    IEnumerator DelayDisappear()
    {
        yield return new WaitForSeconds(1.8f);
        gameObject.SetActive(false);
    }

}
