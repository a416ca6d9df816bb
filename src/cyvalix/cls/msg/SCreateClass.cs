/*
 * Reports the result of creating a class: a success flag, the grade, the class name and the new
 * class id, serialized through Octets and dispatched to a static callback.
 */
using Share;
namespace cyvalix.cls.msg {
    public class SCreateClass : Net.Message {
        public bool success;
        public int grade;
        public int classId;
        public System.String name = System.String.Empty;
        public delegate void Handler( SCreateClass msg );
        public static Handler handler;
        
        public SCreateClass() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145729;
        }
        
        /// <summary>
        /// The wire order is success, grade, name, classId, which is not the order the fields are
        /// declared in; unmarshal mirrors this order, so both methods must change together.
        /// </summary>
        public override Octets marshal( Octets os ) {
            os.push( this.success );
            os.push( this.grade );
            os.push( this.name );
            os.push( this.classId );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.success = os.pop_bool();
            this.grade = os.pop_int();
            this.name = os.pop_string();
            this.classId = os.pop_int();
            return os;
        }
    }
}
