/*
 * One row type holding a skill's display and timing data, read in thirteen steps from the file
 * SkillTree_Item.
 */
using LocalModels.Bean;
using cfg;

namespace LocalModels.Bean
{
public class SkillTree_Item : LocalBean
{
	public static readonly string data_file = "SkillTree_Item";

	public int ID { get; set; }
	public string Name { get; set; }
	public string Icon { get; set; }
	public int SkillType { get; set; }
	public string SkillName { get; set; }
	public int SkillUnlock { get; set; }
	public int IsShowInView { get; set; }
	public int SkillAnimation { get; set; }
	public float SkillProperty { get; set; }
	public float SkillCD { get; set; }
	public int SkillExpend { get; set; }
	public float ReadyTime { get; set; }
	public float SkillTime { get; set; }
	/// <summary>
	/// Mixes int, localized-string and float reads. SkillProperty, SkillCD, ReadyTime and SkillTime
	/// are floats, while SkillExpend, read between them, is an int, so each read call must match
	/// its column's type as well as its position.
	/// </summary>
	protected override bool readImpl()
	{
		ID = readInt();
		Name = readLocalString();
		Icon = readLocalString();
		SkillType = readInt();
		SkillName = readLocalString();
		SkillUnlock = readInt();
		IsShowInView = readInt();
		SkillAnimation = readInt();
		SkillProperty = readFloat();
		SkillCD = readFloat();
		SkillExpend = readInt();
		ReadyTime = readFloat();
		SkillTime = readFloat();
		return true;
	}

	public override LocalBean createBean()
	{
		return new SkillTree_Item();
	}

	public override string GetFilename()
	{
		return data_file;
	}
}

}
