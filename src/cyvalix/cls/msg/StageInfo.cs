/*
 * Carries a stage result made of a pass flag, a score and a time, encoded in that order, and
 * passes a received instance to the static handler.
 */
using Share;
namespace cyvalix.cls.msg {
    /// <summary>
    /// Unlike ScoreDetail this is a full message with its own type code, and it holds the same
    /// three fields that SFinishStage carries after stageId.
    /// </summary>
    public class StageInfo : Net.Message {
        public bool pass;
        public int score;
        public int time;
        public delegate void Handler( StageInfo msg );
        public static Handler handler;
        
        public StageInfo() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145749;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.pass );
            os.push( this.score );
            os.push( this.time );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.pass = os.pop_bool();
            this.score = os.pop_int();
            this.time = os.pop_int();
            return os;
        }
    }
}
