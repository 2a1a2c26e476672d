using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Singleton that keeps every registered student across scene loads and chooses, places and drives
/// the players of each round.
/// </summary>
public class PlayersManager : MonoBehaviour
{
    public static PlayersManager Instance;

    public GameObject                DummyPrefab;
    public GameObject                SamuraiPrefab;
    public GameObject                PlayersPanel;
    public GameObject                NameInputPrefab;
    public int                       NbPlayerPerLevel = 4;
    [SerializeField] private GameObject _noDoublePlease;

    private int                _currentNameIndex;
    [SerializeField] private List<NameInput> _namesInput = new List<NameInput>();

    // The players, these are the data for the players. The ScoreManager should display them according to Score (current score = Dummy score + Samurai score)
    [SerializeField] private List<Student> _allPlayers     = new List<Student>();
    [SerializeField] private List<Student> _currentPlayers = new List<Student>();
    /// <summary>
    /// Stays -1 between StartGame and the first NewWaitTurn, so CurrentPlayer must not be read
    /// before a turn begins.
    /// </summary>
    private                  int           _idOfCurrentPlayer = -1;
    
    public List<Student> CurrentPlayers
    {
        get => _currentPlayers;
    }
    public Student CurrentPlayer
    {
        get => _currentPlayers[_idOfCurrentPlayer];
    }

    public Student NextPlayer
    {
        get
        {
            // Returns null on the last player of the round, so callers can tell the round is about
            // to end.
            if (_idOfCurrentPlayer + 1 < _currentPlayers.Count)
            {
                return _currentPlayers[_idOfCurrentPlayer + 1];
            }
            return null;
        }
    }

    /// <summary>
    /// Only the first instance survives scene reloads; a later copy destroys itself so Instance and
    /// the player lists stay unique.
    /// </summary>
    private void Awake()
    {
        if (Instance == null) {
            Instance = this; // If this istance is the first one, it's spared the death and promoted to reign absolute as ancestor of all the others.
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this) { 
            Destroy(gameObject);  // If this istance is of no use it's destroyed to spare same memory space.
            return;
        }
    }

    // Use this for initialization
    void Start ()
    {
    }

    private void AutoSelectInputField(InputField inputField)
    {
        // Simulating a pointer click focuses the field so typing can start at once without the
        // user clicking it.
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        inputField.OnPointerClick(pointer);       
        // Zero scrolls to the bottom, where the empty field for a new player sits.
        PlayersPanel.GetComponent<PlayersPanelFeeder>().MoveScrollRect(0);
    }

    /* Instanciates a NameInputPrefab for each registered player, plus an empty one for a new player */
    public void FeedPlayerPanel()
    {
        // Field indexes start at 1 so that index 0 is left for the empty new-player field.
        int index = 1;
        // Only the list is cleared here; field objects already under the panel are not destroyed
        // by this method.
        _namesInput.Clear();

        foreach (Student s in _allPlayers)
        {
            GameObject inputfield = CreateNameInput(s.Name, index, PlayersPanel.GetComponentInChildren<VerticalLayoutGroup>().transform);
            _namesInput.Add(inputfield.GetComponent<NameInput>());
            index++;
        }

        // This last field keeps index 0 and is the one that registers a new player.
        GameObject nameInput = Instantiate(NameInputPrefab, PlayersPanel.GetComponentInChildren<VerticalLayoutGroup>().transform); 
        _namesInput.Add(nameInput.GetComponent<NameInput>());
        
        AutoSelectInputField(PlayersPanel.GetComponentsInChildren<NameInput>().ToList().Last().Input);
    }

    public GameObject CreateNameInput(string name, int index, Transform transform)
    {
        GameObject nameInput = Instantiate(NameInputPrefab, transform);
        var ni = nameInput.GetComponent<NameInput>();
        ni.SetIndex(index);
        nameInput.GetComponentInChildren<InputField>().text = name;
        return nameInput;
    }


    // This methods is used to add players or modify their name.
    public void SetPlayerName(NameInput nameInput)
    {
        // Tests to see if the inputField is for an already registered player or a new one from the empty field

        // If this is a already registered player
        if (nameInput.Index != 0)
        {
            // Modify the currently registered player's name according to what is written in the inputfield
            ModifyPlayerName(nameInput);
        }
        // This is the empty field
        else
        {
            // An empty name is ignored, and the empty field stays in place for the next try.
            var name = nameInput.Input.text;
            if(name == string.Empty)
                return;
            if (!NameAvailable(name))
                return;
            
            // Add a new player to the list of player
            _allPlayers.Add(new Student(name));

            // Update to make all the indexes correct
            UpdateIndexes();

            // Create a new empty name input waiting to add a new player
            GameObject newNameInput = Instantiate(NameInputPrefab, PlayersPanel.GetComponentInChildren<VerticalLayoutGroup>().transform);
            // Add the new Name Input to the current list of name inputs
            _namesInput.Add(newNameInput.GetComponent<NameInput>());

            // Auto selecting the field so the user don't have to click again.
            AutoSelectInputField(newNameInput.GetComponentInChildren<InputField>());
        }
        
    }

