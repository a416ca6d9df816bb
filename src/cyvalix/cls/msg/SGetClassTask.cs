/*
 * Lists the tasks of one class: the class id, then a count, then each Task record in list order,
 * so the receiver sees tasks in the same order the sender stored them.
 */
using System.Collections.Generic;
using Share;
namespace cyvalix.cls.msg {
    public class SGetClassTask : Net.Message {
        public int classId;
        public System.Collections.Generic.List<Task> taskInfo = new System.Collections.Generic.List<Task>();
        public delegate void Handler( SGetClassTask msg );
        public static Handler handler;
        
        public SGetClassTask() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145754;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.classId );
            {
                os.push( this.taskInfo.Count );
                System.Collections.Generic.List<Task>.Enumerator iter = this.taskInfo.GetEnumerator();
                while( iter.MoveNext() ) {
                    os.push( iter.Current );
                }
            }
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.classId = os.pop_int();
            {
                int size = os.pop_int();
                // Builds a new Task for every entry and fills it from the buffer before appending
                // it. Entries are added after anything the list already holds, so decoding into a
                // fresh instance yields exactly size tasks.
                for( ; size > 0; --size ) {
                    Task tmp = new Task();
                    os.pop( tmp );
                    this.taskInfo.Add( tmp );
                }
            }
            return os;
        }
    }
}
