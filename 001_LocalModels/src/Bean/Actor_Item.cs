/*
 * Holds one actor row; readImpl consumes thirteen columns in the declared order, each read
 * advancing the shared cursor, so the table's column order must match these reads exactly.
 */
using cfg;

namespace LocalModels.Bean
{
    /// <summary>
    /// Actors: ActorType 0 player / 1 enemy, Type 1 = boss. SkillId is a comma list of Skill_Item
    /// ids, Behavior the behaviour tree under "Behavior/". Stats per level are in Level_Item.
    /// </summary>
    public class Actor_Item : LocalBean
    {
        public static readonly string data_file = "Actor_Item";

        public int ID { get; set; }
        public int ActorType { get; set; }
        public int Type { get; set; }
        public string Name { get; set; }
        public string PrefabName { get; set; }
        public string ShowPrefab { get; set; }
        public float ShowPrefabScale { get; set; }
        public string Icon { get; set; }
        public string SkillId { get; set; }
        public string Behavior { get; set; }
        public string AttackSound { get; set; }
        public float AttackCD { get; set; }
        public string EmenyDes { get; set; }

        protected override bool readImpl()
        {
            // A row with fewer than thirteen columns makes a later read run past the array and
            // throw.
            ID = readInt();
            ActorType = readInt();
            Type = readInt();
            Name = readLocalString();
            PrefabName = readLocalString();
            ShowPrefab = readLocalString();
            // Floats are parsed with the invariant culture, so the table must write 1.5, not 1,5.
            ShowPrefabScale = readFloat();
            Icon = readLocalString();
            // SkillId stays the raw comma list here; nothing in this class splits or checks it.
            SkillId = readLocalString();
            Behavior = readLocalString();
            AttackSound = readLocalString();
            AttackCD = readFloat();
            EmenyDes = readLocalString();
            return true;
        }

        public override LocalBean createBean()
        {
            return new Actor_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
    }
}
