/*
 * Adds a child built from the prefab named from step and state: step 2 with state 1 loads
 * Settlement/2_1.
 */
using UnityEngine;

public class SettlementItem : MonoBehaviour
{
    //显示第index步的完成状态
    public void Set(int state, int index)
    {
        GameObject go = PrefabManager.New("Settlement/" + index + "_" + state);
        go.transform.SetParent(transform, false);
    }
}
