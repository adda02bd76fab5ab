/*
 * Forwards show, skin and rotation requests to the scene's AnimalLookCamera, found lazily on first
 * use, and tints its own RawImage white or black.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The picture of the 3D preview stage (AnimalLookCamera) in a view; dragging it turns the model.
/// </summary>
public class DragAnimal : MonoBehaviour, IDragHandler
{
    public float rotateSpeed = 0.5f;
    private AnimalLookCamera lookCamera;

    private AnimalLookCamera LookCamera
    {
        get
        {
            // Unity's == treats a destroyed camera as null, so a later access searches the scene
            // again; with none present, each access searches and returns null.
            if (lookCamera == null)
            {
                lookCamera = FindObjectOfType<AnimalLookCamera>();
            }
            return lookCamera;
        }
    }

    public void LoadShow(ActorDataItem actorDataItem)
    {
        LookCamera.LoadShow(actorDataItem);
    }

    public void ChangeSkin(string textureName)
    {
        LookCamera.ChangSkin(textureName);
    }

    public void SetWhiteColor()
    {
        GetComponent<RawImage>().color = Color.white;
    }

    public void SetBalckColor()
    {
        GetComponent<RawImage>().color = Color.black;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Only horizontal drag turns the model, around Y and negated: dragging 20 pixels right at
        // rotateSpeed 0.5 passes (0, -10, 0).
        LookCamera.SetRotate(new Vector3(0, -eventData.delta.x * rotateSpeed, 0));
    }
}
