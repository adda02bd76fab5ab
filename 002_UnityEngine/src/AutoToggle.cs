/*
 * Swaps the checkmark image between two sprites to match a Toggle's state; Awake applies the
 * current state once because the listener only fires on later changes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 自动切换状态
/// </summary>
public class AutoToggle : MonoBehaviour
{
    private Toggle _toggle;
    public Image picCheckmark;
    public Sprite select;
    public Sprite unselect;
    // Use this for initialization
    void Awake()
    {
        _toggle = this.GetComponent<Toggle>();
        _toggle.onValueChanged.AddListener(OnValueChanged);
        OnValueChanged(_toggle.isOn);
    }

    void OnValueChanged(bool isChanged)
    {
        if (isChanged)
        {
            picCheckmark.sprite = select;
        }
        else
        {
            picCheckmark.sprite = unselect;
        }
    }
}
