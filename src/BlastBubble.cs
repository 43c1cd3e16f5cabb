/*
 * Each frame, collects into bubblesList the names of colliders within 1.2 units of this object
 * that share the tag of the first collider found, rebuilding the list from scratch every time.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlastBubble : MonoBehaviour
{

    private List<string> bubblesList;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
       // Mask 1 restricts the circle query to layer 0.
       Collider2D[] objectNearYou= Physics2D.OverlapCircleAll(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), 1.2f, 1);
      
      // The first result seeds the list and sets the tag that later hits are compared with.
      bubblesList = new List<string> { objectNearYou[0].gameObject.name };
         for(int i = 1; i < objectNearYou.Length; i++)
        {
            // The scan ends at the first collider whose tag differs, so same-tag colliders after
            // it are skipped.
            if(objectNearYou[0].gameObject.tag==objectNearYou[i].gameObject.tag)
            {
                // Enumerating a ToArray snapshot lets the body Add safely; after one Add the
                // Contains check breaks, so each name goes in at most once.
                foreach(string var in bubblesList.ToArray())
                {
                    
                        if (bubblesList.Contains(objectNearYou[i].gameObject.name))
                        {
                            break;
                        }
                        bubblesList.Add(objectNearYou[i].gameObject.name);
                           
                     
                    
                    UnityEngine.Debug.Log(bubblesList);
                }
            }
            else
            {
                break;
            }
        }
          
           
    }
}
