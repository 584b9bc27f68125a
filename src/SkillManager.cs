/*
 * Lets a player hold one picked-up skill at a time. Touching a collider with pickupTag notifies
 * PowerSpawner, raises OnPickupSkill, stores the skill whose key matches the orb's name, and
 * destroys the orb. Cast input starts the held skill and clears it, so each pickup allows one
 * cast.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(InputManager))]
public class SkillManager : MonoBehaviour {
    [SerializeField]
    private Shockwave shockwave;
    [SerializeField]
    private Landmine landmine;
    [SerializeField]
    private Charge charge;

    private InputManager inputManager;
    private SkillBase currentSpell;
    private Dictionary<string, SkillBase> skills;
    [SerializeField]
    private string pickupTag = "Orb";

    public delegate void SkillManagerEvents();
    public static event SkillManagerEvents OnPickupSkill;

    private void Awake() {
        inputManager = GetComponent<InputManager>();
        skills = new Dictionary<string, SkillBase>();

        // These keys must match the spawned orb names, which PowerSpawner copies from the prefab
        // names. Any other name makes the dictionary lookup in Pickup throw.
        skills.Add("Shockwave", shockwave);
        skills.Add("LandMine", landmine);
        skills.Add("Charge", charge);
    }

    private void Update() {
        if (inputManager.IsCasting) {
            TryCast();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.collider.CompareTag(pickupTag))
        {
            Pickup(collision.gameObject);
        }
    }

    private void Pickup(GameObject orb)
    {
        PowerSpawner.Instance.OnPickup();
        if (OnPickupSkill != null)
        {
            OnPickupSkill.Invoke();
        }
        // A new pickup replaces a held skill that has not been cast yet.
        currentSpell = skills[orb.name];
        Destroy(orb);
    }

    private void TryCast() {
        if(currentSpell == null) { return; }
        currentSpell.StartCasting();
        // Clearing after starting means repeated cast input does nothing until the next pickup.
        currentSpell = null;
    }
}
