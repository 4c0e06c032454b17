/*
 * A projectile that, once StartMove is called, slides toward negative world X at moveSpeed units
 * per second. HandleDestroyBlock removes it with a pooled explosion and a sound.
 */
using UnityEngine;

using PathologicalGames;
public class Missle : MonoBehaviour {

    public int iShowPosMode;
    public float iShowTimeOffset;


    /// <summary>
    /// Height modes that MissleGroup assigns from its misslemodes array.
    /// </summary>
    public static int MODE_LOW = 1;
    public static int MODE_MID = 2;
    public static int MODE_HIGH = 3;
    public static int MODE_SHIGH = 4;

    private static float LOWPOSY = 0.05f;
    private static float MIDPOSY = 0.25f;
    private static float HIGHPOSY = 0.45f;
    private static float SHIGHPOSY = 0.65f;

    bool bMove;
    Vector3 dest;
    float moveSpeed;
    Vector3 position = new Vector3();
    void Awake()
    {
        bMove = false;

    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (bMove)
        {
            position = transform.position;
            position.x -= moveSpeed * Time.deltaTime;
            transform.position = position;
        }
    }

    void FixedUpdate()
    {

    }

    public void StartMove(Vector3 dest, float speed)
    {
        bMove = true;
        this.dest = dest;
        moveSpeed = speed;
    }

    public void HandleDestroyBlock()
    {
        // Destroy takes effect at frame end, so the collider can still be read and changed below.
        Destroy(this.gameObject);
        Transform t = PoolManager.Pools["ParticlePool"].Spawn("baozha");
        // Places the explosion at the collider centre, 0.1 up and half the collider's X size
        // toward negative Z. A width of 0.4 gives -0.2.
        t.position = collider.bounds.center + new Vector3(0, 0.1f, -collider.bounds.size.x * .5f);
        collider.enabled = false;
        SoundManager.PlayExposionSound();
    }

}
