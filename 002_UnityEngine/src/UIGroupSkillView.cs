/*
 * Skill screen with three skill lists (attack, assist, special), a details panel and three equip
 * slots. Selecting a skill in any list fills the details labels. Dragging a skill onto a slot asks
 * the skill manager to equip it, after checking that the slot is open and not cooling down.
 * OpenSkillSlotUnload remembers a slot and shows the cancel/unload buttons at a given position;
 * the unload button then unequips the remembered slot. Open and RefreshUI rebuild all three lists
 * and every slot.
 */
using System.Collections.Generic ;
using UnityEngine ;
using UnityEngine.UI ;

public class UIGroupSkillView : UIBase
{
    [UIItem("GroupAttackSkill")]
    private UIListSkill GroupAttackSkill ;

    [UIItem("GroupAssistSkill")]
    private UIListSkill GroupAssistSkill ;

    [UIItem("GroupSpecialSkill")]
    private UIListSkill GroupSpecialSkill ;
    
    [UIItem("lblSkillName")]
    private Text lblSkillName ;
    
    [UIItem("lblLevelInfo")]
    private Text lblLevelInfo ;
    
    [UIItem("lblCD")]
    private Text lblCD ;
    
    [UIItem("lblUsePower")]
    private Text lblUsePower ;
    
    [UIItem("lblSkllInfo")]
    private Text lblSkllInfo;

    [UIItem("btnSkillSlotCancel")]
    private Button btnSkillSlotCancel ;
    
    /// <summary>
    /// This is the same UI item as btnSkillSlotCancel, bound as a RectTransform so it can be placed
    /// at the requested position.
    /// </summary>
    [UIItem("btnSkillSlotCancel")]
    private RectTransform tranSkillSlotCancel ;
    
    [UIItem("btnSkillSlotUnload")]
    private Button btnSkillSlotUnload ;
    
    protected SkillTreeDataModule _skillTreeDataModule;

    private List<UIItemSkillSlot> listSkillSlot=new List<UIItemSkillSlot>();

    /// <summary>
    /// Holds the slot chosen by the last OpenSkillSlotUnload call; the unload button reads it.
    /// </summary>
    protected int slotUnloadId ;

    protected override void InitView() {
        base.InitView();
        _skillTreeDataModule = DataModuleManger.GetDataModule<SkillTreeDataModule>();
        
        // Children named UIItemSkillSlot0 to UIItemSkillSlot2 get slot ids 0, 1 and 2 in that
        // order.
        for (int i = 0; i < 3; i++)
        {
            listSkillSlot.Add (this.GetChildElement<UIItemSkillSlot>($"UIItemSkillSlot{i}") );
            listSkillSlot[i].Init(i);
        }

        GameTool.SetBtnFunc(btnSkillSlotCancel, OnSkillSlotCancelClick);
        GameTool.SetBtnFunc(btnSkillSlotUnload, OnSkillSlotUnloadClick);
        // Stays hidden until a slot requests unloading.
        btnSkillSlotCancel.gameObject.SetActive(false);
    }

    protected override void Start()
    {
        base.Start();
        // Registration happens in Start rather than InitView, and all three lists share the same
        // two handlers.
        GroupAttackSkill.RegisterDrag(OnDragSelect);
        GroupAssistSkill.RegisterDrag(OnDragSelect);
        GroupSpecialSkill.RegisterDrag(OnDragSelect) ;
        GroupAttackSkill.RegisterSelect(OnItemSkillSelect);
        GroupAssistSkill.RegisterSelect(OnItemSkillSelect);
        GroupSpecialSkill.RegisterSelect(OnItemSkillSelect) ;
    }

    public void OpenSkillSlotUnload(int slotId,Vector3 mPos)
    {
        slotUnloadId = slotId ;
        btnSkillSlotCancel.gameObject.SetActive(true);
        tranSkillSlotCancel.position = mPos ;
    }

    private void OnSkillSlotUnloadClick()
    {
        SingletonMono<GameManager>.Instance.SkillManager.UnEquipSlot(slotUnloadId);
        btnSkillSlotCancel.gameObject.SetActive(false);
    }

    private void OnSkillSlotCancelClick()
    {
        btnSkillSlotCancel.gameObject.SetActive(false);
    }

    private void OnItemSkillSelect(UIItemSkill sender)
    {
        var item = sender.TreeDataItem;
        lblSkillName.text = item.DataTemp.Name ;
        // The unlock-level line is shown only while the manager does not yet contain this skill.
        if (SingletonMono<GameManager>.Instance.SkillManager.ContainsSkill(item.DataTemp.ID))
        {
            lblLevelInfo.gameObject.SetActive(false);
        }
        else
        {
            lblLevelInfo.gameObject.SetActive(true);
            lblLevelInfo.text = $"开启等级{item.DataTemp.SkillUnlock}" ;
        }
        
        lblCD.text = $"冷却时间:{item.DataTemp.SkillCD}秒" ;
        lblUsePower.text = $"能量消耗:{item.DataTemp.SkillExpend}点" ;
        
        lblSkllInfo.text = item.DataTemp.SkillName ;
    }

    private void OnDragSelect(UIItemSkill sender, UIItemSkillSlot slot)
    {
        // The checks run in order: a closed slot stops first, then a slot in cooldown; only after
        // both is the skill ID passed to ChangeEquipSlot.
        if (!SingletonMono<GameManager>.Instance.SkillManager.IsSlotOpened(slot.SlotId))
        {
            PopupBoxManager.ShowTip("技能槽未开启,无法装备技能");
            return;
        }

        if (SingletonMono<GameManager>.Instance.SkillManager.IsSlotCD(slot.SlotId))
        {
            PopupBoxManager.ShowTip("技能槽正在CD中,无法装备技能");
            return;
        }

        SingletonMono<GameManager>.Instance.SkillManager.ChangeEquipSlot(slot.SlotId,
            sender.TreeDataItem.DataTemp.ID);
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);
        RefreshUI();
    }

    public void RefreshUI() {
        // A refresh closes any open unload buttons.
        btnSkillSlotCancel.gameObject.SetActive(false);
        
        GroupAttackSkill.RefreshUI(_skillTreeDataModule.GetItemsByType(SkillType.Attack)) ;
        // Assist skills are filtered to those with IsShowInView equal to 1; attack skills are
        // shown unfiltered, and special skills come from the manager's list.
        GroupAssistSkill.RefreshUI(_skillTreeDataModule.GetItemsByType(SkillType.Assist).FindAll(x=>x.DataTemp.IsShowInView==1)) ;
        GroupSpecialSkill.RefreshUI(SingletonMono<GameManager>.Instance.SkillManager.ListSpecialSkillData);


        foreach (var item in listSkillSlot)
        {
            item.RefreshUI();
        }
    }
}
