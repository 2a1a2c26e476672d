/*
 * Hands this panel to PlayersManager at start so PlayersManager can fill it with name fields. It
 * also holds the duplicate-name warning, hide and scroll helpers that PlayersManager calls while
 * names are added or checked. Each frame it shows the menu selection only while Names holds more
 * than one child.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayersPanelFeeder : MonoBehaviour
{
    public GameObject Names;
    public GameObject MenuSelection;
    public float TimeToDisplay;

    [SerializeField] private Text _warningNameInDoubleTxt;
    [SerializeField] private GameObject _warningNameInDouble;
    [SerializeField] private ScrollRect _sc;

    void Start()
    {
        // Feed the player lists
        PlayersManager.Instance.PlayersPanel = this.gameObject;
        PlayersManager.Instance.FeedPlayerPanel();
    }

    // Update is called once per frame
    void Update()
    {
        // Activate the menu selection element if there's one player at least
        MenuSelection.SetActive(Names.transform.childCount > 1);
    }

    public IEnumerator DisplayWarningNameInDouble(string name, float time = 4f)
    {
        if (_warningNameInDouble != null)
        {
            _warningNameInDouble.SetActive(true);
            _warningNameInDoubleTxt.text = "Le nom " + name + " est déjà pris. Veuillez en choisir un autre";
            Debug.Log("je suis là");
            yield return new WaitForSeconds(time);
            _warningNameInDouble.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// A call with only a name, as PlayersManager makes, binds here rather than to the
    /// optional-argument overload, so TimeToDisplay sets the delay.
    /// </summary>
    public IEnumerator DisplayWarningNameInDouble(string name)
    {
        if (_warningNameInDouble != null)
        {
            _warningNameInDouble.gameObject.SetActive(true);
            _warningNameInDoubleTxt.text = "Le nom " + name + " est déjà pris. Veuillez en choisir un autre";
            yield return new WaitForSeconds(TimeToDisplay);
            _warningNameInDouble.SetActive(false);
        }
    }
    
    public void HideWarning()
    {
        _warningNameInDouble.SetActive(false);
    }
    
    public void MoveScrollRect(float f)
    {
        // Rebuilding first makes the position apply to the current content size; 0 is the bottom
        // of the scroll range.
        LayoutRebuilder.ForceRebuildLayoutImmediate(Names.GetComponent<RectTransform>());
        _sc.verticalNormalizedPosition = f;
    }
}
