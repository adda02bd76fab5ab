/*
 * One row type that reads an ID, a name, a reward type and value, and a reward icon, alternating
 * int and localized-string reads in that order, from the file named Sign_Item.
 */
using LocalModels.Bean;
using cfg;

namespace LocalModels.Bean
{
public class Sign_Item : LocalBean
{
	public static readonly string data_file = "Sign_Item";

	public int ID { get; set; }
	public string Name { get; set; }
	public int RewardType { get; set; }
	public int RewardValue { get; set; }
	public string RewardIcon { get; set; }
	protected override bool readImpl()
	{
		ID = readInt();
		Name = readLocalString();
		RewardType = readInt();
		RewardValue = readInt();
		RewardIcon = readLocalString();
		return true;
	}

	public override LocalBean createBean()
	{
		return new Sign_Item();
	}

	public override string GetFilename()
	{
		return data_file;
	}
}

}
