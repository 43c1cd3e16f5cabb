/*
 * Runs one bubble of a bubble-shooter. While the shared static throwcheck is "yes", a mouse
 * release inside a vertical band launches the bubble toward the cursor. Its first collision with
 * the ceiling or with a coloured bubble snaps it to a grid slot. fillgroup/checkball then
 * flood-fill same-tag neighbours found by overlap circles, and a group of three or more is scored
 * and destroyed. fillsupported/checksupport walk outward from BubbleCheck.TopWallBubbleArray, and
 * every entry of balldesign.allBubbles they don't reach is dropped. Bubbles are tracked as names
 * in static lists shared with balldesign and BubbleCheck and are found again with GameObject.Find,
 * so each lookup resolves a name to one scene object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class Throws : MonoBehaviour
{

    private balldesign design;
    /// <summary>
    /// "1" from the moment this instance is launched in Update until it lands; only a landing that
    /// sees "1" asks balldesign for the next ball.
    /// </summary>
    private string fired;
    /// <summary>
    /// Slot coordinates worked out by the snapping code in OnCollisionEnter2D and then written to
    /// transform.position.
    /// </summary>
    private float x;
    private float y;
    private int tagcheck;
    /// <summary>
    /// Flood-fill queue of names still to visit; the head is always index 0.
    /// </summary>
    private ArrayList bubbleslist;
    /// <summary>
    /// Connected same-tag group, including this ball; the support search also treats these names as
    /// gone.
    /// </summary>
    private ArrayList matchedbubbles;
    /// <summary>
    /// Names reachable from the ceiling; entries before supportindex have already been expanded.
    /// </summary>
    private ArrayList supportedbubbles;
    private int supportindex;
    /// <summary>
    /// Per-neighbour flag in checkball, true when that neighbour is already in matchedbubbles.
    /// </summary>
    private bool ingroup;
    private ArrayList fallingbubbles;
    private RaycastHit2D hit;
    private Ray2D ray;
    private GameObject Bubblepop;
    private bool tempbols;
    private AudioSource blast;
    private AudioSource hitbubble;
    private AudioSource ThrowBubble;
    /// <summary>
    /// Static, so every Throws instance shares it: "no" while a ball is in flight blocks all other
    /// instances from launching until a collision sets it back to "yes".
    /// </summary>
    public static string throwcheck;

    // Use this for initialization
    void Start()
    {
        throwcheck = "yes";
        Bubblepop = GameObject.FindWithTag("blastparticle");
        fired = "0";
        bubbleslist = new ArrayList();
        matchedbubbles = new ArrayList();
        supportedbubbles = new ArrayList();


    }

    // Update is called once per frame
    void Update()
    {
        if (throwcheck == "yes")
        {
            if (Input.GetMouseButtonUp(0))
            {
                // The launch sound is looked up again on each release, before the position check.
                GameObject gO = GameObject.Find("ThrowBubble");
                ThrowBubble = gO.GetComponent<AudioSource>();
               

                Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
               
                // Releases whose world y is outside (-10, 14) are ignored and cost no ball.
                if (mouse.y < 14 && mouse.y > -10)
                {
                    Debug.Log(mouse);
                    // The remaining ball count lives in PlayerPrefs and drops by one per launch.
                    int ballcount = PlayerPrefs.GetInt("ballCount");
                    ballcount--;
                  
                
                    
                    ThrowBubble.Play();
                    PlayerPrefs.SetInt("ballCount", ballcount);
                    // LookRotation with Vector3.forward as the facing axis turns local up toward
                    // the cursor, so the relative force on the next line pushes straight at the
                    // click point.
                    transform.rotation = Quaternion.LookRotation(Vector3.forward, mouse - transform.position);
                    GetComponent<Rigidbody2D>().AddRelativeForce(new Vector2(0, 1500));
                    throwcheck = "no";
                    // Detached so a parent can no longer carry the ball once it is moving.
                    transform.parent = null;
                    GetComponent<TrailRenderer>().enabled = true;

                    fired = "1";
                    LaserEffect.lasercheck = "1";
                }

            }


        }


    }
    public void OnCollisionEnter2D(Collision2D col)
    {
        // Rotation is cleared so the snapped bubble sits upright whichever direction it flew.
        transform.rotation = Quaternion.identity;

        if (col.gameObject.tag == "topwall")
        {
            throwcheck = "yes";
            



            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            // Snaps a non-negative x to an even integer: 3.4 falls in [3,4] with i = 3 odd, so x =
            // 4; 2.6 gives i = 2 even, so x = 2. At exactly 4.0 both i = 3 and i = 4 match, and
            // both give 4.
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

            // Mirror for negative x. -2.5 matches i = -2 (even), so x = -2. -3.4 matches i = -3;
            // in C# -3 % 2 is -1, so this is odd and x = -4.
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

            // The slot is one unit below the ceiling collider.
            transform.position = new Vector3(x, col.gameObject.transform.position.y - 1, -0.1f);
            // The ball is registered before the match test so that it can join the popped group or
            // the falling check.
            balldesign.allBubbles.Add(gameObject.name);
            tagcheck = 1;
            bubbleslist = new ArrayList();
            matchedbubbles = new ArrayList();

            bubbleslist.Add(gameObject.name);
           

            // fillgroup() fills matchedbubbles with the connected same-colour group, and that group
            // includes this ball. A count of three or more is a match.
            fillgroup();
            if (matchedbubbles.Count > 2)
            {
                // Index of the middle bubble, where the burst effect is placed: 5 matched gives 2,
                // the third bubble.
                int mid = matchedbubbles.Count / 2;
                // 100 points per popped bubble, so a group of 4 adds 400.
                balldesign.totalscore =balldesign.totalscore+( matchedbubbles.Count * 100);
                // Each popped name leaves both static lists before its object is destroyed, so the
                // support seeding and the fall scan below no longer see it.
                for (int i = 0; i < matchedbubbles.Count; i++)
                {

                    if (BubbleCheck.TopWallBubbleArray.Contains(matchedbubbles[i]))
                    {
                        BubbleCheck.TopWallBubbleArray.Remove(matchedbubbles[i]);
                    }

                    if (balldesign.allBubbles.Contains(matchedbubbles[i]))
                    {

                        balldesign.allBubbles.Remove(matchedbubbles[i]);
                    }

                    GameObject gO = GameObject.Find((string)matchedbubbles[i]);

                    if (i == mid) {
                        Bubblepop.transform.position = gO.transform.position;
                    }


                    Bubblepop.GetComponent<ParticleSystem>().Play();

                    GameObject gObj = GameObject.Find("BlastSound");
                    blast = gObj.GetComponent<AudioSource>();
                    blast.Play();
                    // Destroy takes effect at the end of the frame, so the objects still exist
                    // during the overlap queries in checksupport.
                    Destroy(gO);
                }

                // The top-wall bubbles seed the support search. fillsupported() then grows this copy into
                // every bubble reachable from the ceiling.
                supportedbubbles.Clear();
                


                for (int i = 0; i < BubbleCheck.TopWallBubbleArray.Count; i++)
                {
                        Debug.Log("topwall" + BubbleCheck.TopWallBubbleArray[i]);
                        supportedbubbles.Add(BubbleCheck.TopWallBubbleArray[i]);
                }
               
                supportindex = 0;

                fillsupported();


                // Unreachable bubbles get gravity and become triggers, so they drop through the
                // others without pushing them.
                fallingbubbles = new ArrayList();
                for (int i = 0; i < balldesign.allBubbles.Count; i++)
                {


                    if (supportedbubbles.Contains(balldesign.allBubbles[i]))
                    {
                        continue;
                    }

                    GameObject gO = GameObject.Find((string)balldesign.allBubbles[i]);

                    gO.gameObject.GetComponent<Rigidbody2D>().gravityScale = 2;
                    gO.gameObject.GetComponent<CircleCollider2D>().isTrigger = true;

                    fallingbubbles.Add(balldesign.allBubbles[i]);
                }
                // Removal runs as a second pass because removing inside the index loop above would
                // shift the list and skip the following entry.
                for (int i = 0; i < fallingbubbles.Count; i++)
                {

                    balldesign.allBubbles.Remove(fallingbubbles[i]);
                }

            }
          
                else
                {
                    GameObject gObj = GameObject.Find("HitBubble");
                    hitbubble = gObj.GetComponent<AudioSource>();
                    hitbubble.Play();

                }
            
            // Only this component is removed, and only at the end of the frame; the bubble stays
            // in the grid but no longer reacts to input or collisions.
            Destroy(gameObject.GetComponent<Throws>());
            // fired is "1" only for a ball that was fired from Update, so a new ball is generated
            // once per throw.
            if (fired == "1")
            {
                design = FindObjectOfType(typeof(balldesign)) as balldesign;
                design.GenerateBall();
                LaserEffect.lasercheck = "0";
                fired = "0";
            }
           
        }

        // Colour tags are the bubble kinds this ball can stick to.
        if (col.gameObject.tag == "purple" || col.gameObject.tag == "blue" || col.gameObject.tag == "green" || col.gameObject.tag == "yellow" || col.gameObject.tag == "pink" || col.gameObject.tag == "red"
            || col.gameObject.tag == "sky")
        {
            throwcheck = "yes";
            // These overlap results are only logged; the placement below uses the contact point
            // instead.
            Collider2D[] hitcoll = Physics2D.OverlapCircleAll(new Vector2(col.gameObject.transform.position.x, col.gameObject.transform.position.y), 1.4f, 1);

            for(int z = 0; z < hitcoll.Length; z++)
            {
                Debug.Log(hitcoll[z].gameObject.transform.position+hitcoll[z].gameObject.name);
            }
            Debug.Log("jjjj"+col.gameObject.name);

            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);

            // The first contact point decides which side of the struck bubble the new one goes to.
            ContactPoint2D contact = col.contacts[0];
            Vector3 hitpos = contact.point;

            GameObject rightwall = GameObject.FindWithTag("rightwall");
            GameObject leftwall = GameObject.FindWithTag("leftwall");
             Debug.Log(col.transform.position);
            Debug.Log(hitpos);



            // Side band, with hit y in (cy - 0.2166, cy + 0.4166]: same row, 2 units over, if the
            // wall allows it. Otherwise the ball goes diagonally below, 1.8 down and 1 over.
            if (hitpos.y <= col.gameObject.transform.position.y + 0.4166f)
            {
                if (hitpos.y > (col.gameObject.transform.position.y - 0.2166f))
                {
                    Debug.Log("jjjj1" + col.gameObject.name);
                    if (hitpos.x < col.gameObject.transform.position.x)
                    {
                        // With the left wall at -8 and a struck bubble at x = 4, -6 <= 2, so the
                        // slot is (2, cy). With the bubble at x = -6, -6 <= -8 fails, so the slot
                        // is (-7, cy - 1.8).
                        if (leftwall.transform.position.x + 2 <= col.gameObject.transform.position.x - 2)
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
                        if (rightwall.transform.position.x - 2 >= col.gameObject.transform.position.x + 2)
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



            // Hit above the band: the slot is one row up, offset by 1. The 0.1 margin sends
            // near-centre hits toward x = 0. With cx = -3 and a hit at -3.05, -3.05 < -3.1 fails,
            // so x = -2.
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

            // Hit below the band: the slot is one row down, on the hit side unless that comes
            // within 2 of the wall. With cx = -6 and the left wall at -8, -6 - 1 + 8 = 1 < 2, so x
            // = -5.
            if (hitpos.y < col.gameObject.transform.position.y - 0.2166f)
            {
                if (hitpos.x < col.gameObject.transform.position.x)
                {
                    
                    y = col.gameObject.transform.position.y - 1.8f;
                    if (col.gameObject.transform.position.x - 1 - leftwall.transform.position.x >= 2)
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
                    if (rightwall.transform.position.x - col.gameObject.transform.position.x - 1 >= 2)
                    {
                        x = col.gameObject.transform.position.x + 1;
                    }
                    else
                    {
                        x = col.gameObject.transform.position.x - 1;
                    }
                }
            }

            // The slot found above is applied at the same z, -0.1, used by the ceiling branch.
            transform.position = new Vector3(x, y, -0.1f);


            // From here on the steps match the ceiling branch: register, flood-fill, pop and
            // score, then drop whatever is unsupported.
            balldesign.allBubbles.Add(gameObject.name);
            tagcheck = 1;


            bubbleslist = new ArrayList();
            matchedbubbles = new ArrayList();

            bubbleslist.Add(gameObject.name);
           
            fillgroup();
            if (matchedbubbles.Count > 2)
            {
                
                balldesign.totalscore = balldesign.totalscore + (matchedbubbles.Count * 100);
                
                int mid = matchedbubbles.Count / 2;
                for (int i = 0; i < matchedbubbles.Count; i++)
                {

                    if (BubbleCheck.TopWallBubbleArray.Contains(matchedbubbles[i]))
                    {
                        BubbleCheck.TopWallBubbleArray.Remove(matchedbubbles[i]);
                    }

                    if (balldesign.allBubbles.Contains(matchedbubbles[i]))
                    {

                        balldesign.allBubbles.Remove(matchedbubbles[i]);
                    }

                    GameObject gO = GameObject.Find((string)matchedbubbles[i]);
                    if (i == mid)
                    {
                        Bubblepop.transform.position = gO.transform.position;
                    }
                                     // Destroying before the effects still works here, because the
                                     // object lasts until the end of the frame.
                                     Destroy(gO);

                    Bubblepop.GetComponent<ParticleSystem>().Play();
                    GameObject gObj2 = GameObject.Find("BlastSound");
                    blast = gObj2.GetComponent<AudioSource>();
                    blast.Play();

                    
                }

                supportedbubbles.Clear();



                for (int i = 0; i < BubbleCheck.TopWallBubbleArray.Count; i++)
                {

                        supportedbubbles.Add(BubbleCheck.TopWallBubbleArray[i]);
                }
                supportindex = 0;

                fillsupported();


                fallingbubbles = new ArrayList();
                for (int i = 0; i < balldesign.allBubbles.Count; i++)
                {


                    if (supportedbubbles.Contains(balldesign.allBubbles[i]))
                    {
                        continue;
                    }

                    GameObject gO = GameObject.Find((string)balldesign.allBubbles[i]);

                    gO.gameObject.GetComponent<Rigidbody2D>().gravityScale = 2;
                    gO.gameObject.GetComponent<CircleCollider2D>().isTrigger = true;

                    fallingbubbles.Add(balldesign.allBubbles[i]);
                }
                for (int i = 0; i < fallingbubbles.Count; i++)
                {

                    balldesign.allBubbles.Remove(fallingbubbles[i]);
                }

            }
           
            else
            {
                GameObject hitObj = GameObject.Find("HitBubble");
                hitbubble = hitObj.GetComponent<AudioSource>();
                hitbubble.Play();

            }
            Destroy(gameObject.GetComponent<Throws>());
            // As in the ceiling branch, only the launched ball requests a replacement and clears
            // the laser flag.
            if (fired == "1")
            {
                design = FindObjectOfType(typeof(balldesign)) as balldesign;
                design.GenerateBall();
                LaserEffect.lasercheck = "0";
                fired = "0";
            }
        }

        // Runs after every collision, whatever was hit. Any tracked bubble below y = -10 sets the
        // game-over flag; bubbles dropped above were already removed from the list, so they can't
        // set it.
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
    /// This is recursive breadth-first traversal, where supportindex acts as the read cursor.
    /// Because the list grows while it is being walked, the recursion depth equals the number of
    /// supported bubbles.
    /// </summary>
    void fillsupported()
    {
        if (supportedbubbles.Count > supportindex)
        {
            checksupport((string)supportedbubbles[supportindex]);
        }
    }
    /// <summary>
    /// Each call expands one supported bubble, adding its untagged-ceiling neighbours that are
    /// neither popped nor already listed.
    /// </summary>
    void checksupport(string ballname)
    {
        
        GameObject gO = GameObject.Find(ballname);
        Debug.Log(ballname);
        // The cursor advances before the search, so fillsupported stops once every queued name has
        // been expanded.
        supportindex++;
        // Radius 1.4 on layer mask 1, the Default layer, defines which bubbles count as touching.
        Collider2D[] hitcoll = Physics2D.OverlapCircleAll(new Vector2(gO.gameObject.transform.position.x, gO.gameObject.transform.position.y), 1.4f, 1);

        for (int i = 0; i < hitcoll.Length; i++)
        {

            if (gO != hitcoll[i])
            {
                // Ceiling colliders are skipped because they are not bubble names and cannot be
                // expanded.
                if (hitcoll[i].gameObject.tag != "topwall")
                {
                    // Popped bubbles are destroyed only at the end of the frame, so the overlap
                    // still finds them here; they hold nothing up.
                    if (supportedbubbles.Contains(hitcoll[i].gameObject.name) || matchedbubbles.Contains(hitcoll[i].gameObject.name))
                    {
                        continue;
                    }
                    else
                    {
                            supportedbubbles.Add(hitcoll[i].gameObject.name);
                    }
                }
            }
        }
        fillsupported();
    }

    /// <summary>
    /// This is recursive flood fill. bubbleslist is the queue of names still to visit and
    /// matchedbubbles is the visited group.
    /// </summary>
    void fillgroup()
    {
        if (bubbleslist.Count > 0)
        {
            checkball((string)bubbleslist[0]);
        }
    }

    /// <summary>
    /// Visits the queue head: marks it as matched and queues its same-tag neighbours that are not
    /// yet matched.
    /// </summary>
    void checkball(string ballname)
    {
        GameObject gO = GameObject.Find(ballname);
        Collider2D[] hitcoll = Physics2D.OverlapCircleAll(new Vector2(gO.gameObject.transform.position.x, gO.gameObject.transform.position.y), 1.4f, 1);

        // The head is dequeued before its neighbours are queued, so fillgroup() always continues with the
        // next pending name.
        bubbleslist.Remove(ballname);
        // The same name can be queued twice before it is visited. This check keeps matchedbubbles
        // free of duplicates, and on a repeat visit every neighbour is already matched.
        if (matchedbubbles.Contains(ballname))
        {
        }
        else
        {
            matchedbubbles.Add(ballname);

        }
        for (int i = 0; i < hitcoll.Length; i++)
        {

            if (gO != hitcoll[i])
            {
                // Only colliders with the same tag (colour) extend the group.
                if (gO.gameObject.tag == hitcoll[i].gameObject.tag)
                {
                    ingroup = false;

                    // Linear scan of the visited group; pending names in bubbleslist are not
                    // checked, which is how duplicates can enter the queue.
                    for (int j = 0; j < matchedbubbles.Count; j++)
                    {
                       
                        if ((string)matchedbubbles[j] == hitcoll[i].gameObject.name)
                        {
                            ingroup = true;

                        }
                    }
                    if (!ingroup)
                    {
                        bubbleslist.Add(hitcoll[i].gameObject.name);
                    }
                }
            }
        }
        // Recursion continues until the queue is empty, so its depth grows with the size of the
        // group.
        fillgroup();
    }
}
