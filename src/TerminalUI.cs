/*
 * Drives a hacking terminal: it lists one row per unhacked object in the house, takes button
 * presses from a player, and reports whether they begin, complete or break an object's button
 * sequence. InitializeRows builds the rows, and ProcessSequences fills each row with icons, so
 * rows must exist before icons are added. PressHackButton records each press in sequenceDone and
 * asks ValidateHackingInput for a verdict. That verdict decides whether to close the terminal and
 * which players vibrate. Update shows the sequence panel instead of the rows whenever sequenceDone
 * holds any press.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TerminalUI : MonoBehaviour
{

    public House house;

    public GameObject rowPrefab;
    public List<GameObject> allRows;


    public GameObject contentObject;
    public GameObject buttonsContainer;

    public List<int> sequenceDone = new List<int>();
    public bool isOpen;

    public CanvasGroup rowsCanvasGroup, sequenceCanvasGroup;

    public InputField sequenceInputField;

    public List<Sprite> buttonIconsPrefabs;
    public Animator anim;

    public void ProcessSequences()
    {
        foreach (var row in allRows)
        {
            if (row != null)
            {
                foreach (var ho in house.hackableObjects)
                {
                    // Rows are tied to objects only by sprite identity, so two objects sharing a
                    // sprite both add their icons to the same row.
                    if (ho.GetComponent<SpriteRenderer>().sprite == row.transform.Find("Image").GetComponent<Image>().sprite)
                    {
                        foreach (var s in ho.sequence.sequence)
                        {
                            var g = Instantiate(Resources.Load("ButtonIcon"), row.transform.Find("Panel")) as GameObject;
                            // Button codes are 1-based: code 1 takes buttonIconsPrefabs[0].
                            g.GetComponent<Image>().sprite = buttonIconsPrefabs[s - 1];
                        }                        
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets the terminal to its empty state: the rows panel is visible, the masked input is blank
    /// and no presses are stored.
    /// </summary>
    public void DestroyRows()
    {

        rowsCanvasGroup.alpha = 1;
        sequenceCanvasGroup.alpha = 0;

        sequenceInputField.text = "";

        sequenceDone = new List<int>();
            
        foreach (var row in allRows)
        {
            Destroy(row);

        }

        allRows = new List<GameObject>();
    }
    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void setState(int nState)
    {
        // State 2 rebuilds the rows and their icons before the animator state changes. This means
        // objects attacked since the last opening no longer get a row.
        if (nState == 2)
        {
            Debug.Log("Init rows");
            DestroyRows();
            InitializeRows();
            ProcessSequences();
        }
        anim.SetInteger("State", nState);

    }
    // Start is called before the first frame update
    void Start()
    {
        InitializeRows();
        
    }

    public void InitializeRows()
    {
        DestroyRows();
        sequenceDone = new List<int>();
        foreach (var obj in house.hackableObjects)
        {
            // Attacked objects get no row, matching the objects that ValidateHackingInput still
            // checks.
            if (!obj.isAttacked)
            {
                var row = Instantiate(rowPrefab, contentObject.transform);
                row.transform.Find("Image").GetComponent<Image>().sprite = obj.GetComponent<SpriteRenderer>().sprite;
                allRows.Add(row);
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        // This runs every frame, so panel visibility always follows sequenceDone, whatever alpha
        // was set elsewhere.
        if (sequenceDone.Count > 0)
        {
            sequenceCanvasGroup.alpha = 1;
            rowsCanvasGroup.alpha = 0;
        }
        else
        {
            {
                sequenceCanvasGroup.alpha = 0;
                rowsCanvasGroup.alpha = 1;
            }

        }


    }

    public void PressHackButton(int buttonCode, PlayerController player)
    {
        sequenceCanvasGroup.alpha = 1;
        rowsCanvasGroup.alpha = 0;

        Debug.Log("PressHackButton "+buttonCode);
        sequenceDone.Add(buttonCode);
        // The field shows one asterisk per press rather than the codes.
        sequenceInputField.text += "*";
        var result = ValidateHackingInput(sequenceDone);
        // A result of 1 means the presses so far are still a valid start, so the terminal stays
        // open for more input.
        if(result == 0)
        {
            setState(0);

            player.VibrateError();

        }else if(result == 2)
        {
            setState(0);
            var players = FindObjectsOfType<PlayerController>();
            // Every player except the one who completed the hack feels damage.
            foreach(var p in players)
            {
                if(p != player)
                {
                    p.VibrateDamage();
                }
            }
            Debug.Log("Attacked");
        }

    }


    /// <summary>
    /// Returns 0 for a wrong press, 1 for a correct partial sequence and 2 for a completed hack.
    /// Objects are tried in list order, and the first one matching so far decides. For example,
    /// with sequence [2,1,3], presses [2] give 1, presses [2,1,3] give 2, and [2,3] give 0 unless
    /// another object matches.
    /// </summary>
    public int ValidateHackingInput(List<int> sequenceDone)
    {
        bool isCorrect = true;

        List<BaseHackableObject> unhacked = new List<BaseHackableObject>();
        foreach(var obj in house.hackableObjects)
        {
            if (!obj.isAttacked)
            {
                unhacked.Add(obj);
            }
        }

        // isCorrect is reset per object, so only the object being checked affects the decision.
        foreach (var obj in unhacked){
            isCorrect = true;
            // SEQUENCE HAS MORE BUTTONS THAT CURRENTLY PRESSED
            if (obj.sequence.sequence.Count > sequenceDone.Count)
            {
                for (var i=0;i<sequenceDone.Count; i++)
                {

                    if (obj.sequence.sequence[i] != sequenceDone[i])
                    {
                        isCorrect = false;
                    }
                }
            }
            // SEQUENCE HAS SAME AMOUNT
            else if (obj.sequence.sequence.Count == sequenceDone.Count)
            {

                foreach (var r in obj.sequence.sequence)
                {
                    for (var i = 0; i < sequenceDone.Count; i++)
                    {
                        if (obj.sequence.sequence[i] != sequenceDone[i])
                        {
                            isCorrect = false;
                        }
                    }
                }
            }
            // A sequence shorter than the presses can't match them.
            else
            {
                isCorrect = false;
            }
            if (isCorrect == true && obj.sequence.sequence.Count == sequenceDone.Count)
            {
                // A completed object is marked attacked and then calls sequence.Add before
                // returning.
                obj.isAttacked = true;

                obj.sequence.Add();
                return 2; // ATTACKED
            }
            else if (isCorrect == true)
            {
                return 1;
            }
        }
        // Reaching here with isCorrect still true only happens when no object is left unhacked,
        // which yields 1.
        if (isCorrect == true)
        {
            return 1;
        }
        return 0;

    }
}
