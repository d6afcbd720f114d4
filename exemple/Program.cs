// The start: does the engine's part and no more. It builds the title scene, then runs frames, one for
// each line of standard input (see README.md), and prints what the game logs and each scene loaded.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main()
    {
        Moteur.Reinitialiser();
        Prefabs.Preparer();
        Moteur.EnregistrerScene("EcranTitre", EcranTitreScene.Construire);
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[scène] " + scene.name);
        Console.WriteLine("[scène] EcranTitre");
        Moteur.Construire("EcranTitre", EcranTitreScene.Construire);

        string ligne;
        while ((ligne = Console.ReadLine()) != null && !Moteur.Quitte)
        {
            string[] mots = ligne.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string commande = mots.Length > 0 ? mots[0] : "";
            switch (commande)
            {
                case "touche": Input.AppuyerTouche(); break;
                case "axe": Input.DefinirAxe(mots[1], float.Parse(mots[2], CultureInfo.InvariantCulture)); break;
                case "action": PlayerInput.Declencher(mots[1]); break;
                case "clic":
                    if (!Prefabs.Clic(mots[1])) Console.WriteLine("[clic] aucun bouton actif nommé " + mots[1]);
                    break;
                case "attendre": Moteur.Secondes(float.Parse(mots[1], CultureInfo.InvariantCulture)); continue;
            }
            Moteur.Frames(1);
        }
        Moteur.Secondes(3f);
        return 0;
    }
}
