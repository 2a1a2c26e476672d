/// <summary>
/// Three states with implicit values: DEFAULT is 0, PLAYING is 1 and WAITING is 2.
/// </summary>
public enum State {DEFAULT, PLAYING, WAITING};
