/*
 * Activates the error-review compute panel when Utils.isError is set, otherwise the normal compute
 * panel, and shows the draft panel when its button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowPanel_6 : MonoBehaviour
{
    public GameObject numCompute;
    public GameObject errorCompute;
    public GameObject draftPanel;
    void Start()
    {
        if (Utils.isError)
        {
            errorCompute.SetActive(true);
            Debug.Log("errorCompute");
        }
        else
        {
            numCompute.SetActive(true);
        }
    }

    public void DraftBtn()
    {
        draftPanel.SetActive(true);
    }
}
