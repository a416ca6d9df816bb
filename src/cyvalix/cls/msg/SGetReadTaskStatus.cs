/*
 * Transfers a map from int keys to ReadStatus records. On the wire it is a count followed by key
 * and value pairs, each key an int and each value written as a ReadStatus object.
 */
using System.Collections.Generic;
using Share;
namespace cyvalix.cls.msg {
    public class SGetReadTaskStatus : Net.Message {
        public System.Collections.Generic.Dictionary<System.Int32, ReadStatus> statusInfo = new System.Collections.Generic.Dictionary<System.Int32, ReadStatus>();
        public delegate void Handler( SGetReadTaskStatus msg );
        public static Handler handler;
        
        public SGetReadTaskStatus() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145751;
        }
        
        public override Octets marshal( Octets os ) {
            {
                os.push( this.statusInfo.Count );
                // Dictionary enumeration order is unspecified, so the pairs may arrive in any
                // order.
                System.Collections.Generic.Dictionary<System.Int32, ReadStatus>.Enumerator iter = this.statusInfo.GetEnumerator();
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
                    int k = os.pop_int();
                    ReadStatus v = new ReadStatus();
                    os.pop( v );
                    // Dictionary.Add throws if a key repeats, so a buffer that holds the same key
                    // twice fails partway through decoding.
                    this.statusInfo.Add( k, v );
                }
            }
            return os;
        }
    }
}
