/// <summary>
/// What the game stores with a challenge on the server: each side's bike and finish time, and the
/// ghost format version of the challenger's run. A time of 0 means the side has not raced or gave
/// up.
/// </summary>
public class ChallengeCustomData
{
    public eBike p1_bike;
    public eBike p2_bike;
    public float p1_time;
    public float p2_time;
    public float match_version;
}
