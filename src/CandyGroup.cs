/*
 * Counts coins collected from among this object's descendants. Once the running total reaches
 * coincount, it calls GameEventManager.TriggerInsertLivelyRun, attaches the Bonus/bao prefab to
 * the Runner-tagged object and plays the coin bonus sound. The handler is subscribed in Start and
 * removed in OnDestroy.
 */
using UnityEngine;

public class CandyGroup : MonoBehaviour
{
    public int coincount;
    private int currentcount;
    // Use this for initialization
    void Start()
    {
        GameEventManager.CollectCoin += HandleCollectCoin;
    }
    void HandleCollectCoin(int type, GameObject coin, int count)
    {
        if (coin.transform.IsChildOf(this.transform))
        {
            currentcount += count;
            // currentcount is never reset, so every later coin from the group passes this test
            // too.
            if (currentcount >= coincount)
            {
                GameEventManager.TriggerInsertLivelyRun();
                GameObject runner = GameObject.FindWithTag(TagManager.Runner);
                if (runner != null)
                {
                    Object prefab = Resources.Load("Bonus/bao");
                    GameObject bonusEffect = (GameObject)Instantiate(prefab);
                    bonusEffect.transform.parent = runner.transform;
                    bonusEffect.transform.localPosition = Vector3.zero;
                    prefab = null;
                }
                SoundManager.PlayCoinBonusSound();

            }
            else
            {

            }
        }
    }

    void OnDestroy()
    {
        GameEventManager.CollectCoin -= HandleCollectCoin;
    }
}
