/*
 * Spawns foam prefabs on the hands with a sound and marks steps in GameControl's FlowChart; Awake
 * fills the static Instance.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    public static Character Instance;
    public BoxCollider2D[] hands;

    void Awake()
    {
        Instance = this;
    }

    //涂完洗手液，每只手上起泡沫
    public void RubHandFoam()
    {
        foreach (var hand in hands)
        {
            AddFoam(hand.transform, hand.transform.position);
        }
        GameControl.Instance.FlowChart[2] = 1;
    }

    public void AddFoam(Transform trans, Vector3 pos)
    {
        GameObject go = PrefabManager.New("Prefab/Foam");
        // Parenting with false keeps the prefab's local values rather than its world place, so the
        // world position has to be set after parenting.
        go.transform.SetParent(trans, false);
        go.transform.position = pos;
        SoundManager.Play(SoundManager.SoundType.paopao);
        GameControl.Instance.FlowChart[3] = 1;
    }
}
