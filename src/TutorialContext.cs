/*
 * Ordered steps making up one tutorial context.
 */
using System.Collections.Generic;

public class TutorialContext
{
    public List<TutorialAction> tutorialActions = new List<TutorialAction>();
}
