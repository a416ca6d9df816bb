/*
 * Holds one student's name and a map from int keys to ReadStatus. It is encoded as the name, a
 * pair count, then each int key followed by its ReadStatus, and it is nested as the values of the
 * role map in SGetTaskDetail.
 */
using System.Collections.Generic;
using Share;
namespace cyvalix.cls.msg {
    public class StudentTaskDetail : Marshal {
        public System.String name = System.String.Empty;
        public System.Collections.Generic.Dictionary<System.Int32, ReadStatus> bookId2ReadStatus = new System.Collections.Generic.Dictionary<System.Int32, ReadStatus>();
        public StudentTaskDetail() {
        }
        
        public Octets marshal( Octets os ) {
            os.push( this.name );
            {
                os.push( this.bookId2ReadStatus.Count );
                // The pairs are written in unspecified enumeration order.
                System.Collections.Generic.Dictionary<System.Int32, ReadStatus>.Enumerator iter = this.bookId2ReadStatus.GetEnumerator();
                while( iter.MoveNext() ) {
                    os.push( iter.Current.Key );
                    os.push( iter.Current.Value );
                }
            }
            return os;
        }
        
        public Octets unmarshal( Octets os ) {
            this.name = os.pop_string();
            {
                int size = os.pop_int();
                for( ; size > 0; --size ) {
                    int k = os.pop_int();
                    ReadStatus v = new ReadStatus();
                    os.pop( v );
                    // Throws on a repeated key; a zero or negative count leaves the map empty for
                    // a fresh instance.
                    this.bookId2ReadStatus.Add( k, v );
                }
            }
            return os;
        }
    }
}
