/*
 * Holds the outcome of renaming a task (success flag, class id, task id, new name) and moves it
 * through an Octets buffer. marshal writes the four fields and unmarshal reads them back in the
 * same sequence, so changing one order without the other misaligns every later field.
 */
using Share;
namespace cyvalix.cls.msg {
    public class SChangeTaskName : Net.Message {
        public bool success;
        public int classId;
        public int taskId;
        public System.String name = System.String.Empty;
        public delegate void Handler( SChangeTaskName msg );
        /// <summary>
        /// A single callback shared by all instances of this type; while it is null, handle does
        /// nothing.
        /// </summary>
        public static Handler handler;
        
        public SChangeTaskName() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145760;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.success );
            os.push( this.classId );
            os.push( this.taskId );
            os.push( this.name );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.success = os.pop_bool();
            this.classId = os.pop_int();
            this.taskId = os.pop_int();
            this.name = os.pop_string();
            return os;
        }
    }
}
