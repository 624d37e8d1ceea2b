using UnityEngine;

/// <summary>
/// The gun selection panel of the match: choosing a gun tells the listeners that the match can start.
/// </summary>
public class GunSelectionScript : MonoBehaviour
{
    public event System.Action GunSelectionClicked;

    public void SelectGun()
    {
        if (GunSelectionClicked != null)
        {
            GunSelectionClicked();
        }
    }
}
