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

    void fs()
    {
        CGameController.Instance().CreateWaterpollAtX(transform.position.x);
    }


    void ft()
    {
        Destroy(gameObject);
    }
}
