/*
 * A task record of id, name, description, snail count, closed flag and a set of book ids. The
 * scalars are written first and the set last, as a count plus one int per id; SGetClassTask
 * carries a list of these records.
 */
using System.Collections.Generic;
using Share;
namespace cyvalix.cls.msg {
    public class Task : Marshal {
        public int taskId;
        public System.String name = System.String.Empty;
        public System.String desc = System.String.Empty;
        public int snailCount;
        public System.Collections.Generic.HashSet<System.Int32> bookIds = new System.Collections.Generic.HashSet<System.Int32>();
        public bool close;
        public Task() {
        }
        
        public Octets marshal( Octets os ) {
            os.push( this.taskId );
            os.push( this.name );
            os.push( this.desc );
            os.push( this.snailCount );
            // close is written just before the book id block, and unmarshal reads it at the same
            // point.
            os.push( this.close );
            {
                os.push( this.bookIds.Count );
                System.Collections.Generic.HashSet<System.Int32>.Enumerator iter = this.bookIds.GetEnumerator();
                while( iter.MoveNext() ) {
                    os.push( iter.Current );
                }
            }
            return os;
        }
        
        public Octets unmarshal( Octets os ) {
            this.taskId = os.pop_int();
            this.name = os.pop_string();
            this.desc = os.pop_string();
            this.snailCount = os.pop_int();
            this.close = os.pop_bool();
            {
                int size = os.pop_int();
                for( ; size > 0; --size ) {
                    // HashSet.Add ignores repeats, so duplicate ids on the wire leave the set
                    // smaller than the count.
                    this.bookIds.Add( os.pop_int() );
                }
            }
            return os;
        }
    }
}
