/*
 * Reads actor level stats from table rows: Level_Item reads its two key columns, then hands the
 * same column cursor to ActorDataTempBase, which reads sixteen ints and eight floats, so each row
 * has twenty-six columns in a fixed order.
 */
using cfg;

namespace LocalModels.Bean
{
    /// <summary>
    /// One level of an actor's stats, read in this order after the row's own key columns.
    /// </summary>
    public abstract class ActorDataTempBase : LocalBean
    {
        public int Level { get; set; }
        public int MaxHp { get; set; }
        public int MaxEnergy { get; set; }
        public int RunCost { get; set; }
        public int Attack { get; set; }
        public int AttackCost { get; set; }
        public int SpecialAttack { get; set; }
        public int SpecialAttackCost { get; set; }
        public int DieExp { get; set; }
        public int RecoveryHpSpeed { get; set; }
        public int RecoveryEnergySpeed { get; set; }
        public int LevelUpExp { get; set; }
        public int EatTotal { get; set; }
        public int EatAddHp { get; set; }
        public int EatAddEnergy { get; set; }
        public int EatAddExp { get; set; }
        public float WalkSpeed { get; set; }
        public float RunSpeed { get; set; }
        public float AttackRange { get; set; }
        public float AttackSpeed { get; set; }
        public float AttackAngle { get; set; }
        public float SpecialAttackRange { get; set; }
        public float SpecialAttackSpeed { get; set; }
        public float SpecialAttackCD { get; set; }

        /// <summary>
        /// Picks up wherever the cursor stands, so a subclass must read its own columns first; in a
        /// Level_Item row, Level lands in column 2.
        /// </summary>
        protected override bool readImpl()
        {
            Level = readInt();
            MaxHp = readInt();
            MaxEnergy = readInt();
            RunCost = readInt();
            Attack = readInt();
            AttackCost = readInt();
            SpecialAttack = readInt();
            SpecialAttackCost = readInt();
            DieExp = readInt();
            RecoveryHpSpeed = readInt();
            RecoveryEnergySpeed = readInt();
            LevelUpExp = readInt();
            EatTotal = readInt();
            EatAddHp = readInt();
            EatAddEnergy = readInt();
            EatAddExp = readInt();
            // The last eight columns are floats parsed with the invariant culture; a decimal value
            // such as 2.5 placed in one of the int columns above makes int.Parse throw.
            WalkSpeed = readFloat();
            RunSpeed = readFloat();
            AttackRange = readFloat();
            AttackSpeed = readFloat();
            AttackAngle = readFloat();
            SpecialAttackRange = readFloat();
            SpecialAttackSpeed = readFloat();
            SpecialAttackCD = readFloat();
            return true;
        }
    }

    /// <summary>
    /// Actor level rows: ID = ActorId * 100 + Level. The player needs a row for every level from
    /// 1; an enemy has one row, whose Level it takes.
    /// </summary>
    public class Level_Item : ActorDataTempBase
    {
        public static readonly string data_file = "Level_Item";

        public int ID { get; set; }
        public int ActorId { get; set; }

        protected override bool readImpl()
        {
            // ID and ActorId carry the same key twice: actor 3 at level 2 gives ID 302, ActorId 3
            // and, read by the base, Level 2.
            ID = readInt();
            ActorId = readInt();
            // Calling the base after the keys is what puts the stat columns at positions 2 to 25;
            // calling it first would put the keys into Level and MaxHp.
            return base.readImpl();
        }

        public override LocalBean createBean()
        {
            return new Level_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
    }
}
