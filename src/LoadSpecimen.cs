/*
 * Builds the sorting board for a game. It derives the level number from the chosen difficulty and
 * block, prepares game state and the coin banner, and records the start time. It then shuffles
 * eighteen image names and creates one specimen object per name from the prefab, laid out in a
 * five-column grid under the Unsorted panel. Each object is tagged and marked by the category its
 * name suffix encodes, and a record of it is added to the shared specimen list.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Networking;
using System;
using System.Linq;
using UnityEngine.UI;
using TMPro;
using UnityEngine;
using Random = System.Random;

public class LoadSpecimen : MonoBehaviour {

    public GameObject ParentPanel;
    public GameObject specimenGO;
    public string filePath = "gfx/";
  
	// Use this for initialization
	void Start ()
    {

        // Only one touch is reported to Input at a time.
        Input.multiTouchEnabled = false;
       
        // Levels number 1 to 9 row by row; e.g. difficulty 2, block 3 gives (2 - 1) * 3 + 3 = 6.
        GlobalVariablesManager.selected_level = (GlobalVariablesManager.selected_difficulty - 1) * 3 + GlobalVariablesManager.selected_block;
        GlobalVariablesManager.initializeGame(18);
        JSONHandler.AddGameStart();
        InitializeScore();

        GlobalVariablesManager.setStartTime();

        
		ParentPanel =GameObject.Find ("Unsorted");

		string fileName = null;

        Sprite cat1_sprite = Resources.Load<Sprite>("markers/cat1_marker");
        Sprite cat2_sprite = Resources.Load<Sprite>("markers/cat2_marker");

        string[] imageNames = {"img_01_1", "img_02_1", "img_03_1", "img_04_1", "img_05_1", "img_06_1", "img_07_1", "img_08_1", "img_09_1"
        , "img_10_2", "img_11_2", "img_12_2", "img_13_2", "img_14_2", "img_15_2", "img_16_2", "img_17_2", "img_18_2" };
        Random rnd = new Random();
        List<string> list = new List<string>(imageNames);
        // Shuffles by sorting on a random key drawn per name, giving a new order on each load.
        var shuffledNames = list.OrderBy(item => rnd.Next()).ToList();

        int numberOfObjects = imageNames.Length;
        
		Debug.Log("filenames list size");
		List<Sprite> spriteList = new List<Sprite>(new Sprite[numberOfObjects]);
		float xCount = 0f, yCount = 0f;
	
	// the images with sprites are loaded, then named (with filename minus the file extension) and instantiated:
		for (int i = 0; i < spriteList.Count; i++) {


            SpecimenObject spo = new SpecimenObject();

			fileName = shuffledNames[i];
	           spriteList[i] = Resources.Load<Sprite>(filePath + fileName); 

			// Five per row: column i % 5, row i / 5. For i = 7 that is column 2, row 1, so the
			// position is (-2.5 + 2.5, 1.5 - 1.2) = (0, 0.3). The 18 objects fill four rows, the
			// last holding three.
			xCount =  i % 5 ;
			yCount = Mathf.Floor(i / 5);

			Vector3 pos = new Vector3 (-2.5f + xCount * 1.25f, 1.5f + yCount * -1.2f, 0f);

            spo.startPosition_x = pos.x;
            spo.startPosition_y = pos.y;

            GameObject newObject = Instantiate (specimenGO, pos , transform.rotation);

			// The prefab is expected to have child 0 as the category marker, child 1 as the result
			// marker and child 2 as the specimen image.
			Transform toBeRenamed = newObject.transform.GetChild(2);

			Image img = toBeRenamed.GetComponent<Image>();
			
			img.sprite = spriteList[i];
            // Renames the loaded sprite to its shuffled name, so the name copied into the record
            // matches the resource name.
            img.sprite.name = shuffledNames[i] ;

          
            spo.imageName = img.sprite.name;
            spo.objectID = Constants.getIntbyImageName(img.sprite.name);
            
			newObject.transform.SetParent(ParentPanel.transform, false);
			newObject.SetActive (true);



            Image category = newObject.transform.GetChild(0).GetComponent<Image>();


            // A name ending in _1 goes to category 1 and one ending in _2 to category 2. Every
            // name in imageNames ends in one of the two, so each object gets a tag, a marker and a
            // class.
            if (fileName.EndsWith("_1" ))
            {   
                newObject.tag = Constants.getCatStringbyInt(Constants.CATEGORY_1);
				category.sprite = cat1_sprite;
                spo.realClass = Constants.CATEGORY_1;
            }
            else if (fileName.EndsWith("_2" ))
            {
                    newObject.tag = Constants.getCatStringbyInt(Constants.CATEGORY_2);
                    category.sprite = cat2_sprite;
                    spo.realClass = Constants.CATEGORY_2;

            }

            // Records are appended to the list that initializeGame cleared.
            GlobalVariablesManager.specimenObjects.Add(spo);
        }
    }

    //sets the text in the banner up
    void InitializeScore() {
        GameObject points = GameObject.Find("Coins");
        Text score = points.GetComponent<Text>();
        score.text = " x" + GlobalVariablesManager.getCoins();
    }
}
