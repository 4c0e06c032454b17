using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// 地刺球旋转。用在滚球。
/// </summary>
public class RotateThornBalls : MonoBehaviour {

    /// <summary>
    /// 被旋转物体
    /// </summary>
    public Transform rotateObject;

    /// <summary>
    /// 旋转角度
    /// </summary>
    public Vector3 rotateAngle = new Vector3(0, 360, 0);

    /// <summary>
    /// 动画一次时间
    /// </summary>
    public float duration = 1f;
	
	/// <summary>
    /// 重复次数，-1为一直旋转下去
	/// </summary>
	public int loops = -1;
    private bool bRotated = false;
    void OnTriggerEnter(Collider other)
    {
        if (!bRotated && other.CompareTag(TagManager.Runner))
        {
            bRotated = true;

            // Rotates rotateObject; the rotation is relative and restarts each loop, and -1 loops
            // forever.
            HOTween.To(rotateObject, duration,
                       new TweenParms().Prop("rotation", rotateAngle, true)
                           .Loops(loops, LoopType.Restart)
                           .Ease(EaseType.EaseInSine));
        }
    }
}
