/*
 * A plain record of a source string, a time and a number, encoded in that order; it has no handler
 * or type code and travels inside SGetScoreDetail.
 */
using Share;
namespace cyvalix.cls.msg {
    public class ScoreDetail : Marshal {
        public System.String from = System.String.Empty;
        public int time;
        public int number;
        public ScoreDetail() {
        }
        
        public Octets marshal( Octets os ) {
            os.push( this.from );
            os.push( this.time );
            os.push( this.number );
            return os;
        }
        
        public Octets unmarshal( Octets os ) {
            this.from = os.pop_string();
            this.time = os.pop_int();
            this.number = os.pop_int();
            return os;
        }
    }
}
