/*
 * When it touches a Ground-tagged trigger, spawns the Animations/luodi_baozha prefab and destroys
 * itself. The prefab is attached to runner at a small offset if runner is set, or else left at
 * this object's position.
 */
using UnityEngine;

public class RebornLight : MonoBehaviour
{
    public Transform runner;
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TagManager.Ground))
        {
            Object prefab = Resources.Load("Animations/luodi_baozha");
            GameObject baozha = (GameObject)Instantiate(prefab);
            if (runner != null)
            {
                // Parented to runner so the effect follows it.
                baozha.transform.parent = runner;
                baozha.transform.localPosition = new Vector3(0.1f, 0.1f, 0);
            }
            else
            {
                baozha.transform.position = transform.position;
            }
            prefab = null;
            Destroy(this.gameObject);

        }
    }
}
