/*
 * Shows the bound children only while the root's state is Show; every other state hides them.
 */
namespace TordeRel
{
    public class ActionConfirm_Visibility : BindingVisibility<ActionConfirmState>
    {
        protected override bool GetVisibility(ActionConfirmState source)
        {
            return source == ActionConfirmState.Show;
        }
    }
}
