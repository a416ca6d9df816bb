/*
 * Describes one task of a class for a detail view: the class and task ids, a closed flag, the list
 * of book ids and, for each role id, a StudentTaskDetail holding that student's name and per-book
 * read status. The scalars come first, followed by two counted blocks: the book ids, then the role
 * id and detail pairs.
 */
using System.Collections.Generic;
using Share;
namespace cyvalix.cls.msg {
    public class SGetTaskDetail : Net.Message {
        public int classId;
        public bool isClose;
        public int taskId;
        public System.Collections.Generic.List<System.Int32> bookIds = new System.Collections.Generic.List<System.Int32>();
        /// <summary>
        /// The keys are long role ids, so they are written with the long overload and read back
        /// with pop_long.
        /// </summary>
        public System.Collections.Generic.Dictionary<System.Int64, StudentTaskDetail> roleId2TaskDetail = new System.Collections.Generic.Dictionary<System.Int64, StudentTaskDetail>();
        public delegate void Handler( SGetTaskDetail msg );
        public static Handler handler;
        
        public SGetTaskDetail() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145756;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.classId );
            os.push( this.isClose );
            os.push( this.taskId );
            {
                os.push( this.bookIds.Count );
                System.Collections.Generic.List<System.Int32>.Enumerator iter = this.bookIds.GetEnumerator();
                while( iter.MoveNext() ) {
                    os.push( iter.Current );
                }
            }
            {
                // The second count starts right after the last book id, and the reader depends on
                // this nesting; any field added between the two blocks must be added identically
                // in both methods.
                os.push( this.roleId2TaskDetail.Count );
                System.Collections.Generic.Dictionary<System.Int64, StudentTaskDetail>.Enumerator iter = this.roleId2TaskDetail.GetEnumerator();
                while( iter.MoveNext() ) {
                    os.push( iter.Current.Key );
                    os.push( iter.Current.Value );
                }
            }
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.classId = os.pop_int();
            this.isClose = os.pop_bool();
            this.taskId = os.pop_int();
            {
                int size = os.pop_int();
                for( ; size > 0; --size ) {
                    this.bookIds.Add( os.pop_int() );
                }
            }
            {
                int size = os.pop_int();
                for( ; size > 0; --size ) {
                    long k = os.pop_long();
                    StudentTaskDetail v = new StudentTaskDetail();
                    os.pop( v );
                    // Add throws on a repeated role id, which stops the decode midway.
                    this.roleId2TaskDetail.Add( k, v );
                }
            }
            return os;
        }
    }
}
