/*
 * Drag handler for the soap: while dragged, the item is reparented to the current view, follows
 * the pointer and may spawn foam on the collider under it; when released it eases back and rejoins
 * its original parent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class Soap : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    bool isDrag = false;
    public GameObject dragItem;

    private Vector3 startDragLocalPos;
    private Transform startDragParent;
    private Vector3 startLocalPos;
    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
        // startDragParent doubles as a detached flag, so a new drag during the return keeps the
        // first saved parent and position.
        if(startDragParent == null)
        {
            startDragParent = dragItem.transform.parent;
            dragItem.transform.SetParent(MyCanvas.Main.CurrentView.transform);
            startDragLocalPos = dragItem.transform.localPosition;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Maps the pointer into a 1280×720 space centred on zero: a pointer at three quarters of
        // the screen width gives x = 320.
        dragItem.transform.localPosition = (new Vector3(1280f * (Input.mousePosition.x / Screen.width - 0.5f), 720f * (Input.mousePosition.y / Screen.height - 0.5f)));
        bool canAddFoam = false;
        Transform trans=null;
        var colList = Physics2D.OverlapPointAll(dragItem.transform.position);
        foreach (var col in colList)
        {
            if (col != null)
            {
                // Any Foam under the point cancels spawning, even if an earlier collider had
                // allowed it; otherwise trans ends as the last non-foam collider.
                if (col.gameObject.GetComponent<Foam>() != null)
                {
                    canAddFoam = false;
                    break;
                }
                else
                {
                    canAddFoam = true;
                    trans = col.transform;
                    if (GameControl.Instance.FlowChart[5] == 0)
                    {
                        var drip = col.gameObject.GetComponent<Drip>();
                        if (drip != null)
                        {
                            drip.transform.localScale = Vector3.zero;
                        }
                    }    
                }
            }
        }
        // Integer Range(0, 2) yields 0 or 1, so foam is added on about half of the drag events.
        if (canAddFoam && UnityEngine.Random.Range(0, 2) > 0)
        {
            Character.Instance.AddFoam(trans, dragItem.transform.position);
        }

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
    }

    // Use this for initialization
    void Start()
    {
        startLocalPos = dragItem.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void FixedUpdate()
    {
        if (!isDrag)
        {
            if (startDragParent != null)
            {
                // Moves 10% of the remaining distance per fixed step until within one unit, then
                // snaps back under the old parent.
                dragItem.transform.localPosition = Vector3.Lerp(dragItem.transform.localPosition, startDragLocalPos, 0.1f);
                if (Vector3.Distance(dragItem.transform.localPosition, startDragLocalPos) < 1f)
                {
                    dragItem.transform.SetParent(startDragParent);
                    startDragParent = null;
                    dragItem.transform.localPosition = startLocalPos;
                }

            }
        }
    }
}
