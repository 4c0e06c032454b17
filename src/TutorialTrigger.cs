/*
 * A trigger volume that raises the show-tutorial event with its iTutorialId whenever a collider
 * enters whose tag contains the runner tag.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    private TutorialPanel panel;
    private GameLogic logic;
    
    private GameObject uiRoot;

    public int iTutorialId;



    void Start()
    {
        logic = GameObject.FindWithTag(TagManager.GameLogic).transform.GetComponent<GameLogic>();
        uiRoot = GameObject.Find("UIRoot");
    }

    void Update()
    {

    }

	void OnTriggerEnter(Collider other) {
        if (other.tag.Contains(TagManager.Runner))
        {
            GameEventManager.TriggerShowTutorial(iTutorialId);
        }        
    }
}
