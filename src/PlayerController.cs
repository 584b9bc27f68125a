/*
 * When P goes down, pushes this object's Rigidbody2D rightward with an impulse of 25; it can also
 * spawn the shockwave prefab at its position.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
    public GameObject shockwaveEffect;

	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown(KeyCode.P))
        {
            Charge();
        }
	}

    void SpawnShockwave()
    {
        Instantiate(shockwaveEffect, transform.position, Quaternion.identity);
    }

    void Charge()
    {
        // The Rigidbody2D is looked up on each press rather than stored.
        GetComponent<Rigidbody2D>().AddForce((Vector3.right * 25), ForceMode2D.Impulse);
    }
}
