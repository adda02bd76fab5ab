/*
 * Writes the application version, prefixed with GVersion:, into this object's Text component.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowGameVersion : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GetComponent<Text>().text = "GVersion:"+Application.version;
    }
}
