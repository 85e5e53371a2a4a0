/*
 * Handles dragging of the items in the main sorting game and logs every move. OnBeginDrag records
 * a user click with the item's number and area, then lifts the item to the root. OnDrag follows
 * the pointer, but keeps items already placed by the lab inside their category box. OnEndDrag
 * records the release, then either sends the item back or, for a lab drop, charges a coin and
 * moves the item into the category named by its own tag. Each drag end recounts sorted items from
 * the Unsorted area and shows the finish button only when none remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Networking;


public class drag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    private Vector3 mousePosition;
    private Vector3 objectPositionOnClick;

    private Vector3 clickPosition;
    private Vector3 releasePosition;
    /// <summary>
    /// Static and shared by all items: set at drag start and cleared at drag end.
    /// </summary>
    public static GameObject itemBeingDragged;
    Transform startParent;
    Vector3 objectPosition;
    Vector3 startPosition;
    Component imageMarker;

    Vector2 m2DPos;

    BoxCollider2D cat1box;
    BoxCollider2D cat2box;
    /// <summary>
    /// Set at drag start for items the lab has already placed. Nothing shown resets them, so later
    /// drags of the same item stay confined to that category box.
    /// </summary>
    bool cat1preselected;
    bool cat2preselected;
    Vector3 cat1Position;
    Vector3 cat2Position;
    GameObject goCat1;
    GameObject goCat2;
    GameObject button_finish;
    int bugsSorted;
    TextMeshProUGUI TMPBugsSorted;
    TextMeshProUGUI TMPBudgetLeft;
    public bool showFinishButton;
    /// <summary>
    /// Used as z for ScreenToWorldPoint, so the pointer maps onto a plane 10 units from the camera.
    /// </summary>
    float distance = 10f;

    public void OnBeginDrag(PointerEventData eventData) {
        objectPositionOnClick = this.transform.position; 

        itemBeingDragged = gameObject;
        startPosition = transform.position;

        mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance);
        objectPosition = Camera.main.ScreenToWorldPoint(mousePosition);
        startParent = transform.parent;

        //Check if this bug was done by computer
        if (transform.GetChild(0).tag == Constants.TAG_LAB_SEARCHED && transform.tag == Constants.getCatStringbyInt(Constants.CATEGORY_1))
        {
            cat1preselected=true;
             Debug.Log("lab tag detected and cat 1");
        }
        else if(transform.GetChild(0).tag == Constants.TAG_LAB_SEARCHED && transform.tag == Constants.getCatStringbyInt(Constants.CATEGORY_2)) {
            cat2preselected=true;
             Debug.Log("lab tag detected and cat 2");
        }

        GetComponent<CanvasGroup>().blocksRaycasts=false;

        
        clickPosition = Camera.main.ScreenToWorldPoint(startPosition);
        Sprite sprite = transform.GetChild(2).GetComponent<Image>().sprite;
        // Logged before the reparent below, so the area code comes from the area the item is
        // leaving. The object number comes from child 2's sprite name via getIntbyImageName.
        enterDatainTable(Constants.ACTION_CLICK, Constants.ACTOR_USER, Constants.getIntbyImageName(sprite.name), Constants.getTagbyCat(transform.parent.name),transform.localPosition.x, transform.localPosition.y,  objectPositionOnClick.x,  objectPositionOnClick.y);
        
        // Takes the item out of its area while it is dragged; startParent lets it be put back.
        this.transform.SetParent(this.transform.root);

    }

		public void OnDrag(PointerEventData eventData) {
        
        mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance);
        objectPosition = Camera.main.ScreenToWorldPoint(mousePosition);

        // Bounds.Contains tests z as well, so the point is moved to the box's z to make the check
        // depend on x and y only.
        objectPosition.z = cat1box.bounds.center.z;

        if (cat1preselected)
        {
            Debug.Log("cat1box.bounds");
            Debug.Log(cat1box.bounds);
            Debug.Log("objectPosition");
            Debug.Log(objectPosition);
            // Pointer positions outside the box are ignored, so the item stays at the last
            // position that was inside.
            if (cat1box.bounds.Contains(objectPosition))
            {
                Debug.Log("inside bb");
                transform.position = objectPosition;
            }
        }
        else if (cat2preselected)
        {
            if (cat2box.bounds.Contains(objectPosition))
            {
                transform.position = objectPosition;
            }
         }
        else
        {
            
        transform.position = objectPosition;
       }

    }

    public void OnEndDrag(PointerEventData eventData) {
        itemBeingDragged = null;
        GetComponent<CanvasGroup>().blocksRaycasts = true;

        mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance);
        releasePosition = Camera.main.ScreenToWorldPoint(mousePosition);
        Sprite sprite = transform.GetChild(2).GetComponent<Image>().sprite;
        // Written before any of the moves below, so the area code is the parent the item was
        // dropped on.
        enterDatainTable(Constants.ACTION_RELEASE, Constants.ACTOR_USER, Constants.getIntbyImageName(sprite.name), Constants.getTagbyCat(transform.parent.name), transform.localPosition.x, transform.localPosition.y, releasePosition.x,  releasePosition.y);
        
        // Items placed by the lab return to their category parent and keep the drop position,
        // which OnDrag kept inside the box.
        if (cat1preselected || cat2preselected)
        {
            this.transform.SetParent(startParent);
        }

        //release not in lab or category area
        if (transform.parent.name == "Screen_Panel" || transform.parent.name == "Coins" || transform.parent.name == "BtnEndGame" || transform.parent.name == "Canvas")
        { 
            Debug.Log("Worng area: moving bug back to original position");
            enterDatainTable(Constants.ACTION_CLICK, Constants.ACTOR_LAB, Constants.getIntbyImageName(sprite.name), Constants.getTagbyCat(transform.parent.name), transform.localPosition.x, transform.localPosition.y,  transform.position.x,  transform.position.y);
        
            this.transform.SetParent(startParent);
            this.transform.position= startPosition;
            enterDatainTable(Constants.ACTION_RELEASE, Constants.ACTOR_LAB, Constants.getIntbyImageName(sprite.name), Constants.getTagbyCat(transform.parent.name), transform.localPosition.x, transform.localPosition.y,  transform.position.x,  transform.position.y);
        
        }
        // when bug is released in lab area
        if (transform.parent.name == "Laboratory")
        {
            // Stays the zero vector if the tag names neither category. In that case the item
            // remains in Laboratory and the zero position is logged.
            Vector3 newPosbyLab = new Vector3();
            enterDatainTable(Constants.ACTION_CLICK, Constants.ACTOR_LAB, Constants.getIntbyImageName(sprite.name), Constants.getTagbyCat(transform.parent.name), transform.localPosition.x, transform.localPosition.y,  releasePosition.x,  releasePosition.y);
        
            updateScore(1);

            //setting tag for dragged game object to laboratory
            transform.GetChild(0).tag = Constants.TAG_LAB_SEARCHED;
            string spriteName=transform.GetChild(2).GetComponent<Image>().sprite.name;
            int objectIdx= Constants.getobjectIdxbyImageNameLevels(spriteName);
            Debug.Log("objectIdx in labsearched: "+ objectIdx);
            GlobalVariablesManager.specimenObjects[objectIdx].labSorted =1;
            Debug.Log(this.gameObject.tag);

            if (this.gameObject.tag == Constants.getCatStringbyInt(Constants.CATEGORY_1))
            {


                Debug.Log("Dragged to lab: "+1);
                
                //Assign random position within bounds
                newPosbyLab= getRandomPosWithinBounds(cat1box.bounds, transform.lossyScale);
                // Reparenting with worldPositionStays false and then setting the world position
                // puts the item at the random point inside Category_1.
                this.transform.SetParent(GameObject.Find(Constants.CATEGORY_1s).transform, false);
                this.transform.position = newPosbyLab;

                //enable circular highlight marker image
                (imageMarker.GetType().GetProperty("enabled")).SetValue(imageMarker, true, null);
                GlobalVariablesManager.incrementNumCat1();
            }
            else if (this.gameObject.tag == Constants.getCatStringbyInt(Constants.CATEGORY_2))
            {
                
                 Debug.Log("Dragged to lab: "+2);

                //Assign random position within bounds
                newPosbyLab= getRandomPosWithinBounds(cat2box.bounds, transform.lossyScale);
                this.transform.SetParent(GameObject.Find(Constants.CATEGORY_2s).transform, false);

                this.transform.position = newPosbyLab;

                //enable circular highlight marker image
                (imageMarker.GetType().GetProperty("enabled")).SetValue(imageMarker, true, null);
                GlobalVariablesManager.incrementNumCat2();
            }
             // getCatIntbyString maps the new parent to its code, so this record shows where the
             // lab placed the item.
             enterDatainTable(Constants.ACTION_RELEASE, Constants.ACTOR_LAB, Constants.getIntbyImageName(sprite.name), Constants.getCatIntbyString(transform.parent.name), transform.localPosition.x, transform.localPosition.y,  newPosbyLab.x,  newPosbyLab.y);
        }

    Debug.Log("Transform Parent Name: " + transform.parent.name);
       // coinsTotal serves as the item total here. With 10 items and 3 children left in Unsorted,
       // 7 are sorted and the finish button stays hidden.
       bugsSorted=GlobalVariablesManager.coinsTotal-GameObject.Find("Unsorted").transform.childCount;

       if(bugsSorted==GlobalVariablesManager.coinsTotal)
       {
           GlobalVariablesManager.button_finish.SetActive(true);
       }
       else
       {
           GlobalVariablesManager.button_finish.SetActive(false);
       }
       TMPBugsSorted.text="BUGS SORTED: "+bugsSorted+"/"+GlobalVariablesManager.coinsTotal;
       TMPBudgetLeft.text= "BUDGET LEFT: "+GlobalVariablesManager.coins + " cOINS";
    }

    Vector3 getRandomPosWithinBounds(Bounds bounds, Vector3 offset)
    {
        Debug.Log(bounds);
        // Example: bounds x from -2 to 2 with scale 0.5 gives x in -1.5 to 1.5. The same inset
        // applies on y and z.
        float x = UnityEngine.Random.Range(bounds.min.x+offset.x, bounds.max.x-offset.x);
        float y = UnityEngine.Random.Range(bounds.min.y+offset.y, bounds.max.y-offset.y);
        float z = UnityEngine.Random.Range(bounds.min.z+offset.z, bounds.max.z-offset.z);
        Debug.Log("x:");
        Debug.Log(bounds.min.x + " "+bounds.max.x);
        Debug.Log(bounds.min.y + " "+bounds.max.y);
        Debug.Log(bounds.min.z + " "+bounds.max.z);
        Debug.Log("Pos:");
        Debug.Log(new Vector3(x, y, z));
        return new Vector3(x, y, z);

    }
    
    /// <summary>
    /// Prints the record and passes it unchanged to JSONHandler.AddAction, local position first and
    /// world position second.
    /// </summary>
    private void enterDatainTable(int action, int actor, int objectId, int area, float localposition_x, float localposition_y, float globalposition_x, float globalposition_y )
    {
        print("AddingAction: "+action+": "+actor+": "+objectId+": "+area+": "+localposition_x+": "+localposition_y+": "+globalposition_x+": "+globalposition_y);
        JSONHandler.AddAction(action, actor, objectId, area, localposition_x, localposition_y,globalposition_x,globalposition_y);
    }


/// <summary>
/// Plays the animation, then deducts the amount through GlobalVariablesManager.decreaseCoins.
/// </summary>
private void updateScore(int amount)
    {
        AnimateCoinLoss();
        GlobalVariablesManager.decreaseCoins(amount);
        

    }


private void AnimateCoinLoss()
    {
        GameObject fadingCoin = GameObject.Find("FadingCoin");
        Animator animator = fadingCoin.GetComponent<Animator>();
        animator.SetTrigger("fadoutTrigger");
    }


    // Start is called before the first frame update
    void Start()
    {
       
        
        // Child 0 holds the marker image and the labsearched tag, and child 2 holds the item's
        // picture. Both handlers depend on this child order.
        imageMarker = transform.GetChild(0).GetComponent<Image>();
        goCat1 = GameObject.Find("Category_1");
        goCat2 = GameObject.Find("Category_2");
        cat1box = GameObject.Find("Category_1").GetComponent<BoxCollider2D>();
        cat2box = GameObject.Find("Category_2").GetComponent<BoxCollider2D>();
        cat1Position = GameObject.Find("Category_1").transform.position;
        cat2Position = GameObject.Find("Category_2").transform.position;


        //bug sorted count
        TMPBudgetLeft = GameObject.Find("Info_budget_left").GetComponent<TextMeshProUGUI>();
        TMPBugsSorted = GameObject.Find("Info_bugs_sorted").GetComponent<TextMeshProUGUI>();
        
        // bugsSorted is still 0 here, so the label reads zero until a drag ends.
        TMPBugsSorted.text="BUGS SORTED: "+bugsSorted+"/"+GlobalVariablesManager.coinsTotal;
        TMPBudgetLeft.text= "BUDGET LEFT: "+GlobalVariablesManager.coins + " cOINS";
        // Every item's Start stores BtnEndGame in the shared field that OnEndDrag toggles.
        GlobalVariablesManager.button_finish=GameObject.Find("BtnEndGame");
        
    }

    
    /// <summary>
    /// Coroutine that posts the form and waits for the request to finish. It then logs the error on
    /// a network or HTTP failure, or a success message otherwise.
    /// </summary>
    IEnumerator UploadAction(WWWForm form, string postAddress)
    {
         Debug.Log("Upload function");
        
        UnityWebRequest www = UnityWebRequest.Post(postAddress, form);
        yield return www.SendWebRequest();

         if (www.isNetworkError || www.isHttpError)
         {
             Debug.Log(www.error);
         }
         else
         {
             Debug.Log("Action upload complete!");
         }
    }


   // OnCollisionEnter2D
   void OnCollisionEnter2D(Collision2D collision){
       // Only logs 2D collisions; no state changes.
       Debug.Log("Collision: "+collision.ToString());
   }

}
