/*
 * Pushes two boundary objects out to the top and bottom edges of the main camera's view, then
 * keeps this object centred on the camera in x and y.
 */
using UnityEngine;

public class LimitSides : MonoBehaviour 
{

    public Transform upSide;
    public Transform downSide;
    // Use this for initialization
    void Start () 
    {
  

        // Depth of the world origin in camera space, so the viewport corners below are projected
        // onto that plane.
        float distance = Camera.main.WorldToViewportPoint (Vector3.zero).z;

        Vector3 lowerLeft = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0, distance));
        Vector3 upperRight = Camera.main.ViewportToWorldPoint (new Vector3 (1, 1, distance));

        float width = upperRight.x - lowerLeft.x;
        float height = upperRight.y - lowerLeft.y;

        Vector3 nextPos = Camera.main.transform.position;
        nextPos.z = 0;
        transform.position = nextPos;

        Vector3 temp = upSide.position;
        // Moves relative to the current position: with a visible height of 10, upSide rises 5 and
        // downSide drops 5.
        temp.y += (height/ 2);
        upSide.position = temp;

        temp = downSide.position;
        temp.y += -(height/2);
        downSide.position = temp;

    }

    void Update()
    {
        Vector3 pos = transform.position;
        pos.x = Camera.main.transform.position.x;
        pos.y = Camera.main.transform.position.y;
        transform.position = pos;
    }
}
