using UnityEngine;

/// <summary>
/// Sits on the chandelier's Light; the illuminator turns it on and the cube's charge dims it.
/// </summary>
public class Chandelier : MonoBehaviour
{
    public void ChangeIntensity(float intensity)
    {
        GetComponent<Light>().intensity = intensity;
    }

    public void TurnOn()
    {
        GetComponent<Light>().enabled = true;
    }
}
