/*
 * Builds a row of building prefabs loaded from Resources along local X. The ids come from a unique
 * random pick, or from defaultIds when that array is non-empty. Each building is placed after the
 * previous one with a gap of space, using renderer bounds widths, and raised by half its own
 * height.
 */
using UnityEngine;

public class Building : MonoBehaviour {
	
	Transform buildingPoint;
	Vector3 position;
	public bool isThirdPartyBuilding;
	public int count;
	public float space;
	private int[] ids;
	public int[] defaultIds;

	
	int[] zBuildingIds = new int[] {1,2,3,4,5,6,7};
	int[] xBuildingIds = new int[]{1,2,3,4,5,6,7};
	void Start () {
		int buildingWidth = 0;
		if(isThirdPartyBuilding)
		{
			// Picks count distinct indices in [0, 7). count must not exceed the table length,
			// since no further distinct value could then be drawn.
			ids = GenerateUniqueRandom(count,0,xBuildingIds.Length);	
		}else{
			ids = GenerateUniqueRandom(count,0,zBuildingIds.Length);
		}
		
		if(defaultIds != null && defaultIds.Length > 0)
		{
			ids = defaultIds;	
		}
		
		float lastX = 0;
		float lastLen = 0;
		for(int i = 0; i < ids.Length; i++)
		{
            Object t = null;
			if(isThirdPartyBuilding)
			{
                // Each id is an index into the table, so id 0 loads xBuilding1 and id 6 loads
                // xBuilding7.
                t = Resources.Load("Buildings/xBuilding" + xBuildingIds[ids[i]]);
			}else{
                t = Resources.Load("Buildings/zBuilding" + zBuildingIds[ids[i]]);
			}
			GameObject item = (GameObject)Instantiate(t);
			item.transform.position = Vector3.zero;
			item.transform.parent = this.transform;
			Vector3 relPos;
			relPos = new Vector3();
			if( i == 0)
			{
				relPos.x = 0.0f;
				lastLen = item.renderer.bounds.size.x/2;
			}else{
				// The centre is the previous centre plus the previous half-width, plus space, plus
				// its own half-width. For example, previous centre 0, half-widths 1 and 2 and
				// space 0.5 give 3.5.
				relPos.x = lastX + lastLen + space + item.renderer.bounds.size.x/2;
				lastX = relPos.x;
				lastLen = item.renderer.bounds.size.x/2;
			}
			relPos.y = item.renderer.bounds.size.y/2;
			relPos.z = 0;
			item.transform.localPosition = relPos;
			t = null;
		}
	}
	
	/// <summary>
	/// Draws amount distinct integers from [min, max), drawing again whenever a value already sits
	/// in an earlier slot. Requires amount &lt;= max - min.
	/// </summary>
	public int[] GenerateUniqueRandom(int amount, int min, int max) {

     int[] ids = new int[amount];

     for (int i = 0; i < amount; i++) {

         bool uniqueRandom = false;
         while (uniqueRandom == false) {
             int newRandom = Random.Range(min, max);

             int j;
             for (j = 0; j < i; j++) {
                 if (newRandom == ids[j]) {
                     break;
                 }
             }

             // j reaches i only when no earlier slot matched the draw.
             if (j == i) {
                 ids[i] = newRandom;

                 uniqueRandom = true;
             }

         }

     }

     return ids;

 }

}
