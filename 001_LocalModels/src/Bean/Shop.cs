/*
 * Three row types for shop data, each reading its fields one after another from the data file its
 * data_file names. Shop_Item is all ints, while Shop_flowerpot and Shop_water mix localized
 * strings with an int probability column. Each createBean returns a fresh instance of its own
 * type.
 */
using LocalModels.Bean;
using cfg;

namespace LocalModels.Bean
{
public class Shop_Item : LocalBean
{
	public static readonly string data_file = "Shop_Item";

	public int ID { get; set; }
	public int ItemType { get; set; }
	public int ItemID { get; set; }
	public int CostType { get; set; }
	public int CostNum { get; set; }
	public int TapIndex { get; set; }
	protected override bool readImpl()
	{
		ID = readInt();
		ItemType = readInt();
		ItemID = readInt();
		CostType = readInt();
		CostNum = readInt();
		TapIndex = readInt();
		return true;
	}

	public override LocalBean createBean()
	{
		return new Shop_Item();
	}

	public override string GetFilename()
	{
		return data_file;
	}
}

public class Shop_flowerpot : LocalBean
{
	public static readonly string data_file = "Shop_flowerpot";

	public int ID { get; set; }
	public string Icon { get; set; }
	public string Icon1 { get; set; }
	public string colour { get; set; }
	public int probability { get; set; }
	/// <summary>
	/// Three string reads (Icon, Icon1, colour) come between ID and probability, so the record must
	/// lay out those five values in exactly this order.
	/// </summary>
	protected override bool readImpl()
	{
		ID = readInt();
		Icon = readLocalString();
		Icon1 = readLocalString();
		colour = readLocalString();
		probability = readInt();
		return true;
	}

	public override LocalBean createBean()
	{
		return new Shop_flowerpot();
	}

	public override string GetFilename()
	{
		return data_file;
	}
}

public class Shop_water : LocalBean
{
	public static readonly string data_file = "Shop_water";

	public int ID { get; set; }
	public string Icon { get; set; }
	public int tile { get; set; }
	public int probability { get; set; }
	/// <summary>
	/// Reads an Icon string between the ints ID and tile, then reads probability last.
	/// </summary>
	protected override bool readImpl()
	{
		ID = readInt();
		Icon = readLocalString();
		tile = readInt();
		probability = readInt();
		return true;
	}

	public override LocalBean createBean()
	{
		return new Shop_water();
	}

	public override string GetFilename()
	{
		return data_file;
	}
}

}
