/*
 * Drives one item of the tool palette. Box items are dragged onto the play area; if the icon lies
 * wholly inside it, the selected prefab is spawned there and that box's count drops. Wormhole
 * items are chosen on press, and a pending wormhole is built by tapping a wormhole road in the
 * world. Every item runs Update, but only one acts on each press: a road tap builds the wormhole,
 * empty space cancels placement, and a quick second tap on a placed tool passes it to
 * TakeBackTool. State is shared through MyGameManager's static fields (selectObject, the box
 * counts and the placement, isSphereMove and isFinishWorm flags) and through the icons' grey or
 * white look.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlaceObject : MonoBehaviour, IBeginDragHandler,IDragHandler,IEndDragHandler,IPointerDownHandler
{

    /// <summary>
    /// Spawned boxes are stored at placeObjectIndex, which this class only reads, so each drop
    /// writes the same slot; every palette item's Start replaces the array with a new five-slot
    /// one.
    /// </summary>
    public static GameObject[] placeObject;
    public static int placeObjectIndex;

    /// <summary>
    /// Both are reassigned in Start: ray becomes the Resources prefab Ray and space the object
    /// found as PlayObjArea, so values set in the Inspector are replaced.
    /// </summary>
    public GameObject space,ray;
    /// <summary>
    /// spaceVector is the play area's position, and its y pins the dragged icon vertically;
    /// beginPosition is the icon's palette position, restored after every drop.
    /// </summary>
    private Vector3 spaceVector, screenImgPos,beginPosition;
    private RectTransform spaceRect;
    private Vector2 worldPosition;
    private RectTransform imgRect;
    /// <summary>
    /// Icon position minus pointer position at drag start, so the icon keeps its grab point instead
    /// of jumping to the pointer; only x is used while dragging. Example: icon x 100 and pointer x
    /// 110 give offset x -10, so a pointer at 200 puts the icon at 190.
    /// </summary>
    private Vector3 offset;

    /// <summary>
    /// Drop preview from the Ray prefab. It is created at the first valid drag position, hidden
    /// while the position is invalid and destroyed at drag end.
    /// </summary>
    private GameObject rayObject;

    private GameObject hitObj;

    /// <summary>
    /// Times of the last two taps on a non-road collider; a gap under 0.5 s counts as a double tap.
    /// Shared, since whichever palette item handles a tap may differ from one tap to the next.
    /// </summary>
    private static float t1, t2;

    /// <summary>
    /// Frame of the last tap handled: every palette item runs Update, and only the first one in a
    /// frame handles its tap.
    /// </summary>
    private static int tapFrame = -1;

    /// <summary>
    /// Position and rotation of a deleted wormhole, kept with its flag until BuildRoadWorm puts a
    /// road back there 0.5 s later.
    /// </summary>
    Vector3 roadBWormPos, roadBWormRot, roadYWormPos, roadYWormRot;
    bool isBlueWorm, isYellWorm;

    /// <summary>
    /// Caches the play area, the preview prefab and this icon's RectTransform; the drag handlers
    /// need these to be set.
    /// </summary>
    private void Start()
    {
        ray = Resources.Load("Ray") as GameObject;
        space = GameObject.Find("PlayObjArea");
        spaceRect = space.GetComponent<RectTransform>();
        placeObject = new GameObject[5];
        imgRect = GetComponent<RectTransform>();
        spaceVector = space.transform.position;
        hitObj = new GameObject();
    }


    /// <summary>
    /// Wormhole items are selected on press rather than on drag, since OnDrag and OnEndDrag do
    /// nothing for them and placement happens by tapping a road in Update.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (gameObject.name == "BlueWormhole")
        {
            MyGameManager.instance.SelectBuleWormhole();
        }
        else if (gameObject.name == "YellowWormhole")
        {
            MyGameManager.instance.SelectYellowWormhole();
            // GameObject.Find only returns active objects, so the tutorial advances only while the
            // TeachWorm panel is shown.
            if (GameObject.Find("UI/TeachWorm"))
            {
                MyGameManager.instance.StopWormTeachOne();
                MyGameManager.instance.StartWormTeachTwo();
            }
        }
    }

    /// <summary>
    /// Selects the box type by the item's name, then records where the drag began and the grab
    /// offset for OnDrag and OnEndDrag.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (gameObject.name == "OneBox")
        {
            MyGameManager.instance.SelectOneBox(true);

            // Runs only while the first tutorial panel is active; the first box drag stops that
            // tutorial's animation.
            if (GameObject.Find("UI/Teach"))
            {
                MyGameManager.instance.StopFirstTeachAnim();
            }
            

        }
        if (gameObject.name == "TwoBox")
        {
            MyGameManager.instance.SelectTwoBox(true);
        }
        if (gameObject.name == "ThreeBox")
        {
            MyGameManager.instance.SelectThreeBox(true);
        }
        // Converts the pointer to a world point on the icon's plane, so the pointer position and
        // the offset share the icon's space.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(imgRect, eventData.position, eventData.pressEventCamera, out var globalMousePos);
        beginPosition = transform.position;
        offset = transform.position - globalMousePos;

    }

    /// <summary>
    /// Moves the icon only while a box is selected. Its x follows the pointer plus the offset, its
    /// y stays on the play area's line, and Check decides whether the preview is shown or hidden.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        
        RectTransformUtility.ScreenPointToWorldPointInRectangle(imgRect, eventData.position, eventData.pressEventCamera, out var globalMousePos);

        if (MyGameManager.selectObject == MyGameManager.instance.oneBox ||
           MyGameManager.selectObject == MyGameManager.instance.twoBox ||
           MyGameManager.selectObject == MyGameManager.instance.threeBox)
        {
            // Dragged icons shrink to 35x35. OnEndDrag sets 40x40 before its own Check, so the
            // drop test needs a slightly larger margin than the live preview.
            imgRect.sizeDelta = new Vector2(35, 35);
            imgRect.position = new Vector3(globalMousePos.x + offset.x, spaceVector.y, 0);

            // Check reads screenImgPos, so it must be refreshed before every Check call.
            screenImgPos = Camera.main.WorldToScreenPoint(imgRect.position);

            if (Check())
            {
                if (!rayObject)
                {
                    // Created once and reused for the rest of the drag.
                    rayObject = Instantiate(ray, transform.position, Quaternion.identity);
                }
                rayObject.SetActive(true);
                // Uses the same camera conversion as the spawn in OnEndDrag, so the preview sits
                // where the object would appear; the Vector2 drops z to 0.
                Vector2 worldPosition = Camera.main.ScreenToWorldPoint(imgRect.position);
                rayObject.transform.position = worldPosition;

            }
            else
            {
                if (rayObject)
                {
                    // Hidden rather than destroyed, so moving back inside the area reuses it.
                    rayObject.SetActive(false);
                }
            }

        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        offset = Vector2.zero;
    }

    /// <summary>
    /// Drops a dragged box; a wormhole selection skips all of this because wormholes are placed by
    /// tapping roads. screenImgPos is not refreshed here, so Check tests the last OnDrag position
    /// at the 40x40 size.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        offset = Vector2.zero;
        if (!(MyGameManager.selectObject == MyGameManager.instance.blueWormhole) && !(MyGameManager.selectObject == MyGameManager.instance.yellowWormhole))
        {
            imgRect.sizeDelta = new Vector2(40, 40);
            if (Check())
            {
                worldPosition = Camera.main.ScreenToWorldPoint(transform.position);
                // Spawns at the icon's position converted through the main camera, matching the
                // preview.
                placeObject[placeObjectIndex] = Instantiate(MyGameManager.selectObject, worldPosition, Quaternion.identity);

                // During the first tutorial, a successful drop calls StartScendTeachAnim unless
                // isTeachSphereDrop is already set.
                if(GameObject.Find("UI/Teach") && !MyGameManager.isTeachSphereDrop)
                {
                    
                    MyGameManager.instance.StartScendTeachAnim();
                }


                // The icon returns to its palette slot on success as well as on failure.
                transform.position = beginPosition;
                // Each box type keeps its own count and label. The label shows "x" plus the count,
                // so a count of 3 becomes 2 and reads x2; at 0 the icon is greyed.
                if (MyGameManager.selectObject == MyGameManager.instance.oneBox)
                {

                    MyGameManager.oneBoxCount--;
                    GameObject.Find("OneBoxCount").GetComponent<Text>().text = "x" + MyGameManager.oneBoxCount.ToString();

                    if (MyGameManager.oneBoxCount == 0)
                    {
                        MyGameManager.instance.ChangeGrey(GameObject.Find("OneBox"));
                    }
                }
                else if (MyGameManager.selectObject == MyGameManager.instance.twoBox)
                {

                    MyGameManager.twoBoxCount--;
                    GameObject.Find("TwoBoxCount").GetComponent<Text>().text = "x" + MyGameManager.twoBoxCount.ToString();

                    if (MyGameManager.twoBoxCount == 0)
                    {
                        MyGameManager.instance.ChangeGrey(GameObject.Find("TwoBox"));
                    }

                }
                else if (MyGameManager.selectObject == MyGameManager.instance.threeBox)
                {

                    MyGameManager.threeBoxCount--;
                    GameObject.Find("ThreeBoxCount").GetComponent<Text>().text = "x" + MyGameManager.threeBoxCount.ToString();

                    if (MyGameManager.threeBoxCount == 0)
                    {
                        MyGameManager.instance.ChangeGrey(GameObject.Find("ThreeBox"));
                    }

                }
            }
            else
            {
                transform.position = beginPosition;
            }


            // The preview is removed after every drop, so the next drag makes a new one.
            Destroy(rayObject);
        }
    }

    /// <summary>
    /// True only if all four corners of the icon, centered on screenImgPos with its current
    /// sizeDelta, fall inside the play area. Example: 35x35 at (100,200) tests (82.5,182.5) to
    /// (117.5,217.5).
    /// </summary>
    bool Check()
    {
        // Corner order is bottom-left, top-left, bottom-right, top-right, each half the current
        // sizeDelta away from screenImgPos.
        Vector2[] points = new Vector2[4];
        points[0] = screenImgPos - new Vector3(imgRect.sizeDelta.x / 2, imgRect.sizeDelta.y / 2);
        points[1] = screenImgPos - new Vector3(imgRect.sizeDelta.x / 2, -imgRect.sizeDelta.y / 2);
        points[2] = screenImgPos - new Vector3(-imgRect.sizeDelta.x / 2, imgRect.sizeDelta.y / 2);
        points[3] = screenImgPos - new Vector3(-imgRect.sizeDelta.x / 2, -imgRect.sizeDelta.y / 2);
        for (int i = 0; i < 4; i++)
        {
            // Each corner is tested against the play area with the main camera; the first corner
            // outside ends the test.
            if (!RectTransformUtility.RectangleContainsScreenPoint(spaceRect, points[i], Camera.main))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Builds the blue wormhole on the tapped road, taking the road's position and rotation, then
    /// sets icons and flags by whether the yellow one exists. If the blue one stands alone, its
    /// collider is made solid, the yellow icon is enabled and isFinishWorm is false. If both are
    /// present, the box icons are enabled and isFinishWorm is true. Finally the road is destroyed
    /// and the placing animation stopped.
    /// </summary>
    void BuidBlueWormhole(GameObject wormholeRoad)
    {
        Vector2 worldPosition = wormholeRoad.transform.position;

        Instantiate(MyGameManager.selectObject, worldPosition, Quaternion.Euler(wormholeRoad.transform.localEulerAngles) );

        MyGameManager.isPlaceBlueWormh = false;
        MyGameManager.instance.ChangeGrey(GameObject.Find("BlueWormhole"));
        // Placed wormholes are found by their clone names, Wormhole(Clone) for blue and
        // Wormhole2(Clone) for yellow, as Update also assumes.
        if (!GameObject.Find("Wormhole2(Clone)"))
        {
            
            MyGameManager.isFinishWorm = false;
            // Finds the instance made above, since Instantiate adds it to the scene at once.
            GameObject.Find("Wormhole(Clone)").GetComponent<Collider2D>().isTrigger = false;
            MyGameManager.instance.ChangeWhite(GameObject.Find("YellowWormhole"));
        }
        if(GameObject.Find("Wormhole(Clone)") && GameObject.Find("Wormhole2(Clone)"))
        {
            MyGameManager.instance.ChangeWhite(GameObject.Find("OneBox"));
            MyGameManager.instance.ChangeWhite(GameObject.Find("TwoBox"));
            MyGameManager.instance.ChangeWhite(GameObject.Find("ThreeBox"));
            MyGameManager.isFinishWorm = true;
        }


        Destroy(wormholeRoad);
        MyGameManager.instance.StopWormhPlaceAnim(GameObject.Find("BlueWormhole"));
    }

    /// <summary>
    /// Builds the yellow wormhole on the tapped road, as BuidBlueWormhole does for blue. Without a
    /// blue one, the box icons are greyed, the blue icon is enabled and isFinishWorm is false. With
    /// a blue one, the boxes are enabled, isFinishWorm is true and the blue collider becomes a
    /// trigger, undoing the solid setting made while it stood alone.
    /// </summary>
    void BuildYellowWormhole(GameObject wormRoad)
    {
        Vector2 worldPosition = wormRoad.transform.position;

        Instantiate(MyGameManager.selectObject, worldPosition, Quaternion.Euler(wormRoad.transform.localEulerAngles));

        MyGameManager.isPlaceYellowWormh = false;

        // Tutorial steps: StopWormTeachTwo runs if that step is not yet finished, and
        // StartScendTeachAnim runs unless isTeachSphereDrop is set.
        if (GameObject.Find("UI/TeachWorm"))
        {
            
            if (!MyGameManager.isWormTeachTwoFinish)
            {
                MyGameManager.instance.StopWormTeachTwo();
            }
            if (!MyGameManager.isTeachSphereDrop)
            {
                MyGameManager.instance.StartScendTeachAnim();
            }
        }

        MyGameManager.instance.ChangeGrey(GameObject.Find("YellowWormhole"));

        if (!GameObject.Find("Wormhole(Clone)"))
        {
            MyGameManager.instance.ChangeGrey(GameObject.Find("OneBox"));
            MyGameManager.instance.ChangeGrey(GameObject.Find("TwoBox"));
            MyGameManager.instance.ChangeGrey(GameObject.Find("ThreeBox"));
            MyGameManager.instance.ChangeWhite(GameObject.Find("BlueWormhole"));
            MyGameManager.isFinishWorm = false;
        }
        else if (GameObject.Find("Wormhole(Clone)"))
        {
            MyGameManager.instance.ChangeWhite(GameObject.Find("OneBox"));
            MyGameManager.instance.ChangeWhite(GameObject.Find("TwoBox"));
            MyGameManager.instance.ChangeWhite(GameObject.Find("ThreeBox"));
            MyGameManager.isFinishWorm = true;
            GameObject.Find("Wormhole(Clone)").GetComponent<Collider2D>().isTrigger = true;
        }

        Destroy(wormRoad);
        MyGameManager.isPlaceYellowWormh = false;
        MyGameManager.instance.StopWormhPlaceAnim(GameObject.Find("YellowWormhole"));
    }

    /// <summary>
    /// Records where the blue wormhole stood so that BuildRoadWorm, invoked by name 0.5 s later,
    /// puts a road back there. isFinishWorm becomes false if the yellow one remains and true
    /// otherwise.
    /// </summary>
    void DeleteBlueWormh(GameObject blueWormh)
    {
        isBlueWorm = true;
        roadBWormPos = blueWormh.transform.position;
        roadBWormRot = blueWormh.transform.localEulerAngles;
        Invoke("BuildRoadWorm", 0.5f);
        
        MyGameManager.instance.ChangeWhite(GameObject.Find("BlueWormhole"));
        
        if(GameObject.Find("Wormhole2(Clone)"))
        {
            MyGameManager.isFinishWorm = false;
        }
        else
        {
            MyGameManager.isFinishWorm = true;
        }

    }
    /// <summary>
    /// Works like DeleteBlueWormh; a remaining blue wormhole has its collider made solid again, as
    /// when it stood alone.
    /// </summary>
    void DeleteYellowWormh(GameObject yellowWormh)
    {
        isYellWorm = true;
        roadYWormPos = yellowWormh.transform.position;
        roadYWormRot = yellowWormh.transform.localEulerAngles;
        Invoke("BuildRoadWorm", 0.5f);
        
        MyGameManager.instance.ChangeWhite(GameObject.Find("YellowWormhole"));

        if(GameObject.Find("Wormhole(Clone)"))
        {
            MyGameManager.isFinishWorm = false;
            GameObject.Find("Wormhole(Clone)").GetComponent<Collider2D>().isTrigger = false;
        }
        else
        {
            MyGameManager.isFinishWorm = true;
        }

    }
    /// <summary>
    /// Serves both deletions through flags. If blue and yellow are deleted within 0.5 s, the first
    /// Invoke rebuilds both roads, and the second finds both flags cleared and does nothing.
    /// </summary>
    void BuildRoadWorm()
    {
        if (isBlueWorm)
        {
            Instantiate(Resources.Load("RoadWormhole"), roadBWormPos, Quaternion.Euler(roadBWormRot));
            isBlueWorm = false;
        }
        if(isYellWorm)
        {
            Instantiate(Resources.Load("RoadWormhole"), roadYWormPos, Quaternion.Euler(roadYWormRot));
            isYellWorm = false;
        }
    }

    /// <summary>
    /// Drops any pending wormhole placement. Unless the sphere is moving, it also re-enables the
    /// box icons and the icon of each wormhole not yet on the board. Example: with only
    /// Wormhole(Clone) present, the yellow icon is enabled; with neither present, both are enabled
    /// and isFinishWorm is set true; with both present, the wormhole icons are left unchanged.
    /// </summary>
    void CancelPlaceWormh()
    {
        if (MyGameManager.isPlaceBlueWormh)
        {
            MyGameManager.instance.StopWormhPlaceAnim(GameObject.Find("BlueWormhole"));
            MyGameManager.isPlaceBlueWormh = false;
        }
        if (MyGameManager.isPlaceYellowWormh)
        {
            MyGameManager.instance.StopWormhPlaceAnim(GameObject.Find("YellowWormhole"));
            MyGameManager.isPlaceYellowWormh = false;
        }

        if (!MyGameManager.isSphereMove)
        {
            MyGameManager.instance  .ChangeWhite(GameObject.Find("OneBox"));
            MyGameManager.instance.ChangeWhite(GameObject.Find("TwoBox"));
            MyGameManager.instance.ChangeWhite(GameObject.Find("ThreeBox"));
            if(GameObject.Find("Wormhole(Clone)") && !GameObject.Find("Wormhole2(Clone)"))
            {
                MyGameManager.instance.ChangeWhite(GameObject.Find("YellowWormhole"));
            }
            if(!GameObject.Find("Wormhole(Clone)") && GameObject.Find("Wormhole2(Clone)"))
            {
                MyGameManager.instance.ChangeWhite(GameObject.Find("BlueWormhole"));
            }
            if(!GameObject.Find("Wormhole(Clone)") && !GameObject.Find("Wormhole2(Clone)"))
            {
                MyGameManager.instance.ChangeWhite(GameObject.Find("BlueWormhole"));
                MyGameManager.instance.ChangeWhite(GameObject.Find("YellowWormhole"));
                MyGameManager.isFinishWorm = true;
            }
        }
    }

    /// <summary>
    /// Handles world taps. The tapFrame guard makes one press be processed once, even though every
    /// palette item runs this.
    /// </summary>
    void Update()
    {
        if ((Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) && tapFrame != Time.frameCount)
        {
            tapFrame = Time.frameCount;
            // A zero-length direction makes the raycast a point test at the tap's world position.
            RaycastHit2D hit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            // A tap on empty space cancels placement, except over UI, so pressing a palette icon
            // doesn't cancel the selection it makes.
            if (hit2D.collider == null)
            {
                bool overUI = Input.touchCount > 0
                    ? EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)
                    : EventSystem.current.IsPointerOverGameObject();
                if (!overUI)
                {
                    
                    CancelPlaceWormh();
                }
            }
                    // Any non-road collider cancels placement first, which leaves both placement
                    // flags false, so the double-tap timing below runs for every such tap.
                    if (hit2D.collider != null)
                    {
                        if (hit2D.collider.tag != "WormholeRoad")
                        {

                            CancelPlaceWormh();
                            if (!MyGameManager.isPlaceBlueWormh && !MyGameManager.isPlaceYellowWormh)
                            {

                                // Double tap: t1 holds the previous such tap, on any non-road
                                // collider. Taps at 10.0 s and 10.3 s are 0.3 s apart, under 0.5,
                                // and trigger a take-back. t1 updates on every tap, so three quick
                                // taps count as two doubles. realtimeSinceStartup ignores
                                // timeScale.
                                t2 = Time.realtimeSinceStartup;
                                if (t2 - t1 < .5f)
                                {

                                    // Tools can't be taken back while the sphere moves; a warning
                                    // is shown instead.
                                    if (!MyGameManager.isSphereMove)
                                    {
                                        // The hit object is matched by its clone name; for a
                                        // wormhole, the road rebuild is queued before
                                        // TakeBackTool.
                                        if (hit2D.collider.name == "Wormhole(Clone)")
                                        {
                                            DeleteBlueWormh(hit2D.collider.gameObject);
                                            MyGameManager.instance.TakeBackTool(hit2D.collider.gameObject);
                                        }
                                        else if (hit2D.collider.name == "Wormhole2(Clone)")
                                        {
                                            DeleteYellowWormh(hit2D.collider.gameObject);
                                            MyGameManager.instance.TakeBackTool(hit2D.collider.gameObject);
                                        }
                                        else if (hit2D.collider.name == "BoxOne(Clone)")
                                        {
                                            MyGameManager.instance.TakeBackTool(hit2D.collider.gameObject);
                                            // The label is rewritten after TakeBackTool, so it
                                            // shows the count as that call leaves it.
                                            GameObject.Find("OneBoxCount").GetComponent<Text>().text = "x" + MyGameManager.oneBoxCount.ToString();
                                            MyGameManager.instance.ChangeWhite(GameObject.Find("OneBox"));
                                        }
                                        else if (hit2D.collider.name == "BoxTwo(Clone)")
                                        {
                                            MyGameManager.instance.TakeBackTool(hit2D.collider.gameObject);
                                            GameObject.Find("TwoBoxCount").GetComponent<Text>().text = "x" + MyGameManager.twoBoxCount.ToString();
                                            MyGameManager.instance.ChangeWhite(GameObject.Find("TwoBox"));
                                        }
                                        else if (hit2D.collider.name == "BoxThree(Clone)")
                                        {
                                            MyGameManager.instance.TakeBackTool(hit2D.collider.gameObject);
                                            GameObject.Find("ThreeBoxCount").GetComponent<Text>().text = "x" + MyGameManager.threeBoxCount.ToString();
                                            MyGameManager.instance.ChangeWhite(GameObject.Find("ThreeBox"));
                                        }
                                    }
                                    else
                                    {
                                        MyGameManager.instance.WarnWindow("SphereMoving");
                                    }
                                }
                                t1 = t2;
                            }
                        }

                // A road tap with a wormhole placement pending builds the selected colour there;
                // road taps skip the cancel above.
                if (hit2D.collider.tag == "WormholeRoad" &&
                    (MyGameManager.isPlaceBlueWormh || MyGameManager.isPlaceYellowWormh))
                {
                    if (MyGameManager.selectObject == MyGameManager.instance.blueWormhole)
                    {
                        BuidBlueWormhole(hit2D.collider.gameObject);
                    }
                    else if (MyGameManager.selectObject == MyGameManager.instance.yellowWormhole)
                    {
                        BuildYellowWormhole(hit2D.collider.gameObject);
                    }
                }
            }
        }
    }
}
