/*
 * Runs a countdown in whole seconds, shown with a text, four images and a hurry animator.
 * ActiveChronometre shows the display and starts the coroutine, which ticks until the duration
 * reaches zero and then calls DesactiveChronometre to hide everything. BonusTemps, MalusTemps and
 * Pause act on the shared duration and pause flag while it runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Chronometre : MonoBehaviour
{
    private bool chronoActif = false;
    private bool pause;
    private int dureeChrono;

    private int secondePrecedente;
    private Coroutine deroulement;
    
    [SerializeField] private GameObject affichageDuree;
    [SerializeField] private Animator depecheToi;

    [SerializeField] private Image affichageChrono;
    [SerializeField] private Image aiguilleA;
    [SerializeField] private Image aiguilleB;
    [SerializeField] private Image bandeChrono;

    [SerializeField] private TMP_Text dureeText;


    IEnumerator ChronometreDeroulement()
    {
        // Example: a start of 10 shows 10, waits one second and drops to 9; the tick that reaches
        // 5 turns the hurry animator on, and at 0 the loop ends. While paused, each pass only
        // waits one frame, so no time is counted.
        while(dureeChrono > 0) 
        {
            if(pause == false) 
            {
                secondePrecedente = dureeChrono;
                dureeText.text = dureeChrono.ToString();
                yield return new WaitForSeconds(1f);
                dureeChrono -= 1;

                if(dureeChrono <= 5)
                {
                    depecheToi.enabled = true;
                }
            }

            yield return null;
        }

        DesactiveChronometre();
    }

    /// <summary>
    /// Each call stops the previous countdown before starting a new one.
    /// </summary>
    public void ActiveChronometre(int duree)
    {
        depecheToi.enabled = false;
        dureeChrono = duree;
        affichageChrono.enabled = true;
        aiguilleA.enabled = true;
        aiguilleB.enabled = true;
        bandeChrono.enabled = true;
        affichageDuree.SetActive(true);
        chronoActif = true;
        if(deroulement != null) StopCoroutine(deroulement);
        deroulement = StartCoroutine(ChronometreDeroulement());
    }

    public void DesactiveChronometre()
    {
        pause = false;
        // Zeroing the duration also ends a countdown that is still running, once its current
        // one-second wait is over.
        dureeChrono = 0;
        affichageChrono.enabled = false;
        aiguilleA.enabled = false;
        aiguilleB.enabled = false;
        bandeChrono.enabled = false;
        affichageDuree.SetActive(false);
        depecheToi.enabled = false;
        dureeText.text = "";
        chronoActif = false;
        depecheToi.enabled = false;
    }

    public void BonusTemps(int bonus) 
    {
        // Bonus and malus are ignored while paused, inactive or already at zero. A malus larger
        // than what is left takes the duration below zero, which ends the countdown after its
        // current tick.
        if(chronoActif == true && dureeChrono > 0 && bonus > 0 && pause == false) 
        {
            dureeChrono += bonus;
        }
    }

    public void MalusTemps(int malus)
    {
        if(chronoActif == true && dureeChrono > 0 && malus > 0 && pause == false) 
        {
            dureeChrono -= malus;
        }
    }

    public void Pause(bool metEnPause) 
    {
        pause = metEnPause;
    }

    public bool RetourneChronoActif() 
    {
        return chronoActif;
    }

    public int RetourneDuree() 
    {
        return dureeChrono;
    }
}
