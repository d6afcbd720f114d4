using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization.Tables;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using TMPro;

[System.Serializable]
public class ProjectDreamGeneral
{
    /// <summary>
    /// Static, so it is shared by every caller; set true when a jingle is spawned and only cleared
    /// through JingleEnCours, so until then every later Jingle request is dropped.
    /// </summary>
    private static bool jingleEnCours;
    private static Transform transformAlex;
    private static Animator animatorAlex;

    // Les composants essentiels
    private static GameManager gameManager; // Le GameManager
    private static PlayerBehavior alex;
    private static Chronometre chrono;
    private static Hud hud;
    private static SceneBase sceneBase;
    private static CameraGameplay cameraGameplay;

    /// <summary>
    /// Must run before any other member here is used: every static below stays null until then.
    /// Throws if no object named "Alex" exists, since GetComponent is called on the Find result
    /// directly.
    /// </summary>
    public static void PreconfigurationProjectDreamGeneral()
    {
        gameManager = Object.FindFirstObjectByType<GameManager>();
        alex = GameObject.Find("Alex").GetComponent<PlayerBehavior>();
        transformAlex = alex.transform;
        // Taken from children because the Animator sits under Alex rather than on the root object.
        animatorAlex = alex.GetComponentInChildren<Animator>();
        chrono = Object.FindFirstObjectByType<Chronometre>();
        hud = Object.FindFirstObjectByType<Hud>();
    }

    /// <summary>
    /// Retourne le composant GameManager
    /// </summary>
    public static GameManager GameManager()
    {
        return gameManager;
    }

    //******************************** ALEX ********************************//

    /// <summary>
    /// Retourne le PlayerBehavior du personnage d'Alex
    /// </summary>
    public static PlayerBehavior Alex()
    {
        return alex;
    }

    /// <summary>
    /// Acquisition de la SceneBase contenue dans GameManager
    /// </summary>
    public static SceneBase SceneActive
    {
        get { return sceneBase; }
        set { sceneBase = value; }
    }

    /// <summary>
    /// Corrige la direction du sprite
    /// </summary>
    /// <param name="origine">Point du gameObject qui effectue le déplacement</param>
    /// <param name="target">Destination du gameObject</param>
    /// <param name="anim">Animator qui reçoit les directions</param>
    public static void RegardSprite(Vector3 origine, Vector3 target, Animator anim)
    {
        // Détermine la direction référente à l'origine
        Vector3 direction = (target - origine).normalized;
        // Sécurité pour éviter un résultat supérieur à 1 ou inférieur à -1
        float directionX = Mathf.Clamp(direction.x, -1f, 1f);
        // Normalized components already lie in [-1, 1]; the clamp only guards float rounding. A
        // zero-length direction normalizes to zero, so both parameters become 0.
        float directionY = Mathf.Clamp(direction.y, -1f, 1f);
        // Envoi des valeurs au LinkSprite
        anim.SetFloat("X", directionX);
        anim.SetFloat("Y", directionY);
    }

    /// <summary>
    /// Corrige la direction du sprite
    /// </summary>
    /// <param name="origine">Point du gameObject qui effectue le déplacement</param>
    /// <param name="target">Destination du gameObject</param>
    /// <param name="anim">Animator qui reçoit les directions</param>
    public static void RegardSpriteCinematique(Vector3 origine, Vector3 target, Animator anim)
    {
        // Détermine la direction référente à l'origine
        Vector3 direction = (target - origine).normalized;
        // Sécurité pour éviter un résultat supérieur à 1 ou inférieur à -1
        float directionX = Mathf.Clamp(direction.x, -1f, 1f);
        // Y is computed but not sent; the animator's "Y" receives the depth difference instead, so
        // on the X/Z plane moving away along +Z faces up.
        float directionY = Mathf.Clamp(direction.y, -1f, 1f);
        // Envoi des valeurs au LinkSprite
        anim.SetFloat("X", directionX);
        // Renvoi la troisième dimension à la deuxième
        anim.SetFloat("Y", direction.z);
    }

