using UnityEngine;

//泡沫，香皂和毛巾通过碰撞体找到它
[RequireComponent(typeof(BoxCollider2D))]
public class Foam : MonoBehaviour
{
}
