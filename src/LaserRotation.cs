using UnityEngine;

public class LaserRotation : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Pointer positions at or below world y = -10 leave the aim unchanged.
        if (mousePosition.y > -10)
        {
            // Turns local up toward the pointer while forward stays on the z axis.
            transform.rotation = Quaternion.LookRotation(Vector3.forward, mousePosition - transform.position);
        }
    }
}
