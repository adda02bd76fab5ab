/*
 * Describes one game-item row: readImpl reads the numeric ID and then the name and icon strings,
 * three columns in this order.
 */
using cfg;

namespace LocalModels.Bean
{
    /// <summary>
    /// Game items (gold, exp, skill points...); ID is the GameItemType number.
    /// </summary>
    public class Item_Item : LocalBean
    {
        public static readonly string data_file = "Item_Item";

        public int ID { get; set; }
        public string Name { get; set; }
        public string ItemIcon { get; set; }

        protected override bool readImpl()
        {
            // Only the ID is parsed; Name and ItemIcon are kept verbatim, empty values included.
            ID = readInt();
            Name = readLocalString();
            ItemIcon = readLocalString();
            return true;
        }

        public override LocalBean createBean()
        {
            return new Item_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
    }
}
