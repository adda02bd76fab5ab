/*
 * Two row types, each read from its own data file. Property_Item holds an ID, a name and a skill
 * type, and Property_LevelInfo holds per-level values. Each readImpl reads its fields in order and
 * then returns true.
 */
using LocalModels.Bean;
using cfg;

namespace LocalModels.Bean
{
public class Property_Item : LocalBean
{
	public static readonly string data_file = "Property_Item";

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
		return new Property_Item();
	}

	public override string GetFilename()
	{
		return data_file;
	}
}

public class Property_LevelInfo : LocalBean
{
	public static readonly string data_file = "Property_LevelInfo";

	public int ID { get; set; }
	public int Level { get; set; }
	/// <summary>
	/// Read with readFloat, unlike the integer SkillValue in ReFresh_LevelInfo, so the stored
	/// column must hold a float.
	/// </summary>
	public float SkillValue { get; set; }
	public int LevelUpCost { get; set; }
	protected override bool readImpl()
	{
		ID = readInt();
		Level = readInt();
		SkillValue = readFloat();
		LevelUpCost = readInt();
		return true;
	}

	public override LocalBean createBean()
	{
		return new Property_LevelInfo();
	}

	public override string GetFilename()
	{
		return data_file;
	}
}

}
