/*
 * Replays saved wrong answers as a quiz, with a cursor (listIndex, textIndex) walking the record
 * lists in Utils.SelectedDataList. Each record is a '|'-separated string whose first,
 * third-from-last and second-from-last fields give the two shown operands and the expected answer.
 * The button handlers build the answer in inputNum. ConfirmBtn grades it, removes a correctly
 * answered record from its list, and schedules NextWrongQuestion half a second later, which either
 * loads the next record or ends the session. At the end, emptied entries are dropped from
 * Utils.errorDataList, results go to Utils for the overview panel, and the list is written to a
 * JSON file.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.IO;

public class ErrorCompute : MonoBehaviour
{
    private Text remain;                                        //剩余题目数量
    /// <summary>
    /// 1-based number of the question currently on screen; NextWrongQuestion ends the session once
    /// it passes topicNum.
    /// </summary>
    private int remainNum = 1;                                  //已完成题目数量
    /// <summary>
    /// Gates the timer in Update; cleared while the exit prompt is open and when the session ends.
    /// </summary>
    private bool isStartCompute = false;
    private Text leftNum;                                       //加数
    private Text resultNum;                                     //和
    private Text rightNum;                                      //被加数
    private Text inputNum;                                      //输入框
    private Text time;                                          //计时

    private string strTopicLeft;
    private string strTopicRight;
    private string strResult;


    public GameObject rightOrWrongImage;                        //答案判断
    public GameObject exitPanel;                                //提示提前结束面板
    public GameObject computeBg;                                //题目背景
    public Text[] btnArray;                                     //数字按钮
    private int topicNum;

    /// <summary>
    /// True while an answer may be confirmed or skipped; false during the 0.5 s between ConfirmBtn
    /// and NextWrongQuestion, so one question cannot be graded twice.
    /// </summary>
    private bool isConfirmBtn = true;
    private bool isNextQuestion = false;
    /// <summary>
    /// Together with textIndex this forms the cursor into Utils.SelectedDataList; ErrorUnitCompute
    /// moves it past lists that are empty or fully walked.
    /// </summary>
    private int listIndex;                                      //错题集列表索引
    private int textIndex;                                      //错题集每个章节题目索引

    /// <summary>
    /// Parallel lists for the overview: each graded answer adds one record to topicList and "1" or
    /// "0" to boolList at the same position.
    /// </summary>
    private List<string> topicList = new List<string>();
    private List<string> boolList = new List<string>();
    private string topicName = "";

    //要保存的数据
    private string appPath;
    private string appErrorPath;
    private float spendTime = 0;                            //计时器
    private float totalTime;
    private int minute;
    private int second;
    /// <summary>
    /// Taken from the last field of the first selected record and appended unchanged to every
    /// record this screen adds to topicList.
    /// </summary>
    private string flag = "0";

    private int numIndex;

    private Sprite rightImage;
    private Sprite wrongImage;
    private AudioSource aduioSource;
    private AudioClip aduioRight;
    private AudioClip aduioWrong;
    private int correctNum;                                     //正确题目数量
    private int wrongNum;                                       //错误题目数量

    void Start () {
        // Expects the first selected list to hold at least one record; its last '|' field becomes
        // the flag for the whole session.
        string[] strArray = Utils.SelectedDataList[0].errorRecordList[0].Split('|');
        flag = strArray[strArray.Length - 1];

        // For flag "2" the question background is moved to local position (0, 0).
        if (flag.Equals("2"))
        {
            computeBg.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
        }

        remain = GameObject.Find("remainNum").GetComponent<Text>();
        leftNum = GameObject.Find("num_1").GetComponent<Text>();
        resultNum = GameObject.Find("num_3").GetComponent<Text>();
        rightNum = GameObject.Find("num_5").GetComponent<Text>();
        inputNum = GameObject.Find("inputNum").GetComponent<Text>();
        time = GameObject.Find("time").GetComponent<Text>();

        rightImage = Resources.Load<Sprite>("Textures/right");
        wrongImage = Resources.Load<Sprite>("Textures/wrong");
        aduioSource = this.gameObject.GetComponent<AudioSource>();
        aduioRight = Resources.Load<AudioClip>("Aduio/select");
        aduioWrong = Resources.Load<AudioClip>("Aduio/beep");

        // The question count comes from Utils, not from the number of stored records, so when it
        // exceeds the records left, the cursor wraps and records come up again.
        topicNum = Utils.topicNum;
        remain.text = remainNum + "/" + topicNum;
        inputNum.text = "";

        isNextQuestion = false;

        // One error file per Utils.classIndex; NumCompute writes to the same path.
        appErrorPath = Application.persistentDataPath + "/Error_" + Utils.classIndex + ".json";

        isStartCompute = true;

        ErrorComing();
    }

    void Update()
    {
        if (isStartCompute)
        {
            // The cast applies to spendTime before dividing, so both steps are integer operations:
            // 75.4 s gives minute 1 and second 15, shown as "1:15", while 65 s goes through the
            // else branch as "1:05".
            spendTime += Time.deltaTime;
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
     * 进入错误题目
     * */
    private void ErrorComing()
    {
        ErrorUnitCompute();
    }


    /**
     * 错题整理
     * */ 
    private void ErrorUnitCompute()
    {
        
        // 跳过已做完 (改对后变空) 的列表, 回到还有错题的一项
        while (textIndex >= Utils.SelectedDataList[listIndex].errorRecordList.Count && Utils.SelectedDataList.Exists(d => d.errorRecordList.Count > 0))
        {
            // Example: record counts [0, 2] with listIndex 0 and textIndex 0; 0 >= 0 and list 1 is
            // non-empty, so listIndex becomes 1, then 0 >= 2 fails and record 0 of list 1 is
            // shown. The Exists check stops the loop once every list is empty.
            listIndex = (listIndex + 1) % Utils.SelectedDataList.Count;
            textIndex = 0;
        }
        // If every list is empty the previous question stays on screen unchanged.
        if(Utils.SelectedDataList[listIndex].errorRecordList.Count > 0)
        {
            //从保存的列表中读取要做的题目
            string strList = Utils.SelectedDataList[listIndex].errorRecordList[textIndex];
            // Fields are read from both ends: for a five-field record "a|b|c|d|0", index 0 is "a",
            // Length-3 is "c" and Length-2 is "d"; the answer stored earlier in index 1 is not
            // shown.
            string[] topicSplit = strList.Split('|');
            
            strTopicLeft = topicSplit[0];

            strTopicRight = topicSplit[topicSplit.Length - 3];
            // Kept as a string; ConfirmBtn compares it to the typed text exactly, so "08" does not
            // match "8".
            strResult = topicSplit[topicSplit.Length - 2];


            leftNum.text = strTopicLeft;
            rightNum.text = strTopicRight;

            Debug.Log("strList:" + strList);
        }
    }


    /**
     * 按下确定按钮
     * */
    public void ConfirmBtn()
    {
        string str = inputNum.text;
        // Empty input is ignored, as is any press while the previous answer's 0.5 s delay runs.
        if(str != "" && isConfirmBtn)
        {
            
            isNextQuestion = true;
            rightOrWrongImage.SetActive(true);

            // The typed answer takes the middle field, giving the same layout NumCompute writes.
            topicList.Add(strTopicLeft + "|" + str + "|" + strTopicRight + "|" + strResult + "|" + flag);

            //判断答案是否正确，删除已经做过的题目
            if ( strResult.Equals(str))
            {
                correctNum++;
                boolList.Add("1");
                if(Utils.isMusic)
                {
                    aduioSource.clip = aduioRight;
                    aduioSource.Play();
                }
                rightOrWrongImage.GetComponent<Image>().sprite = rightImage;
                // Removing the answered record shifts the later ones down, so textIndex already
                // points at the next record and is not increased here.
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
                // A wrong answer keeps the record in its list and steps past it.
                textIndex++;
            }

            //当前章节题目是否做完
            if(textIndex >= Utils.SelectedDataList[listIndex].errorRecordList.Count)
            {
                    // This moves only one list ahead; if that list is also empty, the loop in
                    // ErrorUnitCompute skips onward.
                    listIndex++;
                    textIndex = 0;
            }
            if(listIndex >= Utils.SelectedDataList.Count)
            {
                listIndex = 0;
            }

            // The delay lets the right/wrong image and sound show before the next question
            // replaces them.
            Invoke("NextWrongQuestion", 0.5f);
            isConfirmBtn = false;
        }
        
    }


    /**
     * 下一题错题整理
     * */ 
    public void NextWrongQuestion()
    {
        isConfirmBtn = true;

        rightOrWrongImage.SetActive(false);
        DeleteTextBtn();
        resultNum.text = "";
        // With topicNum 3, the third answer raises remainNum to 4, and 4 > 3 ends the session.
        remainNum++;
        remain.text = remainNum + "/" + topicNum;


        if(remainNum > topicNum)
        {
            for (int i = 0; i < Utils.errorDataList.Count; i++)
            {
                if (Utils.errorDataList[i].errorRecordList.Count == 0)
                {
                    Utils.errorDataList.Remove(Utils.errorDataList[i]);
                    // Stepping i back after a removal keeps the next entry, which slides into slot
                    // i, from being skipped.
                    i--;
                }
            }

            isStartCompute = false;
            // "00" pads the seconds, so 65 s gives "1:05", matching Update's display.
            Utils.answerTimeText = minute + ":" + second.ToString("00");
            // Results are stored and written before the overview panel is created and this panel
            // is destroyed.
            MemoryWrongInterface();
            GoToOverView();
            CloseAndDestory();
        }
        else
        {
            ErrorUnitCompute();
        }

    }



    /**
     * 答案输入框处理
     * */
    public void InputText()
    {
        // Entries 0–9 of btnArray go through TheDataProcessing; entries 10–12 go through
        // TheDataProcessing_fuhao.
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
        TheDataProcessing_fuhao(num);
    }
    public void InputText_11()
    {
        string num = btnArray[11].text;
        TheDataProcessing_fuhao(num);
    }
    public void InputText_12()
    {
        string num = btnArray[12].text;
        TheDataProcessing_fuhao(num);
    }

    private void TheDataProcessing(string s)
    {
        // Text is appended only while the result stays under 5 characters: "123" plus "4" gives
        // "1234", but a further press is dropped. resultNum mirrors the input so the answer shows
        // in the equation.
        string str = inputNum.text + s;
        int length = str.Length;
        if (length < 5)
        {
            inputNum.text = str;
            resultNum.text = inputNum.text;
        }
    }
    private void TheDataProcessing_fuhao(string s)
    {
        string str = inputNum.text + s;
        int length = str.Length;
        // Accepts a character only when it would be the whole input, that is, when the field is
        // empty and s is one character; once anything is typed, these three buttons do nothing
        // until the field is cleared.
        if (length < 2)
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
        // Skipping advances the counter and moves to the next record without recording the
        // question or changing any list. Ignored during the 0.5 s delay after a confirm.
        if (!isConfirmBtn) return;
        isNextQuestion = true;
        // textIndex may now pass the end of its list; NextWrongQuestion then either ends the
        // session or calls ErrorUnitCompute, whose loop moves the cursor to a list with records.
        textIndex++;
        NextWrongQuestion();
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
    * 结束进入结算界面
    * */
    public void GoToOverView()
    {
        GameObject overPanel = Instantiate(Resources.Load<GameObject>("Prefabs/overPanel"));
        // Passing false keeps the prefab's local layout rather than its world position; position
        // and scale are then reset so it sits centred under the Canvas.
        overPanel.transform.SetParent(GameObject.Find("Canvas").transform, false);
        overPanel.transform.localPosition = new Vector3(0, 0, 0);
        overPanel.transform.localScale = new Vector3(1, 1, 1);
    }

    /**
     * 删除当前页面
     * */
    public void CloseAndDestory()
    {
        // Cleared so the next ShowPanel_3 start opens the practice panel; the panel is found and
        // destroyed by its name.
        Utils.isError = false;
        Destroy(GameObject.Find("computePanel"));
    }

    /**
     * 打开提示面板
     * */
    public void OpenTipsPanel()
    {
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
        // Leaves without storing results or writing the file, although records answered correctly
        // are already gone from the in-memory lists.
        CloseAndDestory();
    }



    /**
     * 错题整理界面信息储存
     * */
    private void MemoryWrongInterface()
    {
        // Utils.topicList and Utils.boolList then refer to the same List objects this screen
        // filled.
        Utils.rightNum = correctNum;
        Utils.wrongNum = wrongNum;
        Utils.topicList = topicList;
        Utils.topicTitle = "错题集修正";
        Utils.topicNum = topicNum;
        Utils.boolList = boolList;
        Utils.answerTimeText = minute + ":" + second.ToString("00");
        MemoryWrongInterfaceForApp(appErrorPath);
    }

    private void MemoryWrongInterfaceForApp(string path)
    {
        ErrorDataList obj = new ErrorDataList();
        obj.ErrorJson = Utils.errorDataList;
        string json = JsonUtility.ToJson(obj);

        // Overwrites the whole file with all of Utils.errorDataList in UTF-8.
        File.WriteAllText(path, json, Encoding.UTF8);

    }
}
