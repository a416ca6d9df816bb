using System.Collections.Generic;

namespace cfg
{
    public class BookCfg : CfgTable<BookCfg>
    {
        public string name;
        public string auther;
        public string image;
        public float number;
        public string factory;
        public string info;
        public string recommendReason;
        public string type;
        public List<string> recommandList;
        public List<int> stageIds;

        /// <summary>
        /// The live map. A later Load replaces it, so a reference held from before keeps the old
        /// rows.
        /// </summary>
        public static Dictionary<int, BookCfg> GetAll()
        {
            return dic;
        }
    }
}
