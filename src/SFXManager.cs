/*
 * A singleton that plays sounds in response to static events raised by other classes, mostly
 * choosing a random source from the matching array. Handlers are attached in OnEnable and removed
 * in OnDisable, so a disabled or destroyed manager is no longer called. A skill pickup triggers
 * two handlers, a voice and a power sound. The countdown and result events play their single
 * sources.
 */
using UnityEngine;

public class SFXManager : MonoBehaviour {
    public static SFXManager Instance { get; private set; }

    public AudioSource[] casts;
    public AudioSource[] deaths;
    public AudioSource[] pickupVoices;
    public AudioSource[] pickupPowers;
    public AudioSource[] jumps;

    public AudioSource ready;
    public AudioSource battle;
    public AudioSource winner;

    private void Awake()
    {
        // A later manager destroys its own game object, leaving Instance pointing at the first
        // one.
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Initialize();
        }
    }

    private void Initialize()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        SkillBase.OnCastPower += playCast;
        // Both pickup handlers subscribe to the same event, so each pickup plays two sounds.
        SkillManager.OnPickupSkill += playPickupVoices;
        SkillManager.OnPickupSkill += playPickupPowers;
        PlatformerMovement2D.OnJump += playJumps;
        CanvasController.OnReady += PlayReady;
        CanvasController.OnBattle += PlayBattle;
        CanvasController.OnWinner += PlayWinner;
        Deathzone.onPlayerDead += playDeaths;
    }

    private void OnDisable()
    {
        SkillBase.OnCastPower -= playCast;
        SkillManager.OnPickupSkill -= playPickupVoices;
        SkillManager.OnPickupSkill -= playPickupPowers;
        PlatformerMovement2D.OnJump -= playJumps;
        CanvasController.OnReady -= PlayReady;
        CanvasController.OnBattle -= PlayBattle;
        CanvasController.OnWinner -= PlayWinner;
        Deathzone.onPlayerDead -= playDeaths;
    }

    /// <summary>
    /// Integer Random.Range excludes max, so the result is always a valid index from 0 to max-1. An
    /// empty array still yields 0, and the lookup throws.
    /// </summary>
    private int randVal(int max)
    {
        return Random.Range(0, max);
    }

    private void playCast()
    {
        casts[randVal(casts.Length)].Play();
    }

    private void playPickupVoices()
    {
        pickupVoices[randVal(pickupVoices.Length)].Play();
    }

    private void playDeaths()
    {
        deaths[randVal(deaths.Length)].Play();
    }

    private void playJumps()
    {
        jumps[randVal(jumps.Length)].Play();
    }

    private void playPickupPowers()
    {
        pickupPowers[randVal(pickupPowers.Length)].Play();
    }

    /// <summary>
    /// The float argument is not used; only the clip is played.
    /// </summary>
    private void PlayReady(float scale)
    {
        ready.Play();
    }

    /// <summary>
    /// Same signature as PlayReady; the float is ignored.
    /// </summary>
    private void PlayBattle(float scale)
    {
        battle.Play();
    }

    private void PlayWinner()
    {
        winner.Play();
    }
}
