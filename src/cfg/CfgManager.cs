using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

namespace cfg
{
    public class CfgManager
    {
        public delegate void OnLoaded(byte[] data);

        /// <summary>
        /// Each file name is paired with the loader of its table. Every call builds a new list.
        /// </summary>
        public static List<KeyValuePair<string, OnLoaded>> GetAll()
        {
            return new List<KeyValuePair<string, OnLoaded>>
            {
                new KeyValuePair<string, OnLoaded>("BookCfg.json", BookCfg.Load),
                new KeyValuePair<string, OnLoaded>("StageCfg.json", StageCfg.Load),
                new KeyValuePair<string, OnLoaded>("QuestionCfg.json", QuestionCfg.Load),
                new KeyValuePair<string, OnLoaded>("GradeCfg.json", GradeCfg.Load),
                new KeyValuePair<string, OnLoaded>("RegionCfg.json", RegionCfg.Load),
                new KeyValuePair<string, OnLoaded>("SchoolCfg.json", SchoolCfg.Load),
            };
        }
    }

    /// <summary>
    /// A table of rows keyed by id, read from a JSON array; each load replaces the previous rows.
    /// </summary>
    public class CfgTable<T> where T : CfgTable<T>
    {
        public int id;

        /// <summary>
        /// Each closed generic type has its own statics, so every table keeps its own rows.
        /// </summary>
        protected static Dictionary<int, T> dic = new Dictionary<int, T>();
        protected static List<T> list = new List<T>();

        public static T Get(int id)
        {
            T row;
            // An unknown id gives null.
            dic.TryGetValue(id, out row);
            return row;
        }

        public static void Load(byte[] data)
        {
            // A JSON null gives an empty table.
            List<T> rows = JsonConvert.DeserializeObject<List<T>>(Encoding.UTF8.GetString(data)) ?? new List<T>();
            Dictionary<int, T> byId = new Dictionary<int, T>();
            foreach (T row in rows)
                byId[row.id] = row;
            // Both collections are built before either is swapped in, so a failed parse leaves the
            // old rows.
            list = rows;
            dic = byId;
        }
    }
}
