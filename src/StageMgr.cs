/*
 * Keeps the client's copy of each book's reading progress and the per-stage replay cooldowns, both
 * filled from server messages that Init subscribes to. SAllReadTaskStatus replaces the whole
 * progress snapshot and SPassStageInfo resets the cooldown table. SFinishStage patches both
 * locally, then raises the finish and main-panel refresh events. A book's currentStageId drives
 * the lock, remaining-stage and task-list queries. A positive value is the next stage to play, 0
 * means a finished book is being replayed, and a negative value, which GetNextStageId yields after
 * the last stage, means finished.
 */
using cfg;
using System;
using System.Collections.Generic;
using cyvalix.cls.msg;
using cyvalix.online.msg;

public class StageEvent
{
    /// <summary>
    /// Raised at the end of OnSFinishStage, after the local progress has been updated.
    /// </summary>
    public static Utils.VoidDelegate onFinishStage;
}

public class StageMgr : Singleton<StageMgr>
{
    /// <summary>
    /// 教师查看学生阅读状态
    /// </summary>
    SAllReadTaskStatus sAllReadTaskStatus = new SAllReadTaskStatus();
    /// <summary>
    /// 上一关关卡信息
    /// </summary>
    Dictionary<int, long> passStageInfo = new Dictionary<int, long>();
    /// <summary>
    /// Holds the local Time.time at which each cooldown in passStageInfo was recorded; both
    /// handlers write the two tables together, so a key in one has a key in the other.
    /// </summary>
    Dictionary<int, float> stage2SyncTime = new Dictionary<int, float>();

    public void Init()
    {
        // These are static handlers on the message classes, so calling Init twice would handle
        // each message twice.
        SAllReadTaskStatus.handler += OnSAllReadTaskStatus;
        SFinishStage.handler += OnSFinishStage;
        SPassStageInfo.handler += OnSPassStageInfo;
    }

    void OnSPassStageInfo(SPassStageInfo msg)
    {
        passStageInfo.Clear();
        stage2SyncTime.Clear();
        // Every entry gets the same sync time, so each stored value counts from the moment this
        // message arrives.
        float now = UnityEngine.Time.time;
        foreach (KeyValuePair<int, long> kv in msg.passStageInfo)
        {
            passStageInfo[kv.Key] = kv.Value;
            stage2SyncTime[kv.Key] = now;
        }
    }

    public bool NeedLeafToRepeatStage(int stageId)
    {
        // True while fewer than passStageInfo[stageId] / 1000 seconds have passed since the sync
        // time; the division is on a long, so 5500 becomes 5. With 5000 stored at time 10, it
        // stays true until time 15.
        if (passStageInfo.ContainsKey(stageId)
            && (UnityEngine.Time.time - passStageInfo[stageId] / 1000 - stage2SyncTime[stageId]) < 0 /*不等的话，本地时间不精确,可能会出现 passStageInfo[stageId] / 1000 = UnityEngine.Time.time*/)
        {
            return true;
        }
        return false;
    }

    public void OnSAllReadTaskStatus(SAllReadTaskStatus msg)
    {
        sAllReadTaskStatus = msg;
    }

    public ReadStatus GetBookReadStatus(int bookId)
    {
        if (sAllReadTaskStatus.statusInfo.ContainsKey(bookId))
        {
            ReadStatus readStutus = new ReadStatus();
            Share.Octets oct = new Share.Octets();
            // Round-trips the stored entry through Octets into a new ReadStatus, so the caller
            // gets a separate object rather than the cached one.
            sAllReadTaskStatus.statusInfo[bookId].marshal(oct);
            readStutus.unmarshal(oct);
            return readStutus;
        }
        return null;
    }

    public List<ReadStatus> GetAllReadStatus()
    {
        List<ReadStatus> allStatus = new List<ReadStatus>();
        List<int> bookIds = new List<int>();
        foreach(int bookId in sAllReadTaskStatus.statusInfo.Keys)
        {
            bookIds.Add(bookId);
        }

        // Sorting the keys orders the result by ascending book id instead of dictionary order.
        bookIds.Sort();

        foreach (int bookId in bookIds)
        {
            ReadStatus readStatus = GetBookReadStatus(bookId);
            if (readStatus != null)
            {
                allStatus.Add(readStatus);
            }
        }
        return allStatus;
    }

