/// <summary>
/// One way a step ends: awaited event, jump label, or timer seconds.
/// </summary>
public class TutorialFork
{
    public string finishEvent;
    public string gotoLabel;
    public float waitForSeconds;
}
