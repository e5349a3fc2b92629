/*
 * Replays stored wrong answers from Utils.SelectedDataList for topicNum turns. listIndex selects
 * the ErrorData and textIndex the record in its errorRecordList. ErrorUnitCompute parses the
 * record at that position into left part, right part and expected result. ConfirmBtn removes the
 * record when the answer is correct or steps past it when wrong, and 0.5 s later NextWrongQuestion
 * loads the next one. When the turns run out, it drops emptied entries from Utils.errorDataList,
 * copies results into Utils, rewrites the error file, opens the result panel and destroys
 * computePanel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;
using System.Text;

public class ErrorCompute_5 : MonoBehaviour
{
    /// <summary>
    /// 剩余的题目数量
    /// </summary>
    private Text remain;

    /// <summary>
    /// 1-based turn counter; the round ends once it passes topicNum.
    /// </summary>
    int remainNum = 1;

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
    /// 单位换算总数
    /// </summary>
    int topicNum;

    /// <summary>
    /// 错误单位换算List的下标
    /// </summary>
    int listIndex;

    /// <summary>
    /// 错误单位换算List里面item下标
    /// </summary>
    int textIndex;

    /// <summary>
    /// 数字的下标
    /// </summary>
    int numIndex;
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

    string appPath;
    string appErrorPath;

    /// <summary>
    /// 左边的数据
    /// </summary>
    private string leftQues;

    /// <summary>
    /// 右边的数据
    /// </summary>
    private string rightQues;

    /// <summary>
    /// 正确的结果
    /// </summary>
    private string resultData;

    float spendTime;

    float totalTime;

    int minute;
    int second;

    private Sprite rightImage;
    private Sprite wrongImage;

    private AudioSource aduioSource;
    private AudioClip aduioRight;
    private AudioClip aduioWrong;

    int correctNum;
    int wrongNum;
    // Use this for initialization
    void Start()
    {
        remain = GameObject.Find("remainNum").GetComponent<Text>();
        questionText = GameObject.Find("num_1").GetComponent<Text>();
        inputNum = GameObject.Find("inputNum").GetComponent<Text>();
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
        // This screen writes only the error file, so no practice path is built.
        appErrorPath = Application.persistentDataPath + "/Error_" + Utils.classIndex + ".json";
        isStartCompute = true;
        // Loads the first question once the UI and topicNum are ready; listIndex and textIndex
        // start at 0.
        ErrorUnitCompute();
    }
    // Update is called once per frame
    void Update()
    {
        if (isStartCompute)
        {
            // Example: 61.7 s gives minute 1 and second 1, shown as 1:01.
            spendTime += Time.deltaTime;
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
    /// 错误的单位换算答题
    /// </summary>
    private void ErrorUnitCompute()
    {
        // 跳过已做完 (改对后变空) 的列表, 回到还有错题的一项
        while (textIndex >= Utils.SelectedDataList[listIndex].errorRecordList.Count && Utils.SelectedDataList.Exists(d => d.errorRecordList.Count > 0))
        {
            // Wraps around past the last ErrorData. If every list is empty, the Exists test stops
            // the loop and the check below leaves the previous question on screen.
            listIndex = (listIndex + 1) % Utils.SelectedDataList.Count;
            textIndex = 0;
        }
        if (Utils.SelectedDataList[listIndex].errorRecordList.Count > 0)
        {
            // Records are left|answer|right|result, so A|7|B|12 gives left A, right B and expected
            // 12. A skipped practice record, A||B|12, parses the same way, and the old wrong
            // answer is not reused.
            string[] data = Utils.SelectedDataList[listIndex].errorRecordList[textIndex].Split('|');
            leftQues = data[0];
            rightQues = data[2];
            // Three spaces mark the answer gap before anything is typed.
            questionText.text = leftQues + "   " + rightQues;
            resultData = data[data.Length - 1];
            Debug.Log("resultData:" + resultData);
        }
    }

    /// <summary>
    /// 确认后对比对错
    /// </summary>
    public void ConfirmBtn()
    {
        string s = inputNum.text;
        // Empty input is ignored, and isConfirmBtn blocks further taps until NextWrongQuestion
        // runs.
        if (s != "" && isConfirmBtn)
        {
            isNextQuestion = true;
            rightOrWrongImage.SetActive(true);
            topicList.Add(leftQues + "|" + s + "|" + rightQues + "|" + resultData);
            if (resultData.Equals(s))
            {
                correctNum++;
                boolList.Add("1");
                if (Utils.isMusic)
                {
                    aduioSource.clip = aduioRight;
                    aduioSource.Play();
                }
                rightOrWrongImage.GetComponent<Image>().sprite = rightImage;
                // The correct record is removed from its list, so textIndex already points at the
                // following record and is not increased.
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
                // A wrong record stays in its list and textIndex moves past it.
                textIndex++;
            }
            // Example with two lists of 1 and 2 records at (0,0): a correct answer empties list 0,
            // and 0 >= 0 moves to list 1, record 0. A wrong answer there gives record 1; another
            // wrong one gives 2 >= 2, moving to list 2, which wraps to 0. ErrorUnitCompute then
            // skips the empty list 0.
            if (textIndex >= Utils.SelectedDataList[listIndex].errorRecordList.Count)
            {
                listIndex++;
                textIndex = 0;
            }
            if (listIndex >= Utils.SelectedDataList.Count)
            {
                listIndex = 0;
            }
            Invoke("NextWrongQuestion", 0.5f);
            isConfirmBtn = false;
        }
    }

    /// <summary>
    /// 进入下一题
    /// </summary>
    public void NextWrongQuestion()
    {
        isConfirmBtn = true;
        rightOrWrongImage.SetActive(false);
        DeleteTextBtn();
        remainNum++;
        remain.text = remainNum + "/" + topicNum;
        // Every confirm and every skip uses one turn, whether or not records remain.
        if (remainNum > topicNum)
        {
            for (int i = 0; i < Utils.errorDataList.Count; i++)
            {
                if (Utils.errorDataList[i].errorRecordList.Count == 0)
                {
                    // i-- re-checks the same index, because Remove shifts the following entries
                    // down.
                    Utils.errorDataList.Remove(Utils.errorDataList[i]);
                    i--;
                }
            }
            isStartCompute = false;
            Utils.answerTimeText = minute + ":" + second.ToString("00");
            // Sets the Utils results and saves the file before the result panel is created and
            // computePanel is destroyed.
            MemoryWrongInterface();
            GoToOverView();
            CloseAndDestory();
        }
        else
        {
            // Loads whatever record listIndex and textIndex now point to.
            ErrorUnitCompute();
        }
    }

    /// <summary>
    /// 点击按钮上状态的数据
    /// </summary>
    public void InputText()
    {
        // Each InputText variant forwards one keypad label from btnArray (index 0 to 13) to
        // TheDataProcessing.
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
        // Caps the input at 9 characters; the answer is drawn between left and right with no extra
        // spacing.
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
        // 确定后的0.5秒内不能跳过; 跳过时留下此题, 转到下一题
        if (!isConfirmBtn) return;
        isNextQuestion = true;
        // The skipped record stays in its list, and nothing is added to topicList or boolList.
        // Moving textIndex past the end of a list is handled by the while loop in
        // ErrorUnitCompute, which wraps to the next list.
        textIndex++;
        NextWrongQuestion();
    }

    /// <summary>
    /// 删除输入框里面的数据，并且还原对应的算式
    /// </summary>
    public void DeleteTextBtn()
    {
        inputNum.text = "";
        questionText.text = leftQues + "   " + rightQues;
    }

    /// <summary>
    /// 进入结果界面
    /// </summary>
    public void GoToOverView()
    {
        GameObject overPanel = Instantiate(Resources.Load<GameObject>("Prefabs/overPanel"));
        // Placed under Canvas keeping its local layout, then centred at unit scale.
        overPanel.transform.SetParent(GameObject.Find("Canvas").transform, false);
        overPanel.transform.localPosition = new Vector3(0, 0, 0);
        overPanel.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// 关闭并销毁计算面板
    /// </summary>
    public void CloseAndDestory()
    {
        // Clears Utils.isError whenever this screen closes, whether the round finished or was
        // exited.
        Utils.isError = false;
        Destroy(GameObject.Find("computePanel"));
    }

    /// <summary>
    /// 打开提示面板
    /// </summary>
    public void OpenTipsPanel()
    {
        exitPanel.SetActive(true);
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
        // Exits without saving; records already removed by correct answers stay removed from the
        // in-memory lists.
        CloseAndDestory();
    }

    /// <summary>
    /// 记忆错题集题目
    /// </summary>
    private void MemoryWrongInterface()
    {
        Utils.rightNum = correctNum;
        Utils.wrongNum = wrongNum;
        Utils.topicList = topicList;
        // Replaces the shared topic title with a fixed label.
        Utils.topicTitle = "错题集修正";
        Utils.topicNum = topicNum;
        Utils.boolList = boolList;
        Utils.answerTimeText = minute + ":" + second.ToString("00");
        // Writes all of Utils.errorDataList, after NextWrongQuestion has dropped emptied entries.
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
        // Wrapped in ErrorDataList because JsonUtility cannot serialize a list at top level; the
        // file is overwritten each time.
        string _json = JsonUtility.ToJson(errorDataList);
        File.WriteAllText(path, _json, Encoding.UTF8);
    }
}
