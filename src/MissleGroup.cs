/*
 * Drives a missile volley. Each frame it looks up the runner through the platform generator. When
 * the runner comes within 7 units on X, it shows a warning in the UI Root, plays a sound and
 * raises GameEventManager.TriggerFireMissles once. Its handler for that event runs Fire, which
 * waits 1.5 s, creates misslecount missiles as children at heights set by misslemodes, then
 * launches them one by one, interval seconds apart. Every subscribed group receives the event, so
 * one group reaching range also fires the others. The subscription lasts from Start to OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class MissleGroup : MonoBehaviour
{
    public GameObject misslePrefab;
    public int misslecount;
    public float moveSpeed;
    private Missle[] missles;
    public int[] misslemodes;
    public float interval;
    private Transform runner;
    private bool bGenerated;
    private bool bFired;
    void Awake()
    {
        // The array is sized from misslecount here, so misslemodes needs at least that many
        // entries, since Fire reads one per missile.
        missles = new Missle[misslecount];
        bGenerated = false;
        bFired = false;
    }

    // Use this for initialization
    void Start()
    {
        Debug.Log("Misslegoupe awake");
        GameEventManager.FireMissles += HandleFireMissles;
    }

    // Update is called once per frame
    void Update()
    {
        if (runner == null)
        {
            FindRunner();
        }

        // Measured as group X minus runner X, so this is also true after the runner has passed;
        // bGenerated limits the warning to once.
        if ((transform.position.x - runner.transform.position.x < 7) && !bGenerated)
        {
            Debug.Log("trigger Fire");
            GameObject uiRoot = GameObject.Find("UI Root");
            GameObject warning = NGUITools.AddChild(uiRoot, Resources.Load("UI/wenzi/warning") as GameObject);
            warning.transform.localPosition = Vector3.zero;
            warning.transform.localEulerAngles = new Vector3(0, 180, 0);
            warning.transform.localScale = new Vector3(500, 500, 500);
            SoundManager.PlayWarningSound();
            GameEventManager.TriggerFireMissles();
            bGenerated = true;
        }


    }
    void FindRunner()
    {
        PlatformGenerator generator = GameObject.FindWithTag(TagManager.PlatformManager).GetComponent<PlatformGenerator>();
        if (generator != null)
        {
            runner = generator.GetRunner().transform;
        }
    }

    private void HandleFireMissles()
    {
        Debug.Log("handleFireMissles");
        if (!bFired)
        {
            StartCoroutine(Fire());
        }

    }

    IEnumerator Fire()
    {
 
        yield return new WaitForSeconds(1.5f);
        Debug.Log("Fire missles ");
        for (int i = 0; i < missles.Length; i++)
        {
            Debug.Log("generate missles " + i);
            GameObject missleObject = (GameObject)Object.Instantiate(misslePrefab);
            missles[i] = missleObject.GetComponent<Missle>();
            missles[i].transform.parent = this.transform;
            missles[i].transform.localPosition = Vector3.zero;
            missles[i].transform.localEulerAngles = new Vector3(0, -90, 0);
            missles[i].iShowPosMode = misslemodes[i];
            // Local heights by mode: 1 gives 0.35, 2 gives 0.55, 3 gives 0.75 and 4 gives 0.9. Any
            // other value leaves the missile at 0.
            if (missles[i].iShowPosMode == Missle.MODE_LOW)
            {
                missles[i].transform.localPosition = new Vector3(0, 0.35f, 0);
            }
            else if (missles[i].iShowPosMode == Missle.MODE_MID)
            {
                missles[i].transform.localPosition = new Vector3(0, 0.55f, 0);
            }
            else if (missles[i].iShowPosMode == Missle.MODE_HIGH)
            {
                missles[i].transform.localPosition = new Vector3(0, 0.75f, 0);
            }
            else if (missles[i].iShowPosMode == Missle.MODE_SHIGH)
            {
                missles[i].transform.localPosition = new Vector3(0, 0.9f, 0);
            }

            missles[i].iShowTimeOffset = interval;

        }

        for (int i = 0; i < missles.Length; i++)
        {
            // The wait comes before each launch. With interval 0.5 and three missiles, launches
            // happen at 0.5, 1.0 and 1.5 s after creation.
            yield return new WaitForSeconds(missles[i].iShowTimeOffset);
            missles[i].StartMove(missles[i].transform.localPosition - new Vector3(5, 0, 0), moveSpeed);
        }

        bFired = true;
    }

    void OnDestroy()
    {
        GameEventManager.FireMissles -= HandleFireMissles;
    }
}
