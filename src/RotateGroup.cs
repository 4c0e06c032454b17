using UnityEngine;

/// <summary>
/// 旋转一组物体。用在风车
/// </summary>
public class RotateGroup : MonoBehaviour {

	/// <summary>
	/// The move object. 被旋转的物体
	/// </summary>
	public Transform rotateGroup = null;

    /// <summary>
    /// 指定旋转的轴
    /// </summary>
    public Vector3 aroundAxis = new Vector3(1, 0, 0);

	/// <summary>
	/// The rotate speed. 旋转的参数
	/// </summary>
    public float speed = 200f;

    private bool bRotated = false;
    void OnTriggerEnter(Collider other)
    {
        if (!bRotated && other.CompareTag(TagManager.Runner))
        {
            bRotated = true;

        }
    }

    /// <summary>
    /// 匀速旋转
    /// </summary>
    void FixedUpdate()
    {
        if(bRotated && rotateGroup != null)
        {
            // Once triggered, the group keeps spinning around this object's position, speed
            // degrees per second, with no stop.
            rotateGroup.RotateAround(transform.position, aroundAxis, Time.fixedDeltaTime * speed);
        }
    }
	
	
}
