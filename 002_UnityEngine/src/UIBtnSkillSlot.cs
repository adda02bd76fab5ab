/*
 * Drives one skill-slot button. It redraws the slot whenever the skill manager reports that this
 * slot opened or that its equipped skill changed. On click it either casts the equipped skill or
 * shows a tip. InitView takes the Button and Image from this same object and subscribes to the
 * manager's two events, whose handlers filter by slotId, so Init(id) must set the id before those
 * events matter. During a cast, the three callbacks passed to ReleaseSkill lock the button, drive
 * the cooldown fill down from 1 by the reported amount, and unlock it again.
 */
using System ;
using UnityEngine ;
using UnityEngine.UI ;

public class UIBtnSkillSlot : UIBase
{
    private Button btnSkillSlot ;
    
    private Image picSkillSlot ;

    [UIItem("picSlider")]
    private Image picSlider ;
    
    [UIItem("lblInfo")]
    private Text lblInfo ;

    private Image picDi;

    [UIItem("PicLock")]
    private Image picDiLock;
    
    
    [UIItem("picSkillIcon")]
    private Image picSkillIcon ;
    
    [SerializeField]
    protected int slotId ;

    private SkillTreeDataItem data ;

    protected override void InitView()
    {
        base.InitView();
        // picSkillSlot and picDi both hold the same Image component of this object, so disabling
        // picDi hides the slot's own background.
        btnSkillSlot = transform.GetComponent<Button>() ;
        picSkillSlot = transform.GetComponent<Image>() ;
        picDi = transform.GetComponent<Image>();
        GameTool.SetBtnFunc(btnSkillSlot , OnBtnSkillSlotClick );
        SingletonMono<GameManager>.Instance.SkillManager.ActionOnSlotOpen += SkillManagerOnActionOnSlotOpen;
        SingletonMono<GameManager>.Instance.SkillManager.ActionOnEquipSlotChanged += SkillManagerOnActionOnEquipSlotChanged;
    }

    public int SlotId => slotId;

    public void Init(int id)
    {
        slotId = id;
    }

    private void SkillManagerOnActionOnEquipSlotChanged(int slotIndex, int skillId)
    {
        if (slotIndex == slotId)
        {
            RefreshUI();
        }
    }

    private void SkillManagerOnActionOnSlotOpen(int slotIndex)
    {
        if (slotIndex == slotId)
        {
            RefreshUI();
        }
    }

    private void OnBtnSkillSlotClick()
    {
        // There are three outcomes: a locked slot shows the unlock-level tip from
        // SkillSlotOpenCondition[slotId]; an open slot whose SlotEquipId is 0 or less shows the
        // equip-first tip; otherwise the skill is released.
        if (SingletonMono<GameManager>.Instance.SkillManager.IsSlotOpened(slotId))
        {
            if (SingletonMono<GameManager>.Instance.SkillManager.SlotEquipId(slotId) > 0)
            {
                SingletonMono<GameManager>.Instance.SkillManager.ReleaseSkill(slotId, () =>
                {
                    // The first callback means the cast began, so the button is locked and the
                    // cooldown overlay is filled; slot 4 spawns a different effect from the other
                    // slots under the UI root.
                    btnSkillSlot.interactable = false;
                    picSlider.fillAmount = 1;
                    if (slotId == 4)
                    {
                        PoolManager.Spawn("Jineng_tiao", "Effect/", transform.position, SingleBase<UIManager>.getInstance.UIRoot);
                    }
                    else
                    {
                        PoolManager.Spawn("Jineng_fu", "Effect/", transform.position, SingleBase<UIManager>.getInstance.UIRoot);
                    }
                   
                }, amount => { picSlider.fillAmount = amount; }, () =>
                {
                    // The last callback ends the cooldown: the overlay is cleared, the button is
                    // usable again and the cooldown effect is spawned.
                    picSlider.fillAmount = 0;
                    btnSkillSlot.interactable = true;
                    PoolManager.Spawn("Jineng_Lengque", "Effect/", transform.position, SingleBase<UIManager>.getInstance.UIRoot);
                });
            }
            else if(SingletonMono<GameManager>.Instance.SkillManager.SlotEquipId(slotId) <= 0)
            {
                PopupBoxManager.ShowTip("请先装备技能！");
            }
        }
        else
        {
            PopupBoxManager.ShowTip($"技能槽{GameConfig.SkillSlotOpenCondition[slotId]}级后解锁");
        }
    }

    public async void RefreshUI()
    {
        // Visibility is reset first so that a slot that was locked and is now open does not keep
        // the lock image or a hidden background.
        picSkillIcon.enabled = true;
        picDi.enabled = true;
        picDiLock.gameObject.SetActive(false);
        if (SingletonMono<GameManager>.Instance.SkillManager.IsSlotOpened(slotId))
        {
            lblInfo.gameObject.SetActive(false);
            data = SingletonMono<GameManager>.Instance.SkillManager.GetSkillDataItemBySlot(slotId);
            // An open slot with no equipped skill hides the icon instead of showing an empty
            // sprite.
            if (data != null)
            {
                var atlas=await ResourcesManager.GetSpriteAtlas("UISkillIcon");
                picSkillIcon.sprite = atlas.GetSprite(data.DataTemp.Icon) ;
            }
            else
            {
                picSkillIcon.sprite = null ;
                picSkillIcon.enabled = false;
            }
        }
        else
        {
            lblInfo.gameObject.SetActive(true);
            lblInfo.text = $"{GameConfig.SkillSlotOpenCondition[slotId]}级";
            // A locked slot shows the level needed and the lock sprite from the same atlas, and
            // swaps the background for the lock image.
            var atlas = await ResourcesManager.GetSpriteAtlas("UISkillIcon");
            picSkillIcon.sprite = atlas.GetSprite(GameConfig.SpriteSkillLockName);
            picDi.enabled = false;
            picDiLock.gameObject.SetActive(true);
        }
    }
}
