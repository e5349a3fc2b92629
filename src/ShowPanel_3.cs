/*
 * Activates either the wrong-question redo panel or the practice panel, depending on
 * Utils.isError, and opens the draft panel when its button is pressed.
 */
using UnityEngine;

public class ShowPanel_3 : MonoBehaviour
{
    public GameObject numCompute;       //简答计算
    public GameObject errorCompute;     //错题重做  
    public GameObject draftPanel;       //草稿板 

    void Start ()
    {
        //判断是那种模式
        if(Utils.isError)
        {
            errorCompute.SetActive(true);
        }
        else
        {
            numCompute.SetActive(true);
        }
    }

	/**
     * 简便计算草稿板
     * */
    public void DraftBtn()
    {
        draftPanel.SetActive(true);
    }
}
