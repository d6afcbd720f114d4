using System;
using UnityEngine;
using UnityEngine.Localization.Tables;
using UnityEngine.Localization.Settings;

[Serializable]
public class ProjectDreamDialogues
{
    /// <summary>
    /// Table name passed to the localization database; the other lists are read by the dialogue
    /// system.
    /// </summary>
    public string table; // Nom de la table des dialogues que l'on veut utiliser
    [TextArea(1,1)]
    public string[] cle; // Les clés utilisées dans la liste des cles dans la table LocalizeTable
    /// <summary>
    /// Presumably one portrait per key in cle, matched by index.
    /// </summary>
    public Sprite[] face; // Un tableau d'image à mettre en face de la dialogue visée
    [Space(10)]
    public bool choixActif; // Evenement à avoir un choix lors du dialogue
    public string[] intitules; // Les intulés de la liste des choix à proposés
    [Space(10)]
    public bool dialogueApres; // Evenement à avoir un choix lors du dialogue    
    
    /// <summary>
    /// Retourne le résultat de la langue en fonction de la table et de la clé
    /// </summary>
    /// <param name="table">Table de la clé, ne pas mettre info</param>
    /// <param name="cle">Clé text</param>
    /// <returns></returns>
    public string Langue(string table, string cle)
    {
        // Synchronous lookup: can block while the table loads, and on a missing table or key
        // returns the localization system's fallback text rather than throwing.
        return LocalizationSettings.StringDatabase.GetLocalizedString(tableReference: table, tableEntryReference: cle);
    }
}
