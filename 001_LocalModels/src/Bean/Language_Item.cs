using cfg;

namespace LocalModels.Bean
{
    /// <summary>
    /// One translated text; the key is the lowercase id that LanguageDataModule reads.
    /// </summary>
    public class Language_Item : LocalBean
    {
        public static readonly string data_file = "Language_Item";

        public int id { get; set; }
        public string Text { get; set; }

        protected override bool readImpl()
        {
            id = readInt();
            Text = readLocalString();
            return true;
        }

        public override LocalBean createBean()
        {
            return new Language_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
    }
}
