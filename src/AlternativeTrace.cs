/*
 * Records the selection or unlocking of an object as a trace. The action is kept as its enum name
 * and is sent as JSON with the type "AlternativeTrace".
 */
using UnityEngine;

public class AlternativeTrace : Trace
{
	
	public enum Action
    {
		Selection, Unlock
	}
	
	public AlternativeTrace(Action action, string objectIdentifier, string value)
    {
        _action = action.ToString("G");
        _object = objectIdentifier;
        _value = value;
    }

	public override string JSONizeTrace()
    {
        string jsonString = JsonUtility.ToJson(new JSON.JSONTrace{
            type = "AlternativeTrace",
            action = _action,
            objectIdentifier = _object,
            value = _value
        });

        return jsonString;
    }
}
