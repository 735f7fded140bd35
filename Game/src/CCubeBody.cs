/*
 * Spins this object around z each frame by five times its parent's Rigidbody2D speed, in degrees,
 * and snaps it upright whenever the parent is perfectly still.
 */
using UnityEngine;
using UnityEngine.UI;

public class CCubeBody : MonoBehaviour
{
    

    void Start()
    {
        
    }

    void Update()
    {
        Transform par = transform.parent;

        Rigidbody2D rigid = par.GetComponent<Rigidbody2D>();

        if (rigid.velocity.magnitude > 0f)
        {
            float speed = rigid.velocity.magnitude * 5;
            transform.Rotate(Vector3.forward , speed);
        }
        else
        {
            transform.rotation = Quaternion.identity;
        }

    }
}
