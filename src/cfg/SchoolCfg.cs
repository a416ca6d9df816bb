namespace cfg
{
    /// <summary>
    /// Row of SchoolCfg.json, looked up by id through Get.
    /// </summary>
    public class SchoolCfg : CfgTable<SchoolCfg>
    {
        public string name;
    }
}
