/*
 * When this object is tagged "bottom", it destroys any bubble with one of seven colour tags that
 * enters its trigger, adding 200 to balldesign.totalscore, replaying the "floorblast" particles at
 * the bubble's position and playing the audio on "HitBubble".
 */
using UnityEngine;

public class DestroyBubbles : MonoBehaviour
{
    GameObject blastParticle;
    AudioSource hitbubble;
    // Use this for initialization
    void Start()
    {
        // One particle object, found once by tag, is reused for every blast by moving it before
        // Play.
        blastParticle = GameObject.FindWithTag("floorblast");
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // The check is on the receiver's tag, so on objects with any other tag this does nothing.
        if (gameObject.tag == "bottom")
        {
            if (other.gameObject.tag == "purple" || other.gameObject.tag == "blue" || other.gameObject.tag == "green" ||
                 other.gameObject.tag == "yellow" ||
                  other.gameObject.tag == "pink" || other.gameObject.tag == "red" || other.gameObject.tag == "sky")
            {
                balldesign.totalscore = balldesign.totalscore + 200;
                blastParticle.transform.position = other.gameObject.transform.position;
                blastParticle.GetComponent<ParticleSystem>().Play();
                Destroy(other.gameObject);
                GameObject go = GameObject.Find("HitBubble");

                hitbubble = go.GetComponent<AudioSource>();
                hitbubble.Play();
            }
        }
    }
}
