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
    void HandleCollectCoin(int type, GameObject obj, int i)
    {
        // Coins from other groups also raise this event, so only coins under this object count.
        if (obj.transform.IsChildOf(this.transform))
        {
            currentcount += i;
            // Once the total is reached, every further coin in the group fires the bonus again.
            if (currentcount >= coincount)
            {
                GameEventManager.TriggerInsertLivelyRun();
                GameObject runner = GameObject.FindWithTag(TagManager.Runner);
                if (runner != null)
                {
                    Object t = Resources.Load("Bonus/bao");
                    GameObject d = (GameObject)Instantiate(t);
                    d.transform.parent = runner.transform;
                    d.transform.localPosition = Vector3.zero;
                    t = null;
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
