/*
 * While the shared lasercheck holds "0", casts a 2D ray along the object's up axis each frame and
 * sets the line's end to half the hit distance; otherwise collapses it to zero.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class LaserEffect : MonoBehaviour {
	RaycastHit2D hit;
	Ray2D ray;
	LineRenderer line;
	public static string lasercheck;
	public GameObject LaserMaterial;

	void Start()
	{
		lasercheck = "0";
		line = GetComponent<LineRenderer>();
	}
    void Update()
    {

     if (lasercheck == "0") {
            hit = Physics2D.Raycast (transform.position, transform.up);
			// With no hit the line keeps its previous length.
			if (hit.collider)
                line.SetPosition(1, new Vector3(0, hit.distance / 2 , 0));
		} else {
			line.SetPosition(1, new Vector3(0, 0, 0));
		}
    }
}
