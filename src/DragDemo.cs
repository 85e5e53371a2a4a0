/*
 * Runs the drag-and-drop tutorial, with item tags deciding which items may move. Start finds the
 * instruction text and the six item images, then enters step 1. Dropping the current step's item
 * in the lab costs a demo coin, places the item in its category and advances the step held in
 * GlobalVariablesManager.demo_instruction_mode. In step 3 the remaining items are sorted by hand.
 * A drag that ends with the Uncat area holding exactly one child shows the finish button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Networking;

   
public class DragDemo : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Used as z for ScreenToWorldPoint, so the pointer maps onto a plane 10 units in front of the
    /// camera.
    /// </summary>
    private float distance=10f;
    private GameObject coinsDemoGO;
    private UnityEngine.UI.Text coinsDemo_text;
    private Vector3 mousePosition;
    int demo_totalCoins= 6;
    int demo_coins= 6;
    GameObject instruction;
    UnityEngine.UI.Text instructionText;

    Vector3 clickPosition;
    Vector3 releasePosition;

    int clickCount;

     GameObject go_cir_1;
     GameObject go_cir_2;
     GameObject go_cir_3;
     GameObject go_sq_1;
     GameObject go_sq_2;
     GameObject go_sq_3;



    Vector3 newPosbyLab;

    const string AREA_LAB = "Lab";
    const string AREA_UNCAT = "Uncat";
    const string AREA_CAT1 = "Cat1";
    const string AREA_CAT2 = "Cat2";

    bool enableFinishButton;

    
    

    
    /// <summary>
    /// Static, so one slot is shared by every item: set at drag start and cleared at drag end.
    /// </summary>
    public static GameObject itemBeingDragged;
    Transform startParent;
    Vector3  objectPosition;
    Vector3 startPosition;

    void Start()
    {
      instruction = GameObject.Find("TextInstructions");
      instructionText = instruction.GetComponent<Text>();

      coinsDemoGO = GameObject.Find("Coins_Demo");
      coinsDemo_text = coinsDemoGO.GetComponent<Text>();

      go_cir_1 = GameObject.Find("Image_cir_1");
      go_cir_2 = GameObject.Find("Image_cir_2");
      go_cir_3 = GameObject.Find("Image_cir_3");
      go_sq_1 = GameObject.Find("Image_sq_1");
      go_sq_2 = GameObject.Find("Image_sq_2");
      go_sq_3 = GameObject.Find("Image_sq_3");

      Instruction1();
    }
    public void OnBeginDrag(PointerEventData eventData){
        itemBeingDragged=gameObject;
        startPosition = transform.position;

        mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance);
        GetComponent<CanvasGroup>().blocksRaycasts=false;

        objectPosition=Camera.main.ScreenToWorldPoint(mousePosition);
        startParent = transform.parent;
        // Lifting the item to the root takes it out of its area. startParent and startPosition are
        // kept so a rejected drop can restore both.
        this.transform.SetParent(this.transform.root);

    }
    public void OnDrag(PointerEventData eventData){
        
        mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance);
        objectPosition=Camera.main.ScreenToWorldPoint(mousePosition);
        

        // Only items tagged Move_Enable follow the pointer; other items still run the begin and
        // end handlers.
        if(this.gameObject.tag== Constants.DEMO_TAG_MOVE_ENABLE)
        {
            transform.position = objectPosition;
        }
        
    }

    public void OnEndDrag(PointerEventData eventData){
        // Counted at every drag end, before the item is put back. The step-4 text and finish
        // button therefore appear whenever Uncat has exactly one child.
        int numuncatchildren = GameObject.Find(AREA_UNCAT).transform.childCount;
        Debug.Log("numuncatchildren: "+numuncatchildren);
        if(numuncatchildren==1)
            {
                Instruction4();
            }

        Debug.Log("OnEndDrag Function: Current instructionMode: "+GlobalVariablesManager.demo_instruction_mode);
        itemBeingDragged=null;
        GetComponent<CanvasGroup>().blocksRaycasts=true;

        releasePosition=Camera.main.ScreenToWorldPoint(mousePosition);
        Debug.Log("Transform Parent Name: " + transform.parent.name);
        
        // Lab drops count only in steps 1 and 2. Each one costs a demo coin and refreshes the
        // score text, whether or not the dropped item is the step's item.
        if (transform.parent.name == AREA_LAB && GlobalVariablesManager.demo_instruction_mode < 3)
        {
            Debug.Log("Dragged to lab");
            AnimateCoinLoss();
            GlobalVariablesManager.demo_coins--;
            LoadDemo.score.text= " x"+GlobalVariablesManager.demo_coins;
            // Only the item named for the current step moves on to the next step. Its fixed local
            // position is set before reparenting with worldPositionStays false, so it stays local.
            if(GlobalVariablesManager.demo_instruction_mode==1 && this.gameObject.name == go_sq_1.name)
            {
            //Go to instrution 2
            newPosbyLab  = new Vector3(400,300, distance);
            transform.localPosition= newPosbyLab;
            this.transform.SetParent(GameObject.Find(AREA_CAT1).transform,false);
            Instruction2();
            }
            else if(GlobalVariablesManager.demo_instruction_mode==2 && this.gameObject.name == go_cir_2.name)
            {
            //Go to instrution 3
            newPosbyLab  = new Vector3(420,300, distance);
            transform.localPosition= newPosbyLab;
            this.transform.SetParent(GameObject.Find(AREA_CAT2).transform,false);
            
            Instruction3();
            }

        }
        else if(GlobalVariablesManager.demo_instruction_mode ==3)
        {
            Debug.Log("tpn in im3: "+transform.parent.name);
            // In step 3, drops on Cat1 or Cat2 stay where they land; any other drop is sent back.
            if(transform.parent.name!=AREA_CAT1 && transform.parent.name!=AREA_CAT2)
            {
                //Move back to start position.
                transform.position= startPosition;
                // Assigning parent keeps the world position, so the restored start position
                // survives the reparent.
                transform.parent= startParent;
            }
            
        }
        else
        {
             // Reached for step 1 or 2 drops outside the lab, and for any other step value.
             Debug.Log("last else");
           // move back to starting position
            transform.position = startPosition;
            transform.parent=startParent;
        }

    }

    /// <summary>
    /// Each step first sets the shared mode, then shows its text and retags items. Step 2 freezes
    /// the square from step 1, and step 3 freezes the circle from step 2.
    /// </summary>
    void Instruction1()
    {
        GlobalVariablesManager.demo_instruction_mode =1;
        instructionText.text = Constants.INSTRUCTION_1;
        go_sq_1.tag = Constants.DEMO_TAG_MOVE_ENABLE;
    }
    void Instruction2()
    {
        GlobalVariablesManager.demo_instruction_mode =2;
        go_sq_1.tag = Constants.DEMO_TAG_MOVE_DISABLE;
        instructionText.text = Constants.INSTRUCTION_2;
        go_cir_2.tag = Constants.DEMO_TAG_MOVE_ENABLE;
    }
    void Instruction3()
    {
        GlobalVariablesManager.demo_instruction_mode = 3;
        go_cir_2.tag = Constants.DEMO_TAG_MOVE_DISABLE;
        instructionText.text = Constants.INSTRUCTION_3;
        go_sq_2.tag = Constants.DEMO_TAG_MOVE_ENABLE;
        go_sq_3.tag = Constants.DEMO_TAG_MOVE_ENABLE;
        go_cir_1.tag = Constants.DEMO_TAG_MOVE_ENABLE;
        go_cir_3.tag = Constants.DEMO_TAG_MOVE_ENABLE;

    }


    void Instruction4()
    {
        // Shows the finish button through LoadDemo's static reference; the step mode is left
        // unchanged.
        LoadDemo.BtnfinishDemo.SetActive(true);
        instructionText.text = Constants.INSTRUCTION_4;

    }
    void Instruction5()
    {

    }

    private void AnimateCoinLoss()
    {
        // Finds FadingCoin by name on each call and fires its fade-out trigger.
        GameObject fadingCoin = GameObject.Find("FadingCoin");
        Animator animator = fadingCoin.GetComponent<Animator>();
        animator.SetTrigger("fadoutTrigger");
    }

  
}
