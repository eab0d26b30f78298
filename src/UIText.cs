/*
 * Base class for a text label driven by one service. AwakeEx gets the Text component and waits for
 * the service, looked up by the serialized name when one is set. On each service change the label
 * is rewritten from GetText. When GetText returns null the current text is left as it is;
 * otherwise the string passes through StringHelper.Unescape first.
 */
using TordeRel;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIText<T> : InitializationBehaviour
{
    Text uiText;
    [SerializeField]
    private string serviceName;

    [Injected]
    protected T service;

    protected override IEnumerable AwakeEx()
    {
        uiText = GetComponent<Text>();

        return WaitAll(
            base.AwakeEx(),
            GetService<T>(out service, serviceName)
        );
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        UpdateText();
    }

	private void UpdateText()
	{
		string text = GetText(service);
        if (text != null)
        {
            uiText.text = StringHelper.Unescape(text);
        }
	}
	
	protected virtual string GetText(T service)
    {
        return null;
    }
}
