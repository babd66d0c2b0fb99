/*
 * Shared spawner that Character and SettlementItem use to create copies of Resources prefabs by
 * path.
 */
using UnityEngine;

public class PrefabManager
{
    //从Resources加载预制体并实例化，没有时返回null
    public static GameObject New(string path)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        if (prefab == null)
            return null;
        return GameObject.Instantiate(prefab);
    }
}