    //***************** Personnage indépendant du déplacement *****************//
    /// <summary>
    /// Regarde sur un axe prédéfini
    /// </summary>
    /// <param name="dir">La direction que le personnage regarde actuellement</param>
    /// <param name="anim">Animator du personnage</param>
    public static void RegardSpriteIdependant(int dir, Animator anim)
    {        
        // Any animator under a PlayerBehavior is taken to be Alex's, so the facing is recorded on
        // the static Alex, not on the found component.
        if (anim.GetComponentInParent<PlayerBehavior>())
        {
            Alex().RetourneDirection = dir;
        }
        // Numpad convention: 2 down, 4 left, 6 right, 8 up. Any other value zeroes both
        // parameters.
        switch (dir)
        {
            case (int)Orientations.Devant: // Regarder le sol
                anim.SetFloat("X", 0f);
                anim.SetFloat("Y", -1f);
                break;
            case (int)Orientations.Gauche: // Regarder la gauche
                anim.SetFloat("X", -1f);
                anim.SetFloat("Y", 0f);
                break;
            case (int)Orientations.Droite: // Regarder la droite
                anim.SetFloat("X", 1f);
                anim.SetFloat("Y", 0f);
                break;
            case (int)Orientations.Derriere: // Regarder le ciel
                anim.SetFloat("X", 0f);
                anim.SetFloat("Y", 1f);
                break;
            default:
                anim.SetFloat("X", 0f);
                anim.SetFloat("Y", 0f);
                break;
        }
    }

    public static Animator AnimatorAlex()
    {
        return animatorAlex;
    }

    //****************************** DEPLACEMENTS ******************************//

    /// <summary>
    /// Permet aux sprites d'un gameObject de regarder une direction prédéterminée, marche aussi pour n'importe quel sprites
    /// </summary>
    /// <param name="scene">Scene à charger</param>
    /// <param name="anim">courant actuel de l'animation du personnage</param>
    /// <param name="dir">Direction de l'animation final du personnage</param>
    public static void ChangementDeScene(string scene, Animator anim, int dir)
    {
        // Turns Alex's animator, not the anim argument, so Alex faces dir when the next scene
        // opens; LoadScene completes on the next frame, so this value is still set before the
        // switch.
        RegardSpriteIdependant(dir, AnimatorAlex());
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// Déplacement vers une destination, method Update
    /// </summary>
    /// <param name="velocite">Vitesse de déplacement</param>
    /// <param name="destination">Destination du link</param>
    public static IEnumerator DeplacementDestination(float velocite, Vector3 destination, Transform gameObject)
    {
        float memoireX = 0f, memoireY = 0f;
        // The Animator stays non-null even when the object has none, so the null checks below
        // never skip, and the calls that follow go through this bare instance.
        Animator animator = new Animator();
        if (gameObject.gameObject.GetComponent<Animator>())
        {
            animator = gameObject.gameObject.GetComponent<Animator>();
            animator.SetBool("IsMove", true);
        } else if (gameObject.gameObject.GetComponentInChildren<Animator>())
        {
            animator = gameObject.gameObject.GetComponentInChildren<Animator>();
            animator.SetBool("IsMove", true);
        }

        // Planar test (x, y only) with a 0.1 tolerance; a destination with a different z still
        // ends the loop once x and y match.
        while (!Distance(gameObject, destination, .1f))
        {
            // Evite le dépassement du joueur si la vitesse est trop élevée 
            float frame = Mathf.Clamp(velocite, 0f, velocite * Time.deltaTime);
            gameObject.position = Vector3.MoveTowards(gameObject.position, destination, frame);
            if(animator != null)
            {
                // Facing from the previous frame is kept so that when movement stops the sprite
                // keeps its last walking direction rather than the value RegardSprite writes on
                // arrival, which can swing near the target.
                memoireX = animator.GetFloat("X");
                memoireY = animator.GetFloat("Y");
                RegardSprite(gameObject.position, destination, animator);
            }            
            yield return null;
        }
        if (animator != null)
        {
            animator.SetFloat("X", memoireX);
            animator.SetFloat("Y", memoireY);
            animator.SetBool("IsMove", false);
        }
    }

    /// <summary>
    /// Déplacement vers une destination, method Update
    /// </summary>
    /// <param name="velocite">Vitesse de déplacement</param>
    /// <param name="destination">Destination du link</param>
    public static IEnumerator DeplacementCinematique(float velocite, Vector3 destination, Transform gameObject)
    {
        float memoireX = 0f, memoireY = 0f;
        Animator animator = null;
        if (gameObject.gameObject.GetComponent<Animator>())
        {
            animator = gameObject.gameObject.GetComponent<Animator>();
            animator.SetBool("IsMove", true);
        }
        else if (gameObject.gameObject.GetComponentInChildren<Animator>())
        {
            animator = gameObject.gameObject.GetComponentInChildren<Animator>();
            animator.SetBool("IsMove", true);
        }
        // Full 3D distance, so this coroutine only ends once z also matches within 0.1.
        while (!DistanceCinematique(gameObject, destination, .1f))
        {
            // Evite le dépassement du joueur si la vitesse est trop élevée 
            float frame = Mathf.Clamp(velocite, 0f, velocite * Time.deltaTime);
            gameObject.position = Vector3.MoveTowards(gameObject.position, destination, frame);
            if (animator != null)
            {
                memoireX = animator.GetFloat("X");
                memoireY = animator.GetFloat("Y");
                RegardSpriteCinematique(gameObject.position, destination, animator);
            }
            yield return null;
        }
        if (animator != null)
        {
            animator.SetFloat("X", memoireX);
            animator.SetFloat("Y", memoireY);
            animator.SetBool("IsMove", false);
        }
    }

    /// <summary>
    /// Saute d'un point vers un autre dans un tempo fixé
    /// </summary>
    /// <param name="velocite">Vitesse du personnage</param>
    /// <param name="destination">Destination sur l'axe X et Y</param>
    /// <param name="gameObject">GameObject concerné</param>
    public static IEnumerator Saut(float velocite, Vector3 destination, GameObject gameObject)
    {
        // One frame is skipped before the collider is touched.
        yield return null;
        // Evite le saut sur certains éléments
        Collider2D colliderGameObject = gameObject.GetComponent<Collider2D>();
        // Throws if the object has no Collider2D; the collider stays disabled if the coroutine is
        // stopped before arriving.
        colliderGameObject.enabled = false;
        // Mise en place des animations de déplacement
        Animator animator = gameObject.GetComponent<Animator>();
        RegardSprite(gameObject.transform.position, destination,animator);
        // Retrait des sprites traditionnels
        SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
        // Order is saved and restored around the jump so any change to it during the jump is
        // undone.
        int memoireLayer = sprite.sortingOrder;
        while (!Distance(gameObject.transform, destination,.1f))
        {
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, destination, velocite * Time.deltaTime);
            // Waits roughly one frame per step, yet the step still uses deltaTime, so the speed
            // stays near velocite.
            yield return new WaitForSeconds(Time.deltaTime);
        }
        sprite.sortingOrder = memoireLayer;
        colliderGameObject.enabled = true;
    }

