/*
 * Base class for a text label driven by two services, each fetched under its own serialized name.
 * After both are ready, every service change calls GetText with both services. A null result keeps
 * the existing text; any other result is unescaped and shown. Subclasses override GetText; the
 * base version returns null, so by default the label never changes.
 */
using TordeRel;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIText2<T1, T2> : InitializationBehaviour
{
    Text uiText;
    [SerializeField]
    private string service1Name;
    [SerializeField]
    private string service2Name;

    [Injected]
    protected T1 service1;
    [Injected]
    protected T2 service2;

    protected override IEnumerable AwakeEx()
    {
        uiText = GetComponent<Text>();

        return WaitAll(
            base.AwakeEx(),
            GetService<T1>(out service1, service1Name), GetService<T2>(out service2, service2Name)
        );
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        UpdateText();
    }

	private void UpdateText()
	{
		string text = GetText(service1, service2);
        if (text != null)
        {
            uiText.text = StringHelper.Unescape(text);
        }
	}
	
	protected virtual string GetText(T1 service1, T2 service2)
    {
        return null;
    }
}
