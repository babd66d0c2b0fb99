/*
 * Keeps the round's step flags in FlowChart, shared through the static Instance set in Awake.
 * Start offers soap or liquid and flags the pick. OnHandWipe flags the towel step and sets the
 * dry-hands flag only if every child Drip is scaled to zero, then opens settlement.
 */
using UnityEngine;

public class GameControl : MonoBehaviour
{
    public static GameControl Instance;
    //每一步完成时置1：0选香皂 1选洗手液 2涂洗手液 3手上有泡沫 4没有水滴 5用毛巾擦手
    public int[] FlowChart = new int[6];
    public GameObject hand2;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ChoseView.GetInstance().Set("Option/xiangzao", () =>
        {
            FlowChart[0] = 1;
        }, "Option/xishouye", () =>
        {
            FlowChart[1] = 1;
            PaintLiquidView.GetInstance();
        });
    }

    //毛巾放回原处
    public void OnHandWipe()
    {
        FlowChart[5] = 1;
        FlowChart[4] = 1;
        foreach (var drip in GetComponentsInChildren<Drip>())
        {
            if (drip.transform.localScale != Vector3.zero)
                FlowChart[4] = 0;
        }
        SettlementView.GetInstance();
    }
}
