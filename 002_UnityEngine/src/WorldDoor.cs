using UnityEngine;

public class WorldDoor : MonoBehaviour 
{
    /// <summary>
    /// Only a collider tagged Player sends the game home, or back to the world from home.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Home")
            {
                SingletonMono<GameManager>.Instance.BackToWorld();
                return;
            }
            SingletonMono<GameManager>.Instance.GoToHome();
        }
    }

}
