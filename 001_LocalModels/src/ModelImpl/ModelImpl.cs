/*
 * Each constructor call reads one table file, found under the Data folder beside the running
 * application, making one bean per data line. A throwaway builder instance supplies the file name
 * and makes each bean. Records are kept both in file order and by id. The empty subclasses fix T
 * for each table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using cfg;
using LocalModels.Bean;

namespace LocalModels.ModelImpl
{
    /// <summary>
    /// Loads one table file: tab-separated, the first line holds the column names, then one
    /// record a line. Records are keyed by their first column (ID, or id in Language_Item).
    /// </summary>
    public class ModelImpl<T> where T : LocalBean, new()
    {
        private List<T> listBean = new List<T>();
        private Dictionary<int, T> dicBean = new Dictionary<int, T>();

        public ModelImpl()
        {
            T builder = new T();
            string path = Path.Combine(AppContext.BaseDirectory, "001_LocalModels", "Data", builder.GetFilename() + ".txt");
            string[] lines = File.ReadAllLines(path);
            // Starting at 1 skips the column-name line, so a file holding only that line gives
            // empty collections.
            for (int i = 1; i < lines.Length; i++)
            {
                string[] columns = lines[i].Split('\t');
                T bean = (T)builder.createBean();
                bean.Read(columns);
                listBean.Add(bean);
                // A repeated first-column value keeps both beans in listBean, but the later line
                // replaces the earlier one here.
                dicBean[int.Parse(columns[0])] = bean;
            }
        }

        public T GetElementById(int id)
        {
            // A missing id leaves bean at default, so the caller gets null.
            dicBean.TryGetValue(id, out T bean);
            return bean;
        }

        public IList<T> GetAllElement()
        {
            return listBean;
        }
    }

    public class Item_ItemModelImpl : ModelImpl<Item_Item> { }
    public class Language_ConfigModelImpl : ModelImpl<Language_Config> { }
    public class Language_ItemModelImpl : ModelImpl<Language_Item> { }
    public class Level_ItemModelImpl : ModelImpl<Level_Item> { }
    public class Shop_ItemModelImpl : ModelImpl<Shop_Item> { }
    public class Skin_ItemModelImpl : ModelImpl<Skin_Item> { }
}
