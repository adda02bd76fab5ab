/*
 * Shows one of three objects for a Toggle: select when on, unselect when off, and, if a disable
 * object is assigned, only that object while the toggle is not interactable. Update polls
 * interactable and reruns the refresh whenever it differs from the value recorded on the last
 * refresh.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 自动切换状态
/// </summary>
public class AutoToggleObj : MonoBehaviour, IPointerDownHandler
{
    private Toggle _toggle;
    public GameObject select;
    public GameObject unselect;
    public GameObject disable;
    // Use this for initialization
    void Awake()
    {
        _toggle = this.GetComponent<Toggle>();
        _toggle.onValueChanged.AddListener(OnValueChanged);
        OnValueChanged(_toggle.isOn);
    }

    void OnValueChanged(bool isChanged)
    {
        if (disable != null)
        {
            disable.SetActive(false);
        }
        if (select)
            select.SetActive(isChanged);
        if (unselect)
            unselect.SetActive(!isChanged);
        if (!_toggle.interactable && disable != null)
        {
            disable.SetActive(true);
            if (select)
                select.SetActive(false);
            if (unselect)
                unselect.SetActive(false);
        }
        isEnable = _toggle.interactable;        
    }

    private bool isEnable = true;
    private void Update()
    {
        if (isEnable != _toggle.interactable)
        {
            OnValueChanged(_toggle.isOn);
        }
    }

    /// <summary>
    /// Plays the button sound on every press, including when the toggle is not interactable.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        SingleBase<SoundManager>.getInstance.PlaySound(SoundName.Button);
    }
}
