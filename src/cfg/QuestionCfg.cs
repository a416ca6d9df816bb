namespace cfg
{
    public class QuestionCfg : CfgTable<QuestionCfg>
    {
        public string content;
        public string answer1;
        public string answer2;
        /// <summary>
        /// Filled by field name from QuestionCfg.json; rows are looked up by id through Get.
        /// </summary>
        public int rightAnswerIndex;
    }
}
