/*
 * Tweens this object's local position, scale and Euler rotation between begin and end values over
 * TweenTime seconds, with each channel shaped by its own AnimationCurve. Play stores the offset,
 * direction, target and callback and starts the clock. Each frame, Update samples the curves
 * through the From/To and *Val properties. When time passes the end, the final pose is applied.
 * The tween then either flips direction and restarts (ping-pong) or stops and invokes the
 * callback.
 */
using UnityEngine;

public class LabelEffect : MonoBehaviour
{
    public Vector3 m_BeginPos = Vector3.zero;
    public Vector3 m_EndPos = Vector3.zero;
    public Vector3 m_BeginScale = Vector3.one;
    public Vector3 m_EndScale = Vector3.one;
    public Vector3 m_BeginRot = Vector3.zero;
    public Vector3 m_EndRot = Vector3.zero;

    public float TweenTime = 1.0f;

    public bool m_Pingpong = false;
    public bool UseTweenPos = false;
    public bool PosSpeedCurve = false;
    public AnimationCurve PosCurve;

    public bool UseTweenScale = false;
    public AnimationCurve ScaleCurve;

    public bool UseTweenRot = false;
    public AnimationCurve RotCurve;

    bool m_Reverse = false;
    Transform m_Target = null;
    System.Action m_EndCallback = null;
    Vector3 m_Offset;

    bool m_PlayTween = false;

    Vector3 m_RootScale;
    Vector3 m_CurVect;

    float m_BeginTime = 0.0f;

    public void Play( Vector3 offset , bool reverse = false , Transform target = null , System.Action callback = null )
    {
        m_BeginTime = Time.time;

        m_Reverse = reverse;
        m_Target = target;
        m_EndCallback = callback;
        m_Offset = offset;

        m_PlayTween = true;
    }

    Vector3 PosDist
    { get { return ToPos - FromPos; } }
    
    Vector3 ScaleDist
    { get { return ToScale - FromScale; } }

    Vector3 RotDist
    { get { return ToRot - FromRot; } }

    Vector3 UILocalPos
    { get {
            // The offset only shifts positions when a target was passed to Play; with no target,
            // m_BeginPos and m_EndPos are used unshifted.
            return m_Target == null ? Vector3.zero : m_Offset;
        }
    }

    Vector3 FromPos
    { get {
            return m_Reverse ? UILocalPos+m_EndPos : UILocalPos+m_BeginPos;
        }
    }

    Vector3 ToPos
    { get {
            return m_Reverse ? UILocalPos+m_BeginPos : UILocalPos+m_EndPos;
        }
    }
    
    Vector3 FromScale
    { get {
            return m_Reverse ? m_EndScale : m_BeginScale;
        }
    }
    
    Vector3 ToScale
    { get {
            return m_Reverse ? m_BeginScale : m_EndScale;
        }
    }

    Vector3 FromRot
    { get {
            return m_Reverse ? m_EndRot : m_BeginRot;
        }
    }

    Vector3 ToRot
    { get {
            return m_Reverse ? m_BeginRot : m_EndRot;
        }
    }

    float EndTime
    { get { return m_BeginTime + TweenTime; } }

    /// <summary>
    /// In reverse, CurTime falls from 1 to 0 and the result is 1 - curve, so a curve running 0 to 1
    /// still yields a value rising 0 to 1 while From and To are swapped.
    /// </summary>
    float PosVal
    { get { return m_Reverse ? 1.0f - PosCurve.Evaluate( CurTime ) : PosCurve.Evaluate( CurTime ); } }
    
    float ScaleVal
    { get { return m_Reverse ? 1.0f - ScaleCurve.Evaluate( CurTime ) : ScaleCurve.Evaluate( CurTime ); } }
    
    float RotVal
    { get { return m_Reverse ? 1.0f - RotCurve.Evaluate( CurTime ) : RotCurve.Evaluate( CurTime ); } }
    
    float CurTime
    { get {
            // Normalized progress: forward runs 0 to 1, reverse runs 1 to 0; e.g. TweenTime 2 with
            // 0.5 s elapsed gives 0.25 forward and 0.75 reverse.
            return m_Reverse ? (EndTime - Time.time)/TweenTime : (Time.time - m_BeginTime)/TweenTime;
        }
    }

    void UpdatePos()
    {
        if( !UseTweenPos || null == PosCurve )
            return;

        if( PosSpeedCurve )
        {
            transform.localPosition = FromPos + PosDist*PosVal;
        }
        else
        {
            // Without PosSpeedCurve only y follows the curve, while x and z move linearly with
            // elapsed time; e.g. TweenTime 2, 1 s elapsed and PosDist.x 4 puts x at FromPos.x + 2.
            m_CurVect.x = FromPos.x + PosDist.x*(Time.time-m_BeginTime)/TweenTime;
            m_CurVect.y = FromPos.y + PosDist.y*PosVal;
            m_CurVect.z = FromPos.z + PosDist.z*(Time.time-m_BeginTime)/TweenTime;
            transform.localPosition = m_CurVect;
        }
    }

    void UpdateScale()
    {
        if( !UseTweenScale || null == ScaleCurve )
            return;
        
        transform.localScale = FromScale + ScaleDist*ScaleVal;
    }

    void UpdateRot()
    {
        if( !UseTweenRot || null == RotCurve )
            return;

        transform.localRotation = Quaternion.Euler(FromRot + RotDist*RotVal);
    }

	void Start () 
    {
        m_BeginTime = Time.time;
        m_RootScale = FindObjectOfType<UIRoot>().transform.localScale;
	}
	
	void Update () 
    {
        if( m_PlayTween )
        {
            // The frame that passes EndTime applies the pose at EndTime.
            if( Time.time > EndTime )
            {
                // Backdating the start makes CurTime exactly 1 forward or 0 in reverse, so the
                // three update calls land on the final pose.
                m_BeginTime = Time.time - TweenTime;
                UpdatePos();
                UpdateRot();
                UpdateScale();
                m_PlayTween = false;

                if( m_Pingpong )
                {
                    // Ping-pong never invokes the callback; it flips direction and restarts the
                    // clock from now.
                    m_Reverse = !m_Reverse;
                    m_PlayTween = true;
                    m_BeginTime = Time.time;
                }
                else if( null != m_EndCallback )
                    m_EndCallback();

                return;
            }


            UpdatePos();
            UpdateRot();
            UpdateScale();
        }
	}
}
