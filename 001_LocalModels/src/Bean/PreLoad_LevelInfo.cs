/*
 * One row type pairing an ID with a view name, read as an int and then a localized string from the
 * file named by data_file.
 */
using LocalModels.Bean;
using cfg;

namespace LocalModels.Bean
{
public class PreLoad_LevelInfo : LocalBean
{
	public static readonly string data_file = "PreLoad_LevelInfo";

	public int ID { get; set; }
	public string ViewName { get; set; }
	protected override bool readImpl()
	{
		ID = readInt();
		ViewName = readLocalString();
		return true;
	}

	public override LocalBean createBean()
	{
		return new PreLoad_LevelInfo();
	}

	public override string GetFilename()
	{
		return data_file;
	}
}

}
