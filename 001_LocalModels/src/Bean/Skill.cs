/*
 * Three row types, each read from its own data file. Skill_Item gives an ID, a name and a skill
 * type. Skill_LevelInfo and Skill_SkillList both read ID, Level, SkillValue and LevelUpCost, and
 * differ only in that the first reads SkillValue as a float and the second as an int.
 */
using LocalModels.Bean;
using cfg;

namespace LocalModels.Bean
{
public class Skill_Item : LocalBean
{
	public static readonly string data_file = "Skill_Item";

	public int ID { get; set; }
	public string Name { get; set; }
	public int SkillType { get; set; }
	protected override bool readImpl()
	{
		ID = readInt();
		Name = readLocalString();
		SkillType = readInt();
		return true;
	}

	public override LocalBean createBean()
	{
		return new Skill_Item();
	}

	public override string GetFilename()
	{
		return data_file;
	}
}

public class Skill_LevelInfo : LocalBean
{
	public static readonly string data_file = "Skill_LevelInfo";

	public int ID { get; set; }
	public int Level { get; set; }
	public float SkillValue { get; set; }
	public int LevelUpCost { get; set; }
	protected override bool readImpl()
	{
		ID = readInt();
		Level = readInt();
		// A float read here, whereas the same-named field in Skill_SkillList uses readInt, so the
		// two files' records are not interchangeable.
		SkillValue = readFloat();
		LevelUpCost = readInt();
		return true;
	}

	public override LocalBean createBean()
	{
		return new Skill_LevelInfo();
	}

	public override string GetFilename()
	{
		return data_file;
	}
}

public class Skill_SkillList : LocalBean
{
	public static readonly string data_file = "Skill_SkillList";

	public int ID { get; set; }
	public int Level { get; set; }
	public int SkillValue { get; set; }
	public int LevelUpCost { get; set; }
	protected override bool readImpl()
	{
		ID = readInt();
		Level = readInt();
		SkillValue = readInt();
		LevelUpCost = readInt();
		return true;
	}

	public override LocalBean createBean()
	{
		return new Skill_SkillList();
	}

	public override string GetFilename()
	{
		return data_file;
	}
}

}