    /// <summary>
    /// Calcul la position d'opposition d'un ennemi dans le but de fuir
    /// </summary>
    /// <param name="position">La position du gameObject actuel</param>
    /// <param name="aFuir">La position du gameObject auquel on veut fuir</param>
    public static Vector3 CalculPositionOpposee(Vector3 position, Vector3 aFuir)
    {
        // Lands 40 units past the threat on each axis, away from the object; equal coordinates
        // count as the greater side, giving +40. Z is always reset to 0.
        float posX, posY;
        if (position.x < aFuir.x)
        {
            posX = aFuir.x - 40;
        }
        else
        {
            posX = aFuir.x + 40;
        }

        if (position.y < aFuir.y)
        {
            posY = aFuir.y - 40;
        } else
        {
            posY = aFuir.y + 40;
        }
        return new Vector3(posX, posY, 0f);
    }

    /// <summary>
    /// Calcule le nombre inverse
    /// </summary>
    /// <param name="nombre">The calculate of the inverse of the number</param>
    public static float CalculInverse(float nombre)
    {   
        return nombre * -1f;
    }

    public static Transform TransformAlex()
    {
        return transformAlex;
    }

    //******************************** COURBES ********************************//

    /// <summary>
    /// Permet à un gameObject d'effectuer un trajet influencer par les tangentes
    /// </summary>
    /// <param name="pointA">Le point de départ du gameObject</param>
    /// <param name="pointB">Le point d'arrivée du gameObject</param>
    /// <param name="tangente">La force qu'aura la courbe</param>
    public static Vector3 CourbeBezier(Vector3 pointA, Vector3 pointB, float tangente)
    {
        Vector3 calculA = pointA;
        // Control points are the two ends lifted 5 units in y, giving an arc bowed upward; z is
        // forced to 0 on the lifted points, so in 3D the curve drifts towards z = 0 mid-way.
        Vector3 calculB = new Vector3(pointA.x, pointA.y + 5, 0);
        Vector3 calculC = pointB;
        Vector3 calculD = new Vector3(pointB.x, pointB.y + 5, 0);

        Vector3 lerpAB = Vector3.Lerp(calculA, calculB, tangente);
        // The middle stage goes from the lifted start to the lifted end, so the point order is A,
        // B, D, C.
        Vector3 lerpBC = Vector3.Lerp(calculB, calculD, tangente);
        Vector3 lerpCD = Vector3.Lerp(calculD, calculC, tangente);

        // De Casteljau reduction: with t = 0.5 between (0,0) and (10,0) the result is (5, 3.75).
        Vector3 lerpABC = Vector3.Lerp(lerpAB, lerpBC, tangente);
        Vector3 lerpBCD = Vector3.Lerp(lerpBC, lerpCD, tangente);
        return Vector3.Lerp(lerpABC, lerpBCD, tangente);
    }

