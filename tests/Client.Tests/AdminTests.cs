/*
 * Covers teacher qualification and the admin console, with the server started with an admin
 * account on its command line. Photos reach a Player by writing PNG bytes into the App's directory
 * and naming the file in a photo command, after which the camera or album button picks it up.
 * Uploads are fetched back over the server's HTTP port and compared byte for byte. Controller logs
 * the admin in and opens the management menu, which the tests then walk with back buttons. J14
 * also runs a client inside the test process through Program and EngineHost, so it can click cells
 * directly and read the screen.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using cfg;
using UnityEngine;
using Xunit;

/// <summary>J13-J14: teacher qualification and the admin console; teacher, admin (and a student) in their own Players.</summary>
public class AdminTests
{
    /// <summary>
    /// Phone and password are given as one pair; Controller logs in with the same values, so the
    /// two must change together.
    /// </summary>
    const string AdminArgs = "--admin 13900000000:admin123";
    /// <summary>
    /// The two images differ in size, so the size text on screen shows which one is current: 2x2
    /// here and 3x1 below.
    /// </summary>
    static readonly byte[] Png2x2 = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEElEQVR4nGP4z8AARAwQCgAf7gP9i18U1AAAAABJRU5ErkJggg==");
    static readonly byte[] Png3x1 = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAABCAIAAACUgoPjAAAADUlEQVR4nGP4z8AAQQAR+AL+4+XvtgAAAABJRU5ErkJggg==");

    /// <summary>The admin logged in and on the Controller's main menu.</summary>
    static Player Controller(App app)
    {
        Player a = app.Start("admin");
        app.Login(a, "13900000000", "admin123"); a.Click("btn_my"); a.Click("btn_mgr");
        return a;
    }

    static void Photo(App app, Player p, byte[] png)
    {
        // The same file is overwritten on each call, so a later pick returns whatever was written
        // last.
        string file = Path.Combine(app.Dir, "photo.png");
        File.WriteAllBytes(file, png);
        p.Do("photo " + file);
    }

    [Fact]
    public async Task J13_TeacherUploadsPhotoFromCameraAndAlbumThenIsDenied()
    {
        using var app = new App(AdminArgs);
        using var http = new HttpClient();
        Player t = app.Start("teacher");
        app.Register(t, "13800000002", "secret2", teacher: true);
        t.Click("btn_startReview"); t.Click("btn_submit");
        // Submitting before any photo is chosen gives the empty-photo alert.
        Assert.Contains("AlertBox \"" + Consts.TIP_PHOTO_IS_EMPTY, t.Screen());
        Photo(app, t, Png2x2); t.Click("btn_start"); t.Click("btn_takephoto");
        string s = t.Screen();
        Assert.Contains("TeacherUploadImg/m_finish/m_pic image 2x2", s);
        // Taking a photo shows the chosen image and calls the native TakePhoto.
        Assert.Contains("java TakePhoto()", s);
        t.Click("btn_submit");
        Assert.Contains("AlertBox \"" + Consts.TIP_UPLOAD_PHOTO_SUCCESS, t.Screen());
        string stored = $"http://127.0.0.1:{app.HttpPort}/user_img/10002.png"; // the admin is 10001
        // The upload is stored at a path keyed by user id and must match the written bytes
        // exactly.
        Assert.Equal(Png2x2, await http.GetByteArrayAsync(stored));
        Photo(app, t, Png3x1); t.Click("btn_album");
        Assert.Contains("m_pic image 3x1", t.Screen());
        t.Click("btn_submit");
        // A second upload replaces the first at the same path.
        Assert.Equal(Png3x1, await http.GetByteArrayAsync(stored));
        t.Click("TeacherUploadImg/btn_back");

        Player a = Controller(app);
        a.Click("btn_mgrteacher"); a.Click("m_cell(0)");
        // The admin's detail view shows the latest upload, not the first one.
        Assert.Contains("m_detail/m_userimg image 3x1", a.Screen());
        a.Click("btn_deny");
        Assert.Contains("AlertBox \"" + Consts.TIP_DENY, a.Screen());
        const string denied = "TeacherMainPanel/m_denied \"";
        // The denial is pushed to the teacher's client, so WaitFor waits for it to arrive.
        Assert.Contains(denied, t.WaitFor(denied));
        t.Click("btn_my"); t.Click("btn_class");
        // The denied state still shows after moving to the class page.
        Assert.Contains(denied, t.Screen());

        // a denied teacher is listed no more, until a new photo puts them back in review
        a.Click("Controller/btn_back"); a.Click("btn_mgrteacher");
        Assert.DoesNotContain("m_cell(0)", a.Screen());
        // The album pick reuses the last written file, and submitting it puts the teacher back
        // into review.
        t.Click("btn_startReview"); t.Click("btn_start"); t.Click("btn_album"); t.Click("btn_submit"); t.Click("TeacherUploadImg/btn_back");
        Assert.DoesNotContain(denied, t.Screen());
        a.Click("Controller/btn_back"); a.Click("btn_mgrteacher");
        Assert.Contains("m_cell(0)/txt/txt_phoneNumber \"13800000002\"", a.Screen());
    }

    [Fact]
    public void J14_AdminApprovesAddsLeavesAndReadsFeedbackAndRecords()
    {
        using var app = new App(AdminArgs);
        Player st = app.Start("student");
        app.Register(st, "13800000001", "secret1");
        st.Click("btn_quitStudent"); st.Click("btn_my"); st.Click("btn_setting"); st.Click("btn_feedback");
        st.Type("m_input", "很好用"); st.Click("btn_submit"); st.Click("btn_quitfeedback"); st.Click("Settings/btn_back");
        Player t = app.Start("teacher");
        // This teacher never uploads a photo, so their row is the one that shows the no-photo
        // hint.
        app.Register(t, "13800000002", "secret2", teacher: true, name: "王老师");
        t.Click("btn_quitTeacher");
        Player t2 = app.Start("teacher2");
        app.Register(t2, "13800000007", "secret7", teacher: true);
        // The second teacher uploads a photo, so the review list holds two rows.
        t2.Click("btn_startReview"); Photo(app, t2, Png2x2); t2.Click("btn_start"); t2.Click("btn_album"); t2.Click("btn_submit");

        // in this process, so that a row's photo can come after another row is open: it is not shown there
        Application.dataPath = Path.Combine(App.Repo, "Assets");
        Application.streamingAssetsPath = app.Streaming();
        // The in-process client gets its own persistent folder under the App's directory, apart
        // from the Players'.
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(app.Dir, "inproc")).FullName;
        Program.Start();
        Program.Settle();
        foreach (string c in new[] { "click btn_toLogin", "type inp_phoneNum 13900000000", "click btn_finishInputPhoneNum", "type inp_password admin123", "click btn_login", "click btn_my", "click btn_mgr", "click btn_mgrteacher" })
            Program.Run(c);
        // Opens the row with a photo, goes back, and opens the row without one before that photo
        // has had time to load.
        foreach (string c in new[] { "m_cell(1)", "Controller/btn_back", "m_cell(0)" })
            EngineHost.Click(Program.Find(c));
        Program.Settle();
        // Once settled, the photo-less row shows only the hint and no image.
        Assert.Contains("m_detail/txt_hint \"用户还未上传证件照\"", Program.Screen());
        Assert.DoesNotContain("m_userimg", Program.Screen());
        EngineHost.Reset();

        Player a = Controller(app);
        a.Click("btn_mgrteacher");
        Assert.Contains("m_cell(0)/txt/txt_phoneNumber \"13800000002\"", a.Screen());
        a.Click("m_cell(0)");
        string s = a.Screen();
        foreach (string shown in new[] { "txt_detailName \"王老师\"", "txt_detailSex \"男\"", "txt_detailProvince \"广州市\"", "txt_detailSchoolName \"广州市第一小学\"", "txt_hint \"用户还未上传证件照\"" })
            Assert.Contains("m_detail/" + shown, s);
        a.Click("btn_prove");
        Assert.Contains("AlertBox \"" + Consts.TIP_PROVE, a.Screen());
        // The approval notice is pushed to the teacher, and with it the in-review text disappears.
        Assert.DoesNotContain("txt_inReview", t.WaitFor("您的教师资格审批已经通过了"));
        t.Click("btn_my"); t.Click("btn_setting"); t.Click("btn_quit");
        // The approval survives logging out and back in, and creating a class is now open.
        Assert.DoesNotContain("txt_inReview", app.Login(t, "13800000002", "secret2"));
        t.Click("btn_createClass");
        Assert.Contains("Canvas/TeacherCreateClassPanel/", t.Screen());
        a.Click("Controller/btn_back"); a.Click("btn_reviewRecord");
        s = a.Screen();
        Assert.Contains("m_cell_1(0)/txt_name \"王老师\"", s);
        // The review record lists the approval with the teacher's name.
        Assert.Contains("m_cell_1(0)/txt_status \"通过\"", s);

        a.Click("Controller/btn_back"); a.Click("btn_mgrleaf");
        a.Type("inp_phonenumber", "13800000001"); a.Click("m_leaf/btn_submit");
        // Submitting with a phone number but no amount gives the empty-amount tip.
        Assert.Contains("AlertBox \"" + Consts.TIP_LEAF_IS_EMPTY, a.Screen());
        a.Type("inp_leafnumber", "5"); a.Click("m_leaf/btn_submit"); a.Click("btn_ok");
        Assert.Contains("AlertBox \"" + Consts.TIP_ADD_LEAF_SUCCESS, a.Screen());
        st.Do("wait 0.1"); st.Click("btn_score");
        // The brief wait lets the student's client pick up the change, so the score shows the
        // registration default plus the 5 just added.
        Assert.Contains("StudentScore/txt_leafNumber \"阅芽 " + (Consts.REGIS_USER_DEFAUL_LEAF + 5) + "\"", st.Screen());
        a.Type("inp_phonenumber", "13800000099"); a.Click("m_leaf/btn_submit"); a.Click("btn_ok");
        // An unknown phone is refused with a user-not-found alert.
        Assert.Contains("AlertBox \"用户不存在\"", a.Screen());
        a.Click("Controller/btn_back"); a.Click("btn_addleafrerord");
        s = a.Screen();
        Assert.Contains("m_cell_2(0)/txt_phoneNumber \"13800000001\"", s);
        Assert.Contains("m_cell_2(0)/txt_leafNumber \"5\"", s);
        // The record holds only the successful addition; the refused one adds no row.
        Assert.DoesNotContain("m_cell_2(1)", s);

        a.Click("Controller/btn_back"); a.Click("btn_feedback");
        Assert.Contains("m_cell_0(0)/txt/txt_phoneNumber \"13800000001\"", a.Screen());
        a.Click("m_cell_0(0)");
        // The student's earlier feedback shows in the admin's list and its detail.
        Assert.Contains("m_feedbackDetail/txt_feedbackDetail \"很好用\"", a.Screen());
    }
}
