/// <summary>
/// Orientations d'un personnage, dans la numérotation que lit ProjectDreamGeneral.RegardSpriteIdependant.
/// </summary>
public enum Orientations
{
    Devant = 2,
    Gauche = 4,
    Droite = 6,
    Derriere = 8
}
