using UnityEngine;

public class FollowRotation : MonoBehaviour
{
    Vector3 lastPos;

    // Use this for initialization
    void Start()
    {
        lastPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void LateUpdate()
    {

    }

    void FixedUpdate()
    {
        // Turn only after movement, so a still object keeps its facing.
        if (transform.position != lastPos)
        {
            transform.rotation = ROUtility.FaceObject(lastPos, transform.position, ROUtility.FacingDirection.RIGHT);
        }
        // The next step compares against this physics step.
        lastPos = transform.position;
    }
}
