/*
 * Places a camera relative to a runner found by tag. CameraAttribute.GetGoalPosition frames a
 * position from offsets, the runner's velocity and a world-space limit rectangle, and is used once
 * in Start. Each FixedUpdate then puts the camera at a fixed offset from the runner, records the
 * world heights of the view's top and bottom edges at the runner's depth, and keeps offsetHeight
 * in its Start ratio to distance. MoveCameraVertically starts an eased shift that lasts until the
 * runner sits at 0.2 of the viewport height.
 */
using UnityEngine;
using Holoville.HOTween;

public class TTCameraTrack : MonoBehaviour {
    public Transform target;
    public CameraAttribute cameraattribute;
	public Vector3 enterPos;

    public float highestPoint;
    public float lowestPoint;

    /// <summary>
    /// Ratio distance / offsetHeight taken in Start: distance 15 and offsetHeight 5 give 3, so a
    /// later distance of 12 makes offsetHeight 4.
    /// </summary>
    float heightPer;

    /// <summary>
    /// Serializable so its settings show and are saved on the owning component in the inspector.
    /// </summary>
    [System.Serializable]
    public class CameraAttribute
    {
        /// <summary>
        /// Viewport margin: the framing corners are taken at (point, point) and (1 - point, 1 -
        /// point).
        /// </summary>
        public float point;
        public float offsetHeight;
        public float offsetWidth;
        public float rotate;
        public float distance;
        public float followSpeed;
        public float maxDistance;
        public float minDistance;
        public Rect cameraMoveLimit;
        public bool normalTrack = true;
        

        private Vector3 goalPosition;
        private Vector3 offsetAhead;
        private Vector3 offsetClamp;
        private Vector3 cameraPosTemp;
        private Vector3 targetPosToView;
        private Vector3 upandRightestpoint;
        private Vector3 downandLeftestpoint;

        private bool bForceMoveY;



        public Vector3 GetGoalPosition(Camera camera, Transform target, bool bMove)
        {
            // When the flag is true, the y lead is not clamped and both y corrections below are
            // skipped.
            bForceMoveY = bMove;
            
            goalPosition = Vector3.zero;

            //角色和相机没有绑定
            if (target == null)
            {
                return camera.transform.position;
            }

            // Starts from the target plus the side and height offsets, pulled back along negative
            // z by distance.
            goalPosition = target.position + new Vector3(offsetWidth, offsetHeight, -distance);

            offsetAhead = Vector3.zero;
            if (target.GetComponent<CharacterController>())
            {
                offsetAhead = target.GetComponent<CharacterController>().velocity *  0.15f;
            }
            if (target.GetComponent<Rigidbody>())
            {
                // Rigidbody velocity replaces CharacterController velocity when both are present.
                // The lead is 0.15 of velocity: 10 units/s on x gives 1.5, while 30 gives 4.5,
                // clamped to 3.
                offsetAhead = target.GetComponent<Rigidbody>().velocity * 0.15f;
            }
            offsetAhead.x = Mathf.Clamp(offsetAhead.x, -3f, 3f);

            if (!bForceMoveY)
            {
                offsetAhead.y = Mathf.Clamp(offsetAhead.y, -3f, 3f);
            }
            
            offsetAhead.z = 0;

            goalPosition += offsetAhead;

            offsetClamp = Vector3.zero;

            cameraPosTemp = camera.transform.position;
            // The viewport conversions below depend on the camera's transform, so the camera is
            // moved to the candidate for now and restored before returning.
            camera.transform.position = goalPosition;

            targetPosToView = camera.WorldToViewportPoint(target.position);

            upandRightestpoint = camera.ViewportToWorldPoint(new Vector3(1 - point, 1 - point, targetPosToView.z));
            // x only ever pulls left, when the upper-right corner is past xMax; y is set outright
            // so that this corner sits on yMax.
            offsetClamp.x = Mathf.Min(cameraMoveLimit.xMax - upandRightestpoint.x, 0);

            if (!bForceMoveY)
            {
                offsetClamp.y = cameraMoveLimit.yMax - upandRightestpoint.y;
            }
            

            goalPosition += offsetClamp;
            camera.transform.position = goalPosition;


            downandLeftestpoint = camera.ViewportToWorldPoint(new Vector3(point, point, targetPosToView.z));
            // x only pushes right, when the lower-left corner falls short of xMin; y is set so
            // that corner sits on yMin, adding to the first y shift.
            offsetClamp.x = Mathf.Max(cameraMoveLimit.xMin - downandLeftestpoint.x, 0);
            if (!bForceMoveY)
            {
                offsetClamp.y = cameraMoveLimit.yMin - downandLeftestpoint.y;
            }
            
            goalPosition += offsetClamp;

            if (normalTrack)
            {
                // Uses the corner measured before the second shift, and changes distance for the
                // next call: minDistance 10, maxDistance 20 and a corner 3 above yMin give 13.
                distance = minDistance + (downandLeftestpoint.y - cameraMoveLimit.yMin);
                distance = Mathf.Clamp(distance, minDistance, maxDistance);
            }

            camera.transform.position = cameraPosTemp;

            return goalPosition;
        }

