/*
 * One row for entering a player's name. Finishing an edit hands this row to PlayersManager to
 * store the name, the delete button asks it to remove this player, and both play a UI sound.
 * SetIndex shows the row's number.
 */
using UnityEngine.UI;
using UnityEngine;

public class NameInput : MonoBehaviour
{
    InputField _input;
    [SerializeField] Text _txtIndex = null;
    public InputField Input { get { return _input; } }

    public int Index;
    Button _deleteButton;

    void Awake()
    {
        // Takes the first InputField found on this object or its children, and below the first
        // Button likewise.
        _input = GetComponentInChildren<InputField>();
        _input.onEndEdit.AddListener(v =>
        {
            PlayersManager.Instance.SetPlayerName(this);
            AudioManager.Instance.UISound("Normal", null);
        });

        _deleteButton = GetComponentInChildren<Button>();
        _deleteButton.onClick.AddListener(() =>
        {
            PlayersManager.Instance.DeletePlayer(this);
            AudioManager.Instance.UISound("Normal", null);
        });
    }

    void OnDestroy()
    {
        // Only the edit listeners are removed here.
        _input.onEndEdit.RemoveAllListeners();
    }

    internal void SetIndex(int index)
    {
        this.Index = index;
        // For example, index 3 displays "# 3".
        _txtIndex.text = "# " + index;
    }
}
