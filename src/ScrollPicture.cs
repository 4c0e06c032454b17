using UnityEngine;

/// <summary>
/// Scrolls a background picture by moving its material's texture offset while enabled. The
/// background prefabs keep it disabled until their fade-in has finished.
/// </summary>
public class ScrollPicture : MonoBehaviour {
    public Vector2 speed = new Vector2(0.02f, 0f);

    void Update() {
        renderer.material.mainTextureOffset += speed * Time.deltaTime;
    }
}
