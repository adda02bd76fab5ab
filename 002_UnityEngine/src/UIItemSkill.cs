/*
 * Skill cards and skill slots for the skill screen. UIItemSkill shows one skill either as owned
 * (icon, name, equipped mark) or as locked (lock sprite and unlock level), and raises a select
 * event when its toggle changes. For owned skills it also drags a shared DragIcon and raises
 * ActionOnDragSelectSlot when the icon is dropped on a collider tagged SkillSlot. UIItemSkillSlot
 * shows one numbered slot as locked, empty or holding a skill, and opens an unload popup when an
 * occupied slot is clicked. Both redraw on SkillManager's equip-slot event, and slots also redraw
 * on the slot-open event; a card ignores the event until RefreshUI has given it data.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIItemSkill : UIBase
{
    [UIItem("lblInfo")]
    private Text lblInfo;

    [UIItem("picIcon")]
    private Image picIcon;

    [UIItem("picEquip")]
    private Image picEquip;

    [UIItem("PicDi")]
    private Image picDi;

    [UIItem("PicDiLock")]
    private Image picDiLock;

    
    /// <summary>
    /// Toggle on the same GameObject, fetched in InitView. Its change handler forwards only this
    /// card, not the on/off state.
    /// </summary>
    private Toggle togSelect;

    private SkillTreeDataItem _skillTreeDataItem;

    /// <summary>
    /// 判断是否获取 可进行选择
    /// </summary>
    protected bool isHave = false;

    protected override void InitView()
    {
        base.InitView();
        togSelect = GetComponent<Toggle>();
        togSelect.onValueChanged.AddListener(OnTogSelectChanged);
        
        // Drag handlers go on the toggle's object through event triggers. All three return early
        // for skills the player does not own.
        GameTool.AddListener(togSelect, EventTriggerType.BeginDrag, OnBeginDrag);
        GameTool.AddListener(togSelect, EventTriggerType.Drag, OnDrag);
        GameTool.AddListener(togSelect, EventTriggerType.EndDrag, OnEndDrag);

        SingletonMono<GameManager>.Instance.SkillManager.ActionOnEquipSlotChanged += SkillManagerOnActionOnEquipSlotChanged;
    }


    private void SkillManagerOnActionOnEquipSlotChanged(int slotIndex, int skillId)
    {
        // Every card redraws, as the event names only the new skill, not the one it replaced; picEquip
        // is checked because the event can arrive before the view fields are bound.
        if (TreeDataItem != null && picEquip != null)
        {
            RefreshUI(TreeDataItem);
        }
    }

    public SkillTreeDataItem TreeDataItem
    {
        get => _skillTreeDataItem;
        protected set => _skillTreeDataItem = value;
    }

    
    /// <summary>
    /// First resets to the owned look (base shown, lock base and equip mark hidden), so a reused
    /// card keeps no state from a previous skill. Both branches await the same sprite atlas, so the
    /// icon and label change only after the load finishes.
    /// </summary>
    public async void RefreshUI(SkillTreeDataItem skillData)
    {
        TreeDataItem = skillData;
        
        SkillManager skillManager = SingletonMono<GameManager>.Instance.SkillManager;

        picEquip.gameObject.SetActive(false);
        picDi.gameObject.SetActive(true);
        picDiLock.gameObject.SetActive(false);
        
        // isHave gates every drag handler, so only owned skills can be dragged onto a slot.
        isHave = skillManager.ContainsSkill(TreeDataItem.DataTemp.ID);
        
        if (isHave)
        {
            var spriteAtlas = await ResourcesManager.GetSpriteAtlas("UISkillIcon");
            picIcon.sprite = spriteAtlas.GetSprite(TreeDataItem.DataTemp.Icon);
            if (skillManager.isEquipSkill(TreeDataItem.DataTemp.ID))
            {
                picEquip.gameObject.SetActive(true);
            }

            lblInfo.text = TreeDataItem.DataTemp.Name;
        }
        else
        {
            var spriteAtlas = await ResourcesManager.GetSpriteAtlas("UISkillIcon");
            picIcon.sprite = spriteAtlas.GetSprite(GameConfig.SpriteSkillLockName);

            // Locked cards show the unlock level from SkillUnlock in place of the name.
            lblInfo.text = $"等级{TreeDataItem.DataTemp.SkillUnlock}";
            picDi.gameObject.SetActive(false);
            picDiLock.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Fetched from UISkillView on the first owned drag and kept for later drags.
    /// </summary>
    private DragIcon picDragIcon;

    private void OnBeginDrag(BaseEventData data)
    {
        if (isHave == false)
        {
            return;
        }
        
        PointerEventData eventData = data as PointerEventData;
        if (picDragIcon == null)
        {
            picDragIcon = UIManager.getInstance.GetView<UISkillView>().GetDragIcon();
        }

        picDragIcon.gameObject.SetActive(true);
        picDragIcon.RefreshUI(picIcon.sprite);
        // The drag starts at the pointer's screen position; OnDrag then follows the world position
        // of the current raycast hit.
        picDragIcon.transform.position = eventData.position;
    }

    private void OnDrag(BaseEventData data)
    {
        if (isHave == false)
        {
            return;
        }
        
        PointerEventData eventData = data as PointerEventData;
        
        picDragIcon.gameObject.SetActive(true);
        picDragIcon.transform.position = eventData.pointerCurrentRaycast.worldPosition;
    }

    /// <summary>
    /// Raised with this card and the slot found under the dropped icon.
    /// </summary>
    public event Action<UIItemSkill, UIItemSkillSlot> ActionOnDragSelectSlot;

    private void OnEndDrag(BaseEventData data)
    {
        if (isHave == false)
        {
            return;
        }
        
        // The icon's TriggerCollider picks the target. The slot component is read from the
        // collider's parent, so the SkillSlot-tagged collider must sit directly under the
        // UIItemSkillSlot object.
        if (picDragIcon.TriggerCollider && picDragIcon.TriggerCollider.CompareTag("SkillSlot"))
        {
            ActionOnDragSelectSlot?.Invoke(this, picDragIcon.TriggerCollider.transform.parent.GetComponent<UIItemSkillSlot>());
        }

        // Hidden whether or not a slot was hit.
        picDragIcon.gameObject.SetActive(false);
    }

    public event Action<UIItemSkill> ActionOnItemSkillSelect;

    /// <summary>
    /// Fires on both on and off changes.
    /// </summary>
    private void OnTogSelectChanged(bool isSelect)
    {
        ActionOnItemSkillSelect?.Invoke(this);
    }
}

public class UIItemSkillSlot : UIBase
{
    [UIItem("lblTitle")]
    private Text lblTitle;

    [UIItem("btnSkillSlot")]
    private Button btnSkillSlot;

    /// <summary>
    /// Bound to the same child as btnSkillSlot, so the button's own image shows the slot's skill or
    /// lock sprite.
    /// </summary>
    [UIItem("btnSkillSlot")]
    private Image picSkillSlot;


    [UIItem("PicDi")]
    private Image picDi;
    
    [UIItem("PicDiLock")]
    private Image picDiLock;
    

    private RectTransform _rectTransform;
        
    /// <summary>
    /// Index used with SkillManager and GameConfig.SkillSlotOpenCondition; it stays 0 until Init
    /// sets it.
    /// </summary>
    protected int slotId;

    protected override void InitView()
    {
        base.InitView();
        _rectTransform = GetComponent<RectTransform>();
        SingletonMono<GameManager>.Instance.SkillManager.ActionOnEquipSlotChanged += SkillManagerOnActionOnEquipSlotChanged;
        SingletonMono<GameManager>.Instance.SkillManager.ActionOnSlotOpen += SkillManagerOnActionOnSlotOpen;
        GameTool.SetBtnFunc(btnSkillSlot, OnBtnSkillSlotClick);
    }

    private void SkillManagerOnActionOnSlotOpen(int slotIndex)
    {
        // The slot-open event redraws only the matching slot.
        if (slotIndex == slotId)
        {
            RefreshUI();
        }
    }

    private void OnBtnSkillSlotClick()
    {
        // An open, occupied slot shows the unload popup 30 units above the button. An open, empty
        // slot does nothing. A locked slot shows a tip with the level from SkillSlotOpenCondition
        // for this slot.
        if (SingletonMono<GameManager>.Instance.SkillManager.IsSlotOpened(slotId))
        {
            //已经解锁
            if (SingletonMono<GameManager>.Instance.SkillManager.SlotEquipId(slotId) != 0)
            {
                UISkillView uiSkillView = UIManager.getInstance.GetView<UISkillView>();
                Vector3 mPosition = btnSkillSlot.transform.position;
                mPosition.y += 30;
                uiSkillView.GetGroupSkillView().OpenSkillSlotUnload(slotId, mPosition);
            }
           
        }
        else
        {
            //popup box没有技能解锁
            PopupBoxManager.ShowTip($"技能槽{GameConfig.SkillSlotOpenCondition[slotId]}级后解锁");
        }
    }


    public int SlotId => slotId;

    public void Init(int id)
    {
        this.slotId = id;
    }
    
    /// <summary>
    /// Resets to the open look before branching. An open slot with no skill hides its image and
    /// clears the sprite without loading the atlas; a later call that finds a skill enables the
    /// image again.
    /// </summary>
    public async void RefreshUI()
    {
        picSkillSlot.enabled = true;
        picDi.gameObject.SetActive(true);
        picDiLock.gameObject.SetActive(false);

        if (SingletonMono<GameManager>.Instance.SkillManager.IsSlotOpened(slotId))
        {
            SkillTreeDataItem data = SingletonMono<GameManager>.Instance.SkillManager.GetSkillDataItemBySlot(slotId);
            if (data != null)
            {
                var spriteAtlas = await ResourcesManager.GetSpriteAtlas("UISkillIcon");
                picSkillSlot.sprite = spriteAtlas.GetSprite(data.DataTemp.Icon);
            }
            else
            {
                picSkillSlot.enabled = false;
                picSkillSlot.sprite = null;
            }
        }
        else
        {
            var spriteAtlas = await ResourcesManager.GetSpriteAtlas("UISkillIcon");
            picSkillSlot.sprite = spriteAtlas.GetSprite(GameConfig.SpriteSkillLockName);
            picDi.gameObject.SetActive(false);
            picDiLock.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// The parameter shadows the field, so this.slotId is the slot's own index.
    /// </summary>
    private void SkillManagerOnActionOnEquipSlotChanged(int slotId, int skillId)
    {
        if (this.slotId == slotId)
        {
            RefreshUI();
        }
    }
}
