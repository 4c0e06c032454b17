/*
 * Tints the transition object's material white and swaps its main texture to one of three
 * transition images. Reward, game over and go-to-scene use textures[0], [1] and [2].
 */
using UnityEngine;

public class TransitionManager : MonoBehaviour
{
    public Transform transition;
    static int TRANSITION_GAMEOVER = 1;
    static int TRANISTION_GOTO_SCENE = 2;
    /// <summary>
    /// Has no initializer, so its value is 0 and the reward transition uses textures[0]. textures
    /// therefore needs at least three entries.
    /// </summary>
    static int TRANSITION_GOTO_REWARD ;
    public Texture2D[] textures;

    void Awake()
    {
        // Reading renderer.material gives this renderer its own material instance, so these
        // changes do not alter the shared material asset.
        transition.renderer.material.SetColor("_Color", Color.white);
    }

    public void ShowRewardTransition()
    {
        // Each Show method returns without changing anything when no transition is assigned.
        if (!transition) { return; }
        transition.renderer.material.SetColor("_Color", Color.white);
        transition.renderer.material.SetTexture("_MainTex", textures[TRANSITION_GOTO_REWARD]);
    }

    public void ShowRewardToSceneTransition()
    {
        if (!transition) { return; }
        transition.renderer.material.SetColor("_Color", Color.white);
        transition.renderer.material.SetTexture("_MainTex", textures[TRANISTION_GOTO_SCENE]);
    }

    public void ShowGameOverTransition()
    {
        if (!transition) { return; }
        transition.renderer.material.SetColor("_Color", Color.white);
        transition.renderer.material.SetTexture("_MainTex", textures[TRANSITION_GAMEOVER]);
    }

}