    /// <summary>
    /// Names are compared exactly with CompareTo, so names differing only in case or spacing both
    /// count as available.
    /// </summary>
    private bool NameAvailable(string name)
    {
        PlayersPanelFeeder playersPanelFeeder = PlayersPanel.GetComponent<PlayersPanelFeeder>();
        // Search the list of players for it.
        foreach (Student p in _allPlayers)
        {
            // If there's one a return false, otherwise, return true and continue the execution of the method below
            if (p.Name.CompareTo(name) == 0)
            {
                if (playersPanelFeeder != null)
                {
                    StartCoroutine(playersPanelFeeder.DisplayWarningNameInDouble(name));
                }

                Debug.Log("Il y a deux joueurs ayant le nom : " + name);
                return false;
            }
        }

        if (playersPanelFeeder != null)
        {
            playersPanelFeeder.HideWarning();
        }
        
        return true;
    }

    /// <summary>
    /// Index is 1-based, so player N of the panel is _allPlayers[N - 1].
    /// </summary>
    private void ModifyPlayerName(NameInput nameInput)
    {

        // If the name is the same => no need to go further
        if (String.Compare(nameInput.Input.text, _allPlayers[nameInput.Index - 1].Name) == 0)
        {
            return;
        }
        
        // If the name is already taken, the name is but back as it was before the input was touched. This case shouldn't happen because inputfield deactivation when inputfield deselected is not validated. 
        if (!NameAvailable(nameInput.Input.text))
        {
            // A taken name is undone by restoring the old name in the field rather than rejecting
            // the edit later.
            nameInput.Input.text = _allPlayers[nameInput.Index -1].Name;
            return;
        }
        
        // Change the name if it isn't already taken
        Debug.Log("Changing " + _allPlayers[nameInput.Index -1].Name + " to " + nameInput.Input.text);
        var p = _allPlayers[nameInput.Index - 1];
        p.Name = nameInput.Input.text;
    }

    public void DeletePlayer(NameInput ni)
    {
        Debug.Log("Deleting player " + ni.Index);

        // Remove the name and the input
        // The empty field for new players has the index 0, which can't be deleted so this test works to make sure it doesn't delete it.
        if (ni.Index > 0)
        {
            // We already check if the index is greater than 0 so we don't need to verify if it doesn't go below 0.
            // substracting ..Index by 1 because inputfields are starting at 1 while the lists start at 0. Then remove the player at the index, and then, the inputfield UI element too.
            _allPlayers.RemoveAt(ni.Index - 1);
            Debug.Log(_allPlayers.Count + " Players remaining");
            // _namesInput and _allPlayers must keep the same order, so both drop the same
            // position.
            _namesInput.RemoveAt(ni.Index - 1);
            Destroy(ni.gameObject);
            
            // Update to make all the indexes correct
            UpdateIndexes();
        }
    }

    /// <summary>
    /// Renumbers fields to match list positions after adding or removing a player. Fields with
    /// empty text keep their index, so the new-player field stays at 0.
    /// </summary>
    private void UpdateIndexes()
    {
        for (int i = 0; i < _namesInput.Count; i++)
        {
            if (!String.IsNullOrEmpty(_namesInput[i].Input.text))
            {
                _namesInput[i].SetIndex(i + 1);
            }
        }
    }

    /// <summary>
    /// The previous round is marked as played before new players are chosen, so fresh students are
    /// picked first.
    /// </summary>
    public void StartGame()
    {
        TransferCurrentPlayersToAlreadyPlayed();
        BuildCurrentPlayers();
        // NewWaitTurn increments before use, so the first turn lands on index 0.
        _idOfCurrentPlayer = -1;
    }
    
    /// <summary>
    /// Moves to the next player and spawns or resets both characters at spawnPos. Must be called
    /// once per player in the round.
    /// </summary>
    public void NewWaitTurn(Vector3 spawnPos)
    {
        // Increment the current player
        _idOfCurrentPlayer++;
        if (_idOfCurrentPlayer < _currentPlayers.Count)
        {
            // Set the dummy and samurai at the new start position
            CurrentPlayer.InstantiateDummy(DummyPrefab, spawnPos);
            CurrentPlayer.InstantiateSamurai(SamuraiPrefab, spawnPos);
        }
        else
        {
            Debug.LogError("Il y a un problème avec l'incrémentation de _idOfCurrentPlayer vu qu'il dépasse les indexes accessibles et qu'on devrait jamais arriver là");
        }


        // Disable the drag in case the previous player left the inputs enabled. If the inputs were enabled, it will make the turn waiting not working properly.
        CurrentPlayer.EnableDrag(false);

    }

    public void PlayTurn()
    {
        CurrentPlayer.EnableDrag(true);
    }

    public void EndTurn()
    {
        CurrentPlayer.EnableDrag(false);
        CurrentPlayer.EnableChar(false);
    }

