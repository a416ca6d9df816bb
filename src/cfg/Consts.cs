namespace cfg
{
    /// <summary>
    /// Tuning numbers and the tip texts shown through AlertBox, as Utils.CheckPhoneNum does. The
    /// fields are static rather than const, so they can be reassigned at run time.
    /// </summary>
    public class Consts
    {
        public static int SCORE_TO_PASS_STAGE = 9;
        /// <summary>
        /// One hour in milliseconds: 60 * 60 * 1000 = 3,600,000.
        /// </summary>
        public static long PASS_STAGE_COOL_TIME = 60 * 60 * 1000;
        public static int REPEAT_STAGE_LEAF = 1;
        public static int REGIS_USER_DEFAUL_LEAF = 10;
        public static int FIRST_RECOMMAND = 3;

        public static string TIP_PHONE_NUMBER_FORMAT_ERROR = "手机号格式不正确";
        public static string TIP_PASSWORD_FORMAT_ERROR = "密码须为6到16位";
        public static string TIP_PHONE_IS_REGISTERED = "该手机号已注册";
        public static string TIP_USER_NOT_EXISTS = "用户不存在";
        public static string TIP_WRONG_PASSWORD = "密码错误";
        public static string TIP_SMS_CODE_ERROR = "验证码错误";
        public static string TIP_REQUEST_ERROR = "请求失败，请稍后再试";
        public static string TIP_NAME_IS_EMPTY = "请填写姓名";
        public static string TIP_SEX_IS_EMPTY = "请选择性别";
        public static string TIP_REGION_IS_EMPTY = "请选择地区";
        public static string TIP_SCHOOL_IS_EMPTY = "请选择学校";
        public static string TIP_GRADE_IS_EMPTY = "请选择年级";
        public static string TIP_CLASS_NAME_IS_EMPTY = "请填写班级名称";
        public static string TIP_CHANGE_CLASSINFO_SUCCESS = "班级信息修改成功";
        public static string TIP_CHANGE_CLASSINFO_FAIL = "班级信息修改失败";
        public static string TIP_HAS_NON_FINISH_TASK = "班级还有未结束的任务";
        public static string TIP_JOIN_CLASS = "已加入新班级";
        public static string TIP_NEW_APPLIER = "有新的入班申请";
        public static string TIP_SEND_APPLY_CLASS_SUCCESS = "申请已发送";
        public static string TIP_SEND_APPLY_CLASS_FAIL = "申请发送失败";
        public static string TIP_NOT_TEACHER = "你还不是认证教师";
        public static string TIP_NO_BOOK_SELECTED = "请选择书目";
        public static string TIP_TASK_NAME_IS_EMPTY = "请填写任务名称";
        public static string TIP_TASK_DESC_IS_EMPTY = "请填写任务描述";
        public static string TIP_PASS_STAGE = "已是本书最后一关";
        public static string TIP_EMAIL_IS_EMPTY = "请填写邮箱";
        public static string TIP_SEND_EMAIL_SUCCESS = "邮件已发送";
        public static string TIP_PHOTO_IS_EMPTY = "请先选择照片";
        public static string TIP_UPLOAD_PHOTO_SUCCESS = "照片上传成功";
        public static string TIP_UPLOAD_PHOTO_FAIL = "照片上传失败";
        public static string TIP_PROVE = "审核已通过";
        public static string TIP_DENY = "审核未通过";
        public static string TIP_LEAF_IS_EMPTY = "请填写阅芽数量";
        public static string TIP_LEAF_FORMAT_ERROR = "阅芽数量格式不正确";
        public static string TIP_ADD_LEAF_SUCCESS = "阅芽添加成功";
    }
}
