/*
 * Runs a practice quiz of Utils.topicNum generated questions, where QuestionMethod_2 refills its
 * leftData, rihgtData, resultData and topicName fields on each CallTheCorrespondingMethod call.
 * The screen keeps one question ahead in the tips fields so the next question can be previewed.
 * The digit buttons build the answer, and ConfirmBtn grades it through ComputeNum and schedules
 * NextQuestion, which promotes the previewed question and fetches another. SkipQuestion records a
 * blank answer as wrong. After the last question, a practice record is pushed to
 * Utils.practiceDataList and saved, and any wrong or skipped questions are saved as one new error
 * entry, each list to its own JSON file.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.IO;

public class NumCompute : MonoBehaviour
{
    private Text remain;                                     //剩余题目数量
    /// <summary>
    /// 1-based number of the question on screen; NextQuestion ends the quiz once it passes
    /// topicNum.
    /// </summary>
    private int remainNum = 1;                               //已完成题目数量
    private bool isStartCompute = false;
    private Text leftNum;                                    //加数
    private Text resultNum;                                  //和
    private Text inputNum;                                   //输入框
    private Text time;                                       //计时
    private Text titleTipsText;                              //题目标题
    private Text tipsQuestion;                               //下一题的题目
    /// <summary>
    /// Hidden by ShowQuestion once no further question remains to preview.
    /// </summary>
    private GameObject tipsQuestionObj;                      //下一题的题目容器

    private QuestionMethod_2 question;

    public GameObject rightOrWrongImage;                     //答案判断
    public GameObject exitPanel;                             //提示提前结束面板
    public Text[] btnArray;                                  //数字按钮

    private string startQues;
    private string leftQues;
    private string rightQues;
    private string topicName;

    /// <summary>
    /// Question fetched ahead by ShowQuestion; NextQuestion copies these values into the
    /// current-question fields.
    /// </summary>
    private string tipsQues;
    private string leftTipsQues;
    private string rightTipsQues;
    private string tipsName;
    private string tipsData;
    private string resultData;


    private bool isNextQuestion = false;
    private int topicNum;

    /// <summary>
    /// False during the 0.5 s between ConfirmBtn and NextQuestion, blocking a second confirm or a
    /// skip of an already graded question.
    /// </summary>
    private bool isConfirmBtn = true;

    //要保存的数据
    private int correctNum;                                     //正确题目数量
    private int wrongNum;                                       //错误题目数量
    /// <summary>
    /// Parallel lists: each answered or skipped question adds one record to topicList and "1" or
    /// "0" to boolList at the same position.
    /// </summary>
    private List<string> topicList = new List<string>();
    private List<string> boolList = new List<string>();
    /// <summary>
    /// Holds wrong and skipped records in the same format as topicList; saved as one ErrorData only
    /// when non-empty.
    /// </summary>
    private List<string> _errorList = new List<string>();    //错误题目列表(按章节分类)

    private float spendTime = 0;                            //计时器
    private float totalTime;
    private int minute;
    private int second;

    private string appPath;
    private string appErrorPath;

    private Sprite rightImage;
    private Sprite wrongImage;
    private AudioSource aduioSource;
    private AudioClip aduioRight;
    private AudioClip aduioWrong;


    void Start()
    {
        remain = GameObject.Find("remainNum").GetComponent<Text>();
        leftNum = GameObject.Find("num_1").GetComponent<Text>();
        resultNum = GameObject.Find("num_3").GetComponent<Text>();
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

        topicNum = Utils.topicNum;
        remain.text = remainNum + "/" + topicNum;
        inputNum.text = "";

        isNextQuestion = false;

        question = new QuestionMethod_2();
        // This first call fills the current question; ShowQuestion(0) below calls again for the
        // question after it, so two questions exist before the first answer.
        question.CallTheCorrespondingMethod(Utils.topicTitleIndex);

        startQues = question.leftData;

        leftQues = question.leftData;
        rightQues = question.rihgtData;
        resultData = question.resultData;
        leftNum.text = question.leftData;
        topicName = question.topicName;
        Debug.Log(leftNum.text);
        Debug.Log(resultData);
        titleTipsText.text = Utils.topicTitle + ":" + question.topicName;

        ShowQuestion(0);
        ClearSomeTemporaryData();

        appPath = Application.persistentDataPath + "/Practice_" + Utils.classIndex + ".json";
        // The same per-class error file that ErrorCompute rewrites.
        appErrorPath = Application.persistentDataPath + "/Error_" + Utils.classIndex + ".json";
        Debug.Log(appPath);

        isStartCompute = true;
    }

    /**
     * 清空临时保存的数据
     * */
    private void ClearSomeTemporaryData()
    {
        if (topicList.Count > 0)
        {
            topicList.Clear();
            boolList.Clear();
        } 
    }



    /**
     * 显示下一道题目的信息
     * */
    private void ShowQuestion(int index)
    {
        // Each call replaces the generator's fields, which is why the current question is always
        // copied out before this runs.
        question.CallTheCorrespondingMethod(Utils.topicTitleIndex);

        tipsQues = question.leftData;
        leftTipsQues = question.leftData;
        rightTipsQues = question.rihgtData;
        tipsData = question.resultData;
        tipsName = question.topicName;

        // index is the number of questions answered so far. With topicNum 5, calls with 0 to 3
        // preview questions 2 to 5, and the call with 4, made while question 5 is on screen, hides
        // the preview. With topicNum 1, Start's call with 0 hides it at once.
        if (index > topicNum - 2)
        {
            tipsQuestionObj.SetActive(false);
            Debug.Log(111);
        }
        else
        {
            tipsQuestion.text = tipsQues;
        }
    }

    /**
     * 计时器
     * */
    void Update()
    {
        if (isStartCompute)
        {
            spendTime += Time.deltaTime;
            // Integer minutes and seconds from the float total: 75.4 s gives "1:15", and 65 s
            // gives "1:05" through the else branch.
            minute = (int)spendTime / 60;
            second = (int)spendTime % 60;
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


    /**
     * 答案输入框处理
     * */
    public void InputText()
    {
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

    private void TheDataProcessing(string s)
    {
        // Keeps the answer under 5 characters: "123" plus "4" gives "1234", but a further digit is
        // dropped; resultNum mirrors the input.
        string str = inputNum.text + s;
        int length = str.Length;
        if (length < 5)
        {
            inputNum.text = str;
            resultNum.text = inputNum.text;
        }
    }

    /**
     * 跳过题目
     * */
    public void SkipQuestion()
    {
        // 确定后的0.5秒内不能跳过: 此题已经记录
        if (!isConfirmBtn) return;
        isNextQuestion = true;
        // A skip is stored with "(   )" in the answer field and counts as wrong. Setting
        // isNextQuestion lets the immediate NextQuestion call pass its guard.
        topicList.Add(leftQues + "|(   )|" + rightQues + "|" + resultData + "|0");
        Debug.Log(leftQues + "|(   )|" + rightQues + "|" + resultData + "|0");
        boolList.Add("0");
        _errorList.Add(leftQues + "|(   )|" + rightQues + "|" + resultData + "|0");
        NextQuestion();
    }

    /*
     * 删除输入的内容
     * */
    public void DeleteTextBtn()
    {
        inputNum.text = "";
        resultNum.text = "";
    }


    /**
     * 按下确定按钮
     * */
    public void ConfirmBtn()
    {
        string str = inputNum.text;
        if (str != "" && isConfirmBtn)
        {
            // ComputeNum sets isNextQuestion, which the delayed NextQuestion needs to pass its
            // guard.
            ComputeNum(str);
            Invoke("NextQuestion", 0.5f);
            isConfirmBtn = false;
        }

    }


    /**
     * 计算逻辑
     * */
    private void ComputeNum(string s)
    {
        isNextQuestion = true;
        rightOrWrongImage.SetActive(true);
        // Layout is left|answer|right|result|flag with flag "0"; ErrorCompute reads the operands
        // and result back from the ends of this string and the flag from its last field.
        topicList.Add(leftQues + "|" + s + "|" + rightQues + "|" + resultData + "|0");
        Debug.Log(leftQues + "|" + s + "|" + rightQues + "|" + resultData + "|0");
        // Exact string comparison, so "08" against "8" counts as wrong.
        if (resultData.Equals(s))
        {
            if(Utils.isMusic)
            {
                aduioSource.clip = aduioRight;
                aduioSource.Play();
            }
            rightOrWrongImage.GetComponent<Image>().sprite = rightImage;
            boolList.Add("1");
        }
        else
        {
            if(Utils.isMusic)
            {
                aduioSource.clip = aduioWrong;
                aduioSource.Play();
            }
            rightOrWrongImage.GetComponent<Image>().sprite = wrongImage;
            boolList.Add("0");
            _errorList.Add(leftQues + "|" + s + "|" + rightQues + "|" + resultData + "|0");
        }
        
    }

    /**
     * 下一题
     * */
    public void NextQuestion()
    {
        // isNextQuestion guards against a double call.
        if (isNextQuestion)
        {
            isNextQuestion = false;
            isConfirmBtn = true;

            rightOrWrongImage.SetActive(false);
            
            // The previewed question becomes the current one before ShowQuestion overwrites the
            // tips fields with a new question.
            leftNum.text = leftTipsQues;
            leftQues = leftTipsQues;
            rightQues = rightTipsQues;
            resultData = tipsData;
            topicName = tipsName;


            titleTipsText.text = Utils.topicTitle + ":" + topicName;
            // remainNum still holds the count answered so far, which decides whether the preview
            // stays visible.
            ShowQuestion(remainNum);
            DeleteTextBtn();
            resultNum.text = "";
            remainNum++;
            remain.text = remainNum + "/" + topicNum;

            // With topicNum 3, the third answer raises remainNum to 4, and 4 > 3 ends the quiz.
            if (remainNum > topicNum)
            {
                isStartCompute = false;
                GoToOverView();
                MemoryPracticeTopic();
                // An all-correct quiz adds no error entry and leaves the error file untouched.
                if(_errorList.Count > 0)
                {
                    MemoryWrongInterface();
                }
                CloseAndDestory();
            }
        }
        

    }

    /**
     * 结束进入结算界面
     * */
    public void GoToOverView()
    {
        GameObject overPanel = Instantiate(Resources.Load<GameObject>("Prefabs/overPanel"));
        overPanel.transform.SetParent(GameObject.Find("Canvas").transform, false);
        overPanel.transform.localPosition = new Vector3(0, 0, 0);
        overPanel.transform.localScale = new Vector3(1, 1, 1);
        AndroidManager.GetInstance().ShowAD(1);
    }

    /**
     * 删除当前页面
     * */
    public void CloseAndDestory()
    {
        // Destroys the panel found by name; Utils.isError is left unchanged here.
        Destroy(GameObject.Find("computePanel"));
    }

    /**
     * 打开提示面板
     * */
    public void OpenTipsPanel()
    {
        AndroidManager.GetInstance().ShowAD(0);
        exitPanel.SetActive(true);
        // Pauses the timer while the exit prompt is open.
        isStartCompute = false;
    }
    /**
    * 关闭提示面板
    * */
    public void CloseTipsPanel()
    {
        exitPanel.SetActive(false);
        
        isStartCompute = true;
    }

    /**
     * 提前结束
     * */
    public void ExitErrorPanel()
    {
        exitPanel.SetActive(false);
        isStartCompute = true;
        // Leaves without saving; answers given so far are lost with the panel.
        CloseAndDestory();
    }



    /**
     * 保存做题记录到本地
     * */
    private void MemoryPracticeTopic()
    {
        // Tallies from boolList: ["1","0","0"] gives 1 right and 2 wrong. The counters start at 0
        // and only this method adds to them.
        for(int i = 0; i < boolList.Count; i++)
        {
            Debug.Log(boolList[i]);
            if (boolList[i].Equals("1"))
            {
                correctNum += 1;
            }
            else
            {
                wrongNum += 1;
            }
        }

        Utils.rightNum = correctNum;
        Utils.wrongNum = wrongNum;
        Utils.topicList = topicList;
        Utils.boolList = boolList;
        Utils.isBilling = false;

        Utils.answerTimeText = minute + ":" + second.ToString("00");


        PracticeRecordData practiceRecordData = new PracticeRecordData();
        practiceRecordData.practiceTitleIndex = Utils.topicTitleIndex;
        practiceRecordData.practiceTitleName = Utils.topicTitle;
        practiceRecordData.practiceTitleEX = Utils.topicTitleEx;
        practiceRecordData.rightNum = correctNum;
        practiceRecordData.errorNum = wrongNum;
        practiceRecordData.practiceUseTime = minute + ":" + second.ToString("00");
        // Stores only the month and day, joined with the 月 and 日 characters.
        practiceRecordData.practiceTime = System.DateTime.Now.Month + "月" + System.DateTime.Now.Day + "日";
        practiceRecordData.practiceRecordList = topicList;
        practiceRecordData.practiceBoolList = boolList;
        practiceRecordData.isBiling = false;
        // The newest record goes first; on an empty list, Add places it at index 0 as well.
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

    private void MemoryPracticeTopicForApp(string path)
    {
        PracticeRecordList obj = new PracticeRecordList();
        obj.PracticeRecordJson = Utils.practiceDataList;
        string json = JsonUtility.ToJson(obj);

        // Overwrites the whole file with all of Utils.practiceDataList in UTF-8.
        File.WriteAllText(path, json, Encoding.UTF8);

    }


    /**
     * 错题整理界面信息储存
     * */
    private void MemoryWrongInterface()
    {
        string[] strArray = LocaleManager.getLiteral("volumeText").Split('|');
        // Integer division picks the volume name: topicTitleIndex 23 gives 2 and strArray[2]. The
        // result must stay below the number of '|' parts.
        int errorTitleIndex = Utils.topicTitleIndex / 10;
       

        ErrorData errorData = new ErrorData();
        errorData.errorTitleIndex = errorTitleIndex;
        errorData.errorTitleName = strArray[errorTitleIndex];
        errorData.errorTopicName = Utils.topicTitle;
        errorData.errorTopicIndex = Utils.topicTitleIndex;
        errorData.errorRecordList = _errorList;
        errorData.isNeedBiling = false;

        // Each finished quiz with mistakes appends a new entry; entries for the same topic are not
        // merged.
        Utils.errorDataList.Add(errorData);
        
        MemoryWrongInterfaceForApp(appErrorPath);
    }

    private void MemoryWrongInterfaceForApp(string path)
    {
        ErrorDataList obj = new ErrorDataList();
        obj.ErrorJson = Utils.errorDataList;
        string json = JsonUtility.ToJson(obj);

        File.WriteAllText(path, json, Encoding.UTF8);

    }


}
