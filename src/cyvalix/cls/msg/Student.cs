/*
 * A student record of role id, name, gender flag, province id, school name, grade and a join flag,
 * encoded in that order; it is embedded in SGetAllStudents and SNewStudent.
 */
using Share;
namespace cyvalix.cls.msg {
    public class Student : Marshal {
        public long roleId;
        public System.String name = System.String.Empty;
        public bool male;
        public int provinceId;
        public System.String schoolName = System.String.Empty;
        public int grade;
        public bool join;
        public Student() {
        }
        
        public Octets marshal( Octets os ) {
            os.push( this.roleId );
            os.push( this.name );
            os.push( this.male );
            os.push( this.provinceId );
            os.push( this.schoolName );
            os.push( this.grade );
            os.push( this.join );
            return os;
        }
        
        /// <summary>
        /// Each field is read with the pop that matches the type marshal pushed: long, string,
        /// bool, int, string, int, bool.
        /// </summary>
        public Octets unmarshal( Octets os ) {
            this.roleId = os.pop_long();
            this.name = os.pop_string();
            this.male = os.pop_bool();
            this.provinceId = os.pop_int();
            this.schoolName = os.pop_string();
            this.grade = os.pop_int();
            this.join = os.pop_bool();
            return os;
        }
    }
}
