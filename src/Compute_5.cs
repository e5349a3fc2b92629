/*
 * Runs a timed practice round of generated questions. Start builds the first question from
 * QuestionMethod_5, and ShowQuestion builds the next one ahead of time as a preview, which
 * NextQuestion later promotes to current. Keypad buttons append characters to the answer.
 * ConfirmBtn or SkipQuestion records the outcome in topicList, boolList and _errorList before
 * NextQuestion advances. After topicNum questions it opens the result panel and copies counts and
 * lists into Utils. It then rewrites the practice file, and also the error file if anything was
 * wrong or skipped, and destroys computePanel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;
using System;
using System.Text;

public class Compute_5 : MonoBehaviour
{
    /// <summary>
    /// 1-based number of the question on screen, shown as remainNum/topicNum; the round ends once
    /// it passes topicNum.
    /// </summary>
    private int remainNum = 1;

    /// <summary>
    /// 用于剩余的题目数量
    /// </summary>
    private Text remain;

    /// <summary>
    /// 防止一次确认每道题多次点击
    /// </summary>
    private bool isConfirmBtn = true;

    /// <summary>
    /// 判断是否开始计算
    /// </summary>
    private bool isStartCompute;

    /// <summary>
    /// 展示的题目
    /// </summary>
    Text questionText;

    /// <summary>
    /// 输入结果的位置
    /// </summary>
    Text inputNum;

    /// <summary>
    /// 计时
    /// </summary>
    Text time;

    /// <summary>
    /// 提示面板上的题目
    /// </summary>
    Text tipsQuestion;

    /// <summary>
    /// 提示面板上的单位换算题目名称
    /// </summary>
    Text titleTipsText;

    /// <summary>
    /// 提示面板游戏对象
    /// </summary>
    GameObject tipsQuestionObj;

    /// <summary>
    /// 正确或错误的图片
    /// </summary>
    public GameObject rightOrWrongImage;

    /// <summary>
    /// 退出面板
    /// </summary>
    public GameObject exitPanel;

    /// <summary>
    /// 按钮里面的内容
    /// </summary>
    public Text[] btnArray;

    /// <summary>
    /// 左边的数据
    /// </summary>
    private string leftQues;

    /// <summary>
    /// 右边的数据
    /// </summary>
    private string rightQues;

    /// <summary>
    /// 题目的名称
    /// </summary>
    private string topicName;

    /// <summary>
    /// 提示面板上左边的数据
    /// </summary>
    private string leftTipsQues;

    /// <summary>
    /// 提示面板上右边的数据
    /// </summary>
    private string rightTipsQues;

    /// <summary>
    /// 提示面板单位换算名称
    /// </summary>
    private string tipsName;

    /// <summary>
    /// 提示面板正确结果
    /// </summary>
    private string tipsData;

    /// <summary>
    /// 正确的结果
    /// </summary>
    private string resultData;

    /// <summary>
    /// 判断是否是下一题了
    /// </summary>
    bool isNextQuestion;

    /// <summary>
    /// 收集正确和错误的数据
    /// </summary>
    List<string> topicList = new List<string>();

    /// <summary>
    /// 收集对错的数据
    /// </summary>
    List<string> boolList = new List<string>();

    /// <summary>
    /// 错误题目集
    /// </summary>
    List<string> _errorList = new List<string>();

    /// <summary>
    /// Round length, copied from Utils.topicNum in Start; ShowQuestion also uses it to decide when
    /// to hide the preview.
    /// </summary>
    int topicNum;

    /// <summary>
    /// Seconds accumulated by Update only while isStartCompute is true, so OpenTipsPanel pauses it.
    /// </summary>
    float spendTime;

    float totalTime;

    /// <summary>
    /// Whole minutes and leftover whole seconds of spendTime, recomputed each frame and reused as
    /// the recorded answer time.
    /// </summary>
    int minute;
    int second;

    /// <summary>
    /// Both file names include Utils.classIndex, so each class keeps its own practice history and
    /// error set.
    /// </summary>
    string appPath;
    string appErrorPath;

    private Sprite rightImage;
    private Sprite wrongImage;

    /// <summary>
    /// The right and wrong clips play only when Utils.isMusic is true.
    /// </summary>
    private AudioSource aduioSource;
    private AudioClip aduioRight;
    private AudioClip aduioWrong;

    /// <summary>
    /// Start and ShowQuestion each call CallTheCorrespondingMethod, then copy leftData, rihgtData,
    /// resultData and topicName into the current or preview fields.
    /// </summary>
    QuestionMethod_5 question;

    /// <summary>
    /// Tallied from boolList in MemoryPracticeTopic when the round ends.
    /// </summary>
    int correctNum;
    int wrongNum;
    // Use this for initialization
    void Start()
    {
        remain = GameObject.Find("remainNum").GetComponent<Text>();
        questionText = GameObject.Find("num_1").GetComponent<Text>();
        inputNum = GameObject.Find("inputNum").GetComponent<Text>();
        time = GameObject.Find("time").GetComponent<Text>();
        tipsQuestionObj = GameObject.Find("tips");
        tipsQuestion = tipsQuestionObj.GetComponent<Text>();
        titleTipsText = GameObject.Find("titleTips").GetComponent<Text>();
        rightImage = Resources.Load<Sprite>("Textures/right");
        wrongImage = Resources.Load<Sprite>("Textures/wrong");

        aduioSource = this.gameObject.GetComponent<AudioSource>();
        aduioRight = Resources.Load<AudioClip>("Aduio/select");
        aduioWrong = Resources.Load<AudioClip>("Aduio/beep");

        // Must be set before ShowQuestion(0) below, which compares its index against topicNum.
        topicNum = Utils.topicNum;
        remain.text = remainNum + "/" + topicNum;
        inputNum.text = "";
        isNextQuestion = false;
        question = new QuestionMethod_5();
        // This call fills the question shown now; ShowQuestion(0) makes a second call for the
        // preview.
        question.CallTheCorrespondingMethod(Utils.topicTitleIndex);
        // No answer is typed yet, so the question text is just the left and right parts joined.
        questionText.text = question.leftData + question.rihgtData;
        leftQues = question.leftData;
        rightQues = question.rihgtData;
        resultData = question.resultData;
        Debug.Log(questionText.text);
        Debug.Log(resultData);
        topicName = question.topicName;
        titleTipsText.text = Utils.topicTitle + ":" + question.topicName;
        ShowQuestion(0);
        ClearSomeTemporaryData();
        appPath = Application.persistentDataPath + "/Practice_" + Utils.classIndex + ".json";
        appErrorPath = Application.persistentDataPath + "/Error_" + Utils.classIndex + ".json";
        // The timer starts only after all setup above is done.
        isStartCompute = true;
    }

    /// <summary>
    /// 清除之前保留的临时数据
    /// </summary>
    private void ClearSomeTemporaryData()
    {
        if (topicList.Count > 0)
        {
            topicList.Clear();
            boolList.Clear();
        }
    }

    /// <summary>
    /// 展示提示信息
    /// </summary>
    /// <param name="index"></param>
    private void ShowQuestion(int index)
    {
        // Generates the question after the current one and stores it in the tips fields;
        // NextQuestion moves these into leftQues, rightQues, resultData and topicName.
        question.CallTheCorrespondingMethod(Utils.topicTitleIndex);
        leftTipsQues = question.leftData;
        rightTipsQues = question.rihgtData;
        tipsData = question.resultData;
        tipsName = question.topicName;
        // index counts finished questions, so the one on screen is index+1. Once that is the last,
        // no next question exists and the preview stays hidden for the rest of the round. Example
        // with topicNum 10: index 8 still previews question 10, and index 9 hides it. With
        // topicNum 1, ShowQuestion(0) hides it at once.
        if (index > topicNum - 2)
        {
            tipsQuestionObj.SetActive(false);
        }
        else
        {
            tipsQuestion.text = leftTipsQues + rightTipsQues;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (isStartCompute)
        {
            spendTime += Time.deltaTime;
            // Example: spendTime 125.4 gives minute 2 and second 5, shown as 2:05; the else branch
            // adds the leading zero for seconds 0 to 9.
            minute = (int)(spendTime / 60);
            second = (int)(spendTime % 60);
            if (second > 9)
            {
                time.text = minute + ":" + second;
            }
            else
            {
                time.text = minute + ":0" + second;
            }
        }
    }

    /// <summary>
    /// 点击按钮上状态的数据
    /// </summary>
    public void InputText()
    {
        // Each InputText variant sends the label of one keypad button (btnArray index 0 to 13) to
        // TheDataProcessing, so btnArray needs at least 14 entries.
        string num = btnArray[0].text;
        TheDataProcessing(num);
    }
    public void InputText_1()
    {
        string num = btnArray[1].text;
        TheDataProcessing(num);
    }
    public void InputText_2()
    {
        string num = btnArray[2].text;
        TheDataProcessing(num);
    }
    public void InputText_3()
    {
        string num = btnArray[3].text;
        TheDataProcessing(num);
    }
    public void InputText_4()
    {
        string num = btnArray[4].text;
        TheDataProcessing(num);
    }
    public void InputText_5()
    {
        string num = btnArray[5].text;
        TheDataProcessing(num);
    }
    public void InputText_6()
    {
        string num = btnArray[6].text;
        TheDataProcessing(num);
    }
    public void InputText_7()
    {
        string num = btnArray[7].text;
        TheDataProcessing(num);
    }
    public void InputText_8()
    {
        string num = btnArray[8].text;
        TheDataProcessing(num);
    }
    public void InputText_9()
    {
        string num = btnArray[9].text;
        TheDataProcessing(num);
    }
    public void InputText_10()
    {
        string num = btnArray[10].text;
        TheDataProcessing(num);
    }
    public void InputText_11()
    {
        string num = btnArray[11].text;
        TheDataProcessing(num);
    }
    public void InputText_12()
    {
        string num = btnArray[12].text;
        TheDataProcessing(num);
    }
    public void InputText_13()
    {
        string num = btnArray[13].text;
        TheDataProcessing(num);
    }

    /// <summary>
    /// 输入框的文本进行规定
    /// </summary>
    /// <param name="s"></param>
    private void TheDataProcessing(string s)
    {
        string d = inputNum.text + s;
        // Accepts at most 9 characters; with 9 already typed, further presses are ignored. The
        // question text is rebuilt with the typed answer placed between the left and right parts.
        if (d.Length < 10)
        {
            inputNum.text = d;
            questionText.text = leftQues + d + rightQues;
        }
    }

    /// <summary>
    /// 跳过题目
    /// </summary>
    public void SkipQuestion()
    {
        // 确定后的0.5秒内不能跳过: 此题已经记录
        if (!isConfirmBtn) return;
        isNextQuestion = true;
        // A skipped question is stored with an empty answer field. For example, left A, right B
        // and result 12 give A||B|12, which still splits on | into four fields like an answered
        // record.
        topicList.Add(leftQues + "||" + rightQues + "|" + resultData);
        Debug.Log(leftQues + "||" + rightQues + "|" + resultData);
        // A skip counts as wrong and also goes into the error set.
        boolList.Add("0");
        _errorList.Add(leftQues + "||" + rightQues + "|" + resultData);
        // Advances at once, without the 0.5 s delay or the right/wrong image that ConfirmBtn uses.
        NextQuestion();
    }

    /// <summary>
    /// 删除输入框里面的数据，并且还原对应的算式
    /// </summary>
    public void DeleteTextBtn()
    {
        inputNum.text = "";
        // Restores the question without the typed answer; NextQuestion also relies on this to
        // clear the input for the new question.
        questionText.text = leftQues + rightQues;
    }

    /// <summary>
    /// 确认后对比对错
    /// </summary>
    public void ConfirmBtn()
    {
        string s = inputNum.text;
        // An empty answer is ignored. isConfirmBtn stays false until NextQuestion runs, so
        // repeated taps during the 0.5 s display record nothing.
        if (s != "" && isConfirmBtn)
        {
            ComputeNum(s);
            // The delay keeps the right/wrong image visible before NextQuestion hides it.
            Invoke("NextQuestion", 0.5f);
            isConfirmBtn = false;
        }
    }

    /// <summary>
    /// 计算输入框里的结果是否正确
    /// </summary>
    /// <param name="s"></param>
    private void ComputeNum(string s)
    {
        // Lets the pending NextQuestion call go through.
        isNextQuestion = true;
        rightOrWrongImage.SetActive(true);
        // Answered record format is left|answer|right|result; for example, A, 7 and B with result
        // 12 give A|7|B|12.
        topicList.Add(leftQues + "|" + s + "|" + rightQues + "|" + resultData);
        Debug.Log(leftQues + "|" + s + "|" + rightQues + "|" + resultData);
        Debug.Log("resultData:" + resultData);
        Debug.Log("s:" + s);
        // Exact text comparison, so 05 or 5.0 against an expected 5 counts as wrong.
        if (resultData.Equals(s))
        {
            if (Utils.isMusic)
            {
                aduioSource.clip = aduioRight;
                aduioSource.Play();
            }
            rightOrWrongImage.GetComponent<Image>().sprite = rightImage;
            boolList.Add("1");
        }
        else
        {
            if (Utils.isMusic)
            {
                aduioSource.clip = aduioWrong;
                aduioSource.Play();
            }
            rightOrWrongImage.GetComponent<Image>().sprite = wrongImage;
            boolList.Add("0");
            // Only wrong answers go into the error set, while both outcomes go into topicList and
            // boolList.
            _errorList.Add(leftQues + "|" + s + "|" + rightQues + "|" + resultData);
        }
    }

    /// <summary>
    /// 进入下一题
    /// </summary>
    private void NextQuestion()
    {
        // Runs only after ComputeNum or SkipQuestion has set isNextQuestion, so an extra call
        // advances nothing.
        if (isNextQuestion)
        {
            isNextQuestion = false;
            isConfirmBtn = true;
            rightOrWrongImage.SetActive(false);
            // Promotes the preview from the last ShowQuestion call. This must happen before
            // ShowQuestion below overwrites the tips fields with the following question.
            questionText.text = leftTipsQues + rightTipsQues;
            leftQues = leftTipsQues;
            rightQues = rightTipsQues;
            resultData = tipsData;
            topicName = tipsName;
            titleTipsText.text = Utils.topicTitle + ":" + topicName;
            ShowQuestion(remainNum);
            DeleteTextBtn();
            // Example with topicNum 10: after the tenth question remainNum becomes 11, which ends
            // the round, and remain.text is set to 11/10 just before the panel is destroyed.
            remainNum++;
            remain.text = remainNum + "/" + topicNum;
            if (remainNum > topicNum)
            {
                isStartCompute = false;
                GoToOverView();
                // Writes the results to Utils and the practice file, while the error record below
                // is added only if something was wrong or skipped.
                MemoryPracticeTopic();
                if (_errorList.Count > 0)
                {
                    MemoryWrongInterface();
                }
                CloseAndDestory();
            }
        }


    }

    /// <summary>
    /// 进入结果界面
    /// </summary>
    private void GoToOverView()
    {
        GameObject overPanel = Instantiate(Resources.Load<GameObject>("Prefabs/overPanel"));
        // With worldPositionStays false the prefab keeps its local layout under Canvas; position
        // and scale are then reset to centre it at unit size.
        overPanel.transform.SetParent(GameObject.Find("Canvas").transform, false);
        overPanel.transform.localPosition = new Vector3(0, 0, 0);
        overPanel.transform.localScale = new Vector3(1, 1, 1);
        AndroidManager.GetInstance().ShowAD(1);
    }

    /// <summary>
    /// 关闭并关闭计算面板
    /// </summary>
    private void CloseAndDestory()
    {
        // Finds the panel by name, so it acts on the first active object called computePanel.
        Destroy(GameObject.Find("computePanel"));
    }

    /// <summary>
    /// 打开提示面板
    /// </summary>
    public void OpenTipsPanel()
    {
        AndroidManager.GetInstance().ShowAD(0);
        exitPanel.SetActive(true);
        // Stops the timer while the exit panel is open; CloseTipsPanel resumes it.
        isStartCompute = false;
    }

    /// <summary>
    /// 关闭提示面板
    /// </summary>
    public void CloseTipsPanel()
    {
        exitPanel.SetActive(false);
        isStartCompute = true;
    }

    /// <summary>
    /// 退出走错题集页面
    /// </summary>
    public void ExitErrorPanel()
    {
        exitPanel.SetActive(false);
        isStartCompute = true;
        // Leaves without calling the Memory methods, so nothing from the unfinished round reaches
        // Utils or disk.
        CloseAndDestory();
    }

    /// <summary>
    /// 记忆练习题目和数据
    /// </summary>
    private void MemoryPracticeTopic()
    {
        // Any value other than 1 counts as wrong, which covers both wrong answers and skips.
        for (int i = 0; i < boolList.Count; i++)
        {
            Debug.Log(boolList[i]);
            if (boolList[i].Equals("1"))
            {
                correctNum++;
            }
            else
            {
                wrongNum++;
            }
        }
        Utils.rightNum = correctNum;
        Utils.wrongNum = wrongNum;
        // Utils receives these same list objects, not copies.
        Utils.topicList = topicList;
        Utils.boolList = boolList;
        Utils.isBilling = false;
        // Seconds are padded to two digits, for example 2:05.
        Utils.answerTimeText = minute + ":" + second.ToString("00");
        PracticeRecordData practiceRecordData = new PracticeRecordData();
        practiceRecordData.practiceTitleIndex = Utils.topicTitleIndex;
        practiceRecordData.practiceTitleName = Utils.topicTitle;
        practiceRecordData.practiceTitleEX = Utils.topicTitleEx;
        practiceRecordData.rightNum = correctNum;
        practiceRecordData.errorNum = wrongNum;
        practiceRecordData.practiceUseTime = minute + ":" + second.ToString("00");
        // Only month and day are stored.
        practiceRecordData.practiceTime = System.DateTime.Now.Month + "月" + System.DateTime.Now.Day + "日";
        practiceRecordData.practiceRecordList = topicList;
        practiceRecordData.practiceBoolList = boolList;
        practiceRecordData.isBiling = false;
        // The newest record goes first; on an empty list Insert(0) and Add give the same result,
        // so both branches keep newest-first order.
        if (Utils.practiceDataList.Count > 0)
        {
            Utils.practiceDataList.Insert(0, practiceRecordData);
        }
        else
        {
            Utils.practiceDataList.Add(practiceRecordData);
        }

        MemoryPracticeTopicForApp(appPath);
    }

    /// <summary>
    /// 将练习记录保存到沙盒中
    /// </summary>
    /// <param name="path"></param>
    private void MemoryPracticeTopicForApp(string path)
    {

        // Copies the whole in-memory history into a new list.
        List<PracticeRecordData> list = new List<PracticeRecordData>();
        for (int i = 0; i < Utils.practiceDataList.Count; i++)
        {
            PracticeRecordData item = Utils.practiceDataList[i];
            list.Add(item);
        }
        // JsonUtility cannot serialize a list at top level, so the records are wrapped in
        // PracticeRecordList.
        PracticeRecordList _list = new PracticeRecordList
        {
            PracticeRecordJson = list
        };
        string _json = JsonUtility.ToJson(_list);
        // Overwrites the file with the full history each time instead of appending.
        File.WriteAllText(path, _json, Encoding.UTF8);
    }

    /// <summary>
    /// 记忆错题集题目
    /// </summary>
    private void MemoryWrongInterface()
    {
        string[] titleArray;
        if (Utils.myCalTye == MyCalculationType.Conversion)
        {
            titleArray = LocaleManager.getLiteral("unitConversionText").Split('|');///1代表单位换算，0代表容量换算
        }
        else if (Utils.myCalTye == MyCalculationType.Volume)
        {
            titleArray = LocaleManager.getLiteral("volumeText").Split('|');
        }
        else
        {
            titleArray = LocaleManager.getLiteral("writtenText").Split('|');
        }
        // Integer division picks the group title; for example, topicTitleIndex 23 gives 2 and the
        // third entry. titleArray must have more than topicTitleIndex/10 entries, or the lookup
        // throws.
        int errorTitleIndex = Utils.topicTitleIndex / 10;
        ErrorData errorData = new ErrorData();
        errorData.errorTitleIndex = errorTitleIndex;
        errorData.errorTitleName = titleArray[errorTitleIndex];
        errorData.errorTopicName = Utils.topicTitle;
        errorData.errorTopicIndex = Utils.topicTitleIndex;
        errorData.errorRecordList = _errorList;
        errorData.isNeedBiling = false;
        // Each finished round with mistakes adds a new ErrorData, even for a topic already in the
        // list.
        Utils.errorDataList.Add(errorData);
        MemoryWrongInterfaceForApp(appErrorPath);
    }

    /// <summary>
    /// 将错题集信息保存到APP沙盒中
    /// </summary>
    /// <param name="path"></param>
    private void MemoryWrongInterfaceForApp(string path)
    {
        List<ErrorData> errorList = new List<ErrorData>();
        for (int i = 0; i < Utils.errorDataList.Count; i++)
        {
            ErrorData error = Utils.errorDataList[i];
            errorList.Add(error);
        }
        ErrorDataList errorDataList = new ErrorDataList
        {
            ErrorJson = errorList
        };
        string _json = JsonUtility.ToJson(errorDataList);
        // Rewrites the whole error file from Utils.errorDataList, wrapped for the same JsonUtility
        // reason as the practice file.
        File.WriteAllText(path, _json, Encoding.UTF8);
    }
}