        public void ResetPos()
        {
            distance = 15;
            offsetWidth = 0;
        }
    }

    bool isGameOver;

    bool bMoveVertically;

    Vector3 followVelocity = Vector3.zero;
    
	// Use this for initialization
    void Start () {
        isGameOver = true;
        bMoveVertically = false;

        GetTarget("Player");

        heightPer = cameraattribute.distance / cameraattribute.offsetHeight;

        // Start places the camera at the framed position once; FixedUpdate then places it each
        // step.
        transform.position = cameraattribute.GetGoalPosition(camera, target, bMoveVertically);
    }
    Vector3 targetPosToView;
    Vector3 highestTemp;
    Vector3 lowestTemp;
    float newy;

    void FixedUpdate()
    {
		
		
		
        targetPosToView = camera.WorldToViewportPoint(target.position);

        // The top and bottom viewport edges at the runner's depth, turned into world heights and
        // kept in the public highest and lowest points.
        highestTemp = new Vector3(1, 1, targetPosToView.z);
        highestPoint = camera.ViewportToWorldPoint(highestTemp).y;

        lowestTemp = new Vector3(0, 0, targetPosToView.z);
        lowestPoint = camera.ViewportToWorldPoint(lowestTemp).y;

        cameraattribute.offsetHeight = cameraattribute.distance / heightPer;

		// Base placement every step is 0.5 to the runner's +x and 2.5 back along -z, replacing the
		// last step's position, so no vertical shift carries over once the move ends.
		Vector3 goalPosition = target.position + (new Vector3(0.5f, 0f, -2.5f));
		transform.position = goalPosition;
		
        if (bMoveVertically)
        {
            targetPosToView = camera.WorldToViewportPoint(target.position);
            // Eases the target's viewport height toward 0.2 from where the last step left it; the
            // vertical move stops once it gets there.
            newy = Mathf.Lerp(newy, 0.2f, 20 * Time.deltaTime);
            // The camera shifts by the world height between the target and the eased point, at the
            // target's depth.
            Vector3 delta = camera.ViewportToWorldPoint(new Vector3(0f, newy, targetPosToView.z)) - camera.ViewportToWorldPoint(new Vector3(0f, targetPosToView.y, targetPosToView.z));
            
	        // Moving the camera by -delta puts the runner at viewport height newy.
	        goalPosition -= delta;
            transform.position = goalPosition;

            // In FixedUpdate Time.deltaTime is the fixed step, so with a step of 0.02 the blend
            // factor is 0.4, and newy starting at 0.5 goes 0.38, then 0.308, and so on toward 0.2.
            if (Mathf.Approximately(newy, 0.2f))
            {
                print("y is nealy 0.2f");
                bMoveVertically = false;
            }
        }
        
    }

    void GetTarget(string targetTag)
    {
		// With no object tagged TagManager.Runner, FindWithTag returns null and reading transform
		// throws.
		target = GameObject.FindWithTag(TagManager.Runner).transform;
    }

	public void MoveCameraVertically()
	{
        print("view position " + targetPosToView.x + " y " + targetPosToView.y);
		bMoveVertically = true;
		// Starts the ease from the runner's viewport height recorded by the last FixedUpdate, so
		// the move begins where the runner currently appears.
		newy = targetPosToView.y;

	}

    void OnTransComplete()
    {
    }
}
