/*
 * Returns the result of finishing a stage: a success flag, stage id, pass flag, score and time,
 * written to Octets and read back in the same order, then passed to the static handler.
 */
using Share;
namespace cyvalix.cls.msg {
    public class SFinishStage : Net.Message {
        public bool success;
        public int stageId;
        public bool pass;
        public int score;
        public int time;
        public delegate void Handler( SFinishStage msg );
        public static Handler handler;
        
        public SFinishStage() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145752;
        }
        
        /// <summary>
        /// Two bools sit at the first and third positions. Swapping fields of different types here
        /// without making the same change in unmarshal shifts every read that follows.
        /// </summary>
        public override Octets marshal( Octets os ) {
            os.push( this.success );
            os.push( this.stageId );
            os.push( this.pass );
            os.push( this.score );
            os.push( this.time );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.success = os.pop_bool();
            this.stageId = os.pop_int();
            this.pass = os.pop_bool();
            this.score = os.pop_int();
            this.time = os.pop_int();
            return os;
        }
    }
}
