/*
 * The play zone of a situation: a Zones that characters must be dropped inside.
 */
public class Limits : Zones
{
}
