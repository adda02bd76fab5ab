/*
 * Two row types, ReFresh_Item and ReFresh_LevelInfo, each filled by four consecutive int reads and
 * tied to the data file named in its data_file field.
 */
using LocalModels.Bean;
using System;
using cfg;

namespace LocalModels.Bean
{
public class ReFresh_Item : LocalBean
{
	public static readonly string data_file = "ReFresh_Item";

	public int ID { get; set; }
	public int Index { get; set; }
	public int TargetID { get; set; }
	public int TargetNum { get; set; }
	/// <summary>
	/// Reads ID, Index, TargetID and TargetNum in that order. Since every field is an int, the read
	/// sequence is the only thing tying each value to its property.
	/// </summary>
	protected override bool readImpl()
	{
		ID = readInt();
		Index = readInt();
		TargetID = readInt();
		TargetNum = readInt();
		return true;
	}

	public override LocalBean createBean()
	{
		return new ReFresh_Item();
	}

	public override string GetFilename()
	{
		return data_file;
	}
}

public class ReFresh_LevelInfo : LocalBean
{
	public static readonly string data_file = "ReFresh_LevelInfo";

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
		return new ReFresh_LevelInfo();
	}

	public override string GetFilename()
	{
		return data_file;
	}
}

}
