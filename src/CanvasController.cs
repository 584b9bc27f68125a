/*
 * Runs the round UI through the Animator. StartRound and ShowWinner set triggers, while Ready,
 * Battle and Winner raise static events. Ready passes time scale 0 and Battle passes 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasController : MonoBehaviour {
    public delegate void ReadyEvents(float timeScale);
    public delegate void WinnerEvents();
    public static event ReadyEvents OnReady;
    public static event ReadyEvents OnBattle;
    public static event WinnerEvents OnWinner;

    [SerializeField] private Text winnerText;

    Animator m_anim;

    public void StartRound() {
        m_anim = GetComponent<Animator>();
        m_anim.SetTrigger("Ready");
    }

    public void ShowWinner(int winner) {
        m_anim = GetComponent<Animator>();
        // Winner is zero-based and shown one-based, so 0 displays "P1".
        winnerText.text = string.Format("Winner\nP{0}", (winner + 1));
        m_anim.SetTrigger("Winner");
    }

    void Ready() {
        if (OnReady != null)
            OnReady(0);
    }

    void Battle() {
        if (OnBattle != null)
            OnBattle(1);
    }

    void Winner() {
        if (OnWinner != null)
            OnWinner();
    }
}
