using System;

/// <summary>
/// How a level lays out and moves its baskets, and what a power-up changes for _ActiveTime seconds.
/// </summary>
[Serializable]
public class BasketConfiguration
{
    public bool RandomX;
    public bool SwingH;
    public bool Swivel;
    public bool Immune;
    public float _ActiveTime;
}
