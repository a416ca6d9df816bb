/*
 * Announces a student added to a class: the class id followed by one embedded Student record,
 * which is filled in place when decoding.
 */
using Share;
namespace cyvalix.cls.msg {
    public class SNewStudent : Net.Message {
        public int classId;
        public Student student = new Student();
        public delegate void Handler( SNewStudent msg );
        public static Handler handler;
        
        public SNewStudent() {
        }
        
        /// <summary>
        /// Invokes the shared static handler with this instance if one is set; otherwise nothing
        /// happens.
        /// </summary>
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 5242897;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.classId );
            os.push( this.student );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.classId = os.pop_int();
            os.pop( this.student );
            return os;
        }
    }
}
