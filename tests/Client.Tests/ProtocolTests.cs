/*
 * Checks the wire protocol in two ways. First, message objects pushed into one Octets buffer and
 * then popped in the same order must come back with equal fields, including nested sets and maps.
 * Second, a message that one Session sends over a loopback TCP pair must reach the other Session's
 * Manager as a new object of the same type. The pops must follow the push order, because both
 * messages share one buffer and the test asserts that the buffer is empty after both.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using cyvalix.cls.msg;
using cyvalix.online.msg;
using Net;
using Share;
using Xunit;

public class ProtocolTests
{
    [Fact]
    public void NestedRecordsSetsAndMapsReadBackEqual()
    {
        var all = new SAllClass();
        all.classes.Add(new Class { classId = 7, name = "一班", schoolName = "实验小学", grade = 3, snail = 12, isPublic = true,
            appliers = { 5L, 6L }, students = { 9L }, readTasks = { 1, 2 } });
        // This second class sets only its id and name, so the round trip also covers empty sets.
        all.classes.Add(new Class { classId = 8, name = "二班" });
        var detail = new SGetTaskDetail { classId = 7, isClose = true, taskId = 3, bookIds = { 1, 2 } };
        var rs = new ReadStatus { bookId = 1, currentStageId = 102 };
        rs.status.Add(101, new StageInfo { pass = true, score = 12, time = 40 });
        // The key 1L << 40 does not fit in 32 bits, so reading it back checks that the map key
        // keeps its full long value.
        detail.roleId2TaskDetail.Add(1L << 40, new StudentTaskDetail { name = "小明", bookId2ReadStatus = { { 1, rs } } });

        var os = new Octets();
        os.push(all);
        os.push(detail);
        var all2 = new SAllClass();
        var detail2 = new SGetTaskDetail();
        os.pop(all2);
        os.pop(detail2);

        // An empty remainder shows that each pop read exactly the bytes its push wrote.
        Assert.Empty(os.getBytes());
        Assert.Equal(2, all2.classes.Count);
        var c = all2.classes.Single(x => x.classId == 7);
        Assert.Equal((7, "一班", "实验小学", 3, 12, true), (c.classId, c.name, c.schoolName, c.grade, c.snail, c.isPublic));
        // appliers and readTasks are sorted before comparing, so the test does not depend on the
        // order in which set members come back.
        Assert.Equal(new[] { 5L, 6L }, c.appliers.OrderBy(x => x));
        Assert.Equal(new[] { 9L }, c.students);
        Assert.Equal(new[] { 1, 2 }, c.readTasks.OrderBy(x => x));
        Assert.Equal("二班", all2.classes.Single(x => x.classId == 8).name);
        Assert.Equal((7, true, 3), (detail2.classId, detail2.isClose, detail2.taskId));
        Assert.Equal(new[] { 1, 2 }, detail2.bookIds);
        var st = detail2.roleId2TaskDetail[1L << 40];
        Assert.Equal("小明", st.name);
        var info = st.bookId2ReadStatus[1].status[101];
        Assert.Equal((102, true, 12, 40), (st.bookId2ReadStatus[1].currentStageId, info.pass, info.score, info.time));
    }

    class Inbox : Manager
    {
        public readonly List<Message> Got = new List<Message>();
        /// <summary>
        /// Records every dispatched message in arrival order, so the test can check type and order
        /// by index.
        /// </summary>
        public void dispatchMessage(Session session, Message msg) { lock (Got) Got.Add(msg); }
    }

    [Fact]
    public void FrameSentBySessionIsDispatchedAsNewInstanceOfItsType()
    {
        // Port 0 lets the system pick a free port, and the connect and accept pair gives the two
        // ends of one connection.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var client = new TcpClient();
        client.Connect((IPEndPoint)listener.LocalEndpoint);
        var server = listener.AcceptTcpClient();
        var inbox = new Inbox();
        // The sender gets its own Inbox, so nothing it dispatches mixes into the receiver's list.
        var sender = new Session(client.GetStream(), new Inbox());
        var receiver = new Session(server.GetStream(), inbox);

        var login = new SLogin { errorCode = 0, roleId = 99, name = "张老师", userType = 2, leaf = 30, male = true };
        sender.Send(login);
        sender.Send(new SLoginFinish());
        Assert.True(receiver.ReadOne());
        Assert.True(receiver.ReadOne());
        sender.Close();
        // Each ReadOne handles one frame and returns true; once the sender has closed, it returns
        // false.
        Assert.False(receiver.ReadOne());
        listener.Stop();

        var got = Assert.IsType<SLogin>(inbox.Got[0]);
        // NotSame together with equal fields shows that the message was rebuilt from bytes, and
        // getSession gives the Session that read it.
        Assert.NotSame(login, got);
        Assert.Equal((99L, "张老师", 2, 30, true), (got.roleId, got.name, got.userType, got.leaf, got.male));
        Assert.Same(receiver, got.getSession());
        Assert.IsType<SLoginFinish>(inbox.Got[1]);
    }
}
