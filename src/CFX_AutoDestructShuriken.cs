/*
 * Polls the attached particle system every half second after being enabled, and once no particles
 * are alive (children included) it either deactivates or destroys its object and stops polling.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour {
    public bool OnlyDeactivate;

    void OnEnable(){
        StartCoroutine("CheckIfAlive");
    }
	
    IEnumerator CheckIfAlive() {
        while(true) {
            yield return new WaitForSeconds(0.5f);
            if (!GetComponent<ParticleSystem>().IsAlive(true)) {
                // Deactivation leaves the object in the scene, and enabling it again runs
                // OnEnable, which starts a new polling loop.
                if(OnlyDeactivate) {
                    this.gameObject.SetActive(false);
                }
                else
                    GameObject.Destroy(this.gameObject);
                break;
            }
        }
    }
}
