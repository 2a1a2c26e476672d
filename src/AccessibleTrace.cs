/*
 * Records an access to, or skip of, an object as a trace. The action is kept as its enum name, so
 * Skip becomes "Skip", and is serialized with type "AccessibleTrace".
 */
using UnityEngine;

public class AccessibleTrace : Trace
{
	public enum Action
    {
		Access, Skip
	}
	
	public AccessibleTrace(Action action, string objectIdentifier, string value)
    {
        _action = action.ToString("G");
        _object = objectIdentifier;
        _value = value;
    }

	public override string JSONizeTrace()
    {
        string jsonString = JsonUtility.ToJson(new JSON.JSONTrace{
            type = "AccessibleTrace",
            action = _action,
            objectIdentifier = _object,
            value = _value
        });

        return jsonString;
    }
}
