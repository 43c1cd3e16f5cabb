using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;  


public class Throws : MonoBehaviour
{

    private balldesign abc;
    private string change;
    private float x;
    private float y;
    private int tagcheck;
    private ArrayList bubbleslist;
    private ArrayList bubbleslist1;
    private ArrayList TopWallBubbleArray1;
    private int counttopwallbubble;
    private bool postioncheck;
    private ArrayList tempsarr;
    private RaycastHit2D hit;
    private Ray2D ray;
    private GameObject Bubblepop;
    private bool tempbols;
    private AudioSource blast;
    private AudioSource hitbubble;
    private AudioSource ThrowBubble;
    public static string throwcheck;

    // Use this for initialization
    void Start()
    {
        throwcheck = "yes";
        Bubblepop = GameObject.FindWithTag("blastparticle");
        change = "0";
        bubbleslist = new ArrayList();
        bubbleslist1 = new ArrayList();
        TopWallBubbleArray1 = new ArrayList();


    }

    // Update is called once per frame
    void Update()
    {
        if (throwcheck == "yes")
        {
            if (Input.GetMouseButtonUp(0))
            {
                GameObject gO = GameObject.Find("ThrowBubble");
                ThrowBubble = gO.GetComponent<AudioSource>();
               

                Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
               
                if (mouse.y < 14 && mouse.y > -10)
                {
                    Debug.Log(mouse);
                    int ballcount = PlayerPrefs.GetInt("ballCount");
                    ballcount--;
                  
                
                    
                    ThrowBubble.Play();
                    PlayerPrefs.SetInt("ballCount", ballcount);
                    transform.rotation = Quaternion.LookRotation(Vector3.forward, mouse - transform.position * 1);
                    GetComponent<Rigidbody2D>().AddRelativeForce(new Vector2(0, 1500));
                    throwcheck = "no";
                    transform.parent = null;
                    GetComponent<TrailRenderer>().enabled = true;

                    change = "1";
                    LaserEffect.lasercheck = "1";
                }

            }


        }


    }
    /// <summary>
    /// Both branches share a sequence: snap to the grid, register in balldesign.allBubbles,
    /// flood-fill the same-colour group, pop it if it has three or more members, then drop every
    /// bubble no longer linked to a top-wall bubble. Destroying this Throws component ensures the
    /// ball is handled only once.
    /// </summary>
    public void OnCollisionEnter2D(Collision2D col)
    {
        transform.rotation = new Quaternion(0, 0, 0, 1);

        if (col.gameObject.tag == "topwall")
        {
            throwcheck = "yes";
            



            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            // Snaps x to an even column. Scanning x from 0 to 49, a ball at x = 3.4 matches i = 3,
            // which is odd, so it goes to column 4; at x = 2.6, i = 2 is even, so it stays at 2.
            // Positions at 50 or beyond never match and keep the previous x.
            for (int i = 0; i < 50; i++)
            {
                if (transform.position.x >= i)
                {
                    if (transform.position.x <= i + 1)
                    {
                        if (i % 2 == 0)
                        {
                            x = i;
                        }
                        else
                        {
                            x = i + 1;

                        }
                    }
                }
            }

            // This is the mirror image for negative x. At x = -2.5, i = -2 is even, so the ball
            // snaps to -2; at x = -1.5, i = -1 is odd, so it snaps to -2. Values between 0 and -1
            // never match here and keep whatever x held before.
            for (int i = -1; i > -50; i--)
            {
                if (transform.position.x <= i)
                {
                    if (transform.position.x >= i - 1)
                    {
                        if (i % 2 == 0)
                        {
                            x = i;
                        }
                        else
                        {
                            x = i - 1;
                        }
                    }
                }
            }

            // The ball sits one unit below the wall it hit, and z = -0.1 keeps it in front of the
            // grid.
            transform.position = new Vector3(x, col.gameObject.transform.position.y - 1, -0.1f);
            balldesign.allBubbles.Add(gameObject.name);
            tagcheck = 1;
            bubbleslist = new ArrayList();
            bubbleslist1 = new ArrayList();

            bubbleslist.Add(gameObject.name);
           

            // aa() fills bubbleslist1 with the connected same-colour group, and that group
            // includes this ball. A count of three or more is a match.
            aa();
            if (bubbleslist1.Count > 2)
            {
                // This is integer division, so a group of 5 gives mid = 2. The blast particles are
                // moved to that middle bubble.
                int mid = Mathf.FloorToInt((bubbleslist1.Count/2));
                // Each popped bubble scores 100, so a group of 4 adds 400.
                balldesign.totalscore =balldesign.totalscore+( bubbleslist1.Count * 100);
                for (int i = 0; i < bubbleslist1.Count; i++)
                {

                    // Popped names have to leave both registries before the support check below.
                    // Otherwise they would be counted as supports, or later looked up as objects
                    // that have been destroyed.
                    if (BubbleCheck.TopWallBubbleArray.Contains(bubbleslist1[i]))
                    {
                        BubbleCheck.TopWallBubbleArray.Remove(bubbleslist1[i]);
                    }

                    if (balldesign.allBubbles.Contains(bubbleslist1[i]))
                    {

                        balldesign.allBubbles.Remove((string)bubbleslist1[i]);
                    }

                    GameObject gO = GameObject.Find((string)bubbleslist1[i]);

                    if (i == mid) {
                        Bubblepop.transform.position = gO.transform.position;
                    }


                    Bubblepop.GetComponent<ParticleSystem>().Play();

                    GameObject gObj = GameObject.Find("BlastSound");
                    blast = gObj.GetComponent<AudioSource>();
                    blast.Play();
                    Destroy(gO);
                }

                // The top-wall bubbles seed the support search. aa1() then grows this copy into
                // every bubble reachable from the ceiling.
                TopWallBubbleArray1.Clear();
                


                for (int i = 0; i < BubbleCheck.TopWallBubbleArray.Count; i++)
                {
                        Debug.Log("topwall" + BubbleCheck.TopWallBubbleArray[i]);
                        TopWallBubbleArray1.Add(BubbleCheck.TopWallBubbleArray[i]);
                }
               
                counttopwallbubble = 0;

                aa1();


                tempsarr = new ArrayList();
                // Any registered bubble not reached from the ceiling falls. Gravity pulls it down
                // and the trigger collider lets it pass through the other bubbles.
                for (int i = 0; i < balldesign.allBubbles.Count; i++)
                {


                    if (TopWallBubbleArray1.Contains(balldesign.allBubbles[i]))
                    {
                        continue;
                    }

                    GameObject gO = GameObject.Find((string)balldesign.allBubbles[i]);

                    gO.gameObject.GetComponent<Rigidbody2D>().gravityScale = 2;
                    gO.gameObject.GetComponent<CircleCollider2D>().isTrigger = true;

                    tempsarr.Add(balldesign.allBubbles[i]);
                }
                // Removal happens in a second loop because removing inside the loop above would
                // shift indices and skip entries.
                for (int i = 0; i < tempsarr.Count; i++)
                {

                    balldesign.allBubbles.Remove(tempsarr[i]);
                }

            }
          
                else
                {
                    GameObject gObj = GameObject.Find("HitBubble");
                    hitbubble = gObj.GetComponent<AudioSource>();
                    hitbubble.Play();

                }
            
            // The component is destroyed right away, but it still finishes this call. That means
            // GenerateBall and the game-over scan below still run.
            Destroy(gameObject.GetComponent<Throws>());
            // change is "1" only for a ball that was fired from Update, so a new ball is generated
            // once per throw.
            if (change == "1")
            {
                abc = FindObjectOfType(typeof(balldesign)) as balldesign;
                abc.GenerateBall();
                LaserEffect.lasercheck = "0";
                change = "0";
            }
           
        }

        if (col.gameObject.tag == "purple" || col.gameObject.tag == "blue" || col.gameObject.tag == "green" || col.gameObject.tag == "yellow" || col.gameObject.tag == "pink" || col.gameObject.tag == "red"
            || col.gameObject.tag == "sky")
        {
            throwcheck = "yes";
            // The layer mask 1 limits the overlap to the Default layer. This result only feeds the
            // debug logs.
            Collider2D[] hitcoll = Physics2D.OverlapCircleAll(new Vector2(col.gameObject.transform.position.x, col.gameObject.transform.position.y), 1.4f, 1);

            for(int z = 0; z < hitcoll.Length; z++)
            {
                Debug.Log(hitcoll[z].gameObject.transform.position+hitcoll[z].gameObject.name);
            }
            Debug.Log("jjjj"+col.gameObject.name);

            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);

            // Only the first contact point is used to decide which side of the struck bubble the
            // ball attaches to.
            ContactPoint2D contact = col.contacts[0];
            Vector3 hitpos = contact.point;

            GameObject gObj = GameObject.FindWithTag("rightwall");
            GameObject gObj1 = GameObject.FindWithTag("leftwall");
             Debug.Log(col.transform.position);
            Debug.Log(hitpos);



            // A side hit is a contact between 0.2166 below and 0.4166 above the struck bubble's
            // centre. The ball goes two units sideways in the same row, but only when that spot
            // stays at least 2 units inside the wall. Otherwise it drops diagonally to the row 1.8
            // below.
            if (hitpos.y <= col.gameObject.transform.position.y + 0.4166f)
            {
                if (hitpos.y > (col.gameObject.transform.position.y - 0.2166f))
                {
                    Debug.Log("jjjj1" + col.gameObject.name);
                    if (hitpos.x < col.gameObject.transform.position.x)
                    {
                        if (gObj1.transform.position.x + 2 <= col.gameObject.transform.position.x - 2)
                        {
                            x = col.gameObject.transform.position.x - 2;
                            y = col.gameObject.transform.position.y;
                        }
                        else
                        {
                            y = col.gameObject.transform.position.y - 1.8f;
                            x = col.gameObject.transform.position.x - 1;
                        }
                    }
                    else
                    {
                        if (gObj.transform.position.x - 2 >= col.gameObject.transform.position.x + 2)
                        {
                            x = col.gameObject.transform.position.x + 2;
                            y = col.gameObject.transform.position.y;
                        }
                        else
                        {
                            y = col.gameObject.transform.position.y - 1.8f;
                            x = col.gameObject.transform.position.x + 1;
                        }
                    }
                }
            }



            // A hit above the struck bubble places the ball in the row 1.8 higher, one unit to
            // either side. The 0.1 dead zone is biased by which half of the screen the bubble is
            // on.
            if (hitpos.y > (col.gameObject.transform.position.y + 0.4166f))
            {
                Debug.Log("jjjj2" + col.gameObject.name);
                y = col.gameObject.transform.position.y + 1.8f;
               

                if (col.gameObject.transform.position.x < 0)
                {
                    
                    if (hitpos.x < col.gameObject.transform.position.x - 0.1f)
                    {
                        x = col.gameObject.transform.position.x - 1;
                    }
                    else
                    {
                        x = col.gameObject.transform.position.x + 1;
                    }
                }
                else
                {
                    
                    if (hitpos.x < col.gameObject.transform.position.x + 0.1f)
                    {
                        x = col.gameObject.transform.position.x - 1;
                    }
                    else
                    {
                        x = col.gameObject.transform.position.x + 1;
                    }
                }
            }

            // A hit below places the ball in the row 1.8 lower. When the preferred diagonal would
            // come within 2 units of a wall, the opposite diagonal is used instead.
            if (hitpos.y < col.gameObject.transform.position.y - 0.2166f)
            {
                if (hitpos.x < col.gameObject.transform.position.x)
                {
                    
                    y = col.gameObject.transform.position.y - 1.8f;
                    if (col.gameObject.transform.position.x - 1 - (gObj1.transform.position.x) >= 2)
                    {
                        x = col.gameObject.transform.position.x - 1;
                    }
                    else
                    {
                        x = col.gameObject.transform.position.x + 1;
                    }
                }
                else
                {
                   
                    y = col.gameObject.transform.position.y - 1.8f;
                    if ((gObj.transform.position.x) - col.gameObject.transform.position.x - 1 >= 2)
                    {
                        x = col.gameObject.transform.position.x + 1;
                    }
                    else
                    {
                        x = col.gameObject.transform.position.x - 1;
                    }
                }
            }

            // When none of the three bands match, x and y still hold the values from the previous
            // snap.
            transform.position = new Vector3(x, y, -0.1f);


            balldesign.allBubbles.Add(gameObject.name);
            tagcheck = 1;


            bubbleslist = new ArrayList();
            bubbleslist1 = new ArrayList();

            bubbleslist.Add(gameObject.name);
           
            aa();
            if (bubbleslist1.Count > 2)
            {
                
                balldesign.totalscore = balldesign.totalscore + (bubbleslist1.Count * 100);
                
                int mid = Mathf.FloorToInt((bubbleslist1.Count / 2));
                for (int i = 0; i < bubbleslist1.Count; i++)
                {

                    if (BubbleCheck.TopWallBubbleArray.Contains(bubbleslist1[i]))
                    {
                        BubbleCheck.TopWallBubbleArray.Remove(bubbleslist1[i]);
                    }

                    if (balldesign.allBubbles.Contains(bubbleslist1[i]))
                    {

                        balldesign.allBubbles.Remove((string)bubbleslist1[i]);
                    }

                    GameObject gO = GameObject.Find((string)bubbleslist1[i]);
                    if (i == mid)
                    {
                        Bubblepop.transform.position = gO.transform.position;
                    }
                                     Destroy(gO);

                    Bubblepop.GetComponent<ParticleSystem>().Play();
                    GameObject gObj2 = GameObject.Find("BlastSound");
                    blast = gObj2.GetComponent<AudioSource>();
                    blast.Play();

                    
                }

                TopWallBubbleArray1.Clear();



                for (int i = 0; i < BubbleCheck.TopWallBubbleArray.Count; i++)
                {

                        TopWallBubbleArray1.Add(BubbleCheck.TopWallBubbleArray[i]);
                }
                counttopwallbubble = 0;

                aa1();


                tempsarr = new ArrayList();
                for (int i = 0; i < balldesign.allBubbles.Count; i++)
                {


                    if (TopWallBubbleArray1.Contains(balldesign.allBubbles[i]))
                    {
                        continue;
                    }

                    GameObject gO = GameObject.Find((string)balldesign.allBubbles[i]);

                    gO.gameObject.GetComponent<Rigidbody2D>().gravityScale = 2;
                    gO.gameObject.GetComponent<CircleCollider2D>().isTrigger = true;

                    tempsarr.Add(balldesign.allBubbles[i]);
                }
                for (int i = 0; i < tempsarr.Count; i++)
                {

                    balldesign.allBubbles.Remove(tempsarr[i]);
                }

            }
           
            else
            {
                GameObject hitObj = GameObject.Find("HitBubble");
                hitbubble = hitObj.GetComponent<AudioSource>();
                hitbubble.Play();

            }
            Destroy(gameObject.GetComponent<Throws>());
            if (change == "1")
            {
                abc = FindObjectOfType(typeof(balldesign)) as balldesign;
                abc.GenerateBall();
                LaserEffect.lasercheck = "0";
                change = "0";
            }
        }

