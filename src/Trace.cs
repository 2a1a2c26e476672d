/*
 * Abstract base whose subclasses set the three protected strings and serialize them in
 * JSONizeTrace.
 */
using UnityEngine;

public abstract class Trace
{
	public enum Action
	{
		Initialization, Progression, Completion, Access, Skip, Selection, Unlock, Interaction, Usage
	}

    protected string _action;
    protected string _object;
    protected string _value;

	protected Trace() {}

	public abstract string JSONizeTrace();
}