    public void EndGame()
    {
        ShowAllStudentsChar();
    }

    public void QuitSituation()
    {
        foreach (Student s in _currentPlayers)
        {
            s.Reset();
        }
    }

    /// <summary>
    /// While enough students have not played yet, the round's players are only marked as played.
    /// Otherwise every flag is inverted to start a new cycle, and then this round's players are
    /// marked as played in it. Example: 5 students, 4 played, 1 in the round:
    /// after both passes the 1 is played and the other 4 are fresh.
    /// </summary>
    private void TransferCurrentPlayersToAlreadyPlayed()
    {
        // Get the list of already played students
        List<Student> justPlayedStudentsList = new List<Student>(BuildHasPlayedList(false));
        if (justPlayedStudentsList.Count > _currentPlayers.Count)
        {
            // Set Already played because those students played in the last session
            foreach (Student s in _currentPlayers)
            {
                s.AlreadyPlayed = true;
            }
        }
        else
        {
            // Invert All the already played, to start a new game cycle
            foreach (Student s in _allPlayers)
            {
                s.AlreadyPlayed = !s.AlreadyPlayed;
            }

            // The round's students, whatever the inversion gave them, count as played in the new cycle
            foreach (Student s in _currentPlayers)
            {
                s.AlreadyPlayed = true;
            }
        }

        // Reset List at the end of the cycle
        _currentPlayers.Clear();
    }

    public void ShowAllStudentsChar(bool show = true)
    {
        foreach (Student s in _currentPlayers)
        {
            s.EnableChar(show);
        }
    }
    

    public IEnumerator Animation()
    {
        // Three frames are awaited so layout changes settle before the animations start.
        yield return new WaitForEndOfFrame(); // waiting to be sure the shift is done
        yield return new WaitForEndOfFrame(); // waiting to be sure the shift is done
        yield return new WaitForEndOfFrame(); // waiting to be sure the shift is done
        
        foreach (var currentPlayer in _currentPlayers)
        {
            Debug.Log("je déclenche les animations");
            StartCoroutine(currentPlayer.Dummy.Animation());
            StartCoroutine(currentPlayer.Samurai.Animation());
        }
    }

    private List<Student> BuildHasPlayedList(bool b)
    {
        List<Student> list = new List<Student>();
        foreach (Student s in _allPlayers)
        {
            if(s.AlreadyPlayed == b)
                list.Add(s);
        }

        return list;
    }

    /// <summary>
    /// With fewer students than NbPlayerPerLevel, everyone plays in shuffled order. Otherwise
    /// students who have not played are chosen first, and the rest are filled at random from those
    /// who have.
    /// </summary>
    private void BuildCurrentPlayers()
    {
        System.Random rng = new System.Random(); 
        // Configure Current Players
        if (NbPlayerPerLevel > _allPlayers.Count)
        {
            _currentPlayers = new List<Student>(_allPlayers);

            // Fisher–Yates shuffle
            int n = _currentPlayers.Count;  
            while (n > 1) {  
                n--;  
                int k = rng.Next(n + 1);  
                var value = _currentPlayers[k];  
                _currentPlayers[k] = _currentPlayers[n];  
                _currentPlayers[n] = value;  
            } 
            
            return;
        }

        var hasNotPlayedList = new List<Student>(BuildHasPlayedList(false));
        // if there's not enough people in the just played category but there are enough students that didn't play
        if (hasNotPlayedList.Count > NbPlayerPerLevel)
        {
            _currentPlayers = new List<Student>(PickX(NbPlayerPerLevel, hasNotPlayedList));
        }
        else
        {
            // Example: 4 per level and 1 unplayed student gives that one plus 3 picked from those
            // who played.
            var playedList = new List<Student>(PickX(NbPlayerPerLevel - hasNotPlayedList.Count, BuildHasPlayedList(true)));
            _currentPlayers = new List<Student>(hasNotPlayedList);
            foreach (Student s in playedList)
            {
                _currentPlayers.Add(s);
            }
        }
        
        
        // Fisher–Yates shuffle
        int n2 = _currentPlayers.Count;  
        while (n2 > 1) {  
            n2--;  
            int k = rng.Next(n2 + 1);  
            var value = _currentPlayers[k];  
            _currentPlayers[k] = _currentPlayers[n2];  
            _currentPlayers[n2] = value;  
        } 
    }

    /// <summary>
    /// Removes the picked students from list. Stops early when list runs out, so it may return
    /// fewer than nbToPick.
    /// </summary>
    private List<Student> PickX(int nbToPick, List<Student> list)
    {
        List<Student> chosens = new List<Student>();
        for (int i = 0; i < nbToPick && list.Count > 0; i++)
        {
            chosens.Add(PickOne(list));
        }

        return chosens;
    }

    private Student PickOne(List<Student> list)
    {
        int index = Random.Range(0, list.Count);
        var currentPlayer = list[index];
        list.RemoveAt(index);
        return currentPlayer;
    } 
}
