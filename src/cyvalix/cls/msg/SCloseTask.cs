/*
 * Encodes and decodes a task-close reply made of a success flag, a class id and a task id, in that
 * order on both sides, and hands a received instance to the static handler callback.
 */
using Share;
namespace cyvalix.cls.msg {
    public class SCloseTask : Net.Message {
        public bool success;
        public int classId;
        public int taskId;
        public delegate void Handler( SCloseTask msg );
        public static Handler handler;
        
        public SCloseTask() {
        }
        
        /// <summary>
        /// If no callback has been assigned, the message is dropped without any error.
        /// </summary>
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145748;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.success );
            os.push( this.classId );
            os.push( this.taskId );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.success = os.pop_bool();
            this.classId = os.pop_int();
            this.taskId = os.pop_int();
            return os;
        }
    }
}
