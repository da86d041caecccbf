/*
 * Keeps one list of instances per prefab, keyed by the prefab object itself. Give reuses the first
 * inactive instance, or instantiates and records a new one; Return only deactivates, and
 * ReturnGroup deactivates every recorded instance with a given tag across all lists.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gives active instances of its prefabs, reusing an inactive one before instantiating a new one.
/// </summary>
public class ObjectsPool : MonoBehaviour
{
    public GameObject enemy_1;
    public GameObject enemy_2;
    public GameObject enemy_3;
    public GameObject enemy_4;
    public GameObject pickup;
    public GameObject presetLine;
    public GameObject scaleNumber;

    private Dictionary<GameObject, List<GameObject>> instances = new Dictionary<GameObject, List<GameObject>>();

    public GameObject GiveEnemy_1() { return Give(enemy_1); }
    public GameObject GiveEnemy_2() { return Give(enemy_2); }
    public GameObject GiveEnemy_3() { return Give(enemy_3); }
    public GameObject GiveEnemy_4() { return Give(enemy_4); }
    public GameObject GivePickup() { return Give(pickup); }
    public GameObject GivePresetLine() { return Give(presetLine); }
    public GameObject GiveScaleNumber() { return Give(scaleNumber); }

    public void Return(GameObject go)
    {
        go.SetActive(false);
    }

    /// <summary>
    /// Compares the tag on the instances, so the tags set in Scene (Enemy, Pickup, PresetLine) each
    /// select a group.
    /// </summary>
    public void ReturnGroup(string tag)
    {
        foreach (List<GameObject> list in instances.Values)
        {
            foreach (GameObject go in list)
            {
                if (go.CompareTag(tag))
                {
                    Return(go);
                }
            }
        }
    }

    private GameObject Give(GameObject prefab)
    {
        List<GameObject> list;
        if (!instances.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            instances[prefab] = list;
        }

        // Inactive means returned: Return, also called from ScrollingObjectController past the
        // left edge, only deactivates, so the next Give for the same prefab picks that instance up
        // again.
        GameObject go = list.Find(o => !o.activeSelf);
        if (go == null)
        {
            go = Instantiate(prefab);
            list.Add(go);
        }
        go.SetActive(true);
        return go;
    }
}
