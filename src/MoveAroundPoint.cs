/*
 * Once the runner enters this trigger, swings every object in moveObject around point on each
 * physics step. The rotation has no end and nothing here stops it.
 */
using UnityEngine;
using PathologicalGames;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class MoveAroundPoint : MonoBehaviour {

    /// <summary>
    /// 围绕旋转的轴
    /// </summary>
    public Transform point;
    /// <summary>
    /// 要旋转的物体
    /// </summary>
    public Transform[] moveObject;

    /// <summary>
    /// 旋转持续时间
    /// </summary>
    public float duration;
	// Use this for init
    void Start()
    {

    }
    /// <summary>
    /// Set once by the runner's entry; FixedUpdate does nothing until then.
    /// </summary>
    bool bTriggerEntered = false;

    public float moveSpeed = 100f;

    void FixedUpdate()
    {
        if(bTriggerEntered && point != null)
        {
            for(int i = 0 ; i < moveObject.Length ; i ++ )
            {
                // The axis is point's local right axis in world space, read again each step, so it
                // follows any rotation of point.
                Vector3 axis = point.TransformDirection(Vector3.right) ;
                if(moveObject[i] != null)
                {
                   // moveSpeed is in degrees per second; 100 with a 0.02 fixed step turns each
                   // object 2 degrees per step.
                   moveObject[i].RotateAround(point.position, axis, moveSpeed * Time.fixedDeltaTime);
                }
            }
        }
    }


    public void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag(TagManager.Runner))
        {

            bTriggerEntered = true;

        }
    }

}
