/*
 * Runs one quiz stage: questions appear one at a time with two answer options, and each pick is
 * recorded in questionId2AnswerIndex and scored on submit. Awake binds the UI objects by index and
 * registers the view, and onInit wires the buttons. onShow takes a stage id, subscribes to
 * SFinishStage replies and calls ShowUI, which restarts the timer at the first question. Moving
 * between questions calls UpdateAnswer first so the current pick is kept, then FillQuestion and
 * ShowButtons redraw. Students submit to the server, other users get a locally built result, and
 * both paths end in OnSFinishStage, which draws the result panel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ChuangGuan : View
{
    int stageId = 0;
    cfg.StageCfg stageCfg;
    /// <summary>
    /// Set by ShowUI; Submit subtracts it from the current realtime to get the seconds spent on the
    /// stage.
    /// </summary>
    float startTime;
    /// <summary>
    /// Holds a question id, not a position; the position is always found again with IndexOf on
    /// stageCfg.questionIds.
    /// </summary>
    int currentQuestionId = 0;
    /// <summary>
    /// Last result passed to OnSFinishStage.
    /// </summary>
    cyvalix.cls.msg.SFinishStage msg;
    
    /// <summary>
    /// Text of the first answer; its preferredHeight decides how far below it the second option is
    /// placed.
    /// </summary>
    UnityEngine.UI.Text text;
    float height;
    
    GameObject txt_book;
    GameObject btn_back;
    GameObject btn_pre;
    GameObject btn_next;
    GameObject btn_sumbit;
    GameObject m_slider;
    GameObject m_content;
    GameObject txt_question;
    GameObject m_select1;
    GameObject txt_answer1;
    GameObject m_select2;
    GameObject txt_answer2;
    GameObject m_result;
    GameObject txt_score;
    GameObject txt_percent;
    GameObject txt_time;
    GameObject txt_hint;
    GameObject m_fail;
    GameObject btn_failrepeat;
    GameObject btn_quit;
    GameObject m_succ;
    GameObject btn_repeat;
    GameObject btn_quit1;
    GameObject btn_nextstage;
    GameObject m_fullImg;
    GameObject m_succImg;
    GameObject m_closeImg;
    GameObject m_failImg;
    
    GameObject m_leafNotEnough;
    GameObject btn_quitTip;
    
    /// <summary>
    /// Result pictures; OnSFinishStage activates exactly one of them, chosen by score band.
    /// </summary>
    GameObject[] m_resultPicList;
    GameObject m_resultPicListObj;

    GameObject btn_preDisable;
    GameObject btn_nextDisable;
    GameObject txt_doubleFen;
    GameObject txt_singleFen;

    
    GameObject m_submitTip;
    GameObject btn_quitSubmit;
    GameObject btn_continueSubmit;
    
    
    /// <summary>
    /// Maps question id to the chosen option, 1 or 2. A missing key means unanswered, and Submit
    /// walks only this map, so unanswered questions add nothing to the score.
    /// </summary>
    Dictionary<int, int> questionId2AnswerIndex = new Dictionary<int, int>();
    /// <summary>
    /// Extra vertical gap added under the first answer's text before the second option is placed.
    /// </summary>
    readonly float padding = 80;
 

    /// <summary>
    /// Wires every button once. It reads txt_answer1 and m_select1, so the fields bound in Awake
    /// must already be set.
    /// </summary>
    protected override void onInit()
    {
        text = txt_answer1.GetComponent<Text>();
        height = m_select1.GetComponent<RectTransform>().rect.height;

        ClickListener.Get(btn_back).onClick = (GameObject go) =>
        {
            Hide();
        };

        ClickListener.Get(btn_quitSubmit).onClick = (GameObject go) =>
        {
            m_submitTip.SetActive(false);
        };

        ClickListener.Get(btn_quit).onClick = (GameObject go) =>
        {
            Hide();
        };

        ClickListener.Get(btn_quit1).onClick = (GameObject go) =>
        {
            Hide();
        };

        // Saves the current pick before leaving, so answers survive moving back and forth; the
        // IsFirstQuestion guard keeps index - 1 from going below zero.
        ClickListener.Get(btn_pre).onClick = (GameObject go) =>
        {
            if (!IsFirstQuestion())
            {
                UpdateAnswer();
                int index = stageCfg.questionIds.IndexOf(currentQuestionId);
                currentQuestionId = stageCfg.questionIds[index - 1];
                FillQuestion();
                ShowButtons();
            }
        };

        // Saves the pick and steps one position forward in questionIds. This button is hidden on
        // the last question and while the current one is unanswered, which keeps index + 1 inside
        // the list.
        ClickListener.Get(btn_next).onClick = (GameObject go) =>
        {
            UpdateAnswer();
            
            int index = stageCfg.questionIds.IndexOf(currentQuestionId);
            currentQuestionId = stageCfg.questionIds[index + 1];
            FillQuestion();
            ShowButtons();

        };

        // Stands in for the next button while the current question has no answer, and only shows
        // an alert.
        ClickListener.Get(btn_nextDisable).onClick = (go) => {
            AlertBox.Show("你没有选择答案");
        };

        ClickListener.Get(btn_sumbit).onClick = (GameObject go) =>
        {
            Submit();
        };

        // Clicking either option re-reads both checkboxes, so the stored answer and the next
        // buttons follow the click.
        ClickListener.Get(m_select1).onClick = (GameObject go) =>
        {
            UpdateAnswer();
        };

        ClickListener.Get(m_select2).onClick = (GameObject go) => 
        {
            UpdateAnswer();
        };

        ClickListener.Get(btn_quitTip).onClick = (GameObject go) =>
        {
            m_leafNotEnough.SetActive(false);
        };

        ClickListener.Get(btn_failrepeat).onClick = (GameObject go) =>
        {
            RepeatStage();
        };

        ClickListener.Get(btn_repeat).onClick = (GameObject go) =>
        {
            RepeatStage();
        };

        // Moves to the following stage of the same book. Example: the book's stageIds are [5, 8,
        // 9] and stageId is 8, so the index is 1 and stageId becomes 9. On the book's last stage
        // only a tip is shown. Answers are cleared before ShowUI so none carry over.
        ClickListener.Get(btn_nextstage).onClick = (GameObject go) =>
        {
            questionId2AnswerIndex.Clear();
            
            int bookId = BookMgr.Ins.GetBookIdByStageId(stageId);
            cfg.BookCfg bookCfg = cfg.BookCfg.Get(bookId);
            
            int curStageIndex = bookCfg.stageIds.IndexOf(stageId);
            if (curStageIndex == bookCfg.stageIds.Count - 1)
            {
                AlertBox.Show(cfg.Consts.TIP_PASS_STAGE);
            }
            else
            {
                stageId = bookCfg.stageIds[curStageIndex + 1];
                stageCfg = cfg.StageCfg.Get(stageId);
                ShowUI();
            }
        };
    }

    /// <summary>
    /// The first checked box wins: m_select1 stores 1, otherwise m_select2 stores 2, and if neither
    /// is checked the key is removed. Next is shown only for an answered question that is not the
    /// last; its disabled twin shows while unanswered.
    /// </summary>
    void UpdateAnswer()
    {
        if (IsCheckboxChecked(m_select1))
        {
            questionId2AnswerIndex[currentQuestionId] = 1;
        }
        else if (IsCheckboxChecked(m_select2))
        {
            questionId2AnswerIndex[currentQuestionId] = 2;
        }
        else
        {
            questionId2AnswerIndex.Remove(currentQuestionId);
        }

        if (questionId2AnswerIndex.ContainsKey(currentQuestionId))
        {
            btn_next.SetActive(!IsLastQuestion());
            btn_nextDisable.SetActive(false);
        }
        else
        {
            btn_next.SetActive(false);
            btn_nextDisable.SetActive(true);
        }
    }
    
    /// <summary>
    /// Hides both tip panels, clears old answers and subscribes the result handler, which onHide
    /// removes again. Without a param the previous stage stays loaded and the UI is not rebuilt.
    /// </summary>
    protected override void onShow(object param = null, string childView = null)
    {
        m_leafNotEnough.SetActive(false);
        m_submitTip.SetActive(false);

        questionId2AnswerIndex.Clear();
        cyvalix.cls.msg.SFinishStage.handler += OnSFinishStage;
        
        if (param != null)
        {
            // param is unboxed, so it must be a boxed int.
            stageId = (int)param;
            stageCfg = cfg.StageCfg.Get(stageId);
            ShowUI();
        }
    }

    /// <summary>
    /// Shared by onShow, next stage and repeat. It restarts the timer, titles the screen with the
    /// book name and the stage's overall index plus one, jumps to the first question, and swaps the
    /// result panel for the content.
    /// </summary>
    void ShowUI()
    {
        startTime = Time.realtimeSinceStartup;
        int bookId = BookMgr.Ins.GetBookIdByStageId(stageId);
        int curStageTotalIndex = BookMgr.Ins.GetStageIndex(stageId) + 1;
        SetLabelText(txt_book, cfg.BookCfg.Get(bookId).name + "第" + curStageTotalIndex + "关");
        
        currentQuestionId = stageCfg.questionIds[0];
        m_result.SetActive(false);
        m_content.SetActive(true);
        FillQuestion();
        ShowButtons();
    }

    bool IsLastQuestion()
    {
        return currentQuestionId == stageCfg.questionIds[stageCfg.questionIds.Count - 1];
    }

    bool IsFirstQuestion()
    {
        return currentQuestionId == stageCfg.questionIds[0];
    }

    /// <summary>
    /// Submit appears only on the last question; next only on an answered question that is not
    /// last.
    /// </summary>
    void ShowButtons()
    {
        bool islastQuestion = IsLastQuestion();
        btn_next.SetActive(!islastQuestion && questionId2AnswerIndex.ContainsKey(currentQuestionId));
        btn_sumbit.SetActive(islastQuestion);
    }
    
    protected override void onHide(string childView = null)
    {
        cyvalix.cls.msg.SFinishStage.handler -= OnSFinishStage;
    }

    protected override void onDestroy()
    {

    }


    /// <summary>
    /// Lays the question out top-down. The first option goes below the question's anchored y by the
    /// question text's preferred height, and the second goes below the first by answer 1's
    /// preferred height plus padding. Example: the question is at y = -100 with height 60, so
    /// option 1 goes to -160; answer 1 has height 40, so option 2 goes to -160 - 120 = -280.
    /// </summary>
    void FillQuestion()
    {
        int index = stageCfg.questionIds.IndexOf(currentQuestionId);
        btn_pre.SetActive(index != 0);
        btn_preDisable.SetActive(index == 0);
        
        cfg.QuestionCfg questionCfg = cfg.QuestionCfg.Get(currentQuestionId);
        SetLabelText(txt_question, "" + (index + 1) + "." + questionCfg.content);
        
        float txtHeigh = txt_question.GetComponent<Text>().preferredHeight;
        float questionHeight = txtHeigh;
        Vector3 questionPos = txt_question.GetComponent<RectTransform>().anchoredPosition3D;     
        Vector3 pos1 = m_select1.GetComponent<RectTransform>().anchoredPosition3D;

       
        m_select1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos1.x, questionPos.y - questionHeight, pos1.z);
        
        SetLabelText(txt_answer1, questionCfg.answer1);

        txtHeigh = text.preferredHeight;
        questionHeight = txtHeigh + padding;
        questionPos = m_select1.GetComponent<RectTransform>().anchoredPosition3D;
        m_select2.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(questionPos.x, questionPos.y - questionHeight, questionPos.z);
        SetLabelText(txt_answer2, questionCfg.answer2);

        
        // Restores a stored answer; the value 1 checks the first option, and any other value
        // checks the second.
        if (questionId2AnswerIndex.ContainsKey(currentQuestionId))
        {
            int answerIndex = questionId2AnswerIndex[currentQuestionId];
            SetCheckbox(m_select1, answerIndex == 1);
            SetCheckbox(m_select2, answerIndex != 1);
            
            btn_next.SetActive(true);
            btn_nextDisable.SetActive(false);
        }
        else
        {
            SetCheckbox(m_select1, false);
            SetCheckbox(m_select2, false);
            
            btn_next.SetActive(false);
            btn_nextDisable.SetActive(true);
        }
        
        // Progress is position / count, so the 3rd of 10 questions gives 0.3.
        SetSlider(m_slider, (stageCfg.questionIds.IndexOf(currentQuestionId) + 1) / (float)stageCfg.questionIds.Count);
    }

    void Submit()
    {
        // Counts stored answers that equal the question's rightAnswerIndex; the elapsed time is
        // truncated to whole seconds when it is passed on.
        int score = 0;
        float time = Time.realtimeSinceStartup - startTime;
        foreach (var item in questionId2AnswerIndex)
        {
            var questionId = item.Key;
            var answerIndex = item.Value;
            cfg.QuestionCfg questionCfg = cfg.QuestionCfg.Get(questionId);
            if (answerIndex == questionCfg.rightAnswerIndex)
            {
                score++;
            }
            
        }
        Debug.LogError("Score = "+ score + " time = " + (int)time);
        // Students send the result and get SFinishStage back through the handler subscribed in
        // onShow. Other users get an equivalent message built here, passing when score >=
        // SCORE_TO_PASS_STAGE, and it goes straight to OnSFinishStage.
        if (LoginMgr.Ins.IsStudent())
        {
            SubmitResult(score, (int)time);
        }
        else
        {
            cyvalix.cls.msg.SFinishStage sFinishStage = new cyvalix.cls.msg.SFinishStage
            {
                pass = score >= cfg.Consts.SCORE_TO_PASS_STAGE,
                score = score,
                time = (int)time,
                success = true,
                stageId = stageId,
            };
            OnSFinishStage(sFinishStage);
        }
        
    }
    
    /// <summary>
    /// Sends CFinishStage with SFinishStage named as the expected reply type.
    /// </summary>
    void SubmitResult(int score, int time)
    {
        cyvalix.cls.msg.CFinishStage cFinishStage = new cyvalix.cls.msg.CFinishStage()
        {
            score = score,
            stageId = stageId,
            time = time,
        };
        Client2Gs.Ins.Send(cFinishStage, typeof(cyvalix.cls.msg.SFinishStage));
    }
    
    /// <summary>
    /// Splits seconds into minutes and seconds and leaves out zero parts: 125 gives 2 minutes 5
    /// seconds, 60 gives minutes only, and 0 gives an empty string.
    /// </summary>
    string GetTimeStr(int time)
    {
        int min = time / 60;
        int sec = time % 60;
        string txt = string.Empty;
        if (min > 0)
        {
            txt = txt + min + "分";
        }

        if (sec > 0)
        {
            txt = txt + sec + "秒";
        }
        return txt;
    }
    
    /// <summary>
    /// Shows the result panel and picks the success or fail section by pass. The percent multiplies
    /// in int, then divides by a float count: 7 of 10 gives 70.00%.
    /// </summary>
    void OnSFinishStage(cyvalix.cls.msg.SFinishStage sFinishStage)
    {
        msg = sFinishStage;
        m_result.SetActive(true);
        m_succ.SetActive(sFinishStage.pass);
        m_fail.SetActive(!sFinishStage.pass);
        SetLabelText(txt_score, sFinishStage.score.ToString());
        // The single- or double-digit label is chosen at the score of 10.
        txt_singleFen.SetActive( sFinishStage.score < 10 );
        txt_doubleFen.SetActive( sFinishStage.score >= 10 );
        SetLabelText(txt_time, GetTimeStr(sFinishStage.time));
        float percent = sFinishStage.score * 100 / (float)(stageCfg.questionIds.Count);
        SetLabelText(txt_percent, "" + String.Format("{0:0.00}", percent) + "%");
        if (sFinishStage.pass)
        {
            SetLabelText(txt_hint, "恭喜你闯关成功");
        }
        else
        {
            SetLabelText(txt_hint, "闯关失败了，请再继续努力");
        }

        // Score bands: up to 9 gives picture 0, 10-11 gives 1, 12-14 gives 2, and 15 or more gives
        // 3.
        int index = 0;
        if (sFinishStage.score <= 9)
        {
            index = 0;
        }
        else if (sFinishStage.score >= 10 && sFinishStage.score <= 11)
        {
            index = 1;
        }
        else if(sFinishStage.score >= 12 && sFinishStage.score <= 14)
        {
            index = 2;
        }
        else
        {
            index = 3;
        }
        for (int i = 0; i < m_resultPicList.Length; i++)
        {
            m_resultPicList[i].SetActive(i == index);
        }
    }

    /// <summary>
    /// Students must confirm spending REPEAT_STAGE_LEAF first; with enough LoginMgr leaf the
    /// answers are cleared and the stage restarts, otherwise m_leafNotEnough opens, and cancelling
    /// does nothing. Other users restart at once without clearing questionId2AnswerIndex, so
    /// FillQuestion shows their earlier picks again.
    /// </summary>
    void RepeatStage()
    {
        if (LoginMgr.Ins.IsStudent())
        {
            MessageBox.Show("是否消耗" + cfg.Consts.REPEAT_STAGE_LEAF + "片阅芽重新闯关", () =>
            {
                if (LoginMgr.Ins.leaf >= cfg.Consts.REPEAT_STAGE_LEAF)
                {
                    questionId2AnswerIndex.Clear();
                    ShowUI();
                }
                else
                {
                    m_leafNotEnough.SetActive(true);
                }

            }, () =>
            {

            });
        }
        else
        {
            ShowUI();
        }
   
    }


    /// <summary>
    /// Each field comes from a fixed slot in GameObjectData, so the slot order must match the
    /// prefab. Slot 30 supplies both the picture list and its container.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        GameObjectData gameObjectData = this.gameObject.GetComponent<GameObjectData>();
        txt_book = gameObjectData.GameObjects[0].gameObject;
        btn_back = gameObjectData.GameObjects[1].gameObject;
        btn_pre = gameObjectData.GameObjects[2].gameObject;
        btn_next = gameObjectData.GameObjects[3].gameObject;
        btn_sumbit = gameObjectData.GameObjects[4].gameObject;
        m_slider = gameObjectData.GameObjects[5].gameObject;
        m_content = gameObjectData.GameObjects[6].gameObject;
        txt_question = gameObjectData.GameObjects[7].gameObject;
        m_select1 = gameObjectData.GameObjects[8].gameObject;
        txt_answer1 = gameObjectData.GameObjects[9].gameObject;
        m_select2 = gameObjectData.GameObjects[10].gameObject;
        txt_answer2 = gameObjectData.GameObjects[11].gameObject;
        m_result = gameObjectData.GameObjects[12].gameObject;
        txt_score = gameObjectData.GameObjects[13].gameObject;
        txt_percent = gameObjectData.GameObjects[14].gameObject;
        txt_time = gameObjectData.GameObjects[15].gameObject;
        txt_hint = gameObjectData.GameObjects[16].gameObject;
        m_fail = gameObjectData.GameObjects[17].gameObject;
        btn_failrepeat = gameObjectData.GameObjects[18].gameObject;
        btn_quit = gameObjectData.GameObjects[19].gameObject;
        m_succ = gameObjectData.GameObjects[20].gameObject;
        btn_repeat = gameObjectData.GameObjects[21].gameObject;
        btn_quit1 = gameObjectData.GameObjects[22].gameObject;
        btn_nextstage = gameObjectData.GameObjects[23].gameObject;
        m_fullImg = gameObjectData.GameObjects[24].gameObject;
        m_succImg = gameObjectData.GameObjects[25].gameObject;
        m_closeImg = gameObjectData.GameObjects[26].gameObject;
        m_failImg = gameObjectData.GameObjects[27].gameObject;
        
        m_leafNotEnough = gameObjectData.GameObjects[28].gameObject;
        btn_quitTip = gameObjectData.GameObjects[29].gameObject;
        m_resultPicList = gameObjectData.GameObjects[30].gameObject.GetComponent<UIGameObjectList>().objects;
        m_resultPicListObj = gameObjectData.GameObjects[30].gameObject;

        btn_preDisable = gameObjectData.GameObjects[31].gameObject;
        btn_nextDisable = gameObjectData.GameObjects[32].gameObject;

        txt_doubleFen = gameObjectData.GameObjects[33].gameObject;
        txt_singleFen = gameObjectData.GameObjects[34].gameObject;

        m_submitTip = gameObjectData.GameObjects[35].gameObject;
        btn_quitSubmit = gameObjectData.GameObjects[36].gameObject;
        btn_continueSubmit = gameObjectData.GameObjects[37].gameObject;

        ViewMgr.Ins.addView(this);
    }
}
