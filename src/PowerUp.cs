using UnityEngine;
using UnityEngine.UI;

public class PowerUp : MonoBehaviour
{
    public Button _Buttonn;

    /// <summary>
    /// The share of a full power bar that unlocks this power-up and that using it spends.
    /// </summary>
    public float UnlockPerc = 0.5f;
}
