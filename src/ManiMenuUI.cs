/*
 * Each button stores a screen id in the static GameState.iCurrentScreenId and then loads
 * EndlessScene, so both routes share one scene and differ only in that id.
 */
using UnityEngine;
using Holoville.HOTween;

public class ManiMenuUI : MonoBehaviour {
  // Use this for initialization
  void Start () {
  
  }
  
  // Update is called once per frame
  void Update () {
  
  }
  
  //-----------------------------------------------------------------------------
  public void OnForestButtonClick () {
    // The id is set before the load, so it is in place when the scene starts.
    GameState.iCurrentScreenId = GameState.GAMESCREEN_FOREST;
    Application.LoadLevel ("EndlessScene");
  }
  
  //-----------------------------------------------------------------------------
  public void OnStreetButtonClick () {
    GameState.iCurrentScreenId = GameState.GAMESCREEN_STREET;
    Application.LoadLevel ("EndlessScene");
  }
}