    void OnSFinishStage(SFinishStage msg)
    {
        // Starts the replay cooldown for the finished stage from now, in the same layout
        // OnSPassStageInfo builds.
        passStageInfo[msg.stageId] = Consts.PASS_STAGE_COOL_TIME;
        stage2SyncTime[msg.stageId] = UnityEngine.Time.time;

        int stageId = msg.stageId;
        int bookId = BookMgr.Ins.GetBookIdByStageId(stageId);

        if (sAllReadTaskStatus.statusInfo.ContainsKey(bookId))
        {
            ReadStatus bookStatus = sAllReadTaskStatus.statusInfo[bookId];
            if (bookStatus.status.ContainsKey(stageId))
            {
                StageInfo stageStatus = bookStatus.status[stageId];


                stageStatus.score = msg.score;
                stageStatus.time = msg.time;
                stageStatus.pass = msg.pass;

                // For a stage already recorded, progress moves only when a finished book is
                // replayed (0) or the current stage is passed; passing an earlier stage leaves
                // currentStageId alone.
                int curStage = bookStatus.currentStageId;
                /*曾经玩完了书， 重新玩一遍*/
                if (curStage == 0)
                {
                    bookStatus.currentStageId = msg.pass ? BookMgr.Ins.GetNextStageId(stageId) : stageId;
                }
                else if (curStage > 0 && curStage == stageId && msg.pass)
                {
                    bookStatus.currentStageId = BookMgr.Ins.GetNextStageId(stageId);
                }
            }
            else
            {
                StageInfo tc = new StageInfo();
                tc.score = msg.score;
                tc.pass = msg.pass;
                tc.time = msg.time;
                bookStatus.status.Add(stageId, tc);
                // A stage with no record yet moves progress by the score threshold in IsPass
                // rather than by msg.pass.
                if (IsPass(msg.score))
                {
                    bookStatus.currentStageId = BookMgr.Ins.GetNextStageId(stageId);
                }
                else
                {
                    bookStatus.currentStageId = stageId;
                }
            }
        }
        else
        {
            ReadStatus rs = new ReadStatus();
            // A book with no entry gets a new status whose current stage is the next one on a
            // pass, or this one otherwise.
            sAllReadTaskStatus.statusInfo.Add(bookId, rs);	//服务端保证新增两个entry
            rs.bookId = bookId;
            rs.currentStageId = msg.pass ? BookMgr.Ins.GetNextStageId(stageId) : stageId;

            StageInfo s = new StageInfo();
            s.score = msg.score;
            s.pass = msg.pass;
            s.time = msg.time;
            rs.status.Add(stageId, s);
        }

        if (StageEvent.onFinishStage != null)
            StageEvent.onFinishStage();
        if (TeacherEvent.onRefreshMainPanel != null)
            TeacherEvent.onRefreshMainPanel();
    }

    public int GetRemainSnail(int bookId)
    {
        cfg.BookCfg book = cfg.BookCfg.Get(bookId);
        if (sAllReadTaskStatus.statusInfo.ContainsKey(bookId))
        {
            ReadStatus oldReadStatus = sAllReadTaskStatus.statusInfo[bookId];
            return GetRemainSnail(oldReadStatus);
        }
        else
        {
            return book.stageIds.Count;
        }
    }

    public int GetRemainSnail(ReadStatus readStatus)
    {
        cfg.BookCfg book = cfg.BookCfg.Get(readStatus.bookId);
        int curStage = readStatus.currentStageId;
        if (curStage == 0)
        {
            return book.stageIds.Count;
        }
        else if (curStage < 0)
        {
            return 0;
        }
        else
        {
            // Counts the current stage and those after it: for stages [11, 12, 13] with current
            // 12, index 1 gives 3 - 1 = 2.
            int index = book.stageIds.IndexOf(curStage);
            return book.stageIds.Count - index;
        }
    }

    private bool IsPass(int score)
    {
        return score >= Consts.SCORE_TO_PASS_STAGE;
    }

    /**
     * 相邻两关缺一个不允许通过
     * @param	stageId
     * @return
     */
    public bool IsStageLocked(int stageId)
    {
        // Teachers and admins can open any stage.
        if (LoginMgr.Ins.loginUserType == UserType.TEACHER || LoginMgr.Ins.loginUserType == UserType.ADMIN) //老师在出题， 
        {
            return false;
        }

        int bookId = BookMgr.Ins.GetBookIdByStageId(stageId);
        int stageIndex = BookMgr.Ins.GetStageIndex(stageId);
        if (sAllReadTaskStatus.statusInfo.ContainsKey(bookId))
        {
            ReadStatus bookStatus = sAllReadTaskStatus.statusInfo[bookId];
            int curStage = bookStatus.currentStageId;
            if (curStage < 0)
            {
                return false;
            }
            else if (curStage == 0)	//刚刚玩完了书，重新玩一遍
            {
                // After a book is finished, only its first stage is open until progress resumes.
                return stageIndex != 0;
            }
            else
            {
                // A stage is locked when it lies after the current one: with stages [11, 12, 13]
                // and current 12, stage 13 (index 2 > 1) is locked while 11 and 12 are open.
                return stageIndex > BookMgr.Ins.GetStageIndex(curStage);
            }
        }
        else
        {
            // With no progress for the book, only its first stage is open.
            return stageIndex != 0;
        }
    }

    public StageInfo GetStageInfo(int stageId)
    {
        int bookId = BookMgr.Ins.GetBookIdByStageId(stageId);
        if (sAllReadTaskStatus.statusInfo.ContainsKey(bookId))
        {
            ReadStatus bookStatus = sAllReadTaskStatus.statusInfo[bookId];
            if (bookStatus.status.ContainsKey(stageId))
            {
                // Returns the cached StageInfo itself, unlike GetBookReadStatus, which returns a
                // separate object.
                return bookStatus.status[stageId];
            }
        }
        return null;
    }

    public List<ReadStatus> GetReadTask(bool ongoing)
    {
        List<ReadStatus> tasks = new List<ReadStatus>();
        foreach (ReadStatus status in sAllReadTaskStatus.statusInfo.Values)
        {
            // A currentStageId of 0 matches neither branch, so a book being replayed after
            // completion appears in neither list.
            if (ongoing && status.currentStageId > 0)
            {
                tasks.Add(status);
            }

            if (!ongoing && status.currentStageId < 0)
            {
                tasks.Add(status);
            }
        }

        return tasks;
    }
}
