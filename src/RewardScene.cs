/*
 * Spawns the character named by Runner.id, starts the game half a second later, and attaches
 * particle effects to the main camera and the runner. Start runs as a coroutine, so LoadParticles
 * runs only after the delay.
 */
using UnityEngine;
using System.Collections;

public class RewardScene : MonoBehaviour 
{
    GameObject runner = null;
	// Use this for initialization
	IEnumerator Start () 
    {
        string runnerID = Runner.id;
        // A null or empty id falls back to a fixed default character.
        if (runnerID == null || runnerID == string.Empty)
        {
            runnerID = "GGBond";
        }
        Object prefab = Resources.Load("Characters/" + runnerID);
        runner = (GameObject)Instantiate(prefab);
        prefab = null;

        // Clearing prefab first drops this method's reference before unused assets are unloaded.
        Resources.UnloadUnusedAssets();

        yield return new WaitForSeconds(0.5f);

        GameEventManager.TriggerGameStart();
        runner.GetComponent<ActionCtrl>().StartFlappyBird();
        LoadParticles();
	}

    void LoadParticles()
    {
        if (runner == null)
            return;

        Object prefab = Resources.Load("Bonus/liuxing");
        GameObject particle = (GameObject)Instantiate(prefab);
        particle.transform.parent = Camera.main.transform;
        // One effect goes under the camera and two under the runner, so each follows its parent.
        particle.transform.localPosition = new Vector3(1, 0, 2);

        prefab = Resources.Load("Bonus/star_1");
        particle = (GameObject)Instantiate(prefab);
        particle.transform.parent = runner.transform;
        particle.transform.localPosition = new Vector3(0, 0.02f, 0);

        prefab = Resources.Load("Bonus/tuowei");
        particle = (GameObject)Instantiate(prefab);
        particle.transform.parent = runner.transform;
        particle.transform.localPosition = new Vector3(0,0.025f,0);

        prefab = null;
        Resources.UnloadUnusedAssets();
    }


}
