/*
 * Encodes and decodes a task-deletion reply made of a success flag, a class id and a task id;
 * marshal and unmarshal keep that same order.
 */
using Share;
namespace cyvalix.cls.msg {
    public class SDeleteTask : Net.Message {
        public bool success;
        public int classId;
        public int taskId;
        public delegate void Handler( SDeleteTask msg );
        public static Handler handler;
        
        public SDeleteTask() {
        }
        
        /// <summary>
        /// Forwards this message to the static handler when one is set and otherwise ignores it.
        /// The handler is shared by every instance of this type.
        /// </summary>
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145764;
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