    /// <summary>
    /// IEnumerator d'un déplacement par courbe
    /// </summary>
    /// <param name="gameObject">Le transform du gameObject concerné</param>
    /// <param name="vitesse">La vitesse de déplacement du gameObject</param>
    /// <param name="delta">La progression de l'actuelle courbe de trajet du gameObject</param>
    /// <param name="pointA">Le point de départ du gameObject</param>
    /// <param name="pointB">Le point d'arrivée du gameObject</param>
    /// <param name="tangente">La force qu'aura la courbe</param>
    public static IEnumerator DeplacementCourbe(Transform gameObject, float vitesse, float delta, Vector3 pointA, Vector3 pointB, float tangente, bool rotation)
    {
        float tempsEcoule = 0f;
        while (!Distance(gameObject, pointB, .1f))
        {
            Vector3 lerpABC = CourbeBezier(pointA, pointB, tangente);
            tempsEcoule += Time.fixedDeltaTime;
            // Progress stops at 1 after 1/vitesse seconds of accumulated time, where the curve
            // lands on pointB, so the loop ends even when a step skips the 0.1 arrival window.
            float pourcentageProgression = Mathf.Clamp01(tempsEcoule * vitesse);

            gameObject.position = CourbeBezier(pointA, pointB, pourcentageProgression);
            // A look-ahead point a delta further along the curve gives the heading; past 1 it lies
            // beyond the curve's end.
            Vector3 futurPointCourbe = CourbeBezier(pointA, pointB, pourcentageProgression + delta);
            Vector3 directionRotation = new Vector3(futurPointCourbe.x - gameObject.position.x, futurPointCourbe.y - gameObject.position.y, 0f);
            if (rotation)
            {
                // Forward stays on Z so only the in-plane rotation changes, pointing the object's
                // up axis along the path.
                gameObject.rotation = Quaternion.LookRotation(Vector3.forward, directionRotation);
            }            
            // Time advances by fixedDeltaTime per step regardless of real frame time, so the
            // curve's speed follows the count of steps.
            yield return new WaitForSeconds(Time.fixedDeltaTime);
        }
    }

    /// <summary>
    /// IEnumerator d'un déplacement par courbe
    /// </summary>
    /// <param name="gameObject">Le transform du gameObject concerné</param>
    /// <param name="vitesse">La vitesse de déplacement du gameObject</param>
    /// <param name="delta">La progression de l'actuelle courbe de trajet du gameObject</param>
    /// <param name="pointA">Le point de départ du gameObject</param>
    /// <param name="pointB">Le point d'arrivée du gameObject</param>
    /// <param name="tangente">La force qu'aura la courbe</param>
    public static IEnumerator DeplacementCourbe3D(Transform gameObject, float vitesse, float delta, Vector3 pointA, Vector3 pointB, float tangente)
    {
        float tempsEcoule = 0f;
        while (!DistanceCinematique(gameObject, pointB, .1f))
        {
            Vector3 lerpABC = CourbeBezier(pointA, pointB, tangente);
            tempsEcoule += Time.fixedDeltaTime;
            float pourcentageProgression = Mathf.Clamp01(tempsEcoule * vitesse);

            gameObject.position = CourbeBezier(pointA, pointB, pourcentageProgression);
            Vector3 futurPointCourbe = CourbeBezier(pointA, pointB, pourcentageProgression + delta);
            yield return new WaitForSeconds(Time.fixedDeltaTime);
        }
    }