        // Reaching y below -10 flags game over. This runs on every collision and looks up every
        // registered bubble by name, so each name has to resolve to a live object.
        for (int i = 0; i < balldesign.allBubbles.Count; i++)
        {
            GameObject gO = GameObject.Find((string)balldesign.allBubbles[i]);

            if (gO.transform.position.y < -10)
            {
                balldesign.checkgameover = "yes";
            }
        }

    }


    /// <summary>
    /// This is recursive breadth-first traversal, where counttopwallbubble acts as the read cursor.
    /// Because the list grows while it is being walked, the recursion depth equals the number of
    /// supported bubbles.
    /// </summary>
    void aa1()
    {
        if (TopWallBubbleArray1.Count > counttopwallbubble)
        {
            checkball1((string)TopWallBubbleArray1[counttopwallbubble]);
        }
    }
    void checkball1(string ss)
    {
        
        GameObject gO = GameObject.Find(ss);
        Debug.Log(ss);
        counttopwallbubble++;
        // A radius of 1.4 reaches the bubbles next to it at the spacings used here: 2 units across
        // and about 1.34 diagonally (1 across, 1.8 down). A bubble two rows away is not reached.
        Collider2D[] hitcoll = Physics2D.OverlapCircleAll(new Vector2(gO.gameObject.transform.position.x, gO.gameObject.transform.position.y), 1.4f, 1);

        for (int i = 0; i < hitcoll.Length; i++)
        {

            // This compares a GameObject with a Collider2D, so the tested bubble is not filtered
            // out here. It is skipped later because its name is already in the list.
            if (gO != hitcoll[i])
            {
                if (hitcoll[i].gameObject.tag != "topwall")
                {
                    // Popped bubbles are destroyed only at the end of the frame, so the overlap
                    // still finds them here; they hold nothing up.
                    if (TopWallBubbleArray1.Contains(hitcoll[i].gameObject.name) || bubbleslist1.Contains(hitcoll[i].gameObject.name))
                    {
                        continue;
                    }
                    else
                    {
                            // Names that are already present are skipped, which guarantees that
                            // each bubble is expanded at most once and the recursion ends.
                            TopWallBubbleArray1.Add(hitcoll[i].gameObject.name);
                    }
                }
            }
        }
        aa1();
    }

    /// <summary>
    /// This is recursive flood fill. bubbleslist is the queue of names still to visit and
    /// bubbleslist1 is the visited group.
    /// </summary>
    void aa()
    {
        if (bubbleslist.Count > 0)
        {
            checkball((string)bubbleslist[0]);
        }
    }

    void checkball(string ss)
    {
        GameObject gO = GameObject.Find(ss);
        Collider2D[] hitcoll = Physics2D.OverlapCircleAll(new Vector2(gO.gameObject.transform.position.x, gO.gameObject.transform.position.y), 1.4f, 1);

        // The head is dequeued before its neighbours are queued, so aa() always continues with the
        // next pending name.
        bubbleslist.Remove(ss);
        if (bubbleslist1.Contains(ss))
        {
        }
        else
        {
            bubbleslist1.Add(ss);

        }
        for (int i = 0; i < hitcoll.Length; i++)
        {

            if (gO != hitcoll[i])
            {
                // Only neighbours with the same tag join the group, since the tag stands for the
                // colour. Walls and bubbles of other colours stop the fill.
                if (gO.gameObject.tag == hitcoll[i].gameObject.tag)
                {
                    postioncheck = false;

                    for (int j = 0; j < bubbleslist1.Count; j++)
                    {
                       
                        if ((string)bubbleslist1[j] == hitcoll[i].gameObject.name)
                        {
                            postioncheck = true;

                        }
                    }
                    // Neighbours are checked only against the visited list and not the queue, so a
                    // name can be queued twice. The Contains check above keeps the group free of
                    // duplicates.
                    if (!postioncheck)
                    {
                        bubbleslist.Add(hitcoll[i].gameObject.name);
                    }
                }
            }
        }
        aa();
    }
}
