/*
 * Runs a one-time tutorial each time it is enabled. It hides four play elements taken from the
 * current situation and the menu, then shows them one by one while the required TextTyper types an
 * explanation into a child Text. After a final two-second wait it disables its own GameObject, and
 * OnDisable then hides the zone elements again, keeps the play zone and samurai icon visible and
 * empties the dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(TextTyper))]
public class TutorialManager : MonoBehaviour, IWorldCanvas
{
    private bool _isChildOfCanvas = false;              //True if textbox is in worldspace
    private Text _tutoBox;                              //the text to write
    private RectTransform _myRect;                      //the parent of Text_tutoBox
    private float _distToCam = 15;                      //distance from textBox to camera
    private TextTyper _typer;                           //the typer
    private Details _situationDetails;                  //details about playZone, etc.
    private GameObject _dangerZone;                     //the zone around the vehicule
    private GameObject _deadAngles;                     //the no view zone
    private GameObject _playZone;                       //the playing zone
    private GameObject _samuIcon;                       //the samurai interactive icon
    private List<GameObject> _tutoObjects;              //list of tutorial states, not used yet
    private Dictionary<GameObject, string> _tutoTxtDict;//the Dictionnary containing text for each game element

	void Start ()
    {
        _myRect = GetComponent<RectTransform>();            // the textbox rect
	}

    private void OnEnable()
    {
        //get the different references
        if (_myRect == null)
        {
            _myRect = GetComponent<RectTransform>();    //in case we are warned too soon
        }

        // These lookups need the game and menu singletons ready, a first vehicle and at least one
        // dead-angle object. The dead-angle key is that object's parent, so the whole group is
        // toggled together.
        _situationDetails = GameManager.Instance.CurrentSituationDetails;
        _dangerZone = _situationDetails.VehiculeList[0].Danger.gameObject;
        _deadAngles = _situationDetails.VehiculeList[0].DeadAngles[0].transform.parent.gameObject;
        _playZone = _situationDetails.ZonePlacement.gameObject;
        _samuIcon = MenuController.Instance.SamuIcon;

        // The four lookups must give distinct objects, because the collection initializer adds
        // each key and a repeated key throws.
        _tutoTxtDict = new Dictionary<GameObject, string>()
        {
            {_samuIcon, "Le but du jeu est de positionner le samouraï en toute sécurité. Pour déplacer le samouraï, clique dessus et relâche-le à l'endroit où tu souhaites le voir."},
            {_playZone, "Ta zone de jeu est limitée à la partie plus claire de l'écran."},
            {_deadAngles, "Tu devras éviter de placer ton samouraï dans les angles morts, qui sont ici représentés en rouge, car les conducteurs ne peuvent pas le voir."},
            {_dangerZone, "Attention également de ne pas placer ton samouraï trop près des véhicules, car ces zones, en jaune, sont tout aussi dangereuses."}
        };

        // Each element starts hidden and is shown only when its own text is typed.
        foreach (KeyValuePair<GameObject, string> kvp in _tutoTxtDict)
        {
            kvp.Key.SetActive(false);
        }

        StartCoroutine(PlayTutorialSequence());
    }

    void Update ()
    {
        // Turning waits until the first tutorial step has found the Text.
        if (_tutoBox == null || _isChildOfCanvas) return;

        NormalToCamera(_myRect);        //the text always faces the camera
    }

    //let the textbox face the camera
    public void NormalToCamera(RectTransform worldSpaceRect)
    {
        // The rotation assignment below sets the full orientation, so the box ends up with the
        // camera's local rotation.
        worldSpaceRect.forward = -Camera.main.transform.forward;
        worldSpaceRect.rotation = Camera.main.transform.localRotation;
    }

    //Go thru elements of DictionnarryToPlay
    private IEnumerator PlayTutorialSequence()
    {
        foreach (KeyValuePair<GameObject, string> kvp in _tutoTxtDict)
        {
            // Each step finishes before the next begins. A step takes its typing time plus 1.5 s,
            // so four steps of 4 s typing each, plus the final 2 s wait, take 24 s.
            yield return SetTutoToElement(kvp.Key, kvp.Value);
        }

        yield return new WaitForSeconds(2f);

        gameObject.SetActive(false);
    }

    //draw one's attention on a game element, not used yet
    private void GlowElement(GameObject element)
    {
        
    }

    //set text under an element
    private IEnumerator SetTutoToElement(GameObject element, string txt)
    {
        element.SetActive(true);

        // The box's parent, scale and size are saved here and restored after typing, which undoes
        // any change made to them while the text was shown.
        Transform iniParent = transform.parent;
        RectTransform iniRect = _myRect;
        Vector3 iniScale = _myRect.localScale;
        Vector2 iniSize = _myRect.sizeDelta;

        if (_tutoBox == null)
        {
            // Both lookups are lazy and cached, so later steps reuse the same Text and typer.
            _tutoBox = GetComponentInChildren<Text>();   //the text to write, Unity isn't really nice with it
        }
        if (_typer == null)
        {
            _typer = GetComponent<TextTyper>();         //typer
        }

        // Waiting on the nested coroutine keeps the one-second reading pause from starting until
        // the last character is written.
        yield return StartCoroutine(_typer.TypeText(_tutoBox, txt));       //start writing "txt"
        yield return new WaitForSeconds(1f);                                    //let some time for the player to read

        transform.SetParent(iniParent);
        _myRect = iniRect;
        _myRect.localScale = iniScale;
        _myRect.sizeDelta = iniSize;
        _isChildOfCanvas = false;

        yield return new WaitForSeconds(0.5f);                                  //nice break
    }

    private void OnDisable()
    {
        foreach (KeyValuePair<GameObject, string> kvp in _tutoTxtDict)
        {
            // Only elements that have a Zones component on themselves or on a child are hidden
            // again. The play zone and samurai icon are then forced active whatever this check
            // decided.
            if (kvp.Key.GetComponent<Zones>() || kvp.Key.GetComponentInChildren<Zones>())
            {
                if ( !kvp.Key.GetComponent<Limits>() )                //We don't want to hide the zone limits
                {
                    kvp.Key.SetActive(false);   //we disable what we enabled
                }
            }
        }
        _playZone.SetActive(true);      //except the play zone that we want active
        _samuIcon.SetActive(true);      //plus the sumurai icon
        _tutoTxtDict.Clear();           //and we clear the dictionnary
    }
}
