// Stand-in for NGUI (NGUITools): adding UI children from prefabs, activation and finding the camera that draws a layer.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// Clones the prefab under parent with local position zero, rotation identity, scale one and the
    /// parent's layer. Returns the clone.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        Attach(parent, go);
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (go == null || parent == null) return;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    /// <summary>The first camera (Camera.main first) whose culling mask contains the layer, or null.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        Camera main = Camera.main;
        if (main != null && (main.cullingMask & mask) != 0) return main;
        foreach (Camera cam in Object.FindObjectsOfType<Camera>())
        {
            if (cam != null && cam.enabled && (cam.cullingMask & mask) != 0) return cam;
        }
        return null;
    }
}
