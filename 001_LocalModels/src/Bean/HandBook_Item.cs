using cfg;

namespace LocalModels.Bean
{
    /// <summary>
    /// Handbook entries. ItemType is a GameItemType (5 enemy, 4 accessory) and ItemID the actor
    /// or accessory id; keep ID equal to ItemID. The tasks are parallel comma lists, one entry per
    /// task (empty for none): Achievement 0 kill / 1 eat, the count, the reward GameItemType, the
    /// reward amount, the reward item id, the description.
    /// </summary>
    public class HandBook_Item : LocalBean
    {
        public static readonly string data_file = "HandBook_Item";

        public int ID { get; set; }
        public int ItemType { get; set; }
        public int ItemID { get; set; }
        public string Achievement { get; set; }
        public string AchievementNum { get; set; }
        public string AchievementReward { get; set; }
        public string AchievementRewardNum { get; set; }
        public string AchievementId { get; set; }
        public string AchievementDes { get; set; }

        protected override bool readImpl()
        {
            ID = readInt();
            ItemType = readInt();
            ItemID = readInt();
            Achievement = readLocalString();
            AchievementNum = readLocalString();
            AchievementReward = readLocalString();
            AchievementRewardNum = readLocalString();
            AchievementId = readLocalString();
            AchievementDes = readLocalString();
            return true;
        }

        public override LocalBean createBean()
        {
            return new HandBook_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
    }
}
