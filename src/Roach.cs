/*
 * A SimpleMonster that loops its run animation from start and, after StartMoving, moves toward
 * dest at moveSpeed units per second.
 */
using UnityEngine;

public class Roach : SimpleMonster
{
    public float moveSpeed;
    private AnimationState run;
    private bool isMoving;
    private Vector3 dest;
    public void StartMoving(Vector3 dest, float moveSpeed)
    {
        isMoving = true;
        this.dest = dest;
        this.moveSpeed = moveSpeed;
    }

    // Use this for initialization
    void Start()
    {
        run = animation["run"];
        run.wrapMode = WrapMode.Loop;
        animation.Play(run.name);
    }

    // Update is called once per frame
    void Update()
    {
        if (isMoving)
        {
            // MoveTowards never overshoots, so the roach halts exactly at dest.
            transform.position = Vector3.MoveTowards(transform.position, dest, moveSpeed * Time.deltaTime);
        }
    }

    void HandleDestroyBlock()
    {
    }
}