    //******************************** DISTANCE ********************************//

    /// <summary>
    /// Calcule la distance entre deux gameObject
    /// </summary>
    /// <param name="transform1">Le transform du gameObject 1</param>
    /// <param name="transform2">Le transform du gameObject 2</param>
    /// <param name="distanceTrue">La distance résultante</param>
    public static bool Distance(Transform transform1, Transform transform2, float distanceTrue)
    {
        float distanceX = (transform1.position.x - transform2.position.x) * (transform1.position.x - transform2.position.x);
        float distanceY = (transform1.position.y - transform2.position.y) * (transform1.position.y - transform2.position.y);

        // Strict less-than: a distance exactly equal to distanceTrue counts as not arrived.
        if (Mathf.Sqrt(distanceX + distanceY) < distanceTrue)
        {
            return true;
        }

        return false;
    }

    public static bool Distance(Transform transform, Vector3 position, float distanceTrue)
    {
        float distanceX = (transform.position.x - position.x) * (transform.position.x - position.x);
        float distanceY = (transform.position.y - position.y) * (transform.position.y - position.y);

        if (Mathf.Sqrt(distanceX + distanceY) < distanceTrue)
        {
            return true;
        }

        return false;
    }

    //**************** SOUS FORME SPHERIQUE ****************//

    public static bool DistanceCinematique(Transform transform1, Transform transform2, float distanceTrue)
    {
        float distanceX = (transform1.position.x - transform2.position.x) * (transform1.position.x - transform2.position.x);
        float distanceY = (transform1.position.y - transform2.position.y) * (transform1.position.y - transform2.position.y);
        float distanceZ = (transform1.position.z - transform2.position.z) * (transform1.position.z - transform2.position.z);

        if (Mathf.Sqrt(distanceX + distanceY + distanceZ) < distanceTrue)
        {
            return true;
        }

        return false;
    }

    public static bool DistanceCinematique(Transform transform, Vector3 position, float distanceTrue)
    {
        float distanceX = (transform.position.x - position.x) * (transform.position.x - position.x);
        float distanceY = (transform.position.y - position.y) * (transform.position.y - position.y);
        float distanceZ = (transform.position.z - position.z) * (transform.position.z - position.z);

        if (Mathf.Sqrt(distanceX + distanceY + distanceZ) < distanceTrue)
        {
            return true;
        }

        return false;
    }

