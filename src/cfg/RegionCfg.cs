using System.Collections.Generic;

namespace cfg
{
    public class RegionCfg : CfgTable<RegionCfg>
    {
        public int fatherId;
        public string firstCharacter;
        public string regionName;
        public List<int> SchoolId;

        /// <summary>
        /// The live list in file order, replaced by each Load.
        /// </summary>
        public static List<RegionCfg> GetAllList()
        {
            return list;
        }
    }
}
