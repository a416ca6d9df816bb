using System.Collections.Generic;

namespace cfg
{
    public class StageCfg : CfgTable<StageCfg>
    {
        public string des;
        /// <summary>
        /// Null when the JSON row has no questionIds field.
        /// </summary>
        public List<int> questionIds;
    }
}
