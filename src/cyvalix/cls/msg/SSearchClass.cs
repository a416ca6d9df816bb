/*
 * Returns a class search result: whether a class was found, whether the requester already applied,
 * the class id, the school, class and teacher names, and a count num. All seven fields travel in a
 * fixed order and are dispatched to the static handler.
 */
using Share;
namespace cyvalix.cls.msg {
    public class SSearchClass : Net.Message {
        public bool find;
        public bool applied;
        public int classId;
        public System.String schoolName = System.String.Empty;
        public System.String className = System.String.Empty;
        public System.String teacherName = System.String.Empty;
        public int num;
        public delegate void Handler( SSearchClass msg );
        public static Handler handler;
        
        public SSearchClass() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145731;
        }
        
        /// <summary>
        /// The order is two bools, an int, three strings and an int, and unmarshal reads the same
        /// sequence; swapping two of the strings would decode without error but silently swap the
        /// names.
        /// </summary>
        public override Octets marshal( Octets os ) {
            os.push( this.find );
            os.push( this.applied );
            os.push( this.classId );
            os.push( this.schoolName );
            os.push( this.className );
            os.push( this.teacherName );
            os.push( this.num );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.find = os.pop_bool();
            this.applied = os.pop_bool();
            this.classId = os.pop_int();
            this.schoolName = os.pop_string();
            this.className = os.pop_string();
            this.teacherName = os.pop_string();
            this.num = os.pop_int();
            return os;
        }
    }
}
