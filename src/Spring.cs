using UnityEngine;

public class Spring : MonoBehaviour {

    /// <summary>
    /// 直接指定弹簧的目标点
    /// </summary>
    public Transform destPoint;
    /// <summary>
    /// 弹簧跃起时水平方向的距离
    /// </summary>
    public float springDist = 2f;
    /// <summary>
    /// 弹簧跃起时垂直方向的距离
    /// </summary>
    public float springHeight = 0.5f;
    /// <summary>
    /// 弹簧跃起时持续时间
    /// </summary>
    public float springDuration = 0.6f;

    /// <summary>
    /// 弹簧在方向上如果有转动请通过子节点控制
    /// </summary>
    public Vector3 dest
    {
        get
        {
            if(destPoint == null)
            {
                return Vector3.zero;
            }
            return destPoint.position;
        }
    }
	
}
