/*
 * Describes one accessory row and fills it from a split table line: LocalBean.Read resets the
 * column cursor, then readImpl takes the ID and the four strings in file order.
 */
using cfg;

namespace LocalModels.Bean
{
    /// <summary>
    /// Home accessories: ShowPrefab is a sprite in "UIHomeItem", ItemImage one in "UIAtlas".
    /// </summary>
    public class Accessories_Item : LocalBean
    {
        public static readonly string data_file = "Accessories_Item";

        public int ID { get; set; }
        public string ItemName { get; set; }
        public string ShowPrefab { get; set; }
        public string ItemDes { get; set; }
        public string ItemImage { get; set; }

        protected override bool readImpl()
        {
            // ID goes through int.Parse with the invariant culture, so a non-numeric first column
            // throws; the strings are kept as they stand.
            ID = readInt();
            ItemName = readLocalString();
            ShowPrefab = readLocalString();
            ItemDes = readLocalString();
            ItemImage = readLocalString();
            return true;
        }

        public override LocalBean createBean()
        {
            return new Accessories_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
    }
}