    //******************************** AUDIO ********************************//
    // FERMETURE //
    /// <summary>
    /// Permet un fondu sonore
    /// </summary>
    /// <param name="duree">Temps du fondu en secondes)</param>
    public static IEnumerator FermetureBGM(float duree)
    {
        // Volume falls by 1/duree per second, so duree 2 takes about 2 s from full volume.
        while (0f < sceneBase.AudioSource().volume)
        {
            // AudioSource clamps volume to [0, 1], so a step below zero lands on 0 and ends the
            // loop.
            sceneBase.AudioSource().volume = sceneBase.AudioSource().volume - (Time.deltaTime / duree);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // Playback is not stopped; the clip keeps running at zero volume.
        sceneBase.AudioSource().volume = 0f;
    }

    /// <summary>
    /// Permet un fondu sonore immédiat
    /// </summary>
    public static void FermetureSansDelaisBGM()
    {
        sceneBase.AudioSource().volume = 0f;
    }

    // REPRISE //
    /// <summary>
    /// Permet un fondu sonore
    /// </summary>
    /// <param name="duree">Temps du fondu en secondes)</param>
    public static IEnumerator RepriseBGM(float duree)
    {
        // Play restarts the clip from the beginning before fading in.
        sceneBase.AudioSource().Play();
        while (sceneBase.AudioSource().volume < 1)
        {
            sceneBase.AudioSource().volume = sceneBase.AudioSource().volume + Time.deltaTime;
            // Volume rises by deltaTime per step, but each wait lasts deltaTime*duree, so a larger
            // duree gives a slower fade-in (about duree seconds from silence).
            yield return new WaitForSeconds(Time.deltaTime * duree);
        }
        sceneBase.AudioSource().volume = 1f;
    }

    /// <summary>
    /// Permet un fondu sonore immédiat
    /// </summary>
    public static void RepriseSansDelaiBGM()
    {
        sceneBase.AudioSource().volume = 1f;
    }

    // FONDU BGS //
    /// <summary>
    /// Permet un fondu sonore
    /// </summary>
    /// <param name="duree">Temps du fondu en secondes)</param>
    public static IEnumerator FonduBGS(float duree)
    {
        AudioSource ambiance = GameObject.Find("Ambiance").GetComponent<AudioSource>();
        while (0f < ambiance.volume)
        {
            ambiance.volume = ambiance.volume - (Time.deltaTime / duree);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // The clip is cleared after the fade, then volume reset to 1 so the next clip assigned
        // starts audible.
        ambiance.clip = null;
        ambiance.volume = 1f;
    }

    /// <summary>
    /// Joue un jingle dans la scène actuelle
    /// </summary>
    /// <param name="jingle">Le jingle choisi</param>
    /// <param name="repriseFondue">Reprise en fondu ou non</param>
    public static void Jingle(AudioClip jingle, bool repriseFondue)
    {
        if (!jingleEnCours)
        {
            jingleEnCours = true;
            // Creates a template object with the components, then Instantiate below makes a copy
            // that plays; the template stays in the scene as well.
            GameObject jingleGameObj = new GameObject("Jingle", typeof(AudioSource), typeof(Jingle));
            AudioSource audioSource = jingleGameObj.GetComponent<AudioSource>();
            jingleGameObj.GetComponent<Jingle>().RepriseFondue = repriseFondue;
            audioSource.playOnAwake = true;
            audioSource.volume = 1f;
            audioSource.clip = jingle;
            // playOnAwake is set before cloning so the copy starts playing as soon as it awakes.
            Object.Instantiate(jingleGameObj);
        }
    }

    /// <summary>
    /// Joue un jingle dans la scène actuelle
    /// </summary>
    /// <param name="jingle">Le jingle choisi</param>
    /// <param name="repriseFondue">Reprise en fondu ou non</param>
    /// <param name="nouvelleMusique">La musique qui suivra le jingle</param>
    public static void Jingle(AudioClip jingle, bool repriseFondue, AudioClip nouvelleMusique)
    {
        if (!jingleEnCours)
        {
            jingleEnCours = true;
            GameObject jingleGameObj = new GameObject("Jingle", typeof(AudioSource), typeof(Jingle));
            AudioSource audioSource = jingleGameObj.GetComponent<AudioSource>();
            Jingle jingleScript = jingleGameObj.GetComponent<Jingle>();
            jingleScript.NouvelleMusique = nouvelleMusique;
            jingleScript.RepriseFondue = repriseFondue;
            audioSource.playOnAwake = true;
            audioSource.volume = 1f;
            audioSource.clip = jingle;
            Object.Instantiate(jingleGameObj);
        }
    }

    /// <summary>
    /// Permet l'accès à la variable jingleEnCours
    /// </summary>
    public static bool JingleEnCours
    {
        get { return jingleEnCours; }
        set { jingleEnCours = value; }
    }

    /// <summary>
    /// Permet l'instantiation d'un effet sonore
    /// </summary>
    /// <param name="volume">Le volume sonore de l'effet (0 pour Muet, 1 pour Haut)</param>
    /// <param name="clip">L'effet sonore</param>
    public static void EffetSonore(float volume, AudioClip clip)
    {
        // The clamped value is discarded; volume goes in as passed, and AudioSource clamps it to
        // [0, 1] itself.
        Mathf.Clamp(volume, 0f, 1f);
        GameObject soundGameObj = new GameObject("EffetSonore", typeof(AudioSource), typeof(EffetSonore));
        AudioSource audioSource = soundGameObj.GetComponent<AudioSource>();
        audioSource.playOnAwake = true;
        audioSource.volume = volume;
        audioSource.clip = clip;
        Object.Instantiate(soundGameObj);
    }

    /// <summary>
    /// Lance une nouvelle musique
    /// </summary>
    /// <param name="musique">Clip de la musique à lancer</param>
    /// <param name="pitch">Modulation de la fréquence du son</param>
    public static void NouvelleMusique(AudioClip musique, float pitch)
    {
        // Replaces the current clip and restarts it at full volume, cutting any fade in progress.
        sceneBase.AudioSource().clip = musique;
        sceneBase.AudioSource().volume = 1f;
        sceneBase.AudioSource().pitch = pitch;
        sceneBase.AudioSource().Play();
    }

    //******************************** CHRONOMETRE ********************************//
    // DEMARRE //
    /// <summary>
    /// Active le chronomètre
    /// </summary>
    /// <param name="duree">Durée du chronomètre</param>
    public static void ChronoActive(int duree)
    {
        chrono.ActiveChronometre(duree);
    }

    // DESACTIVE //
    /// <summary>
    /// Desactive le chronomètre
    /// </summary>
    public static void ChronoDesactive()
    {
        chrono.DesactiveChronometre();
    }

    // BONUS //
    /// <summary>
    /// Bonus sur le chronomètre
    /// </summary>
    /// <param name="bonus">Bonus de temps appliqué</param>
    public static void ChronoBonus(int bonus)
    {
        chrono.BonusTemps(bonus);
    }

    // MALUS //
    /// <summary>
    /// Malus sur le chronomètre
    /// </summary>
    /// <param name="malus">Malus appliqué sur la durée du chrono</param>
    public static void ChronoMalus(int malus)
    {
        chrono.MalusTemps(malus);
    }

    // PAUSE //
    /// <summary>
    /// Met en pause le chronomètre
    /// </summary>
    /// <param name="pause">Action à faire, en pause (true) ou non en pause (false)</param>
    public static void ChronoPause(bool pause)
    {
        chrono.Pause(pause);
    }

    /// <summary>
    /// Retourne la valeur du booléen actif
    /// </summary>
    public static bool ChronoRetourneActivation()
    {
        return chrono.RetourneChronoActif();
    }

    /// <summary>
    /// Retourne la durée actuelle du chronomètre
    /// </summary>
    public static int ChronoRetourneTemps()
    {
        return chrono.RetourneDuree();
    }

    /// <summary>
    /// Retourne le composant Hud
    /// </summary>
    public static Hud Hud { get { return hud; } set { hud = value; } }

    //******************************** HUD ********************************/

    /// <summary>
    /// Fondu animé de fermeture
    /// </summary>
    public static void FonduFermant()
    {
        hud.JoueFermetureFondu();
    }

    /// <summary>
    /// Fondu animé d'ouverture
    /// </summary>
    public static void FonduOuvrant()
    {
        hud.JoueOuvertureFondu();
    }

    /// <summary>
    /// Fondu d'une forme de fermeture
    /// </summary>
    public static void FonduFermantForme()
    {
        hud.JoueFermeture();
    }

    /// <summary>
    /// Fondu d'une forme d'ouverture
    /// </summary>
    public static void FonduOuvrantForme()
    {
        hud.JoueOuverture();
    }

    /// <summary>
    /// Change le fondu actuel pour un autre
    /// </summary>
    /// <param name="fondu">La nouvelle forme du fondu</param>
    public static void ChangeFormeFondu(int fondu)
    {
        hud.ChangeFondu(fondu);
    }

    /// <summary>
    /// Annule l'animation du texte nom de scène
    /// </summary>
    public static void ArretNomScene()
    {
        hud.ArretNomDeLaScene();
    }

    /// <summary>
    /// Lance l'animation du chronomètre du hud
    /// </summary>
    public static void CompteARebour()
    {
        hud.DemarreCompteARebour();
    }

    /// <summary>
    /// Retourne l'état du Hud du compte à rebour
    /// </summary>
    public static bool VerificationFinCompteARebour()
    {
        return hud.FinCompteARebour;
    }

    /// <summary>
    /// Rend le Hud visible ou non
    /// </summary>
    /// <param name="visible">Active ou désactive le Hud</param>
    public static void HudVisible(bool visible)
    {
        hud.HudVisible(visible);
    }

    //******************************** CAMERA ********************************//
    /// <summary>
    /// Définition de la caméra du gameplay dans ProjectDreamGeneral
    /// </summary>
    /// <param name="camera">CameraGameplay</param>
    public static void CameraGameplayDefinition(CameraGameplay camera)
    {
        cameraGameplay = camera;
    }

    /// <summary>
    /// Retourne la position de la caméra principale
    /// </summary>
    public static Vector3 CameraPosition()
    {
        return Camera.main.transform.position;
    }

    /// <summary>
    /// Change la cible de la caméra principale en un transform en particulier
    /// </summary>
    /// <param name="nouvelleVitesse">Nouvelle vitesse du focus</param>
    /// <param name="nouvelleCible">Nouveau transform à focus</param>
    public static void CameraChangerCible(float nouvelleVitesse, Transform nouvelleCible)
    {
        cameraGameplay.ChangeCible(nouvelleVitesse, nouvelleCible);
    }

    /// <summary>
    /// Retourne la cible principale de la caméra principale
    /// </summary>
    public static Transform CameraCibleActuelle()
    {
        return cameraGameplay.CibleActuelle;
    }

    /// <summary>
    /// Change la vitesse de la caméra principale
    /// </summary>
    /// <param name="nouvelleVitesse">Nouvelle vitesse de la caméra (si 0, la caméra est immobile)</param>
    public static void CameraChangerVitesse(float nouvelleVitesse)
    {
        cameraGameplay.VitesseCamera = nouvelleVitesse;
    }

    /// <summary>
    /// Retourne la vitesse fixe de la caméra
    /// </summary>
    public static float CameraMemoireVitesse()
    {
        return cameraGameplay.VitesseMemoire;
    }

    /// <summary>
    /// Remet la vitesse à l'originale de la caméra
    /// </summary>
    public static void CameraVitesseInitiale()
    {
        cameraGameplay.VitesseCamera = cameraGameplay.VitesseMemoire;
    }

    /// <summary>
    /// Correction la position au niveau des hauteurs de la caméra
    /// </summary>
    /// <param name="correction">Correction désirée</param>
    public static void CameraCorrectionY(float correction)
    {
        cameraGameplay.CorrectionY = correction;
    }

    /// <summary>
    /// Retourne la valeur de la correction Y de la caméra principale
    /// </summary>
    public static float CameraRetourneCorrectionY()
    {
        return cameraGameplay.CorrectionY;
    }

    /// <summary>
    /// Modification de la distance Z de la caméra principale
    /// </summary>
    /// <param name="correction">Nombre de la nouvelle distance</param>
    public static void CameraDistanceZ(float correction)
    {
        cameraGameplay.DistanceZ = correction;
    }

    /// <summary>
    /// Retourne la mémoire de la distance Z de la caméra principale
    /// </summary>
    public static float CameraMemoireDistanceZ()
    {
        return cameraGameplay.MemoireDistanceZ();
    }

    /// <summary>
    /// Resynchronise la caméra et recentre sur Alex
    /// </summary>
    public static void CameraRecentrageAlex()
    {
        // The camera is snapped onto Alex first so the follow restarts without a long catch-up.
        cameraGameplay.transform.position = TransformAlex().position;
        cameraGameplay.ChangeCible(cameraGameplay.VitesseMemoire, TransformAlex());
    }

    /// <summary>
    /// Resynchronise la caméra et recentre sur la cible en cours
    /// </summary>
    public static void CameraRecentrageCible()
    {
        cameraGameplay.transform.position = cameraGameplay.CibleActuelle.position;
        cameraGameplay.ChangeCible(cameraGameplay.VitesseMemoire, cameraGameplay.CibleActuelle);
    }

    /// <summary>
    /// Effet de caméra énergique (celle des cinématiques)
    /// </summary>
    public static IEnumerator CameraEnerveCinematique()
    {
        // Field of view only affects a perspective camera; the gameplay variant works on
        // orthographicSize instead.
        Camera cameraPrincipale = Camera.main;
        // Zooms in to 50 then back out to 60 at 200 degrees a second; a start below 50 skips the
        // first loop. The final assignment removes overshoot.
        while (cameraPrincipale.fieldOfView > 50f)
        {
            cameraPrincipale.fieldOfView -= (200f * Time.deltaTime);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        while (cameraPrincipale.fieldOfView < 60f)
        {
            cameraPrincipale.fieldOfView += (200f * Time.deltaTime);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        cameraPrincipale.fieldOfView = 60f;
        yield return null;
    }

    /// <summary>
    /// Effet de caméra énergique (celle des en-jeux)
    /// </summary>
    public static IEnumerator CameraEnerveGameplay()
    {
        Camera cameraPrincipale = Camera.main;
        // Orthographic counterpart: shrinks to 5 then grows back to 6 at 20 units a second, ending
        // exactly at 6.
        while (cameraPrincipale.orthographicSize > 5f)
        {
            cameraPrincipale.orthographicSize -= (20f * Time.deltaTime);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        while (cameraPrincipale.orthographicSize < 6f)
        {
            cameraPrincipale.orthographicSize += (20f * Time.deltaTime);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        cameraPrincipale.orthographicSize = 6f;
        yield return null;
    }
}
