using UnityEngine;

public class WorldDoor : MonoBehaviour 
{
    /// <summary>
    /// Only a collider tagged Player sends the game home.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            SingletonMono<GameManager>.Instance.GoToHome();
        }
    }

}
