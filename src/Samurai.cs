/*
 * The character each student must place safely: it scores 1 only when SECURE (inside the play
 * zone, in no dead angle and in no danger zone).
 */
public class Samurai : Character
{
    public override int Score()
    {
        return Status == PositionStatus.SECURE ? 1 : 0;
    }
}
