// The tests' shared part: a fresh engine and save folder for each test, and the objects that every
// scene holds (through the example's prefabs and scene objects).
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Jeu : IDisposable
{
    protected readonly string dossier = Path.Combine(Path.GetTempPath(), "ProjectDreamTests", Guid.NewGuid().ToString("N"));

    protected Jeu()
    {
        Environment.SetEnvironmentVariable("PROJECTDREAM_DONNEES", dossier);
        Moteur.Reinitialiser();
        Prefabs.Preparer();
    }

    public void Dispose()
    {
        Moteur.Reinitialiser();
        if (Directory.Exists(dossier)) Directory.Delete(dossier, true);
    }

    /// <summary>Builds a scene as the game holds it (GeneralScene, Gameplay, Ambiance, with Alex, the HUD and the
    /// GameManager instantiated where missing), plus what the test adds, then runs frames until its opening fade
    /// has freed Alex.</summary>
    protected static SceneBase Scene(string nom, SceneBase.TypeScene type = SceneBase.TypeScene.Gameplay,
        SceneBase.Monde monde = SceneBase.Monde.MontagneVerte, int numero = 0, Action contenu = null)
    {
        SceneBase scene = null;
        Moteur.Construire(nom, () => { scene = Prefabs.Scene(nom, type, monde, numero); contenu?.Invoke(); });
        Moteur.Secondes(1.5f);
        return scene;
    }

    protected static PlayerBehavior Alex { get { return ProjectDreamGeneral.Alex(); } }
    protected static Mondes Mondes { get { return ProjectDreamGeneral.GameManager().RetourneMondes; } }

    protected string Sauvegarde(string fichier) { return File.ReadAllText(Path.Combine(dossier, "Saves", fichier)); }

    /// <summary>No exception was thrown by the game's code (Unity would have logged it and gone on).</summary>
    protected static void SansErreur() { Assert.Empty(Moteur.Erreurs); }
}
