using System.Globalization;

namespace cfg
{
    /// <summary>
    /// Base of every config record: readImpl pulls one record's columns in file order.
    /// </summary>
    public abstract class LocalBean : LocalModels.BeanBuilder
    {
        private string[] columns;
        private int index;

        /// <summary>
        /// Fills this record from one line of its table, split into columns.
        /// </summary>
        public bool Read(string[] record)
        {
            columns = record;
            index = 0;
            return readImpl();
        }

        protected int readInt()
        {
            return int.Parse(columns[index++], CultureInfo.InvariantCulture);
        }

        protected float readFloat()
        {
            return float.Parse(columns[index++], CultureInfo.InvariantCulture);
        }

        protected string readLocalString()
        {
            return columns[index++];
        }

        protected abstract bool readImpl();

        public abstract LocalBean createBean();

        public abstract string GetFilename();
    }
}
