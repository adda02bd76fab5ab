using cfg;

namespace LocalModels.Bean
{
    /// <summary>
    /// Functions to unlock: UnlockType is a FunctionUnlockType (0 level, 1 guide), UnlockValue
    /// the player level or the guide id.
    /// </summary>
    public class Function_Item : LocalBean
    {
        public static readonly string data_file = "Function_Item";

        public int FunctionId { get; set; }
        public string Name { get; set; }
        public int UnlockType { get; set; }
        public int UnlockValue { get; set; }

        protected override bool readImpl()
        {
            FunctionId = readInt();
            Name = readLocalString();
            UnlockType = readInt();
            UnlockValue = readInt();
            return true;
        }

        public override LocalBean createBean()
        {
            return new Function_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
    }
}
