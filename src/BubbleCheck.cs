/*
 * Records, in a static list shared by every instance, the names of objects that collide with this
 * one, without duplicates, and on the first Update logs the object found under each recorded name.
 */
using System.Collections;
using UnityEngine;

public class BubbleCheck : MonoBehaviour
{
    public static ArrayList TopWallBubbleArray;
    private ArrayList topWallcollidedBubblesArray;
    private bool checkcollide;
    // Use this for initialization
    void Awake(){
        topWallcollidedBubblesArray=new ArrayList();
        // Each instance's Awake replaces the shared list, clearing names gathered earlier.
        TopWallBubbleArray=new ArrayList();
        checkcollide=false;
        

    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(!checkcollide){
            // Set before the loop so the lookup runs once per instance.
            checkcollide=true;
            for(int i=0;i<TopWallBubbleArray.Count;i++)
            {
            GameObject go=GameObject.Find(TopWallBubbleArray[i]as string);
            Debug.Log(go.gameObject.name);
            }

        }
    }
    public void OnCollisionEnter2D(Collision2D col)
    {
        if(TopWallBubbleArray.Contains(col.gameObject.name))
        {
            
        }
        else
        {
            TopWallBubbleArray.Add(col.gameObject.name);
        }
    }
}
