/*
 * Records an interaction with, or usage of, an object as a trace. The action is stored as its enum
 * name and serialized with the type "TargetTrace".
 */
using UnityEngine;

public class TargetTrace : Trace
{
	public enum Action
    {
		Interaction, Usage
	}

	public TargetTrace(Action action, string objectIdentifier, string value)
    {
        _action = action.ToString("G");
        _object = objectIdentifier;
        _value = value;
    }

	public override string JSONizeTrace()
    {
        string jsonString = JsonUtility.ToJson(new JSON.JSONTrace{
            type = "TargetTrace",
            action = _action,
            objectIdentifier = _object,
            value = _value
        });

        return jsonString;
    }

}
