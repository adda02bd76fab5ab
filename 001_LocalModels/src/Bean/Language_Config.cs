/*
 * Holds one row of language configuration (an ID, an enum index, a name, a national flag and a
 * font), filled from stored data by readImpl using the readInt and readLocalString helpers
 * inherited from LocalBean.
 */
namespace LocalModels.Bean
{
    public class Language_Config : LocalBean
    {
        private int _ID;
        private int _EnumIndex;
        private string _Name;
        private string _NationalFlag;
        private string _Font;

        public int ID
        {
            get { return _ID; }
            set { this._ID = value; }
        }


        public int EnumIndex
        {
            get { return _EnumIndex; }
            set { this._EnumIndex = value; }
        }


        public string Name
        {
            get { return _Name; }
            set { this._Name = value; }
        }


        public string NationalFlag
        {
            get { return _NationalFlag; }
            set { this._NationalFlag = value; }
        }


        public string Font
        {
            get { return _Font; }
            set { this._Font = value; }
        }


        /// <summary>
        /// The read order has to match the stored layout: ID and EnumIndex as ints, then Name,
        /// NationalFlag and Font as strings. It returns true on every call.
        /// </summary>
        protected override bool readImpl()
        {
            ID = readInt();
            EnumIndex = readInt();
            Name = readLocalString();
            NationalFlag = readLocalString();
            Font = readLocalString();
            return true;
        }

        /// <summary>
        /// Returns a new, empty Language_Config whose fields readImpl can then fill.
        /// </summary>
        public override LocalBean createBean()
        {
            return new Language_Config();
        }

        /// <summary>
        /// Returns the static data_file name, so this type names its data file in one place.
        /// </summary>
        public override string GetFilename()
        {
            return data_file;
        }

        public static readonly string data_file = "Language_Config";
    }
}
