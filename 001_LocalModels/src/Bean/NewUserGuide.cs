/*
 * Two row types for guide data, each filled by reading one record from the data file it names.
 * readImpl pulls the fields in a fixed order of int and localized-string reads. createBean hands
 * back an empty instance of the same type, and GetFilename returns the data_file name the rows
 * come from.
 */
using LocalModels.Bean;
using cfg;

namespace LocalModels.Bean
{
public class NewUserGuideList_Item : LocalBean
{
	public static readonly string data_file = "NewUserGuideList_Item";

	public int ID { get; set; }
	public int TriggerType { get; set; }
	public int GuideType { get; set; }
	public string SystemName { get; set; }
	public string UIName { get; set; }
	public int IsForce { get; set; }
	public int Position { get; set; }
	public int GuideHigh { get; set; }
	public int GuideWidth { get; set; }
	public int IsFinger { get; set; }
	public string Text { get; set; }
	/// <summary>
	/// Reads eleven fields in declaration order. Inserting or reordering a read shifts every later
	/// value, so the sequence must match the stored record's layout.
	/// </summary>
	protected override bool readImpl()
	{
		ID = readInt();
		TriggerType = readInt();
		GuideType = readInt();
		SystemName = readLocalString();
		UIName = readLocalString();
		IsForce = readInt();
		Position = readInt();
		GuideHigh = readInt();
		GuideWidth = readInt();
		IsFinger = readInt();
		Text = readLocalString();
		return true;
	}

	public override LocalBean createBean()
	{
		return new NewUserGuideList_Item();
	}

	public override string GetFilename()
	{
		return data_file;
	}
}

public class NewUserGuide_Item : LocalBean
{
	public static readonly string data_file = "NewUserGuide_Item";

	public int ID { get; set; }
	public int TriggerType { get; set; }
	public int TriggerNum { get; set; }
	public string Contain { get; set; }
	public int IsForce { get; set; }
	protected override bool readImpl()
	{
		ID = readInt();
		TriggerType = readInt();
		TriggerNum = readInt();
		Contain = readLocalString();
		IsForce = readInt();
		return true;
	}

	/// <summary>
	/// Returns a new, unfilled instance, whose fields stay at their defaults until readImpl runs on
	/// it.
	/// </summary>
	public override LocalBean createBean()
	{
		return new NewUserGuide_Item();
	}

	public override string GetFilename()
	{
		return data_file;
	}
}

}
