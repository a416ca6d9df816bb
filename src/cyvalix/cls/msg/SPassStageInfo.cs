/*
 * Transfers a map from int keys to long values, encoded as a count followed by key and value
 * pairs, with each key written as an int and each value as a long.
 */
using System.Collections.Generic;
using Share;
namespace cyvalix.cls.msg {
    public class SPassStageInfo : Net.Message {
        public System.Collections.Generic.Dictionary<System.Int32, System.Int64> passStageInfo = new System.Collections.Generic.Dictionary<System.Int32, System.Int64>();
        public delegate void Handler( SPassStageInfo msg );
        public static Handler handler;
        
        public SPassStageInfo() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145774;
        }
        
        public override Octets marshal( Octets os ) {
            {
                os.push( this.passStageInfo.Count );
                // The pairs come out in the dictionary's unspecified enumeration order.
                System.Collections.Generic.Dictionary<System.Int32, System.Int64>.Enumerator iter = this.passStageInfo.GetEnumerator();
                while( iter.MoveNext() ) {
                    os.push( iter.Current.Key );
                    os.push( iter.Current.Value );
                }
            }
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            {
                int size = os.pop_int();
                for( ; size > 0; --size ) {
                    // C# evaluates arguments left to right, so the int key is popped before the
                    // long value, matching marshal. Add throws if the same key appears twice.
                    this.passStageInfo.Add( os.pop_int(), os.pop_long() );
                }
            }
            return os;
        }
    }
}
