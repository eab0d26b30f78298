/*
 * Two-way link between an InputField and the bound Name. Edits in the field are written into
 * Name.Data.name, and name changes are copied back into the field's text.
 */
using System.Collections;
using TordeRel;
using UnityEngine.UI;

public class NameInputField : InitializationBehaviour
{
    private IBinding<Name> name;
    private InputField inputField;

    private bool isChanging;

	protected override IEnumerable AwakeEx () {
		yield return WaitAll(
            base.AwakeEx(),
			GetService (out name)
		);

        inputField = GetComponent<InputField>();
	}

    protected override void OnServiceChanged ()
    {
        base.OnServiceChanged ();
        // isChanging is true only while OnValueChange is writing the name, so a change handled
        // during that write does not push the text back into the field. A null name leaves the
        // field's text as it is.
        if (!isChanging && HasChanged(name) && name.Data.name != null) {
            inputField.text = name.Data.name;
        }
    }

    public void OnValueChange (UnityEngine.UI.InputField inputField) {
        isChanging = true;
        name.Data.name = inputField.text;
        isChanging = false;
    }
}
