/*
 * Scripts the game-over cutscene on top of ConstructeurCinematique and uses its Acteur,
 * AnimatorActeur, AnimatorPrincipal and dialogues members. Preconfiguration hides the text, caches
 * the jingle and parks the disco object. Start plays two dialogues, sends eight actors out to the
 * sides and moves this object. It then shows the disco, starts new music, puts the actors back and
 * walks them inward. After a third dialogue it fades the text and background in and out and
 * switches to "EcranTitre".
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameOver : ConstructeurCinematique
{
    [SerializeField]
    GameObject disco;
    [SerializeField]
    Image fond;
    [SerializeField]
    TMP_Text texte;
    AudioSource jingleGameOver;
    [SerializeField]
    AudioClip slipParty;

    /// <summary>
    /// Sets the text to zero alpha so that the fade-in in Start begins from 0. Start also plays
    /// jingleGameOver, which is cached here, so this must run first.
    /// </summary>
    public override void Preconfiguration()
    {
        AlignementGardeTrydoms();

        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorPrincipal);

        texte.color = new Color(0, 0, 0, 0);
        jingleGameOver = GetComponent<AudioSource>();

        disco.GetComponent<ParticulesSuiveuses>().enabled = false;
        disco.transform.position = new Vector3(0, 4.9f, 0);
    }

    /// <summary>
    /// Each dialogue is waited on by checking RetourneLecture once per frame. dialogues needs at
    /// least three entries and Acteur needs indices 0 to 7.
    /// </summary>
    public override IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[0]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        AnimatorPrincipal.SetFloat("Y", 1);
        GestionDialogues.instance.DemarreDialogue(dialogues[1]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1f));
        // Actors 0 to 3 move to x -8 and actors 4 to 7 move to x 7, each keeping its y and z and
        // using the value 3 for the move.
        for (int i = 0; i < 4; i++)
        {
            StartCoroutine(
                ProjectDreamGeneral.DeplacementCinematique(
                    3f,
                    new Vector3(-8, Acteur(i).transform.position.y, Acteur(i).transform.position.z),
                    Acteur(i).transform
                )
            );
        }
        for (int i = 4; i < 8; i++)
        {
            StartCoroutine(
                ProjectDreamGeneral.DeplacementCinematique(
                    3f,
                    new Vector3(7, Acteur(i).transform.position.y, Acteur(i).transform.position.z),
                    Acteur(i).transform
                )
            );
        }

        Vector3 destinationTempo = new Vector3(-.5f, .85f, -7f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3f, destinationTempo, transform));
        // Waits until this object is within 0.1 of the destination.
        while (!ProjectDreamGeneral.DistanceCinematique(transform, destinationTempo, .1f))
        {
            yield return null;
        }

        yield return new WaitForSeconds(2);
        disco.SetActive(true);
        ProjectDreamGeneral.NouvelleMusique(slipParty, 1f);
        AnimatorPrincipal.SetFloat("PosesSpeciales", 0.1f);

        // Snaps the actors into two columns on each side, at x ±8 and ±9.5 and z 0 and -1.15. This
        // object is set exactly on its earlier destination.
        Acteur(0).transform.position = new Vector3(-8, .88f, 0);
        Acteur(1).transform.position = new Vector3(-9.5f, .88f, 0);
        Acteur(2).transform.position = new Vector3(-8, .88f, -1.15f);
        Acteur(3).transform.position = new Vector3(-9.5f, .88f, -1.15f);
        Acteur(4).transform.position = new Vector3(8, .88f, 0);
        Acteur(5).transform.position = new Vector3(9.5f, .88f, 0);
        Acteur(6).transform.position = new Vector3(8, .88f, -1.15f);
        Acteur(7).transform.position = new Vector3(9.5f, .88f, -1.15f);
        transform.position = new Vector3(-0.5f, .85f, -7f);

        yield return new WaitForSeconds(1);

        // Each actor gets pose 0.1 and then a one-frame wait, so the moves start one after
        // another. Actors 0 to 3 move 5 right, for example from -8 to -3, and actors 4 to 7 move 6
        // left, for example from 8 to 2.
        for (int i = 0; i < 4; i++)
        {
            AnimatorActeur(i).SetFloat("PosesSpeciales", 0.1f);
            yield return new WaitForSeconds(Time.deltaTime);
            StartCoroutine(
                ProjectDreamGeneral.DeplacementCinematique(
                    3f,
                    new Vector3(
                        Acteur(i).transform.position.x + 5,
                        Acteur(i).transform.position.y,
                        Acteur(i).transform.position.z
                    ),
                    Acteur(i).transform
                )
            );
        }
        for (int i = 4; i < 8; i++)
        {
            AnimatorActeur(i).SetFloat("PosesSpeciales", 0.1f);
            yield return new WaitForSeconds(Time.deltaTime);
            StartCoroutine(
                ProjectDreamGeneral.DeplacementCinematique(
                    3f,
                    new Vector3(
                        Acteur(i).transform.position.x - 6,
                        Acteur(i).transform.position.y,
                        Acteur(i).transform.position.z
                    ),
                    Acteur(i).transform
                )
            );
        }

        yield return new WaitForSeconds(2.5f);

        // This object now moves forward to z -0.75, and the third dialogue waits until it arrives.
        destinationTempo = new Vector3(-.5f, .85f, -.75f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3f, destinationTempo, transform));
        while (!ProjectDreamGeneral.DistanceCinematique(transform, destinationTempo, .1f))
        {
            yield return null;
        }

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[2]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        yield return new WaitForSeconds(1.5f);

        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1f));

        yield return new WaitForSeconds(.2f);
        jingleGameOver.Play();

        // The text fades in over about one second, the background then turns opaque black over
        // about one second, both hold for 7.5 s, and the text then fades out.
        Color alpha = new Color(1, 1, 1, 0);
        while (texte.color.a < 1)
        {
            alpha = new Color(1, 1, 1, alpha.a += Time.deltaTime);
            texte.color = alpha;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        alpha = new Color(0, 0, 0, 0);
        while (fond.color.a < 1)
        {
            alpha = new Color(0, 0, 0, alpha.a += Time.deltaTime);
            fond.color = alpha;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        yield return new WaitForSeconds(7.5f);

        alpha = new Color(1, 1, 1, 1);
        while (texte.color.a > 0)
        {
            alpha = new Color(1, 1, 1, alpha.a -= Time.deltaTime);
            texte.color = alpha;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        yield return new WaitForSeconds(.5f);
        // Switches to the "EcranTitre" scene after a half-second wait.
        ProjectDreamGeneral.ChangementDeScene("EcranTitre", AnimatorPrincipal, (int)Orientations.Devant);
    }
}
