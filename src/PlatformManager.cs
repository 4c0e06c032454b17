/*
 * Streams level geometry to the right of the runner for an endless run. OnGameStartState must run
 * first: it finds the runner, picks a scene order, places the opening trunk and seeds
 * currentRightMost, the world x where the next piece will start. Each frame, Update compares the
 * runner's x plus forwardOffset with that edge and calls InstantiatePlatform. InstantiatePlatform
 * chooses prefabs from trunkArray according to GameState.iCurrentScreenId and lays them end to
 * end, moving currentRightMost past each one. Pieces added to platformList are destroyed once they
 * fall removeDistance behind the runner.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlatformManager : MonoBehaviour {
    /// <summary>
    /// Four possible orders of scene ids 1 to 4. GenerateSceneOrder assigns one of these arrays by
    /// reference to iCurrentSceneOrder, so writes through that field change the chosen array.
    /// </summary>
    int[] sceneOrder1 = { 1, 2, 3, 4 };
    int[] sceneOrder2 = { 2, 1, 4, 3 };
    int[] sceneOrder3 = { 4, 3, 2, 1 };
    int[] sceneOrder4 = { 3, 2, 1, 4 };
    int[] iCurrentSceneOrder;
    /// <summary>
    /// Scene id taken from iCurrentSceneOrder[0] at game start. The values 1 to 4 select the
    /// forest, desert, dungeon or palace trunk array in OnGameStartState.
    /// </summary>
    int iCurrentGameScene;

    int iCurrentTrunkIndex;
    int[] forestTrunkOrder1 = { 1, 3, 5, 7, 9, 11, 13, 15 };
    int[] forestTrunkOrder2 = { 2, 4, 6, 8, 10, 12, 14, 16 };
    int[] desertTrunkOrder1 = { 1, 3, 5, 9, 11, 13, 15, 17, 19 };
    int[] desertTrunkOrder2 = { 2, 4, 6, 8, 10, 12, 14, 16 };
    int[] dungeonTrunkOrder1 = { 1, 3, 5, 7, 9 };
    int[] dungeonTrunkOrder2 = { 2, 4, 6, 8, 10 };
    int[] palaceTrunkOrder1 = { 1, 3, 5, 7, 9 };
    int[] palaceTrunkOrder2 = { 2, 4, 6, 8, 10 };
    int[] iCurrentTrunkArray;

    GameObject runner;
    /// <summary>
    /// Spawned pieces that are still alive; Update scans this list for pieces to destroy. Only
    /// pieces made by InstantiatePlatform are added.
    /// </summary>
    List<GameObject> platformList = new List<GameObject>();
    List<GameObject> carList = new List<GameObject>();
    /// <summary>
    /// Prefab pool indexed by InstantiatePlatform: the forest branch uses index 23, the street
    /// branch 1 to 7, the desert branch 24 to 41 and the remaining branch 54 to 63, so the array
    /// must reach at least index 63.
    /// </summary>
    public GameObject[] trunkArray;
    public GameObject[] forestTrunkArray;
    public GameObject[] desertTrunkArray;
    public GameObject[] dungeonTrunkArray;
    public GameObject[] palaceTrunkArray;
    public Vector3 startPoint;
    Vector3 runnerPosition;
    GameObject currentPlatform;
    /// <summary>
    /// World x of the right end of the last placed piece, or of the gap after it. Every placement
    /// puts the next piece's left end here and then advances it by that piece's width.
    /// </summary>
    float currentRightMost;
    /// <summary>
    /// forwardOffset is how far ahead of the runner's x new pieces are requested. spaceOffset is
    /// the gap added before each new batch and between pieces of a batch. removeDistance is how far
    /// behind the runner a piece's pivot x may fall before it is destroyed.
    /// </summary>
    public float forwardOffset;
    public float spaceOffset;
    public float removeDistance;
    Runner runnerClass;

    /// <summary>
    /// Three-id groups returned by getGroupId: group1_* for argument 0, group2_* for 1 and group3_*
    /// for 2, each picked at random from its six.
    /// </summary>
    int[] group1_0 = { 11, 2, 15 };
    int[] group1_1 = { 16, 11, 14 };
    int[] group1_2 = { 15, 16, 2 };
    int[] group1_3 = { 16, 2, 11 };
    int[] group1_4 = { 12, 13, 14 };
    int[] group1_5 = { 15, 10, 16 };

    int[] group2_0 = { 10, 11, 12 };
    int[] group2_1 = { 16, 14, 15 };
    int[] group2_2 = { 2, 1, 14 };
    int[] group2_3 = { 14, 15, 13 };
    int[] group2_4 = { 8, 1, 2 };
    int[] group2_5 = { 15, 14, 13 };

    int[] group3_0 = { 14, 15, 2 };
    int[] group3_1 = { 14, 1, 4 };
    int[] group3_2 = { 4, 10, 1 };
    int[] group3_3 = { 15, 13, 2 };
    int[] group3_4 = { 2, 10, 1 };
    int[] group3_5 = { 15, 11, 13 };

    /// <summary>
    /// getGroupId returns one random element of group4 for argument 3, and returns group5 or group6
    /// whole for 4 and 5.
    /// </summary>
    int[] group4 = { 5, 6, 7 };
    int[] group5 = { 10, 11, 12 };
    int[] group6 = { 13, 14, 15 };
    

    /// <summary>
    /// Last id rolled by the random desert branch; a roll of 7 is stored as a random value from 1
    /// to 6. It is set to 1 at game start.
    /// </summary>
    int iCurrentGroupId;
    /// <summary>
    /// Counts InstantiatePlatform calls on the forest and desert screens together. The desert
    /// branch uses it to play a fixed sequence for its first eight calls, and it is not reset
    /// anywhere in this class.
    /// </summary>
    int initCount;
    int sceneLoopCount;

    public void SetRunner(GameObject value)
    {
        runner = value;
    }

    public GameObject GetRunner()
    {
        return runner;
    }

	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {
        // Nothing is generated until a runner is set, either by SetRunner or by OnGameStartState.
        if (runner == null)
        {
            return;
        }
        runnerPosition = runner.transform.position;
        // Spawns once the look-ahead point passes the edge. Example: currentRightMost 20,
        // forwardOffset 15 and runner x 6 give 21 > 20, so a gap of spaceOffset is added and a new
        // batch is placed after it. At most one batch is placed per frame.
        if (runnerPosition.x + forwardOffset > currentRightMost)
        {
            currentRightMost += spaceOffset;
            InstantiatePlatform();
        }
      
        // Decrementing i after RemoveAt makes the loop revisit the index that the next element
        // shifted into, so no piece is skipped.
        for (int i = 0 ; i < platformList.Count ; i++)
        {
			GameObject piece = platformList[i];
			if (piece.transform.position.x + removeDistance < runnerPosition.x)
            {
				platformList.RemoveAt(i--);
				GameObject.DestroyObject(piece);
            }
        }
	}

    /// <summary>
    /// Chooses prefab ids for the current screen, instantiates each under this object and lays them
    /// left to right from currentRightMost. It adds spaceOffset only between pieces of the same
    /// batch; the gap before a batch comes from Update.
    /// </summary>
    void InstantiatePlatform()
    {
        if (GameState.iCurrentScreenId == GameState.GAMESCREEN_FOREST)
        {
            initCount++;
            List<int> li =new  List<int>();
            // The forest screen always uses id 16, which maps to trunkArray[23].
            int[] groupIndices = { 16 };
            for (int i = 0; i < groupIndices.Length; i++)
            {
                Debug.Log("groupIndices = " + groupIndices[i]);
                GameObject platform = (GameObject)GameObject.Instantiate(trunkArray[groupIndices[i] + 7]);
                platform.transform.parent = transform;
                platform.transform.position = Vector3.zero;
                platform.transform.eulerAngles = new Vector3(0f, 0f, 0f);
                platform.transform.localScale = Vector3.one;

                // The prefab must contain children named leftend and rightend. Their world x, read
                // while the piece sits at the origin, gives its left offset and width.
                Transform leftEnd = platform.transform.FindChild("leftend");
                Transform rightEnd = platform.transform.FindChild("rightend");

                Vector3 temp = Vector3.zero;
                // Shifts the piece so its left end lands on currentRightMost, then advances by the
                // width. Example: leftend at -3, rightend at 5 and currentRightMost 40 put the
                // piece at x 43 and move currentRightMost to 48.
                temp.x = currentRightMost - leftEnd.position.x;
                platform.transform.position = temp;
                currentRightMost += rightEnd.position.x - leftEnd.position.x;
                if (i != groupIndices.Length - 1)
                {
                    currentRightMost += spaceOffset;
                }                

                platformList.Add(platform);
            }
        }
        else if (GameState.iCurrentScreenId == GameState.GAMESCREEN_STREET)
        {
           // Unity's integer Random.Range excludes its upper bound, so index runs from 1 to 7, one
           // piece per call.
           int index = Random.Range(1, 8);
           GameObject platform = (GameObject)GameObject.Instantiate(trunkArray[index]);

           platform.transform.parent = transform;
           platform.transform.position = Vector3.zero;
           platform.transform.eulerAngles = new Vector3(0f, 0f, 0f);
           platform.transform.localScale = Vector3.one;
           Transform leftEnd = platform.transform.FindChild("leftend");
           Transform rightEnd = platform.transform.FindChild("rightend");

           Vector3 temp = Vector3.zero;
           temp.x = currentRightMost - leftEnd.position.x;
           platform.transform.position = temp;
           currentRightMost += rightEnd.position.x - leftEnd.position.x;


           platformList.Add(platform);
        }
        else if(GameState.iCurrentScreenId == GameState.GAMESCREEN_DESERT)
        {
            int[] basicNumTable = new int[] { 2,4,6,9};
            
            initCount++;
            int[] groupIndices;
            List<int> li = new List<int>();
            // The first eight desert calls use a fixed list of one to three ids. From the ninth
            // call on, a single random id is used.
            if(initCount == 1)
            {
                li.Add(16);
                li.Add(15);
                li.Add(18);
                groupIndices = li.ToArray();
            }
            else if(initCount == 2)
            {
                li.Add(17);
                li.Add(12);
                li.Add(13);
                groupIndices = li.ToArray();
            }
            else if (initCount == 3)
            {
                li.Add(6);
                li.Add(8);
                groupIndices = li.ToArray();
            }
            else if (initCount == 4)
            {
                li.Add(3);
                groupIndices = li.ToArray();
            }
            else if (initCount == 5)
            {
                li.Add(9);
                li.Add(5);
                groupIndices = li.ToArray();
            }
            else if (initCount == 6)
            {
                li.Add(6);
                groupIndices = li.ToArray();
            }
            else if (initCount == 7)
            {
                li.Add(10);
                li.Add(1);
                groupIndices = li.ToArray();
            }
            else if (initCount == 8)
            {
                li.Add(11);
                groupIndices = li.ToArray();
            }

            else
            {
                // Rolls an id from 1 to 14. The loop rerolls only while the roll is 7 and equals
                // iCurrentGroupId.
                int iGroupId = Random.Range(1, 15);
                while (iGroupId == iCurrentGroupId && iGroupId == 7)
                {
                    iGroupId = Random.Range(1, 15);
                }
                iCurrentGroupId = iGroupId;
                if (iCurrentGroupId == 7)
                {
                    iCurrentGroupId = Random.Range(1, 7);
                }
                // groupIndices keeps the rolled value, not the possibly replaced iCurrentGroupId;
                // a 7 is turned into 2 below.
                groupIndices = new int[] { iGroupId };
            }

            for (int i = 0; i < groupIndices.Length; i++)
            {
                Debug.Log("groupIndices = " + groupIndices[i]);
                // Id 7 is always placed as id 2, that is trunkArray[25].
                if (groupIndices[i] == 7)
                {
                    groupIndices[i] = 2;
                }
                // Desert ids start at trunkArray[24]: id 1 maps to index 24 and id 18 to index 41.
                GameObject platform = (GameObject)GameObject.Instantiate(trunkArray[groupIndices[i] + 24 -1 ]);

                platform.transform.parent = transform;
                platform.transform.position = Vector3.zero;
                platform.transform.eulerAngles = new Vector3(0f, 0f, 0f);
                platform.transform.localScale = Vector3.one;
                Transform leftEnd = platform.transform.FindChild("leftend");
                Transform rightEnd = platform.transform.FindChild("rightend");

                Vector3 temp = Vector3.zero;
                temp.x = currentRightMost - leftEnd.position.x ;
                platform.transform.position = temp;
                currentRightMost += rightEnd.position.x - leftEnd.position.x;
                if (i != groupIndices.Length - 1)
                {
                    currentRightMost += spaceOffset;
                }
                platformList.Add(platform);
            }

        }
        else if(GameState.iCurrentScreenId == GameState.iCurrentScreenId)
        {
            // Reached for every screen id not matched above, since the condition compares the id
            // with itself. All nine pieces are placed in one call; ids 1 to 8 and 10 map to
            // trunkArray[54] through [61] and [63].
            int[] groupIndices = { 1, 2, 3, 4, 5, 6, 7, 8,10 };

            for (int i = 0; i < groupIndices.Length; i++)
            {
                Debug.Log("groupIndices = " + groupIndices[i]);
                GameObject platform = (GameObject)GameObject.Instantiate(trunkArray[groupIndices[i] + 54 - 1]);

                platform.transform.parent = transform;
                platform.transform.position = Vector3.zero;
                platform.transform.eulerAngles = new Vector3(0f, 0f, 0f);
                platform.transform.localScale = Vector3.one;
                Transform leftEnd = platform.transform.FindChild("leftend");
                Transform rightEnd = platform.transform.FindChild("rightend");

                Vector3 temp = Vector3.zero;
                temp.x = currentRightMost - leftEnd.position.x;
                platform.transform.position = temp;
                currentRightMost += rightEnd.position.x - leftEnd.position.x;
                if (i != groupIndices.Length - 1)
                {
                    currentRightMost += spaceOffset;
                }
                platformList.Add(platform);
            }
        }
    }
    /// <summary>
    /// Prepares a new run. It finds the runner by tag, picks the scene order, places the first
    /// trunk of the first scene at the origin and sets currentRightMost to that trunk's right end.
    /// The opening piece is not added to platformList, so Update does not remove it.
    /// </summary>
    public void OnGameStartState()
    {
        runner = GameObject.FindWithTag(TagManager.Runner);
        if (runner != null)
        {
            runnerClass = runner.GetComponent<Runner>();
        }
        
        runnerPosition = runner.transform.position;
        GenerateSceneOrder();
        iCurrentGameScene = iCurrentSceneOrder[0];
        
        GameObject platform = null;

        // The scene orders contain only ids 1 to 4, so one of these branches always runs.
        if (iCurrentGameScene == 1)
        {
           
            platform = (GameObject)GameObject.Instantiate(forestTrunkArray[0]);

        }
        else if (iCurrentGameScene == 2)
        {
            platform = (GameObject)GameObject.Instantiate(desertTrunkArray[0]);
        }
        else if (iCurrentGameScene == 3)
        {
            platform = (GameObject)GameObject.Instantiate(dungeonTrunkArray[0]);
        }
        else if (iCurrentGameScene == 4)
        {
            platform = (GameObject)GameObject.Instantiate(palaceTrunkArray[0]);
        }

        platform.transform.parent = transform;
        platform.transform.position = Vector3.zero;
        platform.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        platform.transform.localScale = Vector3.one;
        Transform leftEnd = platform.transform.FindChild("leftend");
        Transform rightEnd = platform.transform.FindChild("rightend");
        // The piece sits at the origin, so its rightend world x is where the next piece starts.
        currentRightMost = rightEnd.position.x ;

        SoundManager.PlayGameBgSound(3);

        // Resets the desert branch's remembered id for the new run.
        iCurrentGroupId = 1;
    }
    void GenerateSceneOrder()
    {
        // coin is 0 to 3, so exactly one of the four orders is always assigned.
        int coin = Random.Range(0, 4);
        if (coin == 0)
        {
            iCurrentSceneOrder = sceneOrder1;
        }
        else if (coin == 1)
        {
            iCurrentSceneOrder = sceneOrder2;
        }
        else if (coin == 2)
        {
            iCurrentSceneOrder = sceneOrder3;
        }
        else if (coin == 3)
        {
            iCurrentSceneOrder = sceneOrder4;
        }
    }
    void GenerateRoad()
    {
         if (iCurrentGameScene == 1)
        {
          
        }
    }
    /// <summary>
    /// Maps a stage index 0 to 5 to a group of ids, and returns null for any other index. The
    /// returned arrays are the fields themselves, so changing an element changes later results.
    /// </summary>
    int[] getGroupId(int i)
    {
        if (i == 0)
        {
            int coin = Random.Range(0, 6);
            if (coin == 0)
            {
                return group1_0;
            }
            else if (coin == 1)
            {
                return group1_1;
            }
            else if (coin == 2)
            {
                return group1_2;
            }
            else if (coin == 3)
            {
                return group1_3;
            }
            else if (coin == 4)
            {
                return group1_4;
            }
            else if (coin == 5)
            {
                return group1_5;
            }
        }
        else if (i == 1)
        {
            int coin = Random.Range(0, 6);
            if (coin == 0)
            {
                return group2_0;
            }
            else if (coin == 1)
            {
                return group2_1;
            }
            else if (coin == 2)
            {
                return group2_2;
            }
            else if (coin == 3)
            {
                return group2_3;
            }
            else if (coin == 4)
            {
                return group2_4;
            }
            else if (coin == 5)
            {
                return group2_5;
            }
        }
        else if (i == 2)
        {
            int coin = Random.Range(0, 6);
            if (coin == 0)
            {
                return group3_0;
            }
            else if (coin == 1)
            {
                return group3_1;
            }
            else if (coin == 2)
            {
                return group3_2;
            }
            else if (coin == 3)
            {
                return group3_3;
            }
            else if (coin == 4)
            {
                return group3_4;
            }
            else if (coin == 5)
            {
                return group3_5;
            }
        }
        else if (i == 3)
        {
            // coin is 0 to 2, so the result is a new one-element array holding one entry of
            // group4.
            int coin = Random.Range(0, 3);
            return new int[] { group4[coin] };
        }
        else if (i == 4)
        {
            return group5;
        }
        else if (i == 5)
        {
            return group6;
        }
        return null;
    }
}
