/*
 * Carries a list of ScoreDetail entries (each a source string, a time and a number), encoded as a
 * count followed by the entries in list order.
 */
using System.Collections.Generic;
using Share;
namespace cyvalix.cls.msg {
    public class SGetScoreDetail : Net.Message {
        public System.Collections.Generic.List<ScoreDetail> scoreDetail = new System.Collections.Generic.List<ScoreDetail>();
        public delegate void Handler( SGetScoreDetail msg );
        public static Handler handler;
        
        public SGetScoreDetail() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145758;
        }
        
        public override Octets marshal( Octets os ) {
            {
                os.push( this.scoreDetail.Count );
                System.Collections.Generic.List<ScoreDetail>.Enumerator iter = this.scoreDetail.GetEnumerator();
                while( iter.MoveNext() ) {
                    os.push( iter.Current );
                }
            }
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            {
                int size = os.pop_int();
                // The counter only bounds the loop. Each pass creates a ScoreDetail, lets os.pop
                // fill it and appends it, so the list order matches the sender's; zero or negative
                // sizes read nothing.
                for( ; size > 0; --size ) {
                    ScoreDetail tmp = new ScoreDetail();
                    os.pop( tmp );
                    this.scoreDetail.Add( tmp );
                }
            }
            return os;
        }
    }
}
