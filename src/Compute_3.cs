/*
 * Runs a timed practice session of generated questions. Start builds the first question from
 * QuestionMethod_3 and at once generates the next one as a preview shown below it. Keypad buttons
 * feed characters into a plain answer field, or into a numerator/denominator pair when the
 * expected answer contains '—'. ConfirmBtn or SkipQuestion records the outcome in parallel lists,
 * then NextQuestion makes the preview the current question and generates a new preview. After the
 * last question, the totals, the per-question records and any wrong answers are copied into Utils
 * and written as JSON under the persistent data path, and the panel is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Text;

public class Compute_3 : MonoBehaviour
{
    /// <summary>
    /// One-based number of the question on screen. It is shown as "remainNum/topicNum", and once it
    /// exceeds topicNum the session ends.
    /// </summary>
    int remainNum = 1;
    Text remain;
    /// <summary>
    /// Each answered or skipped question appends one record here and one "1" or "0" to boolList, so
    /// the two lists stay index-aligned. Records have five '|'-separated fields: left text, given
    /// answer, right text, expected result and layout flag.
    /// </summary>
    List<string> topicList = new List<string>();
    List<string> boolList = new List<string>();
    /// <summary>
    /// Receives a copy of each wrong or skipped record; the error file is written only when this
    /// list is non-empty at the end.
    /// </summary>
    List<string> _errorList = new List<string>();
    /// <summary>
    /// Cleared on confirm and set again in NextQuestion, so no second confirm or skip lands during
    /// the half-second feedback delay.
    /// </summary>
    bool isConfirmBtn = true;
    /// <summary>
    /// Gates the timer in Update. Start sets it last; it is cleared while the exit panel is open
    /// and when the session ends.
    /// </summary>
    bool isStartCompute;

    Text leftNum;
    Text rightNum;
    Text leftNumTips;
    Text rightNumTips;
    Text resultNum, inputNum;
    Text time;
    Text titleTipsText;
    GameObject tipsParent;
    GameObject titleParent;
    public GameObject rightOrWrongImage;
    public GameObject exitPanel;
    public GameObject fraction;
    public Text[] btnArray;
    /// <summary>
    /// The Tips values hold the preview question generated ahead of time. flag is the layout suffix
    /// taken from the question's left data.
    /// </summary>
    string leftQues, rightQues, topicName, leftTipsQues, rightTipsQues, tipsName, tipsData, resultData, flag = "0";
    
    /// <summary>
    /// Set whenever an outcome is recorded. NextQuestion does nothing unless it is set, and then
    /// clears it.
    /// </summary>
    bool isNextQuestion;
    int topicNum;

    //time
    float spendTime = 0;
    float totalTime = 0;
    int minute, second;

    /// <summary>
    /// Practice and error files are kept per classIndex, and each save rewrites the whole file from
    /// the matching Utils list.
    /// </summary>
    string appPath, appErrorPath;
    //image and audio
    Sprite rightImage, wrongImage;
    AudioSource aduioSource;
    AudioClip aduioRight, aduioWrong;

    /// <summary>
    /// A single generator is used for every question; its leftData, rihgtData, resultData and
    /// topicName are read right after each generation call.
    /// </summary>
    QuestionMethod_3 question;

    //other
    Button upBtn, downBtn;
    Text upText, downText; 
    /// <summary>
    /// isUpInput selects the automatic flow, in which the first digit goes to the numerator and the
    /// rest to the denominator. The Enter flags pick which slot takes digits after a slot has been
    /// tapped, and the Show flags make that slot blink.
    /// </summary>
    bool isUpInput, isUpShow=false, isDownShow=false, isUpEnter=false, isDownEnter =false;
    bool isFraction = false;
    string inputUp = "", inputDown = "";
    /// <summary>
    /// Blink timer shared by the numerator and denominator cursors; Update advances it for each
    /// slot whose Show flag is set.
    /// </summary>
    float cursor = 0f;

    /// <summary>
    /// Filled from boolList only when the session ends.
    /// </summary>
    int correctNum = 0, wrongNum = 0;
    void Start()
    {
        remain = GameObject.Find("remainNum").GetComponent<Text>();
        titleParent = GameObject.Find("titleObj");
        time = GameObject.Find("time").GetComponent<Text>();
        leftNum = GameObject.Find("num_1").GetComponent<Text>();
        resultNum = GameObject.Find("num_3").GetComponent<Text>();
        rightNum = GameObject.Find("num_5").GetComponent<Text>();
        inputNum = GameObject.Find("inputNum").GetComponent<Text>();
        tipsParent = GameObject.Find("tipsObj");
        leftNumTips = GameObject.Find("tips_left").GetComponent<Text>();
        rightNumTips = GameObject.Find("tips_right").GetComponent<Text>();
        titleTipsText = GameObject.Find("titleTips").GetComponent<Text>();

        rightImage = Resources.Load<Sprite>("Textures/right");
        wrongImage = Resources.Load<Sprite>("Textures/wrong");
        aduioSource = this.gameObject.GetComponent<AudioSource>();
        aduioRight = Resources.Load<AudioClip>("Aduio/select");
        aduioWrong = Resources.Load<AudioClip>("Aduio/beep");

        question = new QuestionMethod_3();
        // Generates the first question. leftData carries the question text and a layout flag
        // joined by '_', so it must contain a '_' or the split below throws.
        question.CallTheCorrespondingMethod(Utils.topicTitleIndex);
        leftQues = question.leftData;

        flag = leftQues.Split('_')[1];
        leftQues = leftQues.Split('_')[0];
        rightQues = question.rihgtData;
        resultData = question.resultData;

        // Flag "1" uses narrower operand boxes and shifts the title and preview rows right by ten
        // units per character of the left text; for example, 12 characters gives an x of 120. Any
        // other flag uses fixed, wider positions.
        if (flag.Equals("1"))
        {
            titleParent.GetComponent<RectTransform>().localPosition = new Vector3(leftQues.Length * 10, 0, 0);
            GameObject.Find("num_1").GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 80f);
            GameObject.Find("num_1").GetComponent<RectTransform>().localPosition = new Vector3(-220, 0, 0);

            GameObject.Find("num_5").GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 80f);
            GameObject.Find("num_5").GetComponent<RectTransform>().localPosition = new Vector3(180, 0, 0);
            tipsParent.GetComponent<RectTransform>().localPosition = new Vector3(leftQues.Length * 10, -150, 0);
        }
        else
        {
            titleParent.GetComponent<RectTransform>().localPosition = new Vector3(180, 0, 0);
            GameObject.Find("num_1").GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 80f);
            GameObject.Find("num_1").GetComponent<RectTransform>().localPosition = new Vector3(-286, 0, 0);

            GameObject.Find("num_5").GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 80f);
            GameObject.Find("num_5").GetComponent<RectTransform>().localPosition = new Vector3(280, 0, 0);
            tipsParent.GetComponent<RectTransform>().localPosition = new Vector3(100, -150, 0);
        }

        topicNum = Utils.topicNum;
        remain.text = remainNum + "/" + topicNum;
        inputNum.text = "";
        isNextQuestion = false;
        leftNum.text = leftQues;
        rightNum.text = rightQues;
        topicName = question.topicName;

        titleTipsText.text = Utils.topicTitle + ":" + question.topicName;
        // A '—' after the first character marks a stacked fraction operand, so all operand and
        // preview texts get tighter line spacing.
        if(leftQues.IndexOf('—') > 0)
        {
            leftNum.lineSpacing = 0.5f;
            rightNum.lineSpacing = 0.5f;
            resultNum.lineSpacing = 0.5f;
            leftNumTips.lineSpacing = 0.5f;
            rightNumTips.lineSpacing = 0.5f; 
        }

        // Needs resultData assigned above to choose between fraction and plain input.
        GetButtunInfo();
        // Generates the second question as the preview; index 0 hides the preview when the session
        // has only one question.
        ShowQuestion(0);
        ClearSomeTemporaryData();

        appPath = Application.persistentDataPath + "/" + "Practice_" + Utils.classIndex + ".json";
        appErrorPath = Application.persistentDataPath + "/" + "Error_" + Utils.classIndex + ".json";
        isStartCompute = true;
    }

    /// <summary>
    /// Empties both record lists together, relying on topicList and boolList always growing in
    /// step.
    /// </summary>
    void ClearSomeTemporaryData()
    {
        if (topicList.Count > 0)
        {
            topicList.Clear();
            boolList.Clear();
        }
    }

    /// <summary>
    /// Always advances the generator, even when the preview ends up hidden, because NextQuestion
    /// later reads the stored preview values and question.leftData to set up the next current
    /// question. The preview row is hidden once index exceeds topicNum - 2. With 10 questions,
    /// index 9 is passed after question 9, when question 10 becomes current and nothing follows it.
    /// </summary>
    private void ShowQuestion(int index)
    {
        question.CallTheCorrespondingMethod(Utils.topicTitleIndex);
        leftTipsQues = question.leftData.Split('_')[0];
        rightTipsQues = question.rihgtData;
        tipsData = question.resultData;
        tipsName = question.topicName;
        Debug.Log(leftTipsQues);
        Debug.Log(tipsData);
        if (index > topicNum  - 2)
        {
            tipsParent.SetActive(false);
            return;
        }
        leftNumTips.text = leftTipsQues;
        rightNumTips.text = rightTipsQues;
    }
    private void Update()
    {
        // Elapsed time runs only while isStartCompute is set. For example, 75.4 s gives minute 1,
        // second 15 and "1:15", while 65 s gives "1:05" through the zero-padding branch.
        if (isStartCompute)
        {
            spendTime += Time.deltaTime;
            minute = (int)(spendTime / 60);
            second = (int)(spendTime % 60);
            if (second > 9)
                time.text = minute + ":" + second;
            else
                time.text = minute + ":0" + second;
        }

        // Cursor blink: "_" for the first half second, blank for the next half, then the timer
        // restarts.
        if (isFraction)
        {
            if (isDownShow)
            {
                cursor += Time.deltaTime;
                if(cursor < 0.5f)
                {
                    downText.text = "_";
                }
                else if(cursor < 1f && cursor > 0.5f)
                {
                    downText.text = "";
                }
                else
                {
                    cursor = 0f;
                }
            }

            if (isUpShow)
            {
                cursor += Time.deltaTime;
                if (cursor < 0.5f)
                {
                    upText.text = "_";
                }
                else if (cursor < 1f && cursor > 0.5f)
                {
                    upText.text = "";
                }
                else
                {
                    cursor = 0f;
                }
            }
        }
    }
    #region 按键操作

    /// <summary>
    /// Each handler in this region passes the label of the btnArray entry with the same index to
    /// TheDataProcessing, so btnArray order must match the buttons wired to these handlers.
    /// </summary>
    public void InputText()
    {
        string str = btnArray[0].text;
        TheDataProcessing(str);
    }

    public void InputText_1()
    {
        string str = btnArray[1].text;
        TheDataProcessing(str);
    }

    public void InputText_2()
    {
        string str = btnArray[2].text;
        TheDataProcessing(str);
    }

    public void InputText_3()
    {
        string str = btnArray[3].text;
        TheDataProcessing(str);
    }

    public void InputText_4()
    {
        string str = btnArray[4].text;
        TheDataProcessing(str);
    }
    public void InputText_5()
    {
        string str = btnArray[5].text;
        TheDataProcessing(str);
    }

    public void InputText_6()
    {
        string str = btnArray[6].text;
        TheDataProcessing(str);
    }

    public void InputText_7()
    {
        string str = btnArray[7].text;
        TheDataProcessing(str);
    }

    public void InputText_8()
    {
        string str = btnArray[8].text;
        TheDataProcessing(str);
    }
    public void InputText_9()
    {
        string str = btnArray[9].text;
        TheDataProcessing(str);
    }

    public void InputText_10()
    {
        string str = btnArray[10].text;
        TheDataProcessing(str);
    }
    #endregion

    /// <summary>
    /// Chooses the input mode from the current resultData. A '—' after its first character switches
    /// to the numerator/denominator pair, cleared and starting in the automatic flow with the
    /// numerator blinking; otherwise the fraction object is hidden and keys go to the plain field.
    /// </summary>
    void GetButtunInfo()
    {
        if(resultData.IndexOf('—') > 0)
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

            // Tapping the numerator leaves the automatic flow, clears the numerator and makes
            // later digits go only to it while it blinks.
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
            // Tapping the denominator leaves the automatic flow, clears the denominator and makes
            // later digits go only to it.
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
        else
        {     
            isFraction = false;
            fraction.SetActive(false);
        }
    }

    #region 分数的按键点击
    /// <summary>
    /// These keys use btnArray entries 11 to 13 and go through TheDataProcessing_1, which accepts
    /// them only into an empty answer field.
    /// </summary>
    public void InputText_12()
    {
        string str = btnArray[11].text;
        TheDataProcessing_1(str);
    }

    public void InputText_13()
    {
        string str = btnArray[12].text;
        TheDataProcessing_1(str);
    }

    public void InputText_14()
    {
        string str = btnArray[13].text;
        TheDataProcessing_1(str);
    }

    #endregion

    //data processing
    void TheDataProcessing(string s)
    {
        // In the automatic fraction flow the first key fills the numerator and moves the blink to
        // the denominator. Every later key goes to the denominator while inputUp keeps growing
        // unseen; pressing 3, 4, 5 shows 3 over 45. After a slot has been tapped, keys go only to
        // the slot whose Enter flag is set.
        if (isFraction)
        {
            if (isUpInput)
            {
                inputUp += s;
                if (inputUp.Length < 2)
                {
                    isUpShow = false;
                    upText.text = inputUp;
                    inputNum.text = inputUp;
                    isDownShow = true;
                }
                else
                {
                    isDownShow = false;
                    inputDown += s;
                    inputNum.text = inputDown;
                    downText.text = inputDown;
                }
            }
            else
            {
                if(isUpEnter)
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
                }
            }
        }
        else
        {
            // Plain answers hold at most 8 characters; a key that would make the ninth is ignored.
            string inputStr = inputNum.text + s;
            if (inputStr.Length<9)
            {
                inputNum.text = inputStr;
                resultNum.text = inputStr;
            }
        }
    }
    void TheDataProcessing_1(string s)
    {
        // The combined length must be below 2, so the key is taken only when the field is empty
        // and becomes its sole character.
        string inputStr = inputNum.text + s;
        if (inputStr.Length < 2)
        {
            inputNum.text = inputStr;
            resultNum.text = inputStr;
        }
    }
    #region OtherButtons
    /// <summary>
    /// Records the question with an empty answer field (hence "||") as wrong, adds it to the error
    /// list, and advances at once without the feedback image or delay.
    /// </summary>
    public void SkipQuestion()
    {
        // No skip during the 0.5 s feedback delay: the problem is already recorded.
        if (!isConfirmBtn) return;
        isNextQuestion = true;
        topicList.Add(leftQues + "||" + rightQues + "|" + resultData + "|" + flag);
        Debug.Log(leftQues + "||" + rightQues + "|" + resultData + "|" + flag);
        boolList.Add("0");
        _errorList.Add(leftQues + "||" + rightQues + "|" + resultData + "|" + flag);
        NextQuestion();
    }

    public void DeleteTextBtn()
    {
        // In fraction mode this also returns to the automatic flow with the numerator blinking, as
        // at the start of a question.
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
        else
        {
            inputNum.text = "";
            resultNum.text = "";
        }
    }
    /// <summary>
    /// Acts only while isConfirmBtn is set. It records the result, shows feedback and schedules
    /// NextQuestion half a second later.
    /// </summary>
    public void ConfirmBtn()
    {
        string s;

        if (isFraction)
        {
            // s is the compare form; s2, with newlines, is the stacked display form stored in the
            // record. Both slots must hold digits, not empty or the cursor.
            s = upText.text + "—" + downText.text;
            string s2 = upText.text + "\n—\n" + downText.text;
            // Trim('_') drops the blinking cursor character, so a slot showing only "_" counts as
            // empty.
            if (upText.text.Trim('_') != "" && downText.text.Trim('_') != "" && isConfirmBtn)
            {
                ComputeNum(s, s2);
                Invoke("NextQuestion", 0.5f);
                isConfirmBtn = false;
                // Clearing isFraction stops the blink and routes keys to the plain path until
                // GetButtunInfo sets the mode for the next question.
                isFraction = false;
            }
        }
        else
        {
            s = resultNum.text;
            if (s != "" && isConfirmBtn)
            {
                ComputeNum(s);
                Invoke("NextQuestion", 0.5f);
                isConfirmBtn = false;
            }
        }
    }

    /// <summary>
    /// resultData may hold two accepted answers split by '?', and a match with either part counts
    /// as right; for example, "1—2?2—4" accepts "1—2" or "2—4". The stored record uses s2, the
    /// stacked display form.
    /// </summary>
    private void ComputeNum(string s1, string s2)
    {
        bool isRight = false;
        isNextQuestion = true;
        rightOrWrongImage.SetActive(true);
        topicList.Add(leftQues + "|" + s2 + "|" + rightQues + "|" + resultData + "|" + flag);
        Debug.Log(leftNum.text);
        Debug.Log(s1 + "|" + resultData);
        if(resultData.IndexOf('?') > 0)
        {
            isRight = s1.Equals(resultData.Split('?')[0])||s1.Equals(resultData.Split('?')[1]);
        }
        else
        {
            isRight = s1.Equals(resultData);  
        }
        if (isRight)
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
            _errorList.Add(leftQues + "|" + s2 + "|" + rightQues + "|" + resultData + "|" + flag);
        }
    }
    /// <summary>
    /// A plain answer must equal resultData exactly as a string, so "05" does not match "5".
    /// </summary>
    private void ComputeNum(string s)
    {
        isNextQuestion = true;
        rightOrWrongImage.SetActive(true);
        topicList.Add(leftQues + "|" + s + "|" + rightQues + "|" + resultData + "|" + flag);
        Debug.Log(leftNum.text);
        Debug.Log(s+ "|" + resultData);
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
            _errorList.Add(leftQues + "|" + s + "|" + rightQues + "|" + resultData + "|" + flag);
        }
    }

    /// <summary>
    /// Makes the preview question current and generates the next preview.
    /// </summary>
    private void NextQuestion()
    {
        if (isNextQuestion)
        {
            isNextQuestion = false;
            isConfirmBtn = true;
            rightOrWrongImage.SetActive(false);
            leftQues = leftTipsQues;
            rightQues = rightTipsQues;
            resultData = tipsData;
            leftNum.text = leftQues;
            rightNum.text = rightQues;
            topicName = tipsName;
            titleTipsText.text = Utils.topicTitle + ":" + topicName;

            // Read before ShowQuestion below regenerates the question, while question.leftData
            // still holds the data of the preview that just became current.
            flag = question.leftData.Split('_')[1];

            if(flag.Equals("1"))
            {
                titleParent.GetComponent<RectTransform>().localPosition = new Vector3(leftQues.Length * 10, 0, 0);
                GameObject.Find("num_1").GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 80f);
                GameObject.Find("num_1").GetComponent<RectTransform>().localPosition = new Vector3(-220, 0, 0);

                GameObject.Find("num_5").GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 80f);
                GameObject.Find("num_5").GetComponent<RectTransform>().localPosition = new Vector3(180, 0, 0);
                tipsParent.GetComponent<RectTransform>().localPosition = new Vector3(leftQues.Length * 10, -150, 0);

            }
            else
            {
                titleParent.GetComponent<RectTransform>().localPosition = new Vector3(180, 0, 0);
                GameObject.Find("num_1").GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 80f);
                GameObject.Find("num_1").GetComponent<RectTransform>().localPosition = new Vector3(-286, 0, 0);

                GameObject.Find("num_5").GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 80f);
                GameObject.Find("num_5").GetComponent<RectTransform>().localPosition = new Vector3(280, 0, 0);
                tipsParent.GetComponent<RectTransform>().localPosition = new Vector3(100, -150, 0);
            }
            
            ShowQuestion(remainNum);
            resultNum.text = "";
            // Must run before DeleteTextBtn, which clears according to the isFraction value for
            // the new question.
            GetButtunInfo();
            DeleteTextBtn();
            resultNum.text = "";
            // After the increment, passing topicNum stops the timer, saves the practice record,
            // writes the error record only if something was wrong or skipped, and destroys the
            // panel.
            remainNum++;
            remain.text = remainNum + "/" + topicNum;
            if (remainNum > topicNum)
            {
                isStartCompute = false;
                GoToOverView();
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
    /// Instantiates the overview prefab under the object named "Canvas" at its origin with unit
    /// scale, then calls AndroidManager's ShowAD with 1.
    /// </summary>
    void GoToOverView()
    {
        GameObject obj = Instantiate(Resources.Load<GameObject>("Prefabs/overPanel"));
        obj.transform.SetParent(GameObject.Find("Canvas").transform ,false);
        obj.transform.localPosition = new Vector3(0, 0, 0);
        obj.transform.localScale = new Vector3(1, 1, 1);
        AndroidManager.GetInstance().ShowAD(1);
    }

    /// <summary>
    /// Looks the panel up by name, so it destroys an object named "computePanel" found in the
    /// scene.
    /// </summary>
    private void CloseAndDestory()
    {
        Destroy(GameObject.Find("computePanel"));
    }

    /// <summary>
    /// Pauses the timer while the exit panel is open. CloseTipsPanel resumes it, and ExitErrorPanel
    /// destroys the panel without saving any record.
    /// </summary>
    public void OpenTipsPanel()
    {
        AndroidManager.GetInstance().ShowAD(0);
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
        CloseAndDestory();
    }

    //MemoryTopicData
    private void MemoryPracticeTopic()
    {
        // Tallies boolList into correct and wrong counts, publishes the session through Utils,
        // puts the new record at the front of Utils.practiceDataList and rewrites the practice
        // file. Utils receives references to this component's List objects, not copies.
        for (int i = 0; i < boolList.Count; i++)
        {
            Debug.Log(boolList[i]);
            if (boolList[i].Equals("1"))
                correctNum++;
            else
                wrongNum++;
        }
        Utils.rightNum = correctNum;
        Utils.wrongNum = wrongNum;
        Utils.topicList = topicList;
        Utils.boolList = boolList;
        Utils.isBilling = false;
        // Same minute:second format as the timer, for example "1:05".
        Utils.answerTimeText = minute + ":" + second.ToString("00");

        PracticeRecordData data = new PracticeRecordData();
        data.practiceTitleIndex = Utils.topicTitleIndex;
        data.practiceTitleName = Utils.topicTitle;
        data.practiceTitleEX = Utils.topicTitleEx;
        data.rightNum = correctNum;
        data.errorNum = wrongNum;
        data.practiceUseTime = minute + ":" + second.ToString("00");
        // The date is the month and the day, each followed by the character 月 or 日.
        data.practiceTime = System.DateTime.Now.Month + "月" + System.DateTime.Now.Day + "日";
        data.practiceRecordList = topicList;
        data.practiceBoolList = boolList;
        data.isBiling = false;

        // The newest record goes first; Insert(0) on an empty list gives the same result as Add.
        if (Utils.practiceDataList.Count > 0)
        {
            Utils.practiceDataList.Insert(0, data);
        }
        else
        {
            Utils.practiceDataList.Add(data);
        }
        MemoryPracticeTopicForApp(appPath);
    }

    /// <summary>
    /// Serializes the whole practice list wrapped in PracticeRecordList and overwrites the file at
    /// path in UTF-8.
    /// </summary>
    private void MemoryPracticeTopicForApp(string path)
    {
        string m_strDataInfo = JsonUtility.ToJson(new PracticeRecordList { PracticeRecordJson = Utils.practiceDataList });

        File.WriteAllText(path, m_strDataInfo, Encoding.UTF8);
    }
    /// <summary>
    /// Names the error record by category. The localized list is chosen by calculation type and
    /// split on '|', and topicTitleIndex / 10 picks the entry, so 23 selects entry 2. The new
    /// ErrorData is appended to Utils.errorDataList, and the full list rewrites the error file.
    /// </summary>
    private void MemoryWrongInterface()
    {
        string[] strArray;

        if (Utils.myCalTye == MyCalculationType.Conversion)
        {
            strArray = LocaleManager.getLiteral("unitConversionText").Split('|');
        }
        else if (Utils.myCalTye == MyCalculationType.Measure)
        {
            strArray = LocaleManager.getLiteral("volumeText").Split('|');
        }
        else
        {
            strArray = LocaleManager.getLiteral("writtenText").Split('|');
        }
        int index = Utils.topicTitleIndex / 10;
        ErrorData data = new ErrorData();
        data.errorTitleIndex = index;
        data.errorTitleName = strArray[index];
        data.errorTopicName = Utils.topicTitle;
        data.errorTopicIndex = Utils.topicTitleIndex;
        data.errorRecordList = _errorList;
        data.isNeedBiling = false;
        Utils.errorDataList.Add(data);
        MemoryWrongInterfaceForApp(appErrorPath);
    }

    /// <summary>
    /// Serializes the whole error list wrapped in ErrorDataList and overwrites the file at path in
    /// UTF-8.
    /// </summary>
    private void MemoryWrongInterfaceForApp(string path)
    {
        string m_strDataInfo = JsonUtility.ToJson(new ErrorDataList { ErrorJson = Utils.errorDataList });

        File.WriteAllText(path, m_strDataInfo, Encoding.UTF8);
    }
    #endregion
}
