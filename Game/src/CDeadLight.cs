using System.Collections;
using UnityEngine;

public class CDeadLight : MonoBehaviour
{

    string state;

    public Transform waterPrefab;

    void Start()
    {
        
    }

    /// <summary>
    /// Tracks the cube's height while keeping its own x and z.
    /// </summary>
    void Update()
    {
        Vector3 pos = transform.position;
        pos.y = CGameController.Instance().cube.transform.position.y;
        transform.position = pos;
    }

    /// <summary>
    /// After a short warning the light raises a water pole at its x, then removes itself.
    /// </summary>
    public void StartLight()
    {
        StartCoroutine(LightUp());
    }

    IEnumerator LightUp()
    {
        yield return new WaitForSeconds(1f);
        RaiseWaterPole();
        yield return new WaitForSeconds(0.5f);
        RemoveSelf();
    }

    void RaiseWaterPole()
    {
        CGameController.Instance().CreateWaterpollAtX(transform.position.x);
    }


    void RemoveSelf()
    {
        Destroy(gameObject);
    }
}
