/*
 * Fills a progression screen with per-world statistics when the component starts. For eight worlds
 * it writes the candy count, the fairy count and a formatted time into text slots set in the
 * Inspector, and tints counts that equal the global maximum green. It also puts localized world
 * names into labels and reveals each world's stat block only once that world's boss is flagged as
 * beaten. All figures are read through ProjectDreamGeneral.GameManager().RetourneMondes, and
 * nothing is written back. Every Inspector array is tied to the worlds by position, in the same
 * world order in every method.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using TMPro;

public class MenuProgression : MonoBehaviour
{
	/// <summary>
	/// Stat containers by world index: 0 montagne verte, 1 archipel pacifique, 2 manoir de
	/// blacktruve, 3 désert toupouri, 4 alpes blanches, 5 bois pomé, 6 custines toys factor, 7
	/// parkis land. The array needs at least eight entries, or AffichageProgressif throws
	/// IndexOutOfRangeException.
	/// </summary>
	[SerializeField] private GameObject[] statMondes;
	/// <summary>
	/// Each world has its own text array, in the same world order as statMondes. Slot 0 shows
	/// NbBonbon, slot 1 shows NbFees and slot 2 shows the mm:ss time, so each array needs at least
	/// three entries.
	/// </summary>
	[SerializeField] private TMP_Text[] statMV;
	[SerializeField] private TMP_Text[] statAP;
	[SerializeField] private TMP_Text[] statMB;
	[SerializeField] private TMP_Text[] statDT;
	[SerializeField] private TMP_Text[] statAB;
	[SerializeField] private TMP_Text[] statBP;
	[SerializeField] private TMP_Text[] statCTF;
	[SerializeField] private TMP_Text[] statPL;

	/// <summary>
	/// One label per world, filled once with its localized name by LocalisationNomsMondes.
	/// </summary>
	[SerializeField] private TMP_Text montagneVerte;

	[SerializeField] private TMP_Text archipelPacifique;

	[SerializeField] private TMP_Text manoirBlacktruve;

	[SerializeField] private TMP_Text desertToupouri;

	[SerializeField] private TMP_Text alpesBlanches;

	[SerializeField] private TMP_Text boisPome;
	[SerializeField] private TMP_Text custinesToysFactor;

	[SerializeField] private TMP_Text parkisland;
	

	/// <summary>
	/// Each name is looked up in the "nomLieux" string table by the key shown, using the locale
	/// selected at the moment of the call. Start calls this only once, so the labels keep that text
	/// if the locale changes later.
	/// </summary>
	private void LocalisationNomsMondes()
	{
		//montagne verte
		montagneVerte.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "montagneVerte");		
		archipelPacifique.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "archipelPacifique");		
		manoirBlacktruve.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "manoirBlacktruve");		
		desertToupouri.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "desertToupouri");
		alpesBlanches.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "alpesBlanches");		
		boisPome.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "boisPome");
		custinesToysFactor.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "custinesToysFactor");		
		parkisland.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "parkisLand");
	}

	/// <summary>
	/// Containers are only switched on, never off. A world whose boss is not beaten keeps whatever
	/// active state its container already had.
	/// </summary>
	private void AffichageProgressif()
	{
		//montagne verte
		if (ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().BossVaincu)
		{
			statMondes[0].SetActive(true);
		}

		//archipel pacifique
		if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().BossVaincu)
		{
			statMondes[1].SetActive(true);
		}

		//manoir de blacktruve
		if (ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().BossVaincu)
		{
			statMondes[2].SetActive(true);
		}

		//désert toupouri
		if (ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouri().BossVaincu)
		{
			statMondes[3].SetActive(true);
		}

		//alpes blanches
		if (ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanches().BossVaincu)
		{
			statMondes[4].SetActive(true);
		}
		
		//bois pomé
		if (ProjectDreamGeneral.GameManager().RetourneMondes.BoisPome().BossVaincu)
		{
			statMondes[5].SetActive(true);
		}

		//custines toys factor
		if (ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactor().BossVaincu)
		{
			statMondes[6].SetActive(true);
		}

		//parkis land
		if (ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLand().BossVaincu)
		{
			statMondes[7].SetActive(true);
		}
	}

	/// <summary>
	/// Every world is handled the same way: two counts are shown with ToString, and the world's
	/// time is shown through CalculTempsJeu.
	/// </summary>
	private void AffichageStatsMondes()
	{
		//montagne verte
		statMV[0].text = ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().NbBonbon.ToString();
		statMV[1].text = ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().NbFees.ToString();
		statMV[2].text = CalculTempsJeu(ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().TempsMonde);
		
		//archipel pacifique
		statAP[0].text = ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().NbBonbon.ToString();
		statAP[1].text = ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().NbFees.ToString();
		statAP[2].text = CalculTempsJeu(ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().TempsMonde);
		
		//manoir de blacktruve
		statMB[0].text = ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().NbBonbon.ToString();
		statMB[1].text = ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().NbFees.ToString();
		statMB[2].text = CalculTempsJeu(ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().TempsMonde);
		
		//désert toupouri
		statDT[0].text = ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouri().NbBonbon.ToString();
		statDT[1].text = ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouri().NbFees.ToString();
		statDT[2].text = CalculTempsJeu(ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouri().TempsMonde);
		
		//alpes blanches
		statAB[0].text = ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanches().NbBonbon.ToString();
		statAB[1].text = ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanches().NbFees.ToString();
		statAB[2].text = CalculTempsJeu(ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanches().TempsMonde);
		
		//bois pomé
		statBP[0].text = ProjectDreamGeneral.GameManager().RetourneMondes.BoisPome().NbBonbon.ToString();
		statBP[1].text = ProjectDreamGeneral.GameManager().RetourneMondes.BoisPome().NbFees.ToString();
		statBP[2].text = CalculTempsJeu(ProjectDreamGeneral.GameManager().RetourneMondes.BoisPome().TempsMonde);
		
		//custines toys factor
		statCTF[0].text = ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactor().NbBonbon.ToString();
		statCTF[1].text = ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactor().NbFees.ToString();
		statCTF[2].text = CalculTempsJeu(ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactor().TempsMonde);

		statPL[0].text = ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLand().NbBonbon.ToString();
		statPL[1].text = ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLand().NbFees.ToString();
		statPL[2].text = CalculTempsJeu(ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLand().TempsMonde);
		
		// Colouring runs after the text is written. It changes only the text colour, so the
		// numbers stay as written above.
		ColorisationStat();

	}
	
	/// <summary>
	/// Each world's counts are compared with one shared maximum from BonbonsMax() and FeesMax(). An
	/// exact match turns slot 0 or 1 green, and any other value, including one above the maximum,
	/// leaves the existing colour. The time slot is never coloured.
	/// </summary>
	private void ColorisationStat()
	{
		// RGB (0, 0.75, 0) with full alpha, which is darker than Color.green.
		Color vert = new Color(0, 0.75f, 0, 1);

		if (ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().NbBonbon == ProjectDreamGeneral.GameManager().RetourneMondes.BonbonsMax())
		{
			statMV[0].color = vert;
		}

		if (ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().NbFees == ProjectDreamGeneral.GameManager().RetourneMondes.FeesMax())
		{
			statMV[1].color = vert;
		}
		
		
		
		//archipel pacifique
		if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().NbBonbon == ProjectDreamGeneral.GameManager().RetourneMondes.BonbonsMax())
		{
			statAP[0].color = vert;
		}

		if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().NbFees == ProjectDreamGeneral.GameManager().RetourneMondes.FeesMax())
		{
			statAP[1].color = vert;
		}



		//manoir de blacktruve
		if (ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().NbBonbon == ProjectDreamGeneral.GameManager().RetourneMondes.BonbonsMax())
		{
			statMB[0].color = vert;
		}

		if (ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().NbFees == ProjectDreamGeneral.GameManager().RetourneMondes.FeesMax())
		{
			statMB[1].color = vert;
		}



		//désert toupouri			
		if (ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouri().NbBonbon == ProjectDreamGeneral.GameManager().RetourneMondes.BonbonsMax())
		{
			statDT[0].color = vert;
		}

		if (ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouri().NbFees == ProjectDreamGeneral.GameManager().RetourneMondes.FeesMax())
		{
			statDT[1].color = vert;
		}



		//alpes blanches
		if (ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanches().NbBonbon == ProjectDreamGeneral.GameManager().RetourneMondes.BonbonsMax())
		{
			statAB[0].color = vert;
		}

		if (ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanches().NbFees == ProjectDreamGeneral.GameManager().RetourneMondes.FeesMax())
		{
			statAB[1].color = vert;
		}
		


		//bois pomé		
		if (ProjectDreamGeneral.GameManager().RetourneMondes.BoisPome().NbBonbon == ProjectDreamGeneral.GameManager().RetourneMondes.BonbonsMax())
		{			
			statBP[0].color = vert;
		}

		if (ProjectDreamGeneral.GameManager().RetourneMondes.BoisPome().NbFees == ProjectDreamGeneral.GameManager().RetourneMondes.FeesMax())
		{
			statBP[1].color = vert;
		}



		//custines toys factor
		if (ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactor().NbBonbon == ProjectDreamGeneral.GameManager().RetourneMondes.BonbonsMax())
		{
			statCTF[0].color = vert;
		}

		if (ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactor().NbFees == ProjectDreamGeneral.GameManager().RetourneMondes.FeesMax())
		{
			statCTF[1].color = vert;
		}



		//parkis land
		if (ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLand().NbBonbon == ProjectDreamGeneral.GameManager().RetourneMondes.BonbonsMax())
		{
			statPL[0].color = vert;
		}

		if (ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLand().NbFees == ProjectDreamGeneral.GameManager().RetourneMondes.FeesMax())
		{
			statPL[1].color = vert;
		}

	}

	/// <summary>
	/// Destroys the whole GameObject this component sits on, which removes the menu along with its
	/// child stat objects and labels.
	/// </summary>
	public void Retour()
	{
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Turns a count of seconds into "mm:ss" using integer division and remainder by 60. For
	/// example, 125 gives 2 minutes and 5 seconds, which becomes "02:05". Minutes are not capped at
	/// 59, so 3725 gives "62:05".
	/// </summary>
	private string CalculTempsJeu(int tempsMonde)
	{
		string tempsJeu = "";
		
		//*** calcul des minutes
		int minutes = tempsMonde / 60;
		// Values below 10 get a leading zero, so the minutes field is always at least two digits
		// wide.
		if( minutes < 10)
		{
			tempsJeu += "0" + minutes.ToString();
		} 
		else 
		{
			tempsJeu += minutes.ToString();
		}
		tempsJeu += ":";
		
		//del minutes (modulo)
		int secondes = tempsMonde %60 ;
		
		if (secondes < 10)
		{
			tempsJeu += "0" + secondes.ToString();
		} 
		else 
		{
			tempsJeu += secondes.ToString();
		}
		
		return tempsJeu;
	}
	/// <summary>
	/// Runs the stat and colour pass first, then the names, then the boss-gated visibility. None of
	/// these steps reads what another writes, so their order only decides when each part is filled.
	/// </summary>
	void Start()
	{
		// Gives the hosting object a fixed name no matter what it was called when created.
		gameObject.name = "MenuProgression";
		AffichageStatsMondes();
		LocalisationNomsMondes();
		AffichageProgressif();
	}
}
