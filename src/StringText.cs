/*
 * Shows the bound string, or the literal "n/a" when the binding is unbound.
 */
using TordeRel;

public class StringText : UIText<IBinding<string>>
{
    protected override string GetText(IBinding<string> stringBinding)
    {
        if (stringBinding.IsBound)
        {
            return stringBinding.Data;
        }
        return "n/a"; 
    }
}
