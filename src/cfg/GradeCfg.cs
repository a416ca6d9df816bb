using System.Collections.Generic;

namespace cfg
{
    public class GradeCfg : CfgTable<GradeCfg>
    {
        public string grade;

        public static Dictionary<int, GradeCfg> GetAll()
        {
            return dic;
        }

        /// <summary>
        /// Rows in file order, duplicates included. Each Load replaces the list.
        /// </summary>
        public static List<GradeCfg> GetAllList()
        {
            return list;
        }
    }
}
