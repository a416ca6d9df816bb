/*
 * Describes a newly created task (ids, name, description, snail value and book ids) for Octets
 * transport. The scalar fields go first, then the book ids as a count followed by one int each.
 */
using System.Collections.Generic;
using Share;
namespace cyvalix.cls.msg {
    public class SCreateTask : Net.Message {
        public bool success;
        public int classId;
        public int taskId;
        public System.String name = System.String.Empty;
        public System.String desc = System.String.Empty;
        public System.Collections.Generic.HashSet<System.Int32> bookIds = new System.Collections.Generic.HashSet<System.Int32>();
        public int snail;
        public delegate void Handler( SCreateTask msg );
        public static Handler handler;
        
        public SCreateTask() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145746;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.success );
            os.push( this.classId );
            os.push( this.taskId );
            os.push( this.name );
            os.push( this.desc );
            os.push( this.snail );
            {
                // Writing the count first tells the reader how many ints follow, and an empty set
                // writes just 0. The enumeration order of a set is unspecified, so the order of
                // ids on the wire carries no meaning.
                os.push( this.bookIds.Count );
                System.Collections.Generic.HashSet<System.Int32>.Enumerator iter = this.bookIds.GetEnumerator();
                while( iter.MoveNext() ) {
                    os.push( iter.Current );
                }
            }
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.success = os.pop_bool();
            this.classId = os.pop_int();
            this.taskId = os.pop_int();
            this.name = os.pop_string();
            this.desc = os.pop_string();
            this.snail = os.pop_int();
            {
                int size = os.pop_int();
                // A zero or negative size pops nothing. Decoded ids are added to the set already
                // on this object, and duplicates collapse, so a count of 3 carrying 5, 5, 7 leaves
                // two entries.
                for( ; size > 0; --size ) {
                    this.bookIds.Add( os.pop_int() );
                }
            }
            return os;
        }
    }
}
