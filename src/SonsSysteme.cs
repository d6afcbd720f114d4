/*
 * Plays system interface sounds through one public method per sound. Each method hands its own
 * Inspector-assigned clip to ProjectDreamGeneral.EffetSonore with the same 0.3 first argument.
 */
using UnityEngine;

public class SonsSysteme : MonoBehaviour
{
	[SerializeField] private AudioClip curseur;
	[SerializeField] private AudioClip validation;
	[SerializeField] private AudioClip sauvegarde;
	[SerializeField] private AudioClip decompte;
	[SerializeField] private AudioClip decompteFini;
	/// <summary>
	/// The five methods differ only in the clip they pass. Changing the shared 0.3 means editing
	/// every call.
	/// </summary>
	public void JouerCurseur()
	{
		ProjectDreamGeneral.EffetSonore(0.3f, curseur);
	}
	
	public void JouerValidation()
	{
		ProjectDreamGeneral.EffetSonore(0.3f, validation);
	}
	
	public void JouerSauvegarde()
	{
		ProjectDreamGeneral.EffetSonore(0.3f, sauvegarde);
	}
	public void JouerDecompte()
	{
		ProjectDreamGeneral.EffetSonore(0.3f, decompte);
	}
	public void JouerDecompteFini()
	{
		ProjectDreamGeneral.EffetSonore(0.3f, decompteFini);
	}
}
