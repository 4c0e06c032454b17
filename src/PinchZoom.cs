using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// Controls zooming the main camera in and out with a pinch gesture and panning it with a drag gesture.
public class PinchZoom : MonoBehaviour
{
    private Vector3 defaultPos = Vector3.zero;

    /// Minimum distance from the camera at which the object can be
    public float minZoomAmount;

    /// Maximum distance from the camera at which the object can be
    public float maxZoomAmount = 50;

    /// Zoom speed in units per second
    public float zoomSpeed = 5.0f;

    private float zoomAmount;
    /// Current zoom in/out amount
    public float ZoomAmount { get { return zoomAmount; } set { zoomAmount = value; } }

    /// optional area in which the camera can move
    public BoxCollider moveArea;

    /// multiplicative factor used to adjust panning speed
    public float sensitivity = 1;

    /// smoothing factor.
    public float smoothSpeed = 10;

    Vector3 idealPos;
    DragGesture dragGesture;
	OperationState operationIdx;
	bool bLoadedLevel;
	bool bCanOperate;
	float minPosY;
	float maxPosY;
    static Vector3 lastPosition = Vector3.zero;

    void Awake()
    {
        
        SetDefaults();
    }

    void Start()
    {
        // make sure we have a recognizer
        if (!GetComponent<PinchRecognizer>())
        {
            Debug.LogWarning("No pinch recognizer found on " + name + ". Disabling PinchZoom.");
            enabled = false;
        }

        // make sure we have a recognizer
        if (!GetComponent<DragRecognizer>())
        {
            Debug.LogWarning("No drag recognizer found on " + name + ". Disabling Pan.");

            // disable the recognizer
            enabled = false;
        }
    }

    private enum OperationState{
        None,
        DragMap,
        PinchZoom,
        PickUpLevel
    }
    
    /// <summary>
    /// Drag pans toward idealPos within moveArea. Pinch and idle only ease toward idealPos. Taps
    /// are checked only when neither gesture is active, so a drag release never picks a level.
    /// Runs once a frame, so a touch or click released in a frame is picked exactly once.
    /// </summary>
    void Update()
    {
        // Nothing responds until SetIdealPos has been called, or while a tip dialog is open.
        if (!bCanOperate || TipConfig.bShowTipDialog)
            return;

		if(operationIdx == OperationState.DragMap)
		{
	        // can we pan ?
	        {
	            if (dragGesture != null)
	            {
	                // need to apply panning ? (numbers chosen by experiment)
	                if (dragGesture.DeltaMove.SqrMagnitude() > 0)
	                {
	                    // apply panning to our ideal position
	                    Vector2 pan = sensitivity * dragGesture.DeltaMove.Centimeters();
	
	                    // pan computation:
	                    // * pan.x must pan on the horizontal plane
	                    // * pan.y must pan on the vertical plane
	                    Vector3 right = Quaternion.AngleAxis(-90.0f, Vector3.up) * transform.right;
	                    Vector3 panOffset = pan.x * transform.right+ pan.y * right;
	
	                    // apply panning (note we subtract it)
	                    idealPos -= panOffset;
	                }
	            }
	        }
	
	        // constrain to move area ? (if specified)
	        idealPos = ConstrainToMoveArea(idealPos);
	
	        // smoothing ?
	        if (smoothSpeed > 0)
	        {
	            transform.position = Vector3.Lerp(transform.position, idealPos, Time.deltaTime * smoothSpeed);
	        }
	        else
	        {
	            transform.position = idealPos;
	        }
        }else if(operationIdx == OperationState.PinchZoom || operationIdx == OperationState.None)
        {
            transform.position = Vector3.Lerp(transform.position, idealPos, Time.deltaTime * smoothSpeed); 
        }

        if (operationIdx != OperationState.DragMap && operationIdx != OperationState.PinchZoom)
        {
            MobilePick();

            MousePick();
        }
	}

    void SetDefaults()
    {
        // A static remembered position survives scene reloads; Vector3.zero means none has been
        // stored, so the map keeps its scene position.
        if (PinchZoom.lastPosition != Vector3.zero)
        {
            this.idealPos = PinchZoom.lastPosition;
            this.transform.position = PinchZoom.lastPosition;
        }
        else
        {
            this.idealPos = this.transform.position;
        }
    }

    void OnPinch(PinchGesture gesture)
    {
		if(TipConfig.bShowTipDialog)
		{
			return;
		}		
		
		if(Application.platform == RuntimePlatform.Android || 
			Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On devices only a two-finger pinch counts, so a one-finger drag is not read as a
			// zoom.
			if(Input.touchCount != 2)
				return;
		}
		
		
		operationIdx = OperationState.PinchZoom;
        // zoom in or zoom out (depending on how the user did the pinch)
        
        float delta = zoomSpeed * gesture.Delta.Centimeters();

        float zoom = this.zoomAmount;
        // At a limit, a pinch pushing further out is dropped entirely.
        if((Mathf.Approximately(zoom, maxZoomAmount) && delta > 0) ||
            (Mathf.Approximately(zoom, minZoomAmount) && delta < 0))
        {
            return;
        }
        zoom += delta;
        zoom = Mathf.Clamp(zoom, minZoomAmount, maxZoomAmount);
        if (Mathf.Approximately(zoom, minZoomAmount) || Mathf.Approximately(zoom, maxZoomAmount))
        {
            // When the clamp bites, only the remaining distance is used, e.g. zoom 48, max 50,
            // delta 5 moves by 2.
            delta = zoom - zoomAmount;
        } 


        // adjust ideal position (close to camera if zooming in, far from camera if zooming out)
        Vector3 pos = idealPos + delta * this.transform.forward;
		// Limits height to the band set in SetIdealPos, since moving along forward also changes y.
		pos.y = Mathf.Clamp(pos.y,minPosY,maxPosY);
        idealPos = pos;


        this.zoomAmount = zoom;
        bool end = gesture.Phase == ContinuousGesturePhase.Ended;
        if(end)
        {
            operationIdx = OperationState.None;
        }
    }

