using UnityEngine;

/// <summary>
/// The weather group of a world scene: its children (rain, lightning) show while it is open.
/// </summary>
public class RainAndLightning : MonoBehaviour
{
    public void Open()
    {
        SetChildren(true);
    }

    public void Close()
    {
        SetChildren(false);
    }

    private void SetChildren(bool isActive)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(isActive);
        }
    }
}
