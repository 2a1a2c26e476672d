using UnityEngine;

[System.Serializable]
public class Student
{
    public string Name;
    public Samurai Samurai;
    public Dummy Dummy;
    // Infos on score persistence 
    public bool AlreadyPlayed;
    
    private int _score;
    private Color32 _color;

    public Student(string name)
    {
        Name  = name;
        _score = 0;
    }
    

    /// <summary>
    /// Caches and returns the sum of both characters' scores; both must exist.
    /// </summary>
    public int Score()
    {
        _score = Samurai.Score() + Dummy.Score();
        return _score;
    }

    public void Reset()
    {
        if (Dummy != null)
        {
            Dummy.CharReset();
        }

        if (Samurai != null)
        {
            Samurai.CharReset();
        }
        _score = 0;
        // Drag is enabled before the characters are hidden; both calls skip a Dummy or Samurai that
        // is not set.
        EnableDrag(true);
        EnableChar(false);
    }

    public void EnableChar(bool isEnabled)
    {
        if (Dummy != null)
        {
            
            if(!isEnabled)
                Dummy.gameObject.SetActive(isEnabled);
            else
                Dummy.gameObject.SetActive(isEnabled);
            
            // Je désactive carrément le gameobject, plutôt que d'utiliser un animateur pour jouer sur l'alpha dans une couleur.
        }

        if (Samurai != null)
        {
            if(!isEnabled)
                Samurai.gameObject.SetActive(isEnabled);
            else
                Samurai.gameObject.SetActive(isEnabled);
        }
    }

    /// <summary>
    /// The first call creates the character; later calls reuse it, reset it and move it, so there
    /// is only one per student.
    /// </summary>
    public void InstantiateDummy(GameObject ninjaPrefab, Vector3 positionDummy)
    {
        if (Dummy == null)
        {
            Dummy = Object.Instantiate(ninjaPrefab, positionDummy, Quaternion.identity).GetComponent<Dummy>();
        }
        else
        {
            Dummy.CharReset();
            Dummy.gameObject.SetActive(true);
            Dummy.transform.SetPositionAndRotation(positionDummy, Quaternion.identity);
        }
    }

    public void InstantiateSamurai(GameObject samuraiPrefab, Vector3 positionSamurai)
    {
        if (Samurai == null)
        {
            Samurai = Object.Instantiate(samuraiPrefab, positionSamurai, Quaternion.identity).GetComponent<Samurai>();
        }
        else
        {
            Samurai.CharReset();
            Samurai.gameObject.SetActive(true);
            Samurai.transform.SetPositionAndRotation(positionSamurai, Quaternion.identity);
        }
    }

    public bool CheckPosition()
    {
        return Dummy.IsInsideLimits && Samurai.IsInsideLimits; 
    }

    /// <summary>
    /// Like EnableChar, skips a character that has not been instantiated yet.
    /// </summary>
    public void EnableDrag(bool b)
    {
        if (Dummy != null) Dummy.EnableDrag(b);
        if (Samurai != null) Samurai.EnableDrag(b);
    }
}
