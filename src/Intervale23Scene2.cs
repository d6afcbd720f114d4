using System.Collections;
using UnityEngine;

public class Intervale23Scene2 : ConstructeurCinematique
{
    //Variables de la scène
    [SerializeField] private Vector3[] destinationCamera;
    [SerializeField] private Vector3[] rotationCamera;
    [SerializeField] private GameObject brume;
    [SerializeField] private GameObject disco;
    [SerializeField] private GameObject imageApparition;
    [SerializeField] private GameObject[] decors;
    [SerializeField] private GameObject[] groupesActeurs;
    [SerializeField] private GameObject projecteur;
    [SerializeField] private Animation manoirAnimation;
    [SerializeField] private Animation porteAnimation;
    private Animation apparitionManoir;
    //Les clips audio de la cinématique
    [SerializeField] private AudioClip toque;
    [SerializeField] private AudioClip ouverturePorte;
    [SerializeField] private AudioClip interrupteurLumiere;
    [SerializeField] private AudioClip vinyle;
    [SerializeField] private AudioClip musiqueBaron;
    /// <summary>
    /// 1ère cinématique. Apparitiondu Manoir
    /// </summary>
    IEnumerator Etape1()
    {
        brume.SetActive(true);
        decors[0].SetActive(true);
        decors[1].SetActive(false);
        decors[2].SetActive(false);

        RotationCamera(rotationCamera[0]);

        imageApparition.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        apparitionManoir.Play();

        // Etape1 resumes only after the camera's Animation has finished; a looping clip here would
        // keep the cutscene waiting forever.
        while (apparitionManoir.isPlaying) { yield return null; }

        yield return new WaitForSeconds(1f); 
        //On Déactive l'animation Unity
        apparitionManoir.enabled = false; 
        //Changement d'angle de caméra  
        RotationCamera(rotationCamera[1]);
        //On bouge la caméra un peu
        CameraPrincipale.transform.position = destinationCamera[1];
        //On joue l'autre autre animation
        manoirAnimation.Play("ManoirDeBlacktruve_Imposant"); 
        
        yield return new WaitForSeconds(1);
        //On active le premier groupe d'acteurs
        groupesActeurs[0].SetActive(true);
        //On fixe les personnages du Duo vers la caméra
        for (int a = 0; a < 2; a++)
        {
            ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, AnimatorActeur(a));
        }
        //On prépare des vecteurs de destination en fonction de les positions de base
        Vector3 destiRainwoy = new Vector3(Acteur(0).transform.position.x, Acteur(0).transform.position.y, -15f);
        Vector3 destiMichel = new Vector3(Acteur(1).transform.position.x, Acteur(1).transform.position.y, -15f);
        //On désgine les acteurs vers leur nouvelle destinatipn
        StartCoroutine(
            ProjectDreamGeneral.DeplacementCinematique(3, destiRainwoy, Acteur(0).transform)
                );
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destiMichel, Acteur(1).transform));
        //On boucle jusqu'à ce que l'ensemble des acteurs du groupe ait atteint leur objectif
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(0).transform,  destiRainwoy, 0.1f)
            || !ProjectDreamGeneral.DistanceCinematique(Acteur(1).transform, destiMichel, 0.1f)) {yield return null; }
        //On remets tout ce beau monde à l'avant
        for (int a = 0; a < 2; a++)
        {
            ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, AnimatorActeur(a));
        }
        //Ca discute du vinyle. 
        StartCoroutine(GestionDialogues.instance.Ouverture());
        // Every dialogue opening waits 0.37 s after starting Ouverture before the text begins, in
        // step with that opening.
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[0]);
        //Rainwoy soliloque
        while (GestionDialogues.instance.RetourneLecture()) { yield return null; }
        //Michel se lève de son siège
        Vector3 destinationTempo = Acteur(1).transform.position;
        destiMichel = new Vector3(-2, 2.34f, -11f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(7, destiMichel, Acteur(1).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(1).transform, destiMichel, 0.1f)) { yield return null; }
        //Michel tape dans la table. 

        //On joue l'anim du toque
        AnimatorActeur(1).SetFloat("PosesSpeciales", 0.5f);
        //Ya des effets sonores. Michel tape une fois, deux fois, trois fois
        for (int i = 0; i < 3; i++) {
            ProjectDreamGeneral.EffetSonore(0.3f, toque);
            yield return new WaitForSeconds(0.2f); }

        AnimatorActeur(0).SetFloat("PosesSpeciales", 0.2f);
        //Michel retourne à sa destination initiale
        AnimatorActeur(1).SetFloat("PosesSpeciales", 0);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(7, destinationTempo, Acteur(1).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(1).transform , destinationTempo, 0.1f)) { yield return null; }
        //Michel s'assoit à son siège
        yield return new WaitForSeconds(Time.deltaTime);
        //Michel fixe Rainwoy
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, AnimatorActeur(0));
        //Rainwoy fixe Michel
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Droite, AnimatorActeur(1));
        //On discute de "Que faire alors?"
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[1]);
        while (GestionDialogues.instance.RetourneLecture()) { yield return null; }
        //Rainwoy pose sa main sur la table
        AnimatorActeur(0).SetFloat("PosesSpeciales", 0);
        //Le Duo se contente d'un temps de réflexion
        yield return new WaitForSeconds(1f); 
        for (int x = 0; x < 2; x++)
        {
            ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, AnimatorActeur(x));
        }

        //La porte du fond d'ouvre
        ProjectDreamGeneral.EffetSonore(0.3f, ouverturePorte);
        porteAnimation.Play();

        while (porteAnimation.isPlaying) { yield return null; } //On attend

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[2]);
        //Michel et Rainwoy discutent de voguer vers le Manoir de Paysage. 
        while (GestionDialogues.instance.RetourneLecture()) { yield return null; }
        //Le Duo se dirige vers la destination
        destiRainwoy = new Vector3(Acteur(0).transform.position.x, Acteur(0).transform.position.y, -10f);
        destiMichel = new Vector3(Acteur(1).transform.position.x, Acteur(1).transform.position.y, -10f);

        StartCoroutine(
            ProjectDreamGeneral.DeplacementCinematique(7,destiRainwoy,Acteur(0).transform)
                );
        StartCoroutine(
            ProjectDreamGeneral.DeplacementCinematique(7,destiMichel,Acteur(1).transform)
                );
        //On attend l'arrivée
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(0).transform , destiRainwoy, 0.1f) ||
            !ProjectDreamGeneral.DistanceCinematique(Acteur(1).transform, destiMichel, 0.1f)) { yield return null; }

        //On commance la phase 2
        StartCoroutine(Etape2());
    }

    /// <summary>
    /// 2ème Cinématique. Mise en place de la discothèque
    /// </summary>
    IEnumerator Etape2()
    {
        //Fondu pour la suite. La musique de fond se coupe aussi
        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1));
        ProjectDreamGeneral.FonduFermant();
        // The 3 s wait covers the fade-out, so the camera moves and the set changes happen off
        // screen.
        yield return new WaitForSeconds(3f);
        CameraPrincipale.transform.position = destinationCamera[2];
        RotationCamera(rotationCamera[2]);
        decors[0].SetActive(false);
        decors[1].SetActive(true);
        decors[2].SetActive(false);
        imageApparition.SetActive(false);
        brume.SetActive(false);
        groupesActeurs[0].SetActive(false);

        groupesActeurs[1].SetActive(true);

        // Actor 2 belongs to the second group; it is enabled here before its Animator is used on
        // the next line.
        Acteur(2).SetActive(true);
        //Gus comprend qu'il est responsable des lumières et lève la main
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, AnimatorActeur(2));
        ProjectDreamGeneral.FonduOuvrant();
        ProjectDreamGeneral.EffetSonore(0.3f, interrupteurLumiere);
        projecteur.SetActive(true);
        yield return new WaitForSeconds(2f);
        //Gus baisse la main
        Acteur(2).SetActive(true);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[3]);
        //Gus comprend qu'il doit éteindre toutes les lumières
        while (GestionDialogues.instance.RetourneLecture()) { yield return null; }
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorActeur(2));

        // No Ouverture call here, because the dialogue box stays open from the previous exchange.
        GestionDialogues.instance.DemarreDialogue(dialogues[4]);
        while (GestionDialogues.instance.RetourneLecture()) { yield return null; }

        ProjectDreamGeneral.EffetSonore(0.3f, interrupteurLumiere);
        ProjectDreamGeneral.FonduFermant();
        yield return new WaitForSeconds(2);
        //Les lumières se ferment en même temps que la boule disco apparait
        AnimatorActeur(2).SetBool("Disko", true);
        projecteur.SetActive(false);
        decors[1].SetActive(false);
        decors[2].SetActive(true);
        // One frame passes after the decor swap and before the camera move and actor setup.
        yield return null;
        CameraPrincipale.transform.position = destinationCamera[3];
        RotationCamera(rotationCamera[3]);
        // Actors 2 through 14 make up the dancing crowd; every loop over that group uses the same
        // bounds 2 to 14, so a change to the crowd size has to be made in each loop.
        for (int a = 2; a < 15; a++)
        {
            Acteur(a).SetActive(true);
            // PosesSpeciales 0.1 is the dancing pose here; it is set back to 0 when the music
            // stops and to 0.1 again when it resumes.
            AnimatorActeur(a).SetFloat("PosesSpeciales", 0.1f);
        }
        disco.SetActive(true);
        ProjectDreamGeneral.FonduOuvrant();
        ProjectDreamGeneral.EffetSonore(0.3f, interrupteurLumiere);
        ProjectDreamGeneral.NouvelleMusique(musiqueBaron, 1);
        yield return new WaitForSeconds(2f);
        //On informe que la fête comment!
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[5]);
        while (GestionDialogues.instance.RetourneLecture()) { yield return null; }
        //Hashel va mettre le vinyle. Il faudra qu'on poussse la destination un peu plus loin.
        yield return new WaitForSeconds(1.5f);
        // Actor 15 is enabled on its own, outside the crowd range 2 to 14.
        Acteur(15).SetActive(true);
        // The starting point (14, 0, 0) is kept so Actor 15 can be sent back there after dialogue
        // 7.
        Vector3 origineHashel = new Vector3(14, 0, 0);
        Vector3 destinationTempo = new Vector3(3, 0, 0);

        StartCoroutine(
            ProjectDreamGeneral.DeplacementCinematique(5,destinationTempo,Acteur(15).transform)
            );

        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(15).transform,  destinationTempo, 0.1f))
        {
            yield return null;
        }

        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, AnimatorActeur(15));

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[6]);
        while (GestionDialogues.instance.RetourneLecture()) { yield return null; }
        ProjectDreamGeneral.EffetSonore(0.3f, vinyle);
        //On Fct la musique et on but les chara
        ProjectDreamGeneral.SceneActive.AudioSource().Pause();
        for (int i = 2; i < 15; i++)
        {
            AnimatorActeur(i).SetFloat("PosesSpeciales", 0);
        }
        //Ya Glap glap glap demande où est la musique
        GestionDialogues.instance.DemarreDialogue(dialogues[7]);
        while (GestionDialogues.instance.RetourneLecture()) { yield return null; }
        //On lui explique que son boulet. 
        StartCoroutine(
            ProjectDreamGeneral.DeplacementCinematique(5,origineHashel,Acteur(15).transform)
            );
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(15).transform, origineHashel, 0.1f))
        {
            yield return null;
        }
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[8]);
        while (GestionDialogues.instance.RetourneLecture()) { yield return null; }
        //On lance la déflagration
        for (int a = 2; a < 15; a++)
        {
            AnimatorActeur(a).SetFloat("PosesSpeciales", 0.1f);
        }
        ProjectDreamGeneral.SceneActive.AudioSource().Play();
        yield return new WaitForSeconds(1); //Transition jusqu'à la suite
     
        // Actor 15 walks back to the same destinationTempo used before, the spot at the turntable.
        StartCoroutine(
            ProjectDreamGeneral.DeplacementCinematique(5,destinationTempo,Acteur(15).transform)
            );

        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(15).transform,  destinationTempo, 0.1f))
        {
            yield return null;
        }

        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, AnimatorActeur(15));

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[9]);
        while (GestionDialogues.instance.RetourneLecture()) { yield return null; }
        // ProchaineScene starts only after the last dialogue has finished reading.
        StartCoroutine(ProchaineScene(Vector3.zero));
    }
    //Autres fonctions de la Scène
    public override void Preconfiguration()
    {
        // Every decor and actor group starts hidden; the Etape steps then switch on only what each
        // shot needs.
        for (int a = 0; a < decors.Length; a++)
        {
            decors[a].SetActive(false);
        }

        for (int i = 0; i < groupesActeurs.Length; i++)
        {
            groupesActeurs[i].SetActive(false);
        }
        //On charge l'animation du Manoir
        manoirAnimation.Play("ManoirDeBlacktruve_Base");

        // apparitionManoir is taken from the main camera here, so Preconfiguration must run before
        // Etape1 plays it, and the camera must carry an Animation component.
        apparitionManoir = CameraPrincipale.GetComponent<Animation>();

        // Camera position 0 is set before the first frame; rotation 0 is applied in Etape1.
        CameraPrincipale.transform.position = destinationCamera[0];

    }
    public override IEnumerator Start()
    {

        // Start yields after one frame, while Etape1 keeps running as a separate coroutine.
        StartCoroutine(Etape1());
        yield return null;
    }
}
