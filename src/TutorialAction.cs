/*
 * Holds one parsed tutorial step: its label, action name, trigger event, highlight name and the
 * forks that finish it.
 */
using System.Collections.Generic;

public class TutorialAction
{
    public string label = string.Empty;
    public string action = string.Empty;
    public string localizationKey = string.Empty;
    public string triggerEvent = string.Empty;
    public List<TutorialFork> finishTutorialForks;
    public string highlight = string.Empty;
}
