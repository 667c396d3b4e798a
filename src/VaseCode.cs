/*
 * Runs one vase's drop sequence: each part spawns at the spawn point, the arrow keys push it until
 * PartCode reports a landing, and its distance from its starting spot becomes a score. After a
 * short pause the part is frozen, a popup shows its score, the running average updates and the
 * next part spawns at a higher game speed. Once all parts are done, the vase is swept left
 * offscreen and VaseGameCode either starts a new vase or ends the game, depending on the average.
 */
using UnityEngine;
using TMPro;
public class VaseCode : MonoBehaviour
{

    UI_VasePieceAccuracy PieceAccuracyPopUp;
    VaseGameCode VGC;
    public GameObject[] Parts;
    public Vector3[] PartOrigPos;
    public GameObject currentPart;
    public Rigidbody2D currentPartRB;
    public int currentPartint;
    public int partsCount;

    public float partEndTimer;
    /// <summary>
    /// A landed part keeps simulating for one second of scaled time, so this pause takes less real
    /// time as the game speeds up.
    /// </summary>
    float partEndTimeDef = 1;
    float fadeoutval = 0.8f;

    float sideForce = 10000;
    float downForce = 15000;

    /// <summary>
    /// Score of the falling part: 100 minus ten times its distance from where it started, so 1.5
    /// units off gives 85.
    /// </summary>
    public float partAccuracy;
    public string partAccuracyString;
    /// <summary>
    /// Starts true, so the first Update runs the end timer down and calls NewPart, which spawns the
    /// first part.
    /// </summary>
    public bool partLand = true;
    float progressAccuracy;

    public float totalAccuracy;
    totalaccuracy TA; 

    Transform SpawnPos;

    // Start is called before the first frame update
    void Start()
    {
        PieceAccuracyPopUp = GameObject.FindGameObjectWithTag("UI_accuracy_piece").GetComponent(typeof(UI_VasePieceAccuracy)) as UI_VasePieceAccuracy;
        PieceAccuracyPopUp.SendMessage("SetVase", gameObject); //convoluted? made it work in one line. 

        VGC = GameObject.Find("Code").GetComponent<VaseGameCode>();
        TA = GameObject.Find("float_totalaccuracy").GetComponent<totalaccuracy>();

        PartOrigPos = new Vector3[Parts.Length];
        for (int p = 0; p< PartOrigPos.Length; p++)
        {
            PartOrigPos[p] = Parts[p].transform.position;
            Parts[p].SetActive(false);
        }
        partEndTimer = partEndTimeDef;
        // Parts are spawned from index 1 upward, so this counts them: five parts give four.
        partsCount = Parts.Length - 1;
        SpawnPos = GameObject.Find("SpawnPos").transform;
    }

    void NewPart()
    {
     
        currentPartint ++; //this is so that prev part can finish

        if (currentPart != null)
        {
            partAccuracyString = partAccuracy.ToString("00");
            
            PieceAccuracyPopUp.SendMessage("Refresh", partAccuracyString);

            currentPart.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
        }
        progressAccuracy += partAccuracy;
        // Example: four parts scoring 90, 80, 70 and 80 give 320 / 4 = 80; the first call adds 0
        // because no part has been scored yet.
        totalAccuracy = progressAccuracy / partsCount; //funny

        TA.accuracyvalue = totalAccuracy.ToString("00");

        if (currentPartint < Parts.Length)
        {
            print("New part");
            // Speed climbs by 0.08 per part, so from 1 the fourth part of a vase runs at 1.32.
            Time.timeScale += 0.08f;
            currentPart = Parts[currentPartint];
            currentPartRB = currentPart.GetComponent<Rigidbody2D>();
            currentPart.SetActive(true);
            currentPart.transform.position = SpawnPos.transform.position;

            partLand = false;
            partEndTimer = partEndTimeDef;
        }else
        {
            SwitchVases();
        }


    }

    void SwitchVases()
    {
        print("switching vases!");

        // State 2 switches Update from the drop controls to the sweep branch.
        VGC.GameState = 2;

        for (int p = 1; p < Parts.Length; p++)
        {
            Parts[p].GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        }
        // With this reset, the sweep tracks the x position of Parts[1].
        currentPartint = 1;

    }

    // Update is called once per frame
    void Update()
    {
        if (VGC.GameState == 1) //if not paused/mid vase switch
        {
            if (!partLand)
            {
                //pound controls
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    currentPartRB.AddForce(Vector2.left * sideForce * Time.deltaTime);
                }
                if (Input.GetKey(KeyCode.RightArrow))
                {
                    currentPartRB.AddForce(Vector2.right * sideForce * Time.deltaTime);
                }
                if (Input.GetKey(KeyCode.DownArrow))
                {
                    currentPartRB.AddForce(Vector2.down * downForce * Time.deltaTime);
                }

                //accuracy:
                partAccuracy = 100 - (Vector3.Distance(currentPart.transform.position, PartOrigPos[currentPartint]) * 10);


            }
            else
            {
                if (partEndTimer > 0)
                {
                    partEndTimer -= Time.deltaTime; //have already landed, so can't control, but want to see fail in action
                }    
                else
                {
                    NewPart();
                }

            }
        }

        if (VGC.GameState == 2)
        {
            if (Parts[currentPartint].transform.position.x > -50)
            {
                for (int p = 1; p < Parts.Length; p++)
                {
                    Parts[p].GetComponent<Rigidbody2D>().AddForce(Vector2.left * 40000 * Time.deltaTime);
                }
                if (VGC.audio_wind.isPlaying)
                {

                }else
                {
                    VGC.audio_wind.Play();
                }
                if (fadeoutval > 0)
                {
                    // Alpha falls from 0.8 to 0 over 0.8 seconds of game time.
                    fadeoutval -= Time.deltaTime;
                    VGC.CurrentVase.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(255,255,255,fadeoutval);
                }

            }
            else
            {
                //50 is probably just offscreen
                if (totalAccuracy > 70)
                {
                    VGC.NewVase(); //success
                }
                else
                {
                    VGC.GameOver(); //fail lol
                }


            }
        }

    }
}
