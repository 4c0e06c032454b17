/*
 * A trigger box that, each time it is enabled, moves to the world point at the screen centre, at
 * the camera depth of the world origin. It sends HandleDestroyBlock to everything that enters it.
 */
using UnityEngine;

public class BearHitBox : MonoBehaviour
{
    public BearHitBox()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        other.gameObject.SendMessage("HandleDestroyBlock", SendMessageOptions.DontRequireReceiver);
    }

    void OnEnable()
    {
        SetBoxSize();
    }

    private void SetBoxSize()
    {
        float zViewport = Camera.main.WorldToViewportPoint(Vector3.zero).z;
        Vector3 boxCenter = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, zViewport));
        transform.position = boxCenter;
    }
}
