/*
 * Runs the demo scene's end-of-demo check. On start it prepares demo state, hides the finish
 * button and writes the demo coin total into the banner text. The finish handler has two phases
 * keyed on finished_eval. The first click grades six draggable images by the name of each one's
 * current parent, shows a right or wrong marker on each, then changes the instructions and
 * relabels the button. Every later click loads the start scene.
 */
using UnityEngine.Events;
using UnityEngine.Networking;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json.Linq;


public class LoadDemo : MonoBehaviour
{
    /// <summary>
    /// Kept in a static field because GameObject.Find only returns active objects, so once the
    /// button is deactivated at Start this reference is the way to reach it again.
    /// </summary>
    public static GameObject BtnfinishDemo;
    public static GameObject scoreDemoGO;
    static public Text score;
    /// <summary>
    /// False until the first click of the finish button has graded the images; it switches that
    /// handler from grading to leaving the scene.
    /// </summary>
    private bool finished_eval;

    void Start()
    {
 
        GlobalVariablesManager.initializeDemo(6);
        // The button and the coin text must be active when the scene starts for GameObject.Find to
        // return them, or the calls on them throw.
        BtnfinishDemo = GameObject.Find("Button_intro_Finish");
        BtnfinishDemo.SetActive(false);

        scoreDemoGO = GameObject.Find("Coins_Demo");
        score = scoreDemoGO.GetComponent<Text>();
        // Shows the demo coin total after " x", e.g. a total of 3 reads " x3".
        score.text = " x" + GlobalVariablesManager.demo_coinsTotal;

        finished_eval = false;
       

    }

 

    public void Demo_Finish_Button_Click()
    {
       

        // Grading happens once; every later click only loads the start scene.
        if (finished_eval)
        {
            //nothing to do anymore
            SceneManager.LoadScene("scene_start_02");
        }
        else
        {
        
            Sprite ico_right = Resources.Load<Sprite>("markers/right_sign");
            Sprite ico_wrong = Resources.Load<Sprite>("markers/wrong_sign");
            GameObject circleImg1 = GameObject.Find("Image_cir_1");
            GameObject circleImg2 = GameObject.Find("Image_cir_2");
            GameObject circleImg3 = GameObject.Find("Image_cir_3");
            GameObject squareImg1 = GameObject.Find("Image_sq_1");
            GameObject squareImg2 = GameObject.Find("Image_sq_2");
            GameObject squareImg3 = GameObject.Find("Image_sq_3");

            
            
            // Each image is graded by the name of its current parent: circle 1 and square 1 belong
            // under Cat1, the other four under Cat2. For example, if Image_cir_2 was dropped under
            // Cat1, its parent name is "Cat1", the test for it fails and its marker shows the
            // wrong sign.
            if (circleImg1.transform.parent.name == "Cat1")
            {

                // Child 0 of each image holds its result marker; it is switched on through its
                // enabled property via reflection and then given the right or wrong sprite.
                Image img = circleImg1.transform.GetChild(0).GetComponent<Image>();
                img.GetType().GetProperty("enabled").SetValue(img, true, null);
                img.sprite = ico_right;
            }
            else
            {

                Image img = circleImg1.transform.GetChild(0).GetComponent<Image>();
                img.GetType().GetProperty("enabled").SetValue(img, true, null);
                img.sprite = ico_wrong;
            }

            if (circleImg2.transform.parent.name == "Cat2")
            {

                Image img = circleImg2.transform.GetChild(0).GetComponent<Image>();
                img.GetType().GetProperty("enabled").SetValue(img, true, null);
                img.sprite = ico_right;
            }
            else
            {

                Image img = circleImg2.transform.GetChild(0).GetComponent<Image>();
                img.GetType().GetProperty("enabled").SetValue(img, true, null);
                img.sprite = ico_wrong;
            }

            if (circleImg3.transform.parent.name == "Cat2") {

                Image img = circleImg3.transform.GetChild(0).GetComponent<Image>();
                img.GetType().GetProperty("enabled").SetValue(img, true, null);
                img.sprite = ico_right;
            }
            else {
           
                Image img = circleImg3.transform.GetChild(0).GetComponent<Image>();
                img.GetType().GetProperty("enabled").SetValue(img, true, null);
                img.sprite = ico_wrong;
            }

            if (squareImg1.transform.parent.name == "Cat1")
                {

                    Image img = squareImg1.transform.GetChild(0).GetComponent<Image>();
                    img.GetType().GetProperty("enabled").SetValue(img, true, null);
                    img.sprite = ico_right;
                }
                else
                {
  
                    Image img = squareImg1.transform.GetChild(0).GetComponent<Image>();
                    img.GetType().GetProperty("enabled").SetValue(img, true, null);
                    img.sprite = ico_wrong;
                }
                if (squareImg2.transform.parent.name == "Cat2")
                {

                    Image img = squareImg2.transform.GetChild(0).GetComponent<Image>();
                    img.GetType().GetProperty("enabled").SetValue(img, true, null);
                    img.sprite = ico_right;
                }
                else
                {

                    Image img = squareImg2.transform.GetChild(0).GetComponent<Image>();
                    img.GetType().GetProperty("enabled").SetValue(img, true, null);
                    img.sprite = ico_wrong;
                }
                if (squareImg3.transform.parent.name == "Cat2")
                {

                    Image img = squareImg3.transform.GetChild(0).GetComponent<Image>();
                    img.GetType().GetProperty("enabled").SetValue(img, true, null);
                    img.sprite = ico_right;
                }
                else
                {

                    Image img = squareImg3.transform.GetChild(0).GetComponent<Image>();
                    img.GetType().GetProperty("enabled").SetValue(img, true, null);
                    img.sprite = ico_wrong;
                }
               
     
            // After grading, the instructions text is replaced and the button label becomes Quit,
            // matching what the next click does.
            GameObject new_statement;
            new_statement = GameObject.Find("TextInstructions");
            Text new_statement_txt = new_statement.GetComponent<Text>();
            new_statement_txt.text = Constants.FINISH_STATEMENT;
            GameObject button_finish_text;
            button_finish_text = GameObject.Find("FinishButtonText");
            button_finish_text.GetComponent<TextMeshProUGUI>().text = "Quit";

            finished_eval = true;
        }

       

    }
}