    void OnDrag(DragGesture gesture)
    {
		if(TipConfig.bShowTipDialog)
		{
			return;
		}
		
		if(Application.platform == RuntimePlatform.Android || 
			Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(Input.touchCount != 1)
				return;
		}
		
		operationIdx     = OperationState.DragMap;
        // start or stop panning?
        bool end = gesture.Phase == ContinuousGesturePhase.Ended;
        // Holding the gesture lets FixedUpdate keep reading DeltaMove; the end phase drops it.
        dragGesture = (end) ? null : gesture;
        if(end)
        {
            operationIdx = OperationState.None;
        }
    }

    public Vector3 ConstrainToMoveArea(Vector3 p)
    {
        // constrain to move area ? (if specified)
        if (moveArea)
        {
            Vector3 min = moveArea.bounds.min;
            Vector3 max = moveArea.bounds.max;

            p.x = Mathf.Clamp(p.x, min.x, max.x);
            p.y = Mathf.Clamp(p.y, min.y, max.y);
            p.z = Mathf.Clamp(p.z, min.z, max.z);
        }

        return p;
    }


    void MobilePick()
    {

        if(Input.touchCount != 1)
            return;

        if (Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            // Construct a ray from the current touch coordinates
            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

            RaycastHit hit;
            // Only colliders tagged as level buttons start a level; other hits are ignored.
            if (Physics.Raycast(ray , out hit) && hit.collider.tag == TagManager.LevelButton)
            {
                TryLoadLevel(hit);
            }
        }
    }

    void MousePick()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit) && hit.collider.tag == TagManager.LevelButton)
            {
                TryLoadLevel(hit);
                
            }
        }
    }

    private void TryLoadLevel(RaycastHit hit)
    {
        SoundManager.PlaySfxClickButton();
        string point = hit.transform.name;
        // Button names are "trunk-scene", e.g. "3-2" gives trunk 3, scene 2. Any other shape is
        // ignored.
        string[] pointInfo = point.Split(new char[]{'-'});
        if (pointInfo.Length > 1)
            print(pointInfo[0] + "," + pointInfo[1]);
	    int sceneId,trunkId;
		if(pointInfo.Length == 2 && int.TryParse(pointInfo[1],out sceneId) && int.TryParse(pointInfo[0],out trunkId))
		{
			// Levels past the highest unlocked one can't be opened.
			if(trunkId > GameData.iCurrentMaxGuanka)
				return;
			
			// Guards against a second tap starting another load while the camera flies to the
			// first.
			if(!bLoadedLevel)
			{
				StartCoroutine(LoadLevel(trunkId,sceneId,hit.transform));	
			}
		}
    }
    
    IEnumerator LoadLevel(int trunkId, int sceneId, Transform hitBox)
    {
		bLoadedLevel = true;
        if (GameData.iCurrentMaxGuanka < trunkId)
        {
            GameData.iCurrentMaxGuanka = trunkId;
            GameData.SavePlayerInfo();
        }
        Object prefab = Resources.Load("Guanka/jianwei");
        GameObject effect = (GameObject)Instantiate(prefab);
        effect.transform.parent = hitBox;
        effect.transform.localPosition = Vector3.zero;
        float duration = 1.5f;

		
        Vector3 endPoint = new Vector3(hitBox.position.x, transform.position.y, hitBox.position.z);
        // Relative move: travels 60% of the horizontal distance to the button, keeping the
        // camera's height.
        endPoint = (endPoint - transform.position) * 0.6f;
        HOTween.To(
           transform,
           duration,
           new TweenParms().Prop("position", endPoint, true).OnUpdate(OnUpdate,hitBox)
           );
        yield return new WaitForSeconds(duration);

		AdventureLevelData.SetLevel(trunkId,sceneId);
		TDGAUtils.GetInstance().OnMissionBegin("GK"+trunkId);
		Application.LoadLevel("Loading");
		// Set after the load request; the Loading scene reads it to know what to preload next.
		GameState.preloadLevelName = "EndlessScene";
	}

    void OnUpdate(TweenEvent data)
    {
        if (data != null)
        {
            // HOTween hands back the parameters given to OnUpdate; the first is the tapped button.
            Transform hitbox = data.parms[0] as Transform;
            transform.LookAt(hitbox.position);
        }
    }


    public void SetIdealPos(Vector3 pos)
    {
        idealPos = pos;
        bCanOperate = true;
        // Zooming moves along forward, so the two zoom limits map to the lowest and highest
        // heights allowed.
        minPosY = (pos + maxZoomAmount * this.transform.forward).y;
        maxPosY = (pos + minZoomAmount  * this.transform.forward).y;
    }
}
