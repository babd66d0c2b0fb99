/*
 * Lets the player drag a towel over the view and hides every Drip collider it touches. On release
 * it slides back, returns to its old parent and reports one wipe to GameControl.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Towel : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    bool isDrag = false;

    private Vector3 startDragLocalPos;
    private Transform startDragParent;
    private Vector3 startLocalPos;
    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
        // Only the first drag of a round reparents the towel and records the return point. A drag
        // that begins while the towel is still sliding back keeps both.
        if (startDragParent == null)
        {
            startDragParent = transform.parent;
            transform.SetParent(MyCanvas.Main.CurrentView.transform);
            startDragLocalPos = transform.localPosition;
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        // Maps the mouse into a 1280x720 space centered on zero. For example, x=1440 on a
        // 1920-wide screen gives 1280*(0.75-0.5)=320.
        transform.localPosition = (new Vector3(1280f * (Input.mousePosition.x / Screen.width - 0.5f), 720f * (Input.mousePosition.y / Screen.height - 0.5f)));

        foreach (var col in Physics2D.OverlapBoxAll(transform.position,new Vector2(64,128)/72f,0))
        {
            var drip = col.gameObject.GetComponent<Drip>();
            if (drip != null)
            {
                drip.transform.localScale = Vector3.zero;
            }
        }

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
    }
    // Use this for initialization
    void Start()
    {
        startLocalPos = transform.localPosition;
    }

    private void FixedUpdate()
    {
        if (!isDrag)
        {
            if (startDragParent != null)
            {
                // Each fixed step moves 10% of the remaining distance. Once the towel is under 1
                // unit away it snaps home and the wipe is counted once.
                transform.localPosition = Vector3.Lerp(transform.localPosition, startDragLocalPos, 0.1f);
                if (Vector3.Distance(transform.localPosition, startDragLocalPos) < 1)
                {
                    transform.SetParent(startDragParent);
                    startDragParent = null;
                    transform.localPosition = startLocalPos;
                    GameControl.Instance.OnHandWipe();
                }
            }
        }
    }
}
