/*
 * Shows a named dialog one sentence at a time. StartDialog opens the panel through the animator's
 * "IsOpen" flag and loads the sentences into a queue. Each DisplayNextSentence call shows and logs
 * the next sentence, and a call on an empty queue closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

[System.Serializable]
public class Dialog
{
    public string name;
    
    [TextArea(3, 18)]
    public string[] sentences;
}
public class DialogManager : MonoBehaviour
{
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI dialogText;

    public Animator animator;
    /// <summary>
    /// Created in Start, so StartDialog needs Start to have run first.
    /// </summary>
    private Queue<string> sentences;

    // Start is called before the first frame update
    void Start()
    {
        sentences = new Queue<string>();
    }

    public void StartDialog (Dialog dialog)
    {
        animator.SetBool("IsOpen", true);
        nameText.text = dialog.name;

        // Clearing drops any sentences left over from an earlier dialog.
        sentences.Clear();


        foreach (string sentence in dialog.sentences)
        {
            sentences.Enqueue(sentence);
        }

        DisplayNextSentence();
        
    }

    public void DisplayNextSentence()
    {
        if (sentences.Count == 0)
        {
            EndDialog();
            return;
        }

       
        string sentence = sentences.Dequeue();
        dialogText.text = sentence;

        Debug.Log(sentence);

        
    }

    void EndDialog()
        {
        animator.SetBool("IsOpen", false);
        }
}
