/*
 * Two row types, each bound to its own data file through data_file and filled field by field in
 * readImpl.
 */
using LocalModels.Bean;
using System;
using cfg;

namespace LocalModels.Bean
{
public class Task_Item : LocalBean
{
	public static readonly string data_file = "Task_Item";

	public int ID { get; set; }
	public int PlayerLevel { get; set; }
	/// <summary>
	/// TargetID, TargetNum, ReawardID and RewardNum are read as strings, while TargetCount is an
	/// int read between them. This class stores the strings as read, with no parsing.
	/// </summary>
	public string TargetID { get; set; }
	public int TargetCount { get; set; }
	public string TargetNum { get; set; }
	public int Weight { get; set; }
	public int Type { get; set; }
	public string ReawardID { get; set; }
	public string RewardNum { get; set; }
	protected override bool readImpl()
	{
		ID = readInt();
		PlayerLevel = readInt();
		TargetID = readLocalString();
		TargetCount = readInt();
		TargetNum = readLocalString();
		Weight = readInt();
		Type = readInt();
		ReawardID = readLocalString();
		RewardNum = readLocalString();
		return true;
	}

	public override LocalBean createBean()
	{
		return new Task_Item();
	}

	public override string GetFilename()
	{
		return data_file;
	}
}

public class Task_LevelInfo : LocalBean
{
	public static readonly string data_file = "Task_LevelInfo";

	/// <summary>
	/// Task_LevelInfo reads the same four int columns, in the same order, as ReFresh_LevelInfo.
	/// </summary>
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
		return new Task_LevelInfo();
	}

	public override string GetFilename()
	{
		return data_file;
	}
}

}
