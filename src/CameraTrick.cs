/*
 * Drives the camera's field of view, aim, position and rotation through iTween and HOTween tweens,
 * and runs a target-following trick that a stored stop delegate switches off. The zoom helpers
 * change only the field of view. The "ToTarget" variants pair a zoom with an iTween LookTo over
 * the same duration. iTween reports each intermediate field-of-view value by calling
 * UpdateFieldOfView by name on this object. PentagramTrick sets the target and flag that
 * LateUpdate reads each frame, and adds its stop handler to stopTrick; StopTrick runs and clears
 * whatever handlers were added.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using System.Collections;
using System.Collections.Generic;

public class CameraTrick : MonoBehaviour
{
    // Camera zoom and center 
    delegate void StopCameraTrick(UnityEngine.Object param);
    
    private Transform target;
    /// <summary>
    /// Depth the pentagram trick pulls the camera toward: one unit further along negative z than
    /// where it stood when the trick started.
    /// </summary>
    private float destZ;
    private bool bPentagramTrick;
    private bool bFunnelTrick;
    
    public static string[] trickName = new string[]{
        "" ,
        "PentagramTrick" ,
        "FunnelTrick" };

    private StopCameraTrick stopTrick;
    public static Vector3 originLocalEuler = Vector3.zero;
    
    void Awake()
    {
        // HOTween is set up here, before the HOTween.To in CameraRotate on the next line.
        HOTween.Init(true, true, true);
        CameraRotate(0.1f, 0);
    }

    public void ZoomIn(float duration = 0.5f, float delta = 10f)
    {
        // Narrows from the current value, so repeated calls stack: from 60 with delta 10 it ends
        // at 50, and a second call ends at 40.
        float fromFieldOf = camera.fieldOfView;
        float toFieldOf = fromFieldOf - delta;
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from",
                fromFieldOf,
                "to",
                toFieldOf,
                "onupdatetarget",
                gameObject,
                "onupdate",
                "UpdateFieldOfView",
                "time",
                duration,
                "easetype",
                iTween.EaseType.easeInOutQuad
                )
            );
    }

    public void ZoomOut(float duration = 0.5f, float delta = 10f)
    {
        float fromFieldOf = camera.fieldOfView;
        // Eases from the current value to a fixed 30 degrees, whatever delta is passed.
        float toFieldOf = 30f;
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from",
                fromFieldOf,
                "to",
                toFieldOf,
                "onupdatetarget",
                gameObject,
                "onupdate",
                "UpdateFieldOfView",
                "time",
                duration,
                "easetype",
                iTween.EaseType.easeInOutQuad
                )
            );
    }


    public void ZoomInToTarget(Transform target, float duration = 0.5f, float delta = 10f)
    {
        // Aims 0.1 units above the target's pivot; the turn and the zoom run together over the
        // same duration.
        iTween.LookTo(
            this.gameObject,
            iTween.Hash(
                "looktarget",
                target.position + new Vector3(0f, 0.1f, 0f),
                "time",
                duration,
                "easeType",
                iTween.EaseType.easeOutSine
                )
            );
        ZoomIn(duration, delta);
    }

    public void ZoomInToTarget2(Transform target, float x, float y, float z, float duration = 0.5f, float delta = 10f)
    {
        // Like ZoomInToTarget, but the caller passes the aim offset: (-1.2, 0.1, 0) aims 1.2 units
        // to the target's negative x.
        iTween.LookTo(
            this.gameObject,
            iTween.Hash(
                "looktarget",
                target.position + new Vector3(x, y, z),
                "time",
                duration,
                "easeType",
                iTween.EaseType.easeOutSine
                )
            );
        ZoomIn(duration, delta);
    }

    public void ZoomOutToTarget2(Transform target, float x, float y, float z, float duration = 0.5f, float delta = 10f)
    {
        iTween.LookTo(
            this.gameObject,
            iTween.Hash(
                "looktarget",
                target.position + new Vector3(x, y, z),
                "time",
                duration,
                "easeType",
                iTween.EaseType.easeOutSine
                )
            );
        // Ends at the fixed field of view ZoomOut uses rather than widening by delta.
        ZoomOut(duration, delta);
    }
	
	public void CenterTarget(Transform target,float duration = 0.5f)
    {
		// Only x and y move; z is left as is. With collider bounds 2 wide and 4 tall, the camera
		// goes to target.x - 1 and target.y + 2; without a collider it goes to the target's x and
		// y.
		Vector2 offsetPos = Vector2.zero;
		if(target.collider!=null)
		{
			offsetPos.x = target.collider.bounds.size.x * 0.5f;
			offsetPos.y = target.collider.bounds.size.y * 0.5f;

		}
		iTween.MoveTo(gameObject,
		              iTween.Hash(
			"x",target.position.x - offsetPos.x,
			"y",target.position.y + offsetPos.y,
			"time",duration,
			"easetype",iTween.EaseType.easeOutSine
			)
		              );
    }
	
    public void ZoomInBack(float duration = 0.5f, float delta = 10f)
    {
        StartCoroutine(_ZoomInBack(duration, delta));
    }

    public IEnumerator _ZoomInBack(float duration, float delta)
    {
        // Splits the time 40/60: a duration of 0.5 gives 0.2 s going out and 0.3 s coming back.
        float section1 = duration * 0.4f;
        float section2 = duration * 0.6f;
        // x is the sideways move and y the turn in degrees. The second half applies their
        // negatives, so position and rotation come back to where they began, while the field of
        // view ends at ZoomOut's fixed value.
        Vector2 offset = new Vector2(-0.4f, 10f);
        ZoomIn(section1, delta);
        iTween.RotateAdd(
            gameObject,
            iTween.Hash(
                "y",
                offset.y,
                "time",
                section1,
                "easetype",
                iTween.EaseType.easeOutSine
                )
            );
        iTween.MoveAdd(gameObject,
            iTween.Hash(
                "x",
                offset.x,
                "time",
                section1,
                "easetype",
                iTween.EaseType.easeOutSine
                )
            );
        // Waits out the first half so the reverse tweens do not run against the forward ones.
        yield return new WaitForSeconds(section1);
        ZoomOut(section2, delta);
        iTween.RotateAdd(
            gameObject,
            iTween.Hash(
                "y",
                -offset.y,
                "time",
                section2,
                "easetype",
                iTween.EaseType.easeOutSine
                )
            );
        iTween.MoveAdd(gameObject,
            iTween.Hash(
                "x",
                -offset.x,
                "time",
                section2,
                "easetype",
                iTween.EaseType.easeOutSine
                )
            );
    }

    /// <summary>
    /// Called by name from the iTween ValueTo in ZoomIn and ZoomOut on each update, so renaming it
    /// breaks both zooms without a compile error.
    /// </summary>
    void UpdateFieldOfView(float value)
    {
        camera.fieldOfView = value;
    }

    public void StopTrick(UnityEngine.Object param)
    {
        // Handlers run once and the delegate is cleared, so a later StopTrick does nothing until a
        // trick adds a handler again. Each += adds another copy, so a trick started twice has its
        // handler run twice.
        if (stopTrick != null)
        {
            stopTrick(param);
            stopTrick = null;
        }
    }

    public void CameraRotate(float duration, float deltaEulerAngles)
    {
        // The true argument makes the value relative, so deltaEulerAngles is added to the current
        // local y angle over duration, stepped in FixedUpdate. The tween acts on Camera.main,
        // which may not be this object.
        HOTween.To(
            Camera.main.transform,
            duration,
            new TweenParms().Prop("localEulerAngles", new Vector3(0, deltaEulerAngles, 0), true).UpdateType(UpdateType.FixedUpdate).Ease(EaseType.Linear)
            );
    }

    void PentagramTrick(Transform t)
    {
        bPentagramTrick = true;
        target = t;
        stopTrick += StopPentagramTrick;
        destZ = this.transform.position.z - 1f;
    }

    void StopPentagramTrick(UnityEngine.Object param)
    {
        print("StopPentagramTrick");
        bPentagramTrick = false;
        target = null;
        // Shifts the camera by (1, 0, 1) from where it stands over half a second; the offsets the
        // trick applied are not undone.
        HOTween.To(this.transform, 0.5f, new TweenParms().Prop("position", new Vector3(1, 0, 1), true));
        destZ = 0;
    }

    void FunnelTrick(Transform t)
    {
        stopTrick += StopFunnelTrick;
    }

    void StopFunnelTrick(UnityEngine.Object param)
    {
    }
	
	
	
	void LateUpdate () 
	{
		if(bPentagramTrick && target != null)
		{
			Vector3 offset = Vector3.zero;
            // World point at the screen centre on the near clip plane; the x and y distance from
            // it to the target is how far the camera must shift to centre the target.
            Vector3 centerPoint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2,Camera.main.nearClipPlane));
            offset.x = target.position.x - centerPoint.x;
            offset.y = target.position.y - centerPoint.y;
            // z heads for destZ; on the first frame after PentagramTrick it is -1.
            offset.z = destZ - this.transform.position.z;
            // A new 0.5 s relative tween starts every frame while the trick is on, each adding the
            // offset measured that frame.
            HOTween.To(
                this.transform, 
                0.5f,
                new TweenParms().Prop("position", offset, true)
            );
		}
		
		
		if(bFunnelTrick  && target != null)
		{
		}
	}
}
