/// <summary>
/// Jeux d'animations d'Alex choisis par PlayerBehavior.InterversionAnimator.
/// </summary>
public enum SceneAlex
{
    defaut,
    // Poses spéciales (PosesSpeciales) des scènes jouées, comme le bisou de Henke
    Cle
}
