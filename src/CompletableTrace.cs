/*
 * Traces the start, progress or completion of something. The action is stored as its enum name and
 * sent as JSON with the type "Completable", which drops the Trace suffix.
 */
using UnityEngine;

public class CompletableTrace : Trace
{
	public enum Action
    {
		Initialization, Progression, Completion
	}

	public CompletableTrace(Action action, string objectIdentifier, string value)
    {
        _action = action.ToString("G");
        _object = objectIdentifier;
        _value = value;
    }

	public override string JSONizeTrace()
    {
        string jsonString = JsonUtility.ToJson(new JSON.JSONTrace{
            type = "Completable",
            action = _action,
            objectIdentifier = _object,
            value = _value
        });

        return jsonString;
    }
}
