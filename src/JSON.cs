/// <summary>
/// Holds JSONTrace, the shape that every trace subclass serializes to JSON.
/// </summary>
public class JSON
{
    [System.Serializable]
    public class JSONTrace
    {
        public string type;
        public string action;
        public string objectIdentifier;
        public string value;
    }
}
