/*
 * One row type for skin data, filled by nine sequential reads from the file named by data_file.
 */
using LocalModels.Bean;
using cfg;

namespace LocalModels.Bean
{
public class Skin_Item : LocalBean
{
	public static readonly string data_file = "Skin_Item";

	public int ID { get; set; }
	public int ActorId { get; set; }
	public string Name { get; set; }
	public string Des { get; set; }
	public string Icon { get; set; }
	public string AddAttribute { get; set; }
	/// <summary>
	/// SkillId and AddAttribute are read as localized strings rather than numbers, and this class
	/// does no parsing of them.
	/// </summary>
	public string SkillId { get; set; }
	public int Quality { get; set; }
	public string TextureName { get; set; }
	protected override bool readImpl()
	{
		ID = readInt();
		ActorId = readInt();
		Name = readLocalString();
		Des = readLocalString();
		Icon = readLocalString();
		AddAttribute = readLocalString();
		SkillId = readLocalString();
		Quality = readInt();
		TextureName = readLocalString();
		return true;
	}

	public override LocalBean createBean()
	{
		return new Skin_Item();
	}

	public override string GetFilename()
	{
		return data_file;
	}
}

}
