using UnityEngine;

/// <summary>
/// The baskets that a power-up button asks for; it sits on a child of the button that holds the
/// PowerUp.
/// </summary>
public class BasketConfig : MonoBehaviour
{
    public bool RandomX;
    public bool SwingH;
    public bool Swivel;
    public bool Immune;
    public float _ActiveTime = 5;
}
