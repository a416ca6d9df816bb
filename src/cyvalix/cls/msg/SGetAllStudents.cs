/*
 * Returns a class id together with the set of that class's Student records. Each Student is pushed
 * as an object, and this message surrounds those records with the class id and an element count.
 */
using System.Collections.Generic;
using Share;
namespace cyvalix.cls.msg {
    public class SGetAllStudents : Net.Message {
        public int classId;
        public System.Collections.Generic.HashSet<Student> students = new System.Collections.Generic.HashSet<Student>();
        public delegate void Handler( SGetAllStudents msg );
        public static Handler handler;
        
        public SGetAllStudents() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145742;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.classId );
            {
                os.push( this.students.Count );
                System.Collections.Generic.HashSet<Student>.Enumerator iter = this.students.GetEnumerator();
                while( iter.MoveNext() ) {
                    os.push( iter.Current );
                }
            }
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.classId = os.pop_int();
            {
                // Each iteration creates a fresh Student, fills it from the buffer and adds it to
                // the set; a size of 0 or below leaves the set as it was.
                int size = os.pop_int();
                for( ; size > 0; --size ) {
                    Student tmp = new Student();
                    os.pop( tmp );
                    students.Add( tmp );
                }
            }
            return os;
        }
    }
}
