using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EcranTitreTests : Jeu
{
    public EcranTitreTests() { Moteur.Construire("EcranTitre", EcranTitreScene.Construire); }

    private static GameObject Fichiers { get { return Object.FindObjectsOfType<SelectionFichier>(true)[0].gameObject; } }

    [Fact]
    public void UneToucheOuvreLesFichiersUneFoisLeLogoPlace()
    {
        Moteur.Frames(10);
        Input.AppuyerTouche();
        Moteur.Secondes(4f);
        Assert.False(Fichiers.activeSelf);

        Input.AppuyerTouche();
        Moteur.Secondes(1.5f);
        Assert.True(Fichiers.activeSelf);
        SansErreur();
    }

    [Fact]
    public void NouvellePartieEcritLesDonneesParDefautEtLanceIntroScene1()
    {
        Fichiers.SetActive(true);
        Assert.True(Prefabs.Clic("Partie1"));
        Moteur.Frames(1);
        Assert.True(Prefabs.Clic("NouvellePartie"));
        Moteur.Secondes(2.5f);

        Assert.Equal("IntroScene1", SceneManager.GetActiveScene().name);
        Assert.Equal(new Vector3(1.5f, -8f, 0f), Alex.transform.position);
        Assert.Contains("\"vies\": 3", Sauvegarde("AlexData1.json"));
        Assert.Equal(JsonUtility.ToJson(Mondes, true), Sauvegarde("MondesData1.json"));
        Assert.Equal(2, Mondes.NumeroVersion);
        SansErreur();
    }
}
