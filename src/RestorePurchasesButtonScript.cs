using UnityEngine;

public class RestorePurchasesButtonScript : MonoBehaviour
{
    /// <summary>
    /// Deactivates its own object on wake, so the button is hidden from scene start.
    /// </summary>
    void Awake()
    {
        //Offer is currently not available - start hidden.
        gameObject.SetActive(false);
    }

    public void TurnOff()
    {
        //Offer is currently not available.
    }
}
