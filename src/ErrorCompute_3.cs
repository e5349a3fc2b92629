/*
 * Runs a timed retry session over recorded wrong answers held in Utils.SelectedDataList. Start
 * shows the first record, and each confirm grades the typed answer. A correct answer removes the
 * record from its list and a wrong one steps past it, then after a 0.5 s pause NextWrongQuestion
 * loads the next record. listIndex and textIndex walk across all lists in a cycle, so a missed
 * question comes round again until topicNum questions have been shown. Answers are typed on button
 * keys, either as a plain number or as a fraction with numerator and denominator slots and a
 * blinking cursor. At the end the tallies go to Utils, and Utils.errorDataList, emptied of
 * finished entries, is written to a JSON file.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Text;
using System.Linq;

public class ErrorCompute_3 : MonoBehaviour {

    /// <summary>
    /// Shows the 1-based question counter as "current/topicNum", for example "3/10".
    /// </summary>
    private Text remain;
    //记录当前第几题
    int remainNum = 1;
    private bool isStartCompute;
    private Text leftNum;
    private Text rightNum;
    private Text resultNum;
    private Text inputNum;
    private Text time;
    public GameObject rightOrWrongImage;
    public GameObject exitPanel;
    public GameObject computeBg;
    public GameObject fraction;
    public Text[] btnArray;
    private bool isConfirmBtn = true;//判断是否点击了确定按钮

    private int topicNum;//题数
    private bool isNextQuestion;//判断是否进入下一题
    /// <summary>
    /// Index into Utils.SelectedDataList of the list whose record is shown; ComputeNum and
    /// SkipQuestion move it, and ErrorUnitCompute moves it past lists with nothing left at
    /// textIndex.
    /// </summary>
    private int listIndex;
    /// <summary>
    /// Position inside that list's errorRecordList. A correct answer leaves it unchanged, because
    /// removing the record slides its successor into the same slot.
    /// </summary>
    private int textIndex;
    private string appPath;
    private string appErrorPath;

    private List<string> topicList = new List<string>();//题目
    private List<string> boolList = new List<string>();//正确与否

    private float spendTime;//题目计时
    private float totalTime;//总计时时间
    private int minute;
    private int second;

    private string topicName = "";//题目名字
    private int numIndex;//用于填空四种样式切换

    private Sprite rightImage;//正确图片
    private Sprite wrongImage;//错误图片

    private AudioSource aduioSource;//音效组件
    private AudioClip aduioRight;
    private AudioClip aduioWrong;
    /// <summary>
    /// Last '|' field of the very first record, read once in Start. It is appended to every
    /// topicList entry, and "1" moves computeBg to the origin.
    /// </summary>
    private string flag="0";

    /// <summary>
    /// Fields of the current record, filled by ErrorUnitCompute and read when grading and recording
    /// the answer.
    /// </summary>
    private string strTopicLeft;
    private string strTopicRight;
    private string strResult;

    //分数
    private Button upBtn;
    private Button downBtn;
    private Text upText;
    private Text downText;
    /// <summary>
    /// True in the fresh state, where the first key fills the numerator and later keys go to the
    /// denominator. Tapping either slot clears it and hands routing to isUpEnter or isDownEnter.
    /// </summary>
    bool isUpInput = false;
    /// <summary>
    /// isUpShow and isDownShow switch the blinking "_" cursor in Update for the numerator and
    /// denominator slots.
    /// </summary>
    bool isUpShow = false;
    bool isDownShow = false;
    bool isUpEnter = false;
    bool isDownEnter = false;
    bool isFraction = false;
    string inputUp = "";
    string inputDown = "";
    /// <summary>
    /// Blink timer in seconds, shared by both slots; Update runs it from 0 to about 1 and back.
    /// </summary>
    float cursor = 0;

    private int correctNum = 0;
    private int wrongNum = 0;

    // Use this for initialization
    void Start () {
        // Needs at least one list with at least one record, otherwise indexing throws before any
        // UI is set up.
        string pointList= Utils.SelectedDataList[0].errorRecordList[0];
        string[] strs = pointList.Split('|');
        flag = strs[strs.Length - 1];
        if (flag.Equals("1"))
        {
            computeBg.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
        }
        remain = GameObject.Find("remainNum").GetComponent<Text>();
        leftNum = GameObject.Find("num_1").GetComponent<Text>();
        resultNum = GameObject.Find("num_3").GetComponent<Text>();
        inputNum = GameObject.Find("inputNum").GetComponent<Text>();
        rightNum = GameObject.Find("num_5").GetComponent<Text>();
        time = GameObject.Find("time").GetComponent<Text>();
        rightImage = Resources.Load<Sprite>("Textures/right");
        wrongImage = Resources.Load<Sprite>("Textures/wrong");
        aduioSource = this.gameObject.GetComponent<AudioSource>();

        aduioRight = Resources.Load<AudioClip>("Aduio/select");
        aduioWrong = Resources.Load<AudioClip>("Aduio/beep");
        topicNum = Utils.topicNum;
        remain.text = remainNum + "/" + topicNum;
        inputNum.text = "";
        isNextQuestion = false;
        // One error file per class, named with Utils.classIndex and kept under the persistent data
        // path.
        appErrorPath = Application.persistentDataPath + "/Error_" + Utils.classIndex + ".json";

        isStartCompute = true;
        // ErrorUnitCompute must run first, because GetButtunInfo decides the fraction layout from
        // the strResult it sets.
        ErrorUnitCompute();
        GetButtunInfo();
    }
    private void Update()
    {
        if (isStartCompute)
        {
            spendTime = spendTime + Time.deltaTime;
            // Example: spendTime 125.4 gives minute 2 and second 5, shown as "2:05".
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
        //点击分数的横线时光标闪烁
        if (isFraction)
        {
            if (isDownShow)
            {
                // Shows "_" for the first half second and blank until one second, then resets; a
                // value of exactly 0.5 also falls to the reset. Both slots add to the same cursor.
                cursor += Time.deltaTime;
                if (cursor < 0.5)
                {
                    downText.text = "_";
                }
                else if (cursor < 1 && cursor > 0.5)
                {
                    downText.text = "";
                }
                else
                {
                    cursor = 0;
                }
            }
            if (isUpShow)
            {
                cursor += Time.deltaTime;
                if (cursor < 0.5)
                {
                    upText.text = "_";
                }
                else if (cursor < 1 && cursor > 0.5)
                {
                    upText.text = "";
                }
                else
                {
                    cursor = 0;
                }
            }
        }
    }
    private void ErrorUnitCompute()
    {
        // 跳过已做完 (改对后变空) 的列表, 回到还有错题的一项
        while (textIndex >= Utils.SelectedDataList[listIndex].errorRecordList.Count && Utils.SelectedDataList.Exists(d => d.errorRecordList.Count > 0))
        {
            // Wraps past the last list back to index 0.
            listIndex = (listIndex + 1) % Utils.SelectedDataList.Count;
            textIndex = 0;
        }
        // When every list is empty the loop above stops on an empty list, this block is skipped,
        // and the previous question's text and strResult remain.
        if (Utils.SelectedDataList[listIndex].errorRecordList.Count > 0)
        {
            string str = Utils.SelectedDataList[listIndex].errorRecordList[textIndex];
            string[] strs = str.Split('|');
            // Record layout example: "a|b|c|d" gives left "a", right "b", result "c" and flag "d".
            // Fields between the first and the last three are ignored.
            strTopicLeft = strs[0];
            strTopicRight = strs[strs.Length - 3];
            strResult = strs[strs.Length - 2];

            // A '—' after the first character marks a stacked fraction, so the number texts get
            // tighter line spacing.
            if (strTopicLeft.IndexOf('—') > 0)
            {
                leftNum.lineSpacing = 0.5f;
                rightNum.lineSpacing = 0.5f;
                resultNum.lineSpacing = 0.5f;
            }

            leftNum.text = strTopicLeft;
            rightNum.text = strTopicRight;

            Debug.Log("strList:" + str);
        }
    }

    public void ConfirmBtn()
    {
        string s;
        if (isFraction)
        {
            // s is the form compared with strResult and t the stacked form saved for display;
            // numerator "3" and denominator "4" give "3—4" and "3\n—\n4".
            s = upText.text + "—" + downText.text;
            string t = upText.text + "\n—\n" + downText.text;
            // isConfirmBtn stays false until NextWrongQuestion resets it, which blocks repeated
            // clicks during the 0.5 s delay. Both slots must hold digits, not empty or the cursor.
            if (upText.text.Trim('_') != "" && downText.text.Trim('_') != "" && isConfirmBtn)
            {
                ComputeNum(s, t);
                Invoke("NextQuestion", 0.5f);
                isConfirmBtn = false;
                isFraction = false;
            }
        }
        else {
            // resultNum mirrors inputNum through TheDataProcessing, so an empty display means
            // nothing was typed.
            s = resultNum.text;
            if (s != "" && isConfirmBtn)
            {
                ComputeNum(s);
                Invoke("NextQuestion", 0.5f);
                isConfirmBtn = false;
            }
        }
          
    }
    /*计算*/
    private void ComputeNum(string s1,string s2)
    {
        bool isTrue = false;
        isNextQuestion = true;
        rightOrWrongImage.SetActive(true);
        /*添加此题目与答案（用于全局题目界面）*/
        topicList.Add(strTopicLeft + "|" + s2 + "|" + strTopicRight + "|" + strResult + "|" + flag);
        if(strResult.IndexOf('?')>0) //填“？”题目
        {
            // Example: strResult "1—2?2—4" accepts "1—2" or "2—4". Only the parts before and after
            // the first '?' are checked, and a '?' at index 0 is not treated as a separator.
            isTrue = s1.Equals(strResult.Split('?')[0]) || s1.Equals(strResult.Split('?')[1]) ;
        }else{
            isTrue = s1.Equals(strResult);
        }
        if (isTrue) //答案正确  //输入框里的内容和result的值相比较
        {
            correctNum++;
            boolList.Add("1");
            if (Utils.isMusic)
            {
                aduioSource.clip = aduioRight;
                aduioSource.Play();
            }
            rightOrWrongImage.GetComponent<Image>().sprite = rightImage;
            // Remove works by value, so it drops the first equal string in the list, which may sit
            // before textIndex if duplicates exist.
            Utils.SelectedDataList[listIndex].errorRecordList.Remove(Utils.SelectedDataList[listIndex].errorRecordList[textIndex]);
            
        }
        else
        {
            wrongNum++;
            boolList.Add("0");
            if (Utils.isMusic)
            {
                aduioSource.clip = aduioWrong;
                aduioSource.Play();
            }
            rightOrWrongImage.GetComponent<Image>().sprite = wrongImage;
            // A wrong answer keeps the record for a later round and moves on to the next one.
            textIndex++;
        }
        // Past the end of this list, move to the next list; lists that are empty are stepped over
        // later by ErrorUnitCompute.
        if(textIndex >= Utils.SelectedDataList[listIndex].errorRecordList.Count)
        {
            listIndex++;
            textIndex = 0;
        }
        if(listIndex >= Utils.SelectedDataList.Count)
        {
            listIndex = 0;//基准值list
        }
        // The right or wrong image stays visible for 0.5 s before the next question loads.
        Invoke("NextWrongQuestion", 0.5f);
        isConfirmBtn = false;
    }

    /// <summary>
    /// Same flow as the fraction overload, but the typed string must equal strResult exactly and is
    /// saved as typed.
    /// </summary>
    private void ComputeNum(string str)
    {
        isNextQuestion = true;
        rightOrWrongImage.SetActive(true);
        /*添加此题目与答案（用于全局题目界面）*/
        topicList.Add(strTopicLeft + "|" + str + "|" + strTopicRight+"|"+strResult + "|" + flag);

        if (strResult.Equals(str)) //答案正确
        {
            correctNum++;
            boolList.Add("1");
            if (Utils.isMusic)
            {
                aduioSource.clip = aduioRight;
                aduioSource.Play();
            }
            rightOrWrongImage.GetComponent<Image>().sprite = rightImage;
            Utils.SelectedDataList[listIndex].errorRecordList.Remove(Utils.SelectedDataList[listIndex].errorRecordList[textIndex]);

        }
        else
        {
            wrongNum++;
            boolList.Add("0");
            if (Utils.isMusic)
            {
                aduioSource.clip = aduioWrong;
                aduioSource.Play();
            }
            rightOrWrongImage.GetComponent<Image>().sprite = wrongImage;
            textIndex++;
        }
        if (textIndex >= Utils.SelectedDataList[listIndex].errorRecordList.Count)
        {
            listIndex++;
            textIndex = 0;
        }
        if (listIndex >= Utils.SelectedDataList.Count)
        {
            listIndex = 0;//基准值list
        }
        Invoke("NextWrongQuestion", 0.5f);
        isConfirmBtn = false;
    }
    public void NextWrongQuestion()
    {
        // Re-enables confirm and skip, hides the mark and clears the input before the counter
        // advances.
        isConfirmBtn = true;
        rightOrWrongImage.SetActive(false);
        DeleteTextBtn();
        resultNum.text = "";

        remainNum++;
        remain.text = remainNum + "/" + topicNum;
        // Ends once topicNum questions have been shown, counting skipped ones, whether or not
        // records remain.
        if (remainNum > topicNum)
        {
            //移除错题的空集
            for (int i = 0; i < Utils.errorDataList.Count; i++)
            {
                if (Utils.errorDataList[i].errorRecordList.Count == 0)
                {
                    Utils.errorDataList.Remove(Utils.errorDataList[i]);
                    // Steps back so the element that slid into slot i after the removal is checked
                    // too.
                    i--;
                }
            }
            //跳转到结果界面
            isStartCompute = false;
            // Seconds are zero-padded, so 65 s gives "1:05".
            Utils.answerTimeText = minute + ":" + second.ToString("00");
            // Results go into Utils and the file before the overview panel is created and this
            // panel destroyed.
            MemoryWrongInterface();
            GoToOverView();
            CloseAndDestory();
        }
        else {
            ErrorUnitCompute();
            GetButtunInfo();
        }
    }

    //实现各按键输入
    public void InputText()//1
    {
        // Each numbered key passes its button caption, not a fixed digit, so btnArray must hold at
        // least 15 entries in key order.
        string s = btnArray[0].text;
        TheDataProcessing(s);
    }
    public void InputText_1()//2
    {
        string s = btnArray[1].text;
        TheDataProcessing(s);
    }
    public void InputText_2()//3
    {
        string s = btnArray[2].text;
        TheDataProcessing(s);
    }
    public void InputText_3()//4
    {
        string s = btnArray[3].text;
        TheDataProcessing(s);
    }
    public void InputText_4()//5
    {
        string s = btnArray[4].text;
        TheDataProcessing(s);
    }
    public void InputText_5()//6
    {
        string s = btnArray[5].text;
        TheDataProcessing(s);
    }
    public void InputText_6()//7
    {
        string s = btnArray[6].text;
        TheDataProcessing(s);
    }
    public void InputText_7()//8
    {
        string s = btnArray[7].text;
        TheDataProcessing(s);
    }
    public void InputText_8()//9
    {
        string s = btnArray[8].text;
        TheDataProcessing(s);
    }
    public void InputText_9()//0
    {
        string s = btnArray[9].text;
        TheDataProcessing(s);
    }
    public void InputText_10()//横线
    {
        // Passes the caption of btnArray[10] through the same input path as the digit keys.
        string s = btnArray[10].text;
        TheDataProcessing(s);
    }
    public void InputText_11(){}
    //分数按钮
    void GetButtunInfo()
    {
        // A '—' after the first character of the expected answer switches to fraction entry and
        // resets both slots to the numerator-first state.
        if (strResult.IndexOf('—') > 0)
        {
            isFraction = true;
            fraction.SetActive(true);
            upBtn = fraction.transform.Find("up").GetComponent<Button>();
            upText = fraction.transform.Find("up").GetComponent<Text>();
            downBtn = fraction.transform.Find("down").GetComponent<Button>();
            downText = fraction.transform.Find("down").GetComponent<Text>();
            upText.text = "";
            downText.text = "";
            resultNum.text = "";
            inputUp = "";
            inputDown = "";
            isUpInput = true;
            isUpEnter = true;
            isUpShow = true;
            isDownEnter = false;

            // Tapping a slot clears it and routes later keys there, with no length limit.
            upBtn.onClick.AddListener(() =>
            {
                isUpInput = false;
                isUpEnter = true;
                isUpShow = true;
                isDownShow = false;
                isDownEnter = false;
                upText.text = "";
                inputUp = "";
            });
            downBtn.onClick.AddListener(() =>
            {
                isUpInput = false;
                isDownShow = true;
                isDownEnter = true;
                isUpShow = false;
                isUpEnter = false;
                downText.text = "";
                inputDown = "";
            });
        }
        else{
            isFraction = false;
            fraction.SetActive(false);
        }
         
    }
    
    //渲染输入的数字
    void TheDataProcessing(string s) {
        if (isFraction)
        { //判断输入的是分数吗
            // In the fresh state keys 3 then 4 give numerator "3" and denominator "4". From the
            // second key on every key is added to the denominator, while inputUp keeps growing
            // unused.
            if (isUpInput)
            {
                inputUp += s;
                if (inputUp.Length < 2)
                {
                    isUpShow = false;
                    upText.text = inputUp;
                    inputNum.text = inputUp;
                    isDownShow = true;//显示光标
                }
                else
                {
                    isDownShow = false;
                    inputDown += s;
                    inputNum.text = inputDown;
                    downText.text = inputDown;
                }
                return;
            }
            // After a slot tap only one of isUpEnter and isDownEnter is set, so each key goes to a
            // single slot.
            if (isUpEnter)
            {
                isUpShow = false;
                inputUp += s;
                upText.text = inputUp;
                inputNum.text = inputUp;
            }
            if (isDownEnter)
            {
                isDownShow = false;
                inputDown += s;
                downText.text = inputDown;
                inputNum.text = inputDown;
                return;
            }
        }
        else
        {
            // Plain answers are capped at 8 characters; further keys are ignored.
            string str = inputNum.text + s;
            if (str.Length < 9)
            {
                inputNum.text = str;
                resultNum.text = str;
            }
        }
    }

    //99范围的点击事件
    public void InputText_12()//按钮13  0
    {
        string s = btnArray[12].text;
        // These three keys allow at most two characters in total.
        TheDataProcessing_1(s);

    }
    public void InputText_13()//按钮14  1
    {
        string s = btnArray[13].text;
        TheDataProcessing_1(s);
    }
    public void InputText_14()//按钮15  2
    {
        string s = btnArray[14].text;
        TheDataProcessing_1(s);
    }
    void TheDataProcessing_1(string s)
    {
        string str = inputNum.text + s;
        if (str.Length <= 2) //输入框里最多只能输入2位数    
        {
            inputNum.text = str;
            resultNum.text = str;
        }
    }
    public void SkipQuestion()
    {
        // Skipping adds no entry to topicList or boolList; the record stays and the next one is
        // shown. Ignored during the 0.5 s delay after a confirm.
        if (!isConfirmBtn) return;
        isNextQuestion = true;
        // May run past the end of the list; ErrorUnitCompute then moves on to the next list. No
        // result is recorded, but the counter still advances.
        textIndex++;
        NextWrongQuestion();
    }
    //清除文本框的内容
    public void DeleteTextBtn()
    {
        // For fractions, restores the numerator-first state that GetButtunInfo sets up.
        if (isFraction)
        {
            inputNum.text = "";
            upText.text = "";
            downText.text = "";
            resultNum.text = "";
            inputUp = "";
            inputDown = "";
            isUpInput = true;
            isUpEnter = true;
            isUpShow = true;
            isDownEnter = false;
            isDownShow = false;
        }
        else {
            inputNum.text = "";
            resultNum.text = "";
        }
    }

    //跳转统计界面
    public void GoToOverView()
    {
        GameObject overPanel = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/overPanel"));
        // Passing false keeps the prefab's local values, so it is then placed at the canvas centre
        // at unit scale.
        overPanel.transform.SetParent(GameObject.Find("Canvas").transform, false);
        overPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        overPanel.transform.localScale = new Vector3(1, 1, 1);
    }

    //关闭计算界面
    public void CloseAndDestory()
    {
        // Closing by name destroys the object named "computePanel", not only this component.
        Utils.isError = false;
        Destroy(GameObject.Find("computePanel"));
    }

    public void OpenTipsPanel()
    {
        // Pauses the timer while the exit prompt is open.
        exitPanel.SetActive(true);
        isStartCompute = false;
    }

    public void CloseTipsPanel()
    {
        exitPanel.SetActive(false);
        isStartCompute = true;
    }
    public void ExitErrorPanel()
    {
        exitPanel.SetActive(false);
        isStartCompute = true;
        // Leaving here skips MemoryWrongInterface, so neither the Utils results nor the error file
        // are updated.
        CloseAndDestory();
    }
    private void MemoryWrongInterface()
    {
        // Passes the session tallies and answer lists to Utils under the title shown in the
        // overview.
        Utils.rightNum = correctNum;
        Utils.wrongNum = wrongNum;
        Utils.topicList = topicList;
        Utils.topicTitle = "错题集修正";
        Utils.topicNum = topicNum;
        Utils.boolList = boolList;
        Utils.answerTimeText = minute + ":" + second.ToString("00");

        MemoryWrongInterfaceForApp(appErrorPath);//记录错题集，将错题集清空
    }

    private void MemoryWrongInterfaceForApp(string path)
    {//记录是对的还是错的
        // The file is written from Utils.errorDataList, which has been cleared of empty entries
        // before this runs.
        string json = JsonUtility.ToJson(new ErrorDataList() { ErrorJson = Utils.errorDataList }); //文本转Json
        // Overwrites the whole file with the current list as UTF-8.
        File.WriteAllText(path, json, Encoding.UTF8); //数据写入文本文档
    }
}
