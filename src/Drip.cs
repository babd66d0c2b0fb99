using UnityEngine;

//手上的水滴，缩放为0时表示已擦掉
[RequireComponent(typeof(BoxCollider2D))]
public class Drip : MonoBehaviour
{
}
