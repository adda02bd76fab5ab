using UnityEngine;
using UnityEngine.SceneManagement;

public class WorldDoor : MonoBehaviour 
{
    /// <summary>
    /// Only a collider tagged Player sends the game home, or back to the world from home.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && SceneManager.GetActiveScene().name == "Home")
        {
            SingletonMono<GameManager>.Instance.BackToWorld();
        }
        else if (other.CompareTag("Player"))
        {
            SingletonMono<GameManager>.Instance.GoToHome();
        }
    }

}
