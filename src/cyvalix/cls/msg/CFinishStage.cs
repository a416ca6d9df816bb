/*
 * Request reporting a stage with its score and time, three ints pushed as stageId, score, time;
 * since all three are ints, reading them in another order would swap values unnoticed.
 */
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CFinishStage : Message
	{
		public int stageId;
		public int score;
		public int time;
		public CFinishStage()
		{}
		public delegate void Handler(CFinishStage msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x300017; }
		public override Octets marshal(Octets os)
		{
			os.push(this.stageId);
			os.push(this.score);
			os.push(this.time);
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			this.stageId=os.pop_int();
			this.score=os.pop_int();
			this.time=os.pop_int();
			return os;
		}
	}
}
