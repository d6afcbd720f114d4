/// <summary>
/// Constantes numériques nommées des cinématiques.
/// </summary>
public static class ConstantesProject
{
    public const int ZERO = 0;
    public const int ONE = 1;
    public const int M_TWO = -2;
}
