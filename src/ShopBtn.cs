/*
 * Wires the attached Button so a click clears every MessageCenter listener and loads build scene
 * 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class ShopBtn : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate ()
        {
            // Clearing comes before the load, so the next scene starts with no listeners left.
            MessageCenter.ClearALLMessageListener();
            SceneManager.LoadScene(1);
        });
    }
}
